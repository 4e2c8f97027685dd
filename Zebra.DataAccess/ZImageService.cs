/*
 * Static facade for images. The static constructor gets one provider from ZImageFactory, and each
 * method hands its arguments to it and returns its result.
 */
using Zebra.Entities;
using Zebra.DataAccess;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;


namespace Zebra.DataAccess
{
    public class ZImageService
    {
        private static IZImage _defaultProvider;

        static ZImageService()
        {
            _defaultProvider = ZImageFactory.Create();
        }

        public static ZImageCollection GetZImageList(int siteId, string zGuid, int numberOfRows)
        {
            return _defaultProvider.GetZImageList(siteId, zGuid,  numberOfRows);
        }
        public static void SetDataConsumed(ZImageCollection cc)
        {
            _defaultProvider.SetDataConsumed(cc);
        }

    }
}
