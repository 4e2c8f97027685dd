/*
 * Lets callers fetch a batch of pending customer projects, then mark that same batch consumed.
 */
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public interface IZCustomerProject
    {
        ZCustomerProjectCollection GetZCustomerProjectList(int siteId, string zGuid, int numberOfRows);
        void SetDataConsumed(ZCustomerProjectCollection cc);
    }
}
