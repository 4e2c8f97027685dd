/*
 * Static entry point for the version record. The static constructor takes one provider from
 * DataVersionFactory, and every call is forwarded to that shared instance.
 */
using Zebra.Entities;
using Zebra.DataAccess;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;


namespace Zebra.DataAccess
{
    public class DataVersionService
    {
        private static IDataVersion _defaultProvider;

        static DataVersionService()
        {
            _defaultProvider = DataVersionFactory.Create();
        }

        public static DataVersion GetDataVersion()
        {
            return _defaultProvider.GetDataVersion();
        }
        public static void UpdateDataVersion(DataVersion cc)
        {
            _defaultProvider.UpdateDataVersion(cc);
        }

    }
}
