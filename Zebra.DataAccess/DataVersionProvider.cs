/*
 * Reads and updates the version record in TB_PDATA_VERSION, and each call uses its own connection
 * and transaction. GetDataVersion maps the first row returned, and UpdateDataVersion clears
 * NEW_DATABASE on the row that matches the given VersionId. Both methods catch database errors and
 * discard them, so callers get a null result or no effect rather than an exception.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public class DataVersionProvider : BaseStorage, IDataVersion
    {
        public DataVersionProvider()
        {
        }

        private DataVersion DataVersionMapper(IDataReader idr)
        {
            // A null GUID becomes an empty string. The three integer columns are read with no null
            // check.
            return
                new DataVersion(idr.GetInt32(idr.GetOrdinal("ID_VERSION")), idr.GetInt32(idr.GetOrdinal("VE_VERSION")), idr.GetInt32(idr.GetOrdinal("NEW_DATABASE")), 
                    idr.IsDBNull(idr.GetOrdinal("GUID")) ? string.Empty : idr.GetString(idr.GetOrdinal("GUID"))
                );
        }

        public DataVersion GetDataVersion()
        {

            DataVersion cc = null;
            // Connection is evaluated before the try, so a failure reading the ini file reaches
            // the caller even though query errors below are caught.
            FbConnection cnn = new FbConnection(this.Connection);

            try
            {

                cnn.Open();
                FbTransaction transaction = cnn.BeginTransaction();

                using (FbCommand cmd = new FbCommand())
                {
                    cmd.CommandText = "Select * from TB_PDATA_VERSION";
                    cmd.Connection = cnn;
                    cmd.Transaction = transaction;
                    cmd.CommandType = CommandType.Text;

                    using (FbDataReader idr = cmd.ExecuteReader())
                    {
                        // Only the first row is mapped, and any further rows are ignored.
                        if (idr.Read())
                            cc = DataVersionMapper(idr);
                    }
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
                cnn.Dispose();
            }


            // Null when the table is empty or when an error inside the try was caught.
            return cc;
        }

        public void UpdateDataVersion(DataVersion cc)
        {
            FbConnection cnn = new FbConnection(this.Connection);

            try
            {
                cnn.Open();
                FbTransaction transaction = cnn.BeginTransaction();

                using (FbCommand cmd = new FbCommand())
                {
                    // VersionId 2 gives "... where ID_VERSION = 2". A null cc fails inside the try
                    // and is discarded like any other error.
                    cmd.CommandText = "update TB_PDATA_VERSION set NEW_DATABASE = 0 where ID_VERSION = " + cc.VersionId.ToString();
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
                cnn.Dispose();
            }
        }
    }
}
