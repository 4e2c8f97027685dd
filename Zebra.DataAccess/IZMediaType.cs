/*
 * Same fetch-batch and SetDataConsumed pair as the other interfaces, for ZMediaType.
 */
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public interface IZMediaType
    {
        ZMediaTypeCollection GetZMediaTypeList(int siteId, string zGuid, int numberOfRows);
        void SetDataConsumed(ZMediaTypeCollection cc);
    }
}
