/*
 * Static facade for printers. Every call goes to the one provider that the static constructor
 * obtained from ZPrinterFactory, with arguments and results passed through.
 */
using Zebra.Entities;
using Zebra.DataAccess;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;


namespace Zebra.DataAccess
{
    public class ZPrinterService
    {
        private static IZPrinter _defaultProvider;

        static ZPrinterService()
        {
            _defaultProvider = ZPrinterFactory.Create();
        }

        public static ZPrinterCollection GetZPrinterList(int siteId, string zGuid, int numberOfRows)
        {
            return _defaultProvider.GetZPrinterList(siteId, zGuid,  numberOfRows);
        }
        public static void SetDataConsumed(ZPrinterCollection cc)
        {
            _defaultProvider.SetDataConsumed(cc);
        }

    }
}
