/*
 * Static facade for print environments. The static constructor obtains one provider from
 * ZPrintEnvFactory, and the list and consume calls forward to it unchanged.
 */
using Zebra.Entities;
using Zebra.DataAccess;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;


namespace Zebra.DataAccess
{
    public class ZPrintEnvService
    {
        private static IZPrintEnv _defaultProvider;

        /// <summary>
        /// Executes once, before any member of the class is first used.
        /// </summary>
        static ZPrintEnvService()
        {
            _defaultProvider = ZPrintEnvFactory.Create();
        }

        public static ZPrintEnvCollection GetZPrintEnvList(int siteId, string zGuid, int numberOfRows)
        {
            return _defaultProvider.GetZPrintEnvList(siteId, zGuid,  numberOfRows);
        }
        public static void SetDataConsumed(ZPrintEnvCollection cc)
        {
            _defaultProvider.SetDataConsumed(cc);
        }

    }
}
