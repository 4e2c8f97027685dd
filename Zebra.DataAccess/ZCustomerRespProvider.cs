/*
 * Pulls unconsumed rows from TB_CUST_RESP into ZCustomerResp objects and later flags them
 * consumed. Every call to GetZCustomerRespList returns a row again until its collection is passed
 * to SetDataConsumed. Each method opens its own connection and transaction from
 * BaseStorage.Connection.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public class ZCustomerRespProvider : BaseStorage, IZCustomerResp
    {
        public ZCustomerRespProvider()
        {
        }

        /// <summary>
        /// Every record gets the caller's siteId and zGuid. A null name becomes empty and a null
        /// build date becomes the time of mapping, while the id columns have no null check.
        /// </summary>
        private ZCustomerResp ZCustomerRespMapper(IDataReader idr, Int32 siteId, string zGuid)
        {
            return
                new ZCustomerResp(siteId, idr.GetInt32(idr.GetOrdinal("ID_CUST_RESP")), idr.GetInt32(idr.GetOrdinal("ID_CUSTOMER"))
                    , idr.IsDBNull(idr.GetOrdinal("CUST_RESP_NAME")) ? string.Empty : idr.GetString(idr.GetOrdinal("CUST_RESP_NAME"))
                    , idr.IsDBNull(idr.GetOrdinal("CUST_RESP_DATE_BUILT")) ? DateTime.Now : idr.GetDateTime(idr.GetOrdinal("CUST_RESP_DATE_BUILT"))
                   , zGuid
                );
        }

        /// <summary>
        /// Returns up to numberOfRows unconsumed rows, null for none; an error is passed on to
        /// the caller.
        /// </summary>
        public ZCustomerRespCollection GetZCustomerRespList(int siteId, string zGuid, int numberOfRows)
        {

            ZCustomerRespCollection cc = null;
            FbConnection cnn = new FbConnection(this.Connection);

            try
            {

                cnn.Open();
                FbTransaction transaction = cnn.BeginTransaction();

                using (FbCommand cmd = new FbCommand())
                {
                    // numberOfRows goes into FIRST, so 50 gives "Select first 50 * from
                    // TB_CUST_RESP where DATA_CONSUMED = 0". There is no ORDER BY, so the server
                    // picks which rows come back.
                    cmd.CommandText = "Select first " + numberOfRows.ToString() + " * from TB_CUST_RESP where DATA_CONSUMED = 0";
                    cmd.Connection = cnn;
                    cmd.Transaction = transaction;
                    cmd.CommandType = CommandType.Text;

                    using (FbDataReader idr = cmd.ExecuteReader())
                    {
                        // Null when the query returns no rows, and that null is returned as is.
                        cc = PopulateCollection<ZCustomerRespCollection, ZCustomerResp>(idr, siteId, zGuid, ZCustomerRespMapper);
                    }
                    transaction.Commit();

                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Open may fail before the state changes, so Close is called only on an open
                // connection, and Dispose runs either way.
                if (cnn.State == ConnectionState.Open)
                {
                    cnn.Close();
                }
                cnn.Dispose();
            }
            return cc;
        }

        /// <summary>
        /// Flags the given rows consumed in one transaction; failures are passed on and leave
        /// every row unconsumed.
        /// </summary>
        public void SetDataConsumed(ZCustomerRespCollection cc)
        {
            FbConnection cnn = new FbConnection(this.Connection);

            try
            {
                cnn.Open();
                FbTransaction transaction = cnn.BeginTransaction();

                using (FbCommand cmd = new FbCommand())
                {
                    // Builds a comma-separated list of ids closed by ")". Ids 3 and 7 give "3,7)",
                    // so the command ends "in (3,7)". An empty collection gives "in ()", which the
                    // server rejects, and the error reaches the caller.
                    string ids = "";
                    int index = 0;
                    foreach (ZCustomerResp r in cc)
                    {
                        if (index > 0)
                        {
                            ids += ",";
                        }

                        ids += r.CustomerRespId.ToString();
                        index++;
                    }
                    ids += ")";
                    cmd.CommandText = "update TB_CUST_RESP set DATA_CONSUMED = 1 where ID_CUST_RESP in (" + ids;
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
