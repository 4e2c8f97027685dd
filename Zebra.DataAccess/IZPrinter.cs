/*
 * Same fetch-batch and SetDataConsumed pair as the other interfaces, for ZPrinter.
 */
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public interface IZPrinter
    {
        ZPrinterCollection GetZPrinterList(int siteId, string zGuid, int numberOfRows);
        void SetDataConsumed(ZPrinterCollection cc);
    }
}
