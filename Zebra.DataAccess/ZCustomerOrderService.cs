/*
 * Static facade for customer orders. One ZCustomerOrderProvider, made by the static constructor,
 * serves every call. Both methods pass their arguments to it unchanged, so its null result for no
 * rows and its rethrown errors reach the caller as they are.
 */
using Zebra.Entities;
using Zebra.DataAccess;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;


namespace Zebra.DataAccess
{
    public class ZCustomerOrderService
    {
        private static IZCustomerOrder _defaultProvider;

        static ZCustomerOrderService()
        {
            _defaultProvider = ZCustomerOrderFactory.Create();
        }

        public static ZCustomerOrderCollection GetZCustomerOrderList(int siteId, string zGuid, int numberOfRows)
        {
            return _defaultProvider.GetZCustomerOrderList(siteId, zGuid,  numberOfRows);
        }
        public static void SetDataConsumed(ZCustomerOrderCollection cc)
        {
            _defaultProvider.SetDataConsumed(cc);
        }

    }
}
