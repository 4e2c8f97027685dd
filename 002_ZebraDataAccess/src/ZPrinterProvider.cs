using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using Zebra.Entities;

namespace Zebra.DataAccess
{
    /// <summary>
    /// Reads unconsumed printer rows in batches and flags them consumed afterwards.
    /// </summary>
    public class ZPrinterProvider : BaseStorage, IZPrinter
    {
        public ZPrinterProvider()
        {
        }

        /// <summary>
        /// PR_NAME is read without a null check, so a null name throws; a null build date becomes
        /// the current local time.
        /// </summary>
        private ZPrinter ZPrinterMapper(IDataReader idr, Int32 siteId, string zGuid)
        {
            return
                new ZPrinter(siteId, idr.GetInt32(idr.GetOrdinal("ID_PRINTER")), idr.GetString(idr.GetOrdinal("PR_NAME"))
                    , idr.IsDBNull(idr.GetOrdinal("PR_DATE_BUILT")) ? DateTime.Now : idr.GetDateTime(idr.GetOrdinal("PR_DATE_BUILT"))
                   , zGuid
                );
        }

        /// <summary>
        /// Up to numberOfRows unconsumed printers; null when none exist or on any swallowed error.
        /// </summary>
        public ZPrinterCollection GetZPrinterList(int siteId, string zGuid, int numberOfRows)
        {

            ZPrinterCollection cc = null;
            FbConnection cnn = new FbConnection(this.Connection);

            try
            {

                cnn.Open();
                FbTransaction transaction = cnn.BeginTransaction();
                IDataReader idr = null;

                using (FbCommand cmd = new FbCommand())
                {
                    // numberOfRows is concatenated into the FIRST clause and must be a valid
                    // integer.
                    cmd.CommandText = "Select first " + numberOfRows.ToString() + " * from TB_PDATA_PRINTER where DATA_CONSUMED = 0";
                    cmd.Connection = cnn;
                    cmd.Transaction = transaction;
                    cmd.CommandType = CommandType.Text;

                    using (FbDataReader r = cmd.ExecuteReader())
                    {
                        idr = r;

                        using (r)
                        {
                            // Collection stays null when no row is read.
                            cc = PopulateCollection<ZPrinterCollection, ZPrinter>(idr, siteId, zGuid, ZPrinterMapper);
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
                // Closes the connection but does not dispose it.
                if (cnn.State == ConnectionState.Open)
                {
                    cnn.Close();
                }
            }
            return cc;
        }

        /// <summary>
        /// Flags the listed printers consumed in one transaction; failures are swallowed.
        /// </summary>
        public void SetDataConsumed(ZPrinterCollection cc)
        {
            FbConnection cnn = new FbConnection(this.Connection);

            try
            {
                cnn.Open();
                FbTransaction transaction = cnn.BeginTransaction();

                using (FbCommand cmd = new FbCommand())
                {
                    // No opening parenthesis here; the command text adds it. Ids 2, 8 give "2,8)".
                    string custinList = "";
                    int index = 0;
                    foreach (ZPrinter r in cc)
                    {
                        if (index > 0)
                        {
                            custinList += ",";
                        }

                        custinList += r.PrinterId.ToString();
                        index++;
                    }
                    custinList += ")";
                    // An empty collection leaves "in ()", which fails, so no row changes.
                    cmd.CommandText = "update TB_PDATA_PRINTER set DATA_CONSUMED = 1 where ID_PRINTER in (" + custinList;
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
