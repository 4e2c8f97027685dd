/*
 * Same fetch-batch and SetDataConsumed pair as the other interfaces, for ZImage.
 */
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public interface IZImage
    {
        ZImageCollection GetZImageList(int siteId, string zGuid, int numberOfRows);
        void SetDataConsumed(ZImageCollection cc);
    }
}
