using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using Zebra.Entities;

namespace Zebra.DataAccess
{
    /// <summary>
    /// Reads unconsumed ink-usage rows in batches and flags them consumed afterwards.
    /// </summary>
    public class ZInkProvider : BaseStorage, IZInk
    {
        public ZInkProvider()
        {
        }

        private ZInk ZInkMapper(IDataReader idr, Int32 siteId, string zGuid)
        {
            // All ink amounts and INK_NAME are read as non-null ints; a null in any of them throws
            // and the whole batch is lost to the swallowed error.
            return
                new ZInk(siteId, idr.GetInt32(idr.GetOrdinal("ID_INK")), idr.GetInt32(idr.GetOrdinal("ID_JOB")), idr.GetInt32(idr.GetOrdinal("ID_PRINTER"))
                    , idr.GetInt32(idr.GetOrdinal("INK_YELLOW")),idr.GetInt32(idr.GetOrdinal("INK_MAGENTA")), idr.GetInt32(idr.GetOrdinal("INK_CYAN")),idr.GetInt32(idr.GetOrdinal("INK_BLACK")),idr.GetInt32(idr.GetOrdinal("INK_NAME"))
                    , idr.IsDBNull(idr.GetOrdinal("RP_DATE_BUILT")) ? DateTime.Now : idr.GetDateTime(idr.GetOrdinal("RP_DATE_BUILT"))
                   , zGuid
                );
        }

        /// <summary>
        /// Up to numberOfRows unconsumed ink rows; null when none or on error.
        /// </summary>
        public ZInkCollection GetZInkList(int siteId, string zGuid, int numberOfRows)
        {

            ZInkCollection cc = null;
            FbConnection cnn = new FbConnection(this.Connection);

            try
            {

                cnn.Open();
                FbTransaction transaction = cnn.BeginTransaction();
                IDataReader idr = null;

                using (FbCommand cmd = new FbCommand())
                {
                    // The count goes into the FIRST clause as text and must be a valid integer.
                    cmd.CommandText = "Select first " + numberOfRows.ToString() + " * from TB_PDATA_INK where DATA_CONSUMED = 0";
                    cmd.Connection = cnn;
                    cmd.Transaction = transaction;
                    cmd.CommandType = CommandType.Text;

                    using (FbDataReader r = cmd.ExecuteReader())
                    {
                        idr = r;

                        using (r)
                        {
                            cc = PopulateCollection<ZInkCollection, ZInk>(idr, siteId, zGuid, ZInkMapper);
                        }
                    }
                    idr.Close();
                    transaction.Commit();

                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The connection is closed here but not disposed.
                if (cnn.State == ConnectionState.Open)
                {
                    cnn.Close();
                }
            }
            return cc;
        }

        /// <summary>
        /// Marks the listed ink rows consumed in one transaction; failures are silent.
        /// </summary>
        public void SetDataConsumed(ZInkCollection cc)
        {
            FbConnection cnn = new FbConnection(this.Connection);

            try
            {
                cnn.Open();
                FbTransaction transaction = cnn.BeginTransaction();

                using (FbCommand cmd = new FbCommand())
                {
                    // The list includes both parentheses; ids 1, 6 give "(1,6)". An empty
                    // collection gives "()", which the server rejects.
                    string custinList = "(";
                    int index = 0;
                    foreach (ZInk r in cc)
                    {
                        if (index > 0)
                        {
                            custinList +=  ",";
                        }

                        custinList += r.InkId.ToString();
                        index++;
                    }
                    custinList += ")";
                    cmd.CommandText = "update TB_PDATA_INK set DATA_CONSUMED = 1 where ID_INK in " + custinList;
                    cmd.Connection = cnn;
                    cmd.Transaction = transaction;
                    cmd.CommandType = CommandType.Text;
                    cmd.ExecuteNonQuery();
                    transaction.Commit();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (cnn.State == ConnectionState.Open)
                {
                    cnn.Close();
                }
            }
        }
    }
}
