/*
 * Lets callers fetch a batch of pending despool records, then mark them consumed.
 */
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public interface IZDespool
    {
        ZDespoolCollection GetZDespoolList(int siteId, string zGuid, int numberOfRows);
        void SetDataConsumed(ZDespoolCollection cc);
    }
}
