/*
 * Declares a batch fetch of ZCustomerOrder rows by site, zGuid and count, plus SetDataConsumed.
 */
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public interface IZCustomerOrder
    {
        ZCustomerOrderCollection GetZCustomerOrderList(int siteId, string zGuid, int numberOfRows);
        void SetDataConsumed(ZCustomerOrderCollection cc);
    }
}
