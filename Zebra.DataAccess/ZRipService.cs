/*
 * Static facade for RIP rows. The static constructor creates one ZRipProvider through ZRipFactory,
 * and both methods forward to it, including its null result for no rows.
 */
using Zebra.Entities;
using Zebra.DataAccess;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;


namespace Zebra.DataAccess
{
    public class ZRipService
    {
        private static IZRip _defaultProvider;

        static ZRipService()
        {
            _defaultProvider = ZRipFactory.Create();
        }

        public static ZRipCollection GetZRipList(int siteId, string zGuid, int numberOfRows)
        {
            return _defaultProvider.GetZRipList(siteId, zGuid,  numberOfRows);
        }
        public static void SetDataConsumed(ZRipCollection cc)
        {
            _defaultProvider.SetDataConsumed(cc);
        }

    }
}
