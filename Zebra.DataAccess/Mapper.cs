/*
 * Builds one T from a reader's current row, stamped with siteId and zGuid.
 */
namespace Zebra.DataAccess
{
    using System.Data;

    public delegate T Mapper<T>(IDataReader idr, int siteId, string zGuid);
}
