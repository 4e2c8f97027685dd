/*
 * Declares a batch fetch of ZCustomerResp rows by site, zGuid and count, plus SetDataConsumed.
 */
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public interface IZCustomerResp
    {
        ZCustomerRespCollection GetZCustomerRespList(int siteId, string zGuid, int numberOfRows);
        void SetDataConsumed(ZCustomerRespCollection cc);
    }
}
