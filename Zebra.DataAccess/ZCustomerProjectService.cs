/*
 * Static facade for customer projects. The static constructor fetches a provider from
 * ZCustomerProjectFactory once, and each method forwards its arguments and result without change.
 */
using Zebra.Entities;
using Zebra.DataAccess;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;


namespace Zebra.DataAccess
{
    public class ZCustomerProjectService
    {
        private static IZCustomerProject _defaultProvider;

        /// <summary>
        /// If the factory throws here, every later use of the class raises
        /// TypeInitializationException.
        /// </summary>
        static ZCustomerProjectService()
        {
            _defaultProvider = ZCustomerProjectFactory.Create();
        }

        public static ZCustomerProjectCollection GetZCustomerProjectList(int siteId, string zGuid, int numberOfRows)
        {
            return _defaultProvider.GetZCustomerProjectList(siteId, zGuid,  numberOfRows);
        }
        public static void SetDataConsumed(ZCustomerProjectCollection cc)
        {
            _defaultProvider.SetDataConsumed(cc);
        }

    }
}
