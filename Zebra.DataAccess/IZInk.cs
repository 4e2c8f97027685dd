/*
 * Same fetch-batch and SetDataConsumed pair as the other interfaces, for ZInk.
 */
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public interface IZInk
    {
        ZInkCollection GetZInkList(int siteId, string zGuid, int numberOfRows);
        void SetDataConsumed(ZInkCollection cc);
    }
}
