using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using Zebra.Entities;

namespace Zebra.DataAccess
{
    /// <summary>
    /// Reads customer orders not yet consumed and flags them consumed once the caller has handled
    /// them.
    /// </summary>
    public class ZCustomerOrderProvider : BaseStorage, IZCustomerOrder
    {
        public ZCustomerOrderProvider()
        {
        }

        /// <summary>
        /// A null or blank order number, or one that is not an int, maps to 0; a null build date
        /// becomes the current local time.
        /// </summary>
        private ZCustomerOrder ZCustomerOrderMapper(IDataReader idr, Int32 siteId, string zGuid)
        {
            return
                new ZCustomerOrder(siteId,idr.GetInt32(idr.GetOrdinal("ID_CUST_ORDER")), idr.GetInt32(idr.GetOrdinal("ID_CUSTOMER")), idr.GetInt32(idr.GetOrdinal("ID_CUST_RESP")), idr.GetInt32(idr.GetOrdinal("ID_CUST_PROJECT")), int.TryParse(idr.IsDBNull(idr.GetOrdinal("CUST_ORDER_NUMBER")) || idr.GetString(idr.GetOrdinal("CUST_ORDER_NUMBER")).Trim().Length == 0 ? "0" : idr.GetString(idr.GetOrdinal("CUST_ORDER_NUMBER")), out int orderNumber) ? orderNumber : 0 , idr.IsDBNull(idr.GetOrdinal("CUST_ORDER_NAME")) ? string.Empty : idr.GetString(idr.GetOrdinal("CUST_ORDER_NAME"))
                    , idr.IsDBNull(idr.GetOrdinal("CUST_ORDER_DATE_BUILT")) ? DateTime.Now : idr.GetDateTime(idr.GetOrdinal("CUST_ORDER_DATE_BUILT"))
                   , zGuid
                );
        }

        /// <summary>
        /// Returns at most numberOfRows unconsumed orders, or null when none exist; an error is
        /// passed on to the caller.
        /// </summary>
        public ZCustomerOrderCollection GetZCustomerOrderList(int siteId, string zGuid, int numberOfRows)
        {

            ZCustomerOrderCollection cc = null;
            FbConnection cnn = new FbConnection(this.Connection);

            try
            {

                cnn.Open();
                FbTransaction transaction = cnn.BeginTransaction();

                using (FbCommand cmd = new FbCommand())
                {
                    // The row count is spliced into the FIRST clause as text, so it must be a
                    // non-negative integer the server accepts.
                    cmd.CommandText = "Select first " + numberOfRows.ToString() + " * from TB_Cust_Order where DATA_CONSUMED = 0";
                    cmd.Connection = cnn;
                    cmd.Transaction = transaction;
                    cmd.CommandType = CommandType.Text;

                    using (FbDataReader idr = cmd.ExecuteReader())
                    {
                        // PopulateCollection leaves the collection null when the reader has no
                        // rows.
                        cc = PopulateCollection<ZCustomerOrderCollection, ZCustomerOrder>(idr, siteId, zGuid, ZCustomerOrderMapper);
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
                if (cnn.State == ConnectionState.Open)
                {
                    cnn.Close();
                }
                cnn.Dispose();
            }
            return cc;
        }

        /// <summary>
        /// Marks every order in the collection consumed in one transaction; an error leaves all
        /// rows unchanged and is passed on to the caller.
        /// </summary>
        public void SetDataConsumed(ZCustomerOrderCollection cc)
        {
            FbConnection cnn = new FbConnection(this.Connection);

            try
            {
                cnn.Open();
                FbTransaction transaction = cnn.BeginTransaction();

                using (FbCommand cmd = new FbCommand())
                {
                    // Builds a comma-separated id list; the opening parenthesis is supplied by the
                    // command text below. For ids 4, 7 the tail is "4,7)".
                    string ids = "";
                    int index = 0;
                    foreach (ZCustomerOrder r in cc)
                    {
                        if (index > 0)
                        {
                            ids += ",";
                        }

                        ids += r.CustomerOrderId.ToString();
                        index++;
                    }
                    ids += ")";
                    // An empty collection yields "in ()", which the server rejects, so nothing is
                    // updated.
                    cmd.CommandText = "update TB_Cust_Order set DATA_CONSUMED = 1 where ID_CUST_ORDER in (" + ids;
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
