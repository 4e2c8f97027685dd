/*
 * Declares a read of the current DataVersion and a write that replaces it.
 */
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public interface IDataVersion
    {
        DataVersion GetDataVersion();
        void UpdateDataVersion(DataVersion cc);
    }
}
