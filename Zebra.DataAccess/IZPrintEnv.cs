/*
 * Same fetch-batch and SetDataConsumed pair as the other interfaces, for ZPrintEnv.
 */
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public interface IZPrintEnv
    {
        ZPrintEnvCollection GetZPrintEnvList(int siteId, string zGuid, int numberOfRows);
        void SetDataConsumed(ZPrintEnvCollection cc);
    }
}
