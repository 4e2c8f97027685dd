/*
 * Static facade for customer-responsible rows. The static constructor creates one
 * ZCustomerRespProvider through its factory, and both methods forward to that instance unchanged,
 * including its null result for no rows and its rethrown errors.
 */
using Zebra.Entities;
using Zebra.DataAccess;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;


namespace Zebra.DataAccess
{
    public class ZCustomerRespService
    {
        private static IZCustomerResp _defaultProvider;

        static ZCustomerRespService()
        {
            _defaultProvider = ZCustomerRespFactory.Create();
        }

        public static ZCustomerRespCollection GetZCustomerRespList(int siteId, string zGuid, int numberOfRows)
        {
            return _defaultProvider.GetZCustomerRespList(siteId, zGuid,  numberOfRows);
        }
        public static void SetDataConsumed(ZCustomerRespCollection cc)
        {
            _defaultProvider.SetDataConsumed(cc);
        }

    }
}
