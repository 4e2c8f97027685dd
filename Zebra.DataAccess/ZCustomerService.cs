/*
 * Static facade for customers. A provider obtained once from ZCustomerFactory in the static
 * constructor handles every call, and arguments and results pass through as they are.
 */
using Zebra.Entities;
using Zebra.DataAccess;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;


namespace Zebra.DataAccess
{
    public class ZCustomerService
    {
        private static IZCustomer _defaultProvider;

        /// <summary>
        /// Runs once, before the first use of the class.
        /// </summary>
        static ZCustomerService()
        {
            _defaultProvider = ZCustomerFactory.Create();
        }

        public static ZCustomerCollection GetZCustomerList(int siteId, string zGuid, int numberOfRows)
        {
            return _defaultProvider.GetZCustomerList(siteId, zGuid,  numberOfRows);
        }
        public static void SetDataConsumed(ZCustomerCollection cc)
        {
            _defaultProvider.SetDataConsumed(cc);
        }

    }
}
