/*
 * Reads customer-project rows whose DATA_CONSUMED flag is 0 from a Firebird table and later sets
 * that flag to 1 for a batch of them. GetZCustomerProjectList selects at most numberOfRows such
 * rows and turns them into ZCustomerProject items through ZCustomerProjectMapper and the inherited
 * PopulateCollection helper. SetDataConsumed takes such a collection back and updates the same
 * rows by ID_CUST_PROJECT, so until it runs every fetch returns the same pending rows. Neither
 * method keeps state: each opens and disposes its own connection built from the inherited
 * Connection value.
 */
using System;
using System.Data;

using FirebirdSql.Data.FirebirdClient;

using Zebra.Entities;

namespace Zebra.DataAccess
{
    public class ZCustomerProjectProvider : BaseStorage, IZCustomerProject
    {
        public ZCustomerProjectProvider()
        {
        }

        /// <summary>
        /// Both ID columns are read without a null check, while a null name becomes an empty string
        /// and a null build date becomes the local time at mapping, so such a row shows a different
        /// date on each fetch.
        /// </summary>
        private ZCustomerProject ZCustomerProjectMapper(IDataReader idr, int siteId, string zGuid)
        {
            return new ZCustomerProject(
                siteId,
                idr.GetInt32(idr.GetOrdinal("ID_CUST_PROJECT")),
                idr.GetInt32(idr.GetOrdinal("ID_CUSTOMER")),
                idr.IsDBNull(idr.GetOrdinal("CUST_PROJECT_NAME")) ? string.Empty : idr.GetString(idr.GetOrdinal("CUST_PROJECT_NAME")),
                idr.IsDBNull(idr.GetOrdinal("CUST_PROJECT_DATE_BUILT")) ? DateTime.Now : idr.GetDateTime(idr.GetOrdinal("CUST_PROJECT_DATE_BUILT")),
                zGuid
                );
        }

        /// <summary>
        /// Returns null when no row is pending; the catch below passes every exception on.
        /// </summary>
        public ZCustomerProjectCollection GetZCustomerProjectList(int siteId, string zGuid, int numberOfRows)
        {
            ZCustomerProjectCollection cc = null;

            FbConnection conn = new FbConnection(Connection);

            try
            {
                conn.Open();

                FbTransaction trns = conn.BeginTransaction();

                FbCommand com = new FbCommand();
                // Firebird's FIRST clause caps the result, so numberOfRows 50 gives "Select first
                // 50 * from ..."; with no ORDER BY, which pending rows come first is up to the
                // database.
                com.CommandText = "Select first " + numberOfRows.ToString() + " * from TB_CUST_PROJECT where DATA_CONSUMED = 0";
                com.Connection = conn;
                com.Transaction = trns;
                com.CommandType = CommandType.Text;

                using (com)
                {
                    using (FbDataReader idr = com.ExecuteReader())
                    {
                        cc = PopulateCollection<ZCustomerProjectCollection, ZCustomerProject>(idr, siteId, zGuid, ZCustomerProjectMapper);
                    }
                }
                // Committed only after the reader is disposed, ending the transaction that only
                // read.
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

            return cc;
        }

        /// <summary>
        /// Marks every project in cc as exported in one transaction; errors are passed on and
        /// nothing is committed.
        /// </summary>
        public void SetDataConsumed(ZCustomerProjectCollection cc)
        {
            FbConnection conn = new FbConnection(Connection);

            try
            {
                conn.Open();

                FbTransaction trns = conn.BeginTransaction();
                FbCommand com = new FbCommand();

                string list = "";
                int i = 0;
                // i only decides whether a comma goes first: ids 4, 9 and 12 give "4,9,12)", and
                // that ")" closes the "in (" opened in the command text.
                foreach (ZCustomerProject project in cc)
                {
                    if (i > 0)
                    {
                        list += ",";
                    }

                    list += project.CustomerProjectId;
                    i++;
                }
                list += ")";
                // An empty cc yields "in ()", which fails and is passed on by the catch.
                com.CommandText = "update TB_CUST_PROJECT set DATA_CONSUMED = 1 where ID_CUST_PROJECT in (" + list;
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
