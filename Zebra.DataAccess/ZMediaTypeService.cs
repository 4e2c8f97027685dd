/*
 * Static facade for media types. The static constructor stores a single provider from
 * ZMediaTypeFactory, and both methods pass straight through to it.
 */
using Zebra.Entities;
using Zebra.DataAccess;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;


namespace Zebra.DataAccess
{
    public class ZMediaTypeService
    {
        private static IZMediaType _defaultProvider;

        /// <summary>
        /// If the factory throws, the class stays unusable and each later call raises
        /// TypeInitializationException.
        /// </summary>
        static ZMediaTypeService()
        {
            _defaultProvider = ZMediaTypeFactory.Create();
        }

        public static ZMediaTypeCollection GetZMediaTypeList(int siteId, string zGuid, int numberOfRows)
        {
            return _defaultProvider.GetZMediaTypeList(siteId, zGuid,  numberOfRows);
        }
        public static void SetDataConsumed(ZMediaTypeCollection cc)
        {
            _defaultProvider.SetDataConsumed(cc);
        }

    }
}
