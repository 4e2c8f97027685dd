/*
 * Reads unconsumed rows from TB_PDATA_RIP as ZRip objects and marks them consumed afterwards.
 * Every call to GetZRipList returns a row again until its collection goes through SetDataConsumed.
 * Each method uses its own connection and transaction built from BaseStorage.Connection, and both
 * pass errors on to the caller.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public class ZRipProvider : BaseStorage, IZRip
    {
        public ZRipProvider()
        {
        }

        private ZRip ZRipMapper(IDataReader idr, Int32 siteId, string zGuid)
        {
            // The job, printer and copies-printed columns are read with no null check. Each of the
            // three null times becomes the local time at mapping, so a null start and a null end
            // map to nearly the same value.
            return
                new ZRip(siteId, idr.GetInt32(idr.GetOrdinal("ID_RIP")), idr.GetInt32(idr.GetOrdinal("ID_JOB")), idr.GetInt32(idr.GetOrdinal("ID_PRINTER")), idr.GetInt32(idr.GetOrdinal("RP_COPIESPRINTED"))

                    , idr.IsDBNull(idr.GetOrdinal("RP_STARTTIME")) ? DateTime.Now : idr.GetDateTime(idr.GetOrdinal("RP_STARTTIME"))
                    , idr.IsDBNull(idr.GetOrdinal("RP_ENDTIME")) ? DateTime.Now : idr.GetDateTime(idr.GetOrdinal("RP_ENDTIME"))
                    , idr.IsDBNull(idr.GetOrdinal("RP_DATE_BUILT")) ? DateTime.Now : idr.GetDateTime(idr.GetOrdinal("RP_DATE_BUILT"))
                   , zGuid
                );
        }

        /// <summary>
        /// Up to numberOfRows unconsumed runs; null when none exist, and any error is passed on.
        /// </summary>
        public ZRipCollection GetZRipList(int siteId, string zGuid, int numberOfRows)
        {

            ZRipCollection cc = null;
            FbConnection cnn = new FbConnection(this.Connection);

            try
            {

                cnn.Open();
                FbTransaction transaction = cnn.BeginTransaction();

                using (FbCommand cmd = new FbCommand())
                {
                    // numberOfRows 100 gives "Select first 100 * from TB_PDATA_RIP where
                    // DATA_CONSUMED = 0". There is no ORDER BY, so the server chooses the rows.
                    cmd.CommandText = "Select first " + numberOfRows.ToString() + " * from TB_PDATA_RIP where DATA_CONSUMED = 0";
                    cmd.Connection = cnn;
                    cmd.Transaction = transaction;
                    cmd.CommandType = CommandType.Text;

                    using (FbDataReader idr = cmd.ExecuteReader())
                    {
                        // Null when the query returns no rows, and GetZRipList returns that null
                        // unchanged.
                        cc = PopulateCollection<ZRipCollection, ZRip>(idr, siteId, zGuid, ZRipMapper);
                    }
                    transaction.Commit();

                }
            }
            catch (Exception)
            {
                // A plain throw keeps the original stack trace, and the finally block still closes
                // the connection.
                throw;
            }
            finally
            {
                if (cnn.State == ConnectionState.Open)
                {
                    cnn.Close();
                }
                cnn.Dispose();
            }
            return cc;
        }

        /// <summary>
        /// Marks the listed runs consumed in a single transaction; any failure is passed on and
        /// nothing is committed.
        /// </summary>
        public void SetDataConsumed(ZRipCollection cc)
        {
            FbConnection cnn = new FbConnection(this.Connection);

            try
            {
                cnn.Open();
                FbTransaction transaction = cnn.BeginTransaction();

                using (FbCommand cmd = new FbCommand())
                {
                    // Here the opening parenthesis starts the id list itself. Runs 4 and 9 give
                    // "(4,9)" and the command "... where ID_RIP in (4,9)", while an empty
                    // collection gives "()", which the server rejects.
                    string ids = "(";
                    int index = 0;
                    foreach (ZRip r in cc)
                    {
                        if (index > 0)
                        {
                            ids += ",";
                        }

                        ids += r.RipId.ToString();
                        index++;
                    }
                    ids += ")";
                    cmd.CommandText = "update TB_PDATA_RIP set DATA_CONSUMED = 1 where ID_RIP in " + ids;
                    cmd.Connection = cnn;
                    cmd.Transaction = transaction;
                    cmd.CommandType = CommandType.Text;
                    cmd.ExecuteNonQuery();
                    transaction.Commit();
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (cnn.State == ConnectionState.Open)
                {
                    cnn.Close();
                }
                cnn.Dispose();
            }
        }
    }
}
