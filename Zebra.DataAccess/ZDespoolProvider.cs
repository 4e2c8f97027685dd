/*
 * Reads print despool records whose DATA_CONSUMED flag is 0 from a Firebird table and later flags
 * a batch of them with 1. GetZDespoolList selects up to numberOfRows rows and turns them into
 * ZDespool items through ZDespoolMapper and the inherited PopulateCollection helper.
 * SetDataConsumed takes that collection back and updates the rows by ID_DESPOOL, so rows keep
 * returning until it is called. Both methods open and dispose their own connection from the
 * inherited Connection value and share no state.
 */
using System;
using System.Data;

using FirebirdSql.Data.FirebirdClient;

using Zebra.Entities;

namespace Zebra.DataAccess
{
    public class ZDespoolProvider : BaseStorage, IZDespool
    {
        public ZDespoolProvider()
        {
        }

        /// <summary>
        /// The ids, media width, length, cost factor, copy count and total size are read without a
        /// null check, so a null in any of them fails the whole fetch. A null start, end or build
        /// time becomes the local time at mapping, so a row with a null DP_ENDTIME reports the
        /// moment it was read.
        /// </summary>
        private ZDespool ZDespoolMapper(IDataReader idr, int siteId, string zGuid)
        {
            return new ZDespool(
                siteId,
                idr.GetInt32(idr.GetOrdinal("ID_DESPOOL")),
                idr.GetInt32(idr.GetOrdinal("ID_JOB")),
                idr.GetInt32(idr.GetOrdinal("ID_PRINTER")),
                idr.GetInt32(idr.GetOrdinal("ID_MEDIATYPE")),
                idr.GetFloat(idr.GetOrdinal("DP_MEDIAWIDTHMM")),
                idr.GetFloat(idr.GetOrdinal("DP_MEDIALENGTHMM")),
                idr.GetFloat(idr.GetOrdinal("DP_COSTFACTORPERSQMETER")),
                idr.GetInt32(idr.GetOrdinal("DP_COPIESPRINTED")),
                idr.IsDBNull(idr.GetOrdinal("DP_STARTTIME")) ? DateTime.Now : idr.GetDateTime(idr.GetOrdinal("DP_STARTTIME")),
                idr.IsDBNull(idr.GetOrdinal("DP_ENDTIME")) ? DateTime.Now : idr.GetDateTime(idr.GetOrdinal("DP_ENDTIME")),
                idr.GetInt64(idr.GetOrdinal("DP_TOTALSIZE")),
                idr.IsDBNull(idr.GetOrdinal("DP_DATE_BUILT")) ? DateTime.Now : idr.GetDateTime(idr.GetOrdinal("DP_DATE_BUILT")),
                zGuid
                );
        }

        /// <summary>
        /// Returns null, not an empty collection, when no row is pending; the catch below passes
        /// every exception on.
        /// </summary>
        public ZDespoolCollection GetZDespoolList(int siteId, string zGuid, int numberOfRows)
        {
            ZDespoolCollection cc = null;

            FbConnection conn = new FbConnection(Connection);

            try
            {
                conn.Open();

                FbTransaction trns = conn.BeginTransaction();

                FbCommand com = new FbCommand();
                // With numberOfRows 100 the text becomes "Select first 100 * from TB_PDATA_DESPOOL
                // ..."; SELECT * works because the mapper finds each column by name through
                // GetOrdinal, not by position.
                com.CommandText = "Select first " + numberOfRows.ToString() + " * from TB_PDATA_DESPOOL where DATA_CONSUMED = 0";
                com.Connection = conn;
                com.Transaction = trns;
                com.CommandType = CommandType.Text;

                using (com)
                {
                    using (FbDataReader idr = com.ExecuteReader())
                    {
                        cc = PopulateCollection<ZDespoolCollection, ZDespool>(idr, siteId, zGuid, ZDespoolMapper);
                    }
                }
                // Committed only once the reader is disposed, closing the transaction that only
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
                // Runs after success and failure alike, so the connection is closed and disposed
                // even when the command or mapper throws.
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
            }

            return cc;
        }

        /// <summary>
        /// Marks every despool in cc as exported in one transaction; on any error nothing is
        /// committed and the error is passed on to the caller.
        /// </summary>
        public void SetDataConsumed(ZDespoolCollection cc)
        {
            FbConnection conn = new FbConnection(Connection);

            try
            {
                conn.Open();

                FbTransaction trns = conn.BeginTransaction();
                FbCommand com = new FbCommand();

                string list = "";
                int i = 0;
                // i only decides whether a comma goes first: DespoolIds 10, 11 and 15 give
                // "10,11,15)", so the statement ends "in (10,11,15)".
                foreach (ZDespool zd in cc)
                {
                    if (i > 0)
                    {
                        list += ",";
                    }

                    list += zd.DespoolId;
                    i++;
                }
                list += ")";
                // With an empty cc the statement ends in "in ()", the command throws and the catch
                // passes it on.
                com.CommandText = "update TB_PDATA_DESPOOL set DATA_CONSUMED = 1 where ID_DESPOOL in (" + list;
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
                // Closed and disposed here whether or not the update succeeded.
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
            }
        }

    }
}
