/*
 * Holds a connection string as a plain settable property with no checks.
 */
using System;

namespace Zebra.DataAccess
{
    public class DatabaseSettings
    {
        public String ConnectionString { get; set; }
    }
}
