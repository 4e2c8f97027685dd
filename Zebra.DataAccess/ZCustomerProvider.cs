/*
 * Reads customer rows whose DATA_CONSUMED flag is 0 from a Firebird table and later flags a batch
 * of them with 1. GetZCustomerList selects up to numberOfRows rows with three named columns and
 * turns them into ZCustomer items via ZCustomerMapper and the inherited PopulateCollection helper.
 * SetDataConsumed receives that collection and updates the matching ID_CUSTOMER rows, so rows keep
 * coming back from the fetch until it is called. Each method opens, closes and disposes its own
 * connection from the inherited Connection value, so no state is shared between calls.
 */
using System;
using System.Data;

using FirebirdSql.Data.FirebirdClient;

using Zebra.Entities;

namespace Zebra.DataAccess
{
    public class ZCustomerProvider : BaseStorage, IZCustomer
    {
        public ZCustomerProvider()
        {
        }

        /// <summary>
        /// Reads only the three columns named in the SELECT below; a column used here but missing
        /// from that list makes GetOrdinal fail, so the two must change together. A null name
        /// becomes empty and a null build date becomes the time of mapping.
        /// </summary>
        private ZCustomer ZCustomerMapper(IDataReader idr, int siteId, string zGuid)
        {
            return new ZCustomer(
                siteId,
                idr.GetInt32(idr.GetOrdinal("ID_CUSTOMER")),
                idr.IsDBNull(idr.GetOrdinal("CUST_NAME")) ? string.Empty : idr.GetString(idr.GetOrdinal("CUST_NAME")),
                idr.IsDBNull(idr.GetOrdinal("CUST_DATE_BUILT")) ? DateTime.Now : idr.GetDateTime(idr.GetOrdinal("CUST_DATE_BUILT")),
                zGuid
                );
        }

        /// <summary>
        /// Returns null when no row is pending; the catch below passes every exception on.
        /// </summary>
        public ZCustomerCollection GetZCustomerList(int siteId, string zGuid, int numberOfRows)
        {
            ZCustomerCollection cc = null;

            FbConnection conn = new FbConnection(Connection);

            try
            {
                conn.Open();

                FbTransaction trns = conn.BeginTransaction();

                FbCommand com = new FbCommand();
                // Only DATA_CONSUMED = 0 rows match, so they return on every call until
                // SetDataConsumed flags them; numberOfRows 20 gives "Select first 20 Id_customer,
                // ...".
                com.CommandText = "Select first " + numberOfRows.ToString() + " Id_customer, Cust_name, cust_date_built from TB_CUSTOMER where DATA_CONSUMED = 0";
                com.Connection = conn;
                com.Transaction = trns;
                com.CommandType = CommandType.Text;

                using (com)
                {
                    using (FbDataReader idr = com.ExecuteReader())
                    {
                        cc = PopulateCollection<ZCustomerCollection, ZCustomer>(idr, siteId, zGuid, ZCustomerMapper);
                    }
                }
                trns.Commit();
                com.Dispose();

            }
            catch
            (Exception)
            {
                throw;
            }

            finally
            {
                // Runs after success and failure alike, so the connection is released even when
                // the reader or mapper throws.
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
            }

            return cc;
        }

        /// <summary>
        /// Marks every customer in cc as exported in one transaction; errors are passed on and
        /// nothing is committed.
        /// </summary>
        public void SetDataConsumed(ZCustomerCollection cc)
        {
            FbConnection conn = new FbConnection(Connection);

            try
            {
                conn.Open();

                FbTransaction trns = conn.BeginTransaction();
                FbCommand com = new FbCommand();

                string list = "";
                int i = 0;
                // A null cc throws in this loop, inside the try, and reaches the caller like any
                // other error; ids 5 and 8 build "5,8)".
                foreach (ZCustomer customer in cc)
                {
                    if (i > 0)
                    {
                        list += ",";
                    }

                    list += customer.CustomerId;
                    i++;
                }
                list += ")";
                // An empty cc yields "in ()", which fails and is passed on by the catch.
                com.CommandText = "update TB_CUSTOMER set DATA_CONSUMED = 1 where ID_CUSTOMER in (" + list;
                com.Connection = conn;
                com.Transaction = trns;
                com.CommandType = CommandType.Text;
                com.ExecuteNonQuery();
                trns.Commit();
                com.Dispose();

            }
            catch
            (Exception)
            {
                throw;
            }

            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
            }
        }

    }
}
