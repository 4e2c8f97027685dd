/*
 * Static facade for despool rows. Both methods forward to one provider that the static constructor
 * takes from ZDespoolFactory.
 */
using Zebra.Entities;
using Zebra.DataAccess;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;


namespace Zebra.DataAccess
{
    public class ZDespoolService
    {
        private static IZDespool _defaultProvider;

        /// <summary>
        /// Built once, so every caller in the process shares this instance.
        /// </summary>
        static ZDespoolService()
        {
            _defaultProvider = ZDespoolFactory.Create();
        }

        public static ZDespoolCollection GetZDespoolList(int siteId, string zGuid, int numberOfRows)
        {
            return _defaultProvider.GetZDespoolList(siteId, zGuid,  numberOfRows);
        }
        public static void SetDataConsumed(ZDespoolCollection cc)
        {
            _defaultProvider.SetDataConsumed(cc);
        }

    }
}
