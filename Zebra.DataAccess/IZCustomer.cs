/*
 * Lets callers fetch a batch of customers, then mark that batch consumed.
 */
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public interface IZCustomer
    {
        ZCustomerCollection GetZCustomerList(int siteId, string zGuid, int numberOfRows);
        void SetDataConsumed(ZCustomerCollection cc);
    }
}
