/*
 * Static facade for jobs. The static constructor asks ZJobFactory for a provider once, and both
 * methods delegate to it without changing arguments or results.
 */
using Zebra.Entities;
using Zebra.DataAccess;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;


namespace Zebra.DataAccess
{
    public class ZJobService
    {
        private static IZJob _defaultProvider;

        static ZJobService()
        {
            _defaultProvider = ZJobFactory.Create();
        }

        public static ZJobCollection GetZJobList(int siteId, string zGuid, int numberOfRows)
        {
            return _defaultProvider.GetZJobList(siteId, zGuid,  numberOfRows);
        }
        public static void SetDataConsumed(ZJobCollection cc)
        {
            _defaultProvider.SetDataConsumed(cc);
        }

    }
}
