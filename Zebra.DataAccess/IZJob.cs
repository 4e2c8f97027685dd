/*
 * Same fetch-batch and SetDataConsumed pair as the other interfaces, for ZJob.
 */
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public interface IZJob
    {
        ZJobCollection GetZJobList(int siteId, string zGuid, int numberOfRows);
        void SetDataConsumed(ZJobCollection cc);
    }
}
