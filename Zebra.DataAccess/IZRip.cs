/*
 * Same fetch-batch and SetDataConsumed pair as the other interfaces, for ZRip.
 */
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public interface IZRip
    {
        ZRipCollection GetZRipList(int siteId, string zGuid, int numberOfRows);
        void SetDataConsumed(ZRipCollection cc);
    }
}
