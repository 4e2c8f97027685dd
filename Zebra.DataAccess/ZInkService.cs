/*
 * Static facade for inks. One provider from ZInkFactory, created in the static constructor,
 * receives every list and consume call unchanged.
 */
using Zebra.Entities;
using Zebra.DataAccess;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;


namespace Zebra.DataAccess
{
    public class ZInkService
    {
        private static IZInk _defaultProvider;

        static ZInkService()
        {
            _defaultProvider = ZInkFactory.Create();
        }

        public static ZInkCollection GetZInkList(int siteId, string zGuid, int numberOfRows)
        {
            return _defaultProvider.GetZInkList(siteId, zGuid,  numberOfRows);
        }
        public static void SetDataConsumed(ZInkCollection cc)
        {
            _defaultProvider.SetDataConsumed(cc);
        }

    }
}
