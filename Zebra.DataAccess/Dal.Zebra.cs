/*
 * Six providers move pending rows out of the Firebird tables TB_PDATA_PRINTER, TB_PDATA_PRINTENV,
 * TB_PDATA_MEDIATYPE, TB_PDATA_JOB, TB_PDATA_INK and TB_PDATA_IMAGE in two steps. A Get...List
 * call selects up to numberOfRows rows whose DATA_CONSUMED is 0 and turns each row into an entity
 * through a private mapper, which stamps every entity with the caller's siteId and zGuid. The
 * caller then passes that collection to SetDataConsumed, which sets DATA_CONSUMED to 1 by the
 * table's key column, so later reads no longer match those rows. Each call builds its own
 * FbConnection from the inherited Connection value and runs its own transaction, so the providers
 * keep no state between calls and the read and the flag are committed separately.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using Zebra.Entities;

namespace Zebra.DataAccess
{
    /// <summary>
    /// Reads printer rows with DATA_CONSUMED = 0 in batches and flags handed-on rows as consumed.
    /// Every connection opens and closes inside a single call.
    /// </summary>
    public class ZPrinterProvider : BaseStorage, IZPrinter
    {
        /// <summary>
        /// Has no setup of its own; every method reads the inherited Connection member at call time
        /// and uses it as the connection string.
        /// </summary>
        public ZPrinterProvider()
            : base() { }

        /// <summary>
        /// Passed to PopulateCollection as the per-row mapper. Columns are found by name through
        /// GetOrdinal, so the column order of SELECT * does not matter, but a missing column makes
        /// GetOrdinal throw. A NULL PR_DATE_BUILT becomes DateTime.Now at the moment of mapping, so
        /// the same NULL row read twice gets two different dates.
        /// </summary>
        private ZPrinter ZPrinterMapper(IDataReader idr, int siteId, string zGuid)
        {
            // ZPrinter is keyed by ID_PRINTER, and SetDataConsumed later uses PrinterId to flag
            // this same row.
            return new ZPrinter(siteId,
                                idr.GetInt32(idr.GetOrdinal("ID_PRINTER")),
                                ((idr.IsDBNull(idr.GetOrdinal("PR_NAME"))) ? string.Empty : idr.GetString(idr.GetOrdinal("PR_NAME"))),
                                ((idr.IsDBNull(idr.GetOrdinal("PR_DATE_BUILT"))) ? System.DateTime.Now : idr.GetDateTime(idr.GetOrdinal("PR_DATE_BUILT"))),
                                zGuid);
        }

        /// <summary>
        /// Returns at most numberOfRows unconsumed printers. It does not flag them, so calling it
        /// again before SetDataConsumed returns the same rows.
        /// </summary>
        public ZPrinterCollection GetZPrinterList(int siteId, string zGuid, int numberOfRows)
        {
            // Declared outside the try so it can be returned after the finally block has closed
            // the connection.
            ZPrinterCollection cc = null;
            FbConnection conn;
            // Created before the try so the finally block can reach conn even when Open throws.
            conn = new FbConnection(this.Connection);
            try
            {
                conn.Open();
                // The SELECT runs inside this explicit transaction, and the command is bound to it
                // below.
                FbTransaction trans = conn.BeginTransaction();
                // The command is disposed when this block ends; the transaction commit and the
                // connection cleanup follow afterwards.
                using (FbCommand cmd = new FbCommand())
                {
                    // FIRST caps the batch at numberOfRows. Example: numberOfRows 500 gives
                    // "Select first 500 * from TB_PDATA_PRINTER where DATA_CONSUMED = 0". The
                    // number goes straight into the SQL text, so it must be a count the server
                    // accepts.
                    cmd.CommandText = "Select first " + numberOfRows.ToString() + " * from TB_PDATA_PRINTER where DATA_CONSUMED = 0";
                    cmd.Connection = conn;
                    cmd.Transaction = trans;
                    cmd.CommandType = CommandType.Text;

                    // The reader's using block ends before the commit, so the reader is closed by
                    // the time the transaction finishes.
                    using (FbDataReader idr = cmd.ExecuteReader())
                    {
                        // Every row goes through ZPrinterMapper with the same siteId and zGuid;
                        // what comes back for an empty result is whatever PopulateCollection
                        // produces.
                        cc = PopulateCollection<ZPrinterCollection, ZPrinter>(idr, siteId, zGuid, ZPrinterMapper);
                    }
                }
                // The read transaction is committed only after every row is mapped. A mapping
                // failure skips this commit, and the finally block then closes the connection.
                trans.Commit();
            }
            catch (Exception) { throw; }
            finally
            {
                // Open fails before state changes, so this check avoids closing a connection that
                // never opened. Dispose runs in both cases.
                if (conn.State == ConnectionState.Open)
                    conn.Close();
                conn.Dispose();
            }
            // Returns null when no row is pending; an exception is passed on to the caller. Callers
            // must check for null before using the list or passing it to SetDataConsumed.
            return cc;
        }

        /// <summary>
        /// Sets DATA_CONSUMED = 1 on every printer in cc with one UPDATE in one transaction. Either
        /// all ids are flagged or none are, because any error skips the commit.
        /// </summary>
        public void SetDataConsumed(ZPrinterCollection cc)
        {
            // cc must not be null: the foreach below would throw NullReferenceException after the
            // connection opened, and the finally block would still close it.
            FbConnection conn;
            conn = new FbConnection(this.Connection);
            try
            {
                conn.Open();
                // One transaction covers the single UPDATE, whatever the number of ids.
                FbTransaction trans = conn.BeginTransaction();
                using (FbCommand cmd = new FbCommand())
                {
                    string ids = "";
                    int i = 0;
                    // Builds a comma-separated id list. The counter lets only the first id go
                    // without a leading comma.
                    foreach (ZPrinter P in cc)
                    {
                        if (i > 0)
                            ids += ",";

                        ids += P.PrinterId.ToString();
                        i++;
                    }
                    // Closes the list opened in the command text below. Example: ids 4, 7 and 9
                    // build "4,7,9)", so the statement ends "where ID_PRINTER in (4,7,9)". An
                    // empty collection gives "in ()", which the database rejects, and the catch
                    // below passes that error on.
                    ids += ")";
                    // An id listed twice in cc is harmless, because IN matches each row once.
                    cmd.CommandText = "update TB_PDATA_PRINTER set DATA_CONSUMED = 1 where ID_PRINTER in (" + ids;

                    cmd.Connection = conn;
                    cmd.Transaction = trans;
                    cmd.CommandType = CommandType.Text;
                    // The affected-row count returned here is not checked, so ids with no matching
                    // row pass without error, and rows already flagged are simply set to 1 again.
                    cmd.ExecuteNonQuery();
                    // The commit sits inside the using block, so it runs before the command is
                    // disposed. Without it, closing the connection rolls the update back.
                    trans.Commit();
                }
            }
            catch (Exception) { throw; }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
                conn.Dispose();
            }
        }
    }

    /// <summary>
    /// Same read-then-flag pattern as the printer provider, on TB_PDATA_PRINTENV keyed by
    /// ID_PRINTENV.
    /// </summary>
    public class ZPrintEnvProvider : BaseStorage, IZPrintEnv
    {
        /// <summary>
        /// Has no setup of its own; the connection string comes from the inherited Connection
        /// member.
        /// </summary>
        public ZPrintEnvProvider()
            : base() { }

        /// <summary>
        /// Mirrors the printer mapper with PE_ columns. ID_PRINTENV must be non-NULL, since
        /// GetInt32 on a NULL value throws; a NULL PE_NAME gives string.Empty and a NULL
        /// PE_DATE_BUILT the local time of the read.
        /// </summary>
        private ZPrintEnv ZPrintEnvMapper(IDataReader idr, int siteId, string zGuid)
        {
            return new ZPrintEnv(siteId,
                                idr.GetInt32(idr.GetOrdinal("ID_PRINTENV")),
                                ((idr.IsDBNull(idr.GetOrdinal("PE_NAME"))) ? string.Empty : idr.GetString(idr.GetOrdinal("PE_NAME"))),
                                ((idr.IsDBNull(idr.GetOrdinal("PE_DATE_BUILT"))) ? System.DateTime.Now : idr.GetDateTime(idr.GetOrdinal("PE_DATE_BUILT"))),
                                zGuid);
        }

        /// <summary>
        /// Reads at most numberOfRows rows of TB_PDATA_PRINTENV still marked 0 and leaves them
        /// unflagged, so they stay eligible until SetDataConsumed runs on the result.
        /// </summary>
        public ZPrintEnvCollection GetZPrintEnvList(int siteId, string zGuid, int numberOfRows)
        {
            ZPrintEnvCollection cc = null;
            FbConnection conn;
            conn = new FbConnection(this.Connection);
            try
            {
                conn.Open();
                FbTransaction trans = conn.BeginTransaction();
                using (FbCommand cmd = new FbCommand())
                {
                    // Example: numberOfRows 50 gives "Select first 50 * from TB_PDATA_PRINTENV
                    // where DATA_CONSUMED = 0". With no ORDER BY, the server chooses which pending
                    // rows fill the batch when more than 50 are waiting.
                    cmd.CommandText = "Select first " + numberOfRows.ToString() + " * from TB_PDATA_PRINTENV where DATA_CONSUMED = 0";
                    cmd.Connection = conn;
                    cmd.Transaction = trans;
                    cmd.CommandType = CommandType.Text;

                    using (FbDataReader idr = cmd.ExecuteReader())
                    {
                        cc = PopulateCollection<ZPrintEnvCollection, ZPrintEnv>(idr, siteId, zGuid, ZPrintEnvMapper);
                    }
                }
                // Committed only after all rows are mapped; the reader was already disposed by its
                // using block.
                trans.Commit();
            }
            catch (Exception) { throw; }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
                conn.Dispose();
            }
            return cc;
        }

        /// <summary>
        /// Flags by ID_PRINTENV, the PrintEnvId each entity got from ZPrintEnvMapper. Example:
        /// entities with ids 2 and 5 give "update TB_PDATA_PRINTENV set DATA_CONSUMED = 1 where
        /// ID_PRINTENV in (2,5)".
        /// </summary>
        public void SetDataConsumed(ZPrintEnvCollection cc)
        {
            FbConnection conn;
            conn = new FbConnection(this.Connection);
            try
            {
                conn.Open();
                FbTransaction trans = conn.BeginTransaction();
                using (FbCommand cmd = new FbCommand())
                {
                    string ids = "";
                    int i = 0;
                    // The counter i only decides whether a comma goes before the id; it is not
                    // used after the loop.
                    foreach (ZPrintEnv P in cc)
                    {
                        if (i > 0)
                            ids += ",";

                        ids += P.PrintEnvId.ToString();
                        i++;
                    }
                    // As with printers, an empty cc yields "in ()". The update then fails and
                    // nothing is flagged.
                    ids += ")";
                    cmd.CommandText = "update TB_PDATA_PRINTENV set DATA_CONSUMED = 1 where ID_PRINTENV in (" + ids;

                    cmd.Connection = conn;
                    cmd.Transaction = trans;
                    cmd.CommandType = CommandType.Text;

                    // If this throws, Commit is skipped, the exception passes on unchanged and the
                    // finally block closes the connection with nothing flagged.
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                }
            }
            catch (Exception) { throw; }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
                conn.Dispose();
            }
        }
    }

    /// <summary>
    /// Same pattern on TB_PDATA_MEDIATYPE, keyed by ID_MEDIATYPE.
    /// </summary>
    public class ZMediaTypeProvider : BaseStorage, IZMediaType
    {
        public ZMediaTypeProvider()
            : base() { }

        /// <summary>
        /// Same shape as the other mappers: ID_MEDIATYPE is required, a NULL ME_NAME falls back to
        /// an empty string and a NULL ME_DATE_BUILT to the current local time.
        /// </summary>
        private ZMediaType ZMediaTypeMapper(IDataReader idr, int siteId, string zGuid)
        {
            return new ZMediaType(siteId,
                                idr.GetInt32(idr.GetOrdinal("ID_MEDIATYPE")),
                                ((idr.IsDBNull(idr.GetOrdinal("ME_NAME"))) ? "" : idr.GetString(idr.GetOrdinal("ME_NAME"))),
                                ((idr.IsDBNull(idr.GetOrdinal("ME_DATE_BUILT"))) ? System.DateTime.Now : idr.GetDateTime(idr.GetOrdinal("ME_DATE_BUILT"))),
                                zGuid);
        }

        /// <summary>
        /// Reads one batch of pending media types; they stay eligible for later reads until
        /// SetDataConsumed flags them.
        /// </summary>
        public ZMediaTypeCollection GetZMediaTypeList(int siteId, string zGuid, int numberOfRows)
        {
            ZMediaTypeCollection cc = null;
            FbConnection conn;
            conn = new FbConnection(this.Connection);
            try
            {
                conn.Open();
                FbTransaction trans = conn.BeginTransaction();
                using (FbCommand cmd = new FbCommand())
                {
                    // Same template as the other providers with only the table name changed;
                    // numberOfRows becomes part of the SQL text.
                    cmd.CommandText = "Select first " + numberOfRows.ToString() + " * from TB_PDATA_MEDIATYPE where DATA_CONSUMED = 0";
                    cmd.Connection = conn;
                    cmd.Transaction = trans;
                    cmd.CommandType = CommandType.Text;

                    using (FbDataReader idr = cmd.ExecuteReader())
                    {
                        cc = PopulateCollection<ZMediaTypeCollection, ZMediaType>(idr, siteId, zGuid, ZMediaTypeMapper);
                    }
                }
                // Committed after mapping; a failure in ZMediaTypeMapper skips this and the
                // exception reaches the caller.
                trans.Commit();
            }
            catch (Exception) { throw; }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
                conn.Dispose();
            }
            return cc;
        }

        /// <summary>
        /// Flags by ID_MEDIATYPE, using the MediaTypeId values that ZMediaTypeMapper read from that
        /// column.
        /// </summary>
        public void SetDataConsumed(ZMediaTypeCollection cc)
        {
            FbConnection conn;
            conn = new FbConnection(this.Connection);
            try
            {
                conn.Open();
                FbTransaction trans = conn.BeginTransaction();
                using (FbCommand cmd = new FbCommand())
                {
                    string ids = "";
                    int i = 0;
                    // cc must not be null; a null collection makes this foreach throw
                    // NullReferenceException inside the try, and the finally block still closes
                    // the connection.
                    foreach (ZMediaType MT in cc)
                    {
                        if (i > 0)
                            ids += ",";

                        ids += MT.MediaTypeId.ToString();
                        i++;
                    }
                    ids += ")";
                    cmd.CommandText = "update TB_PDATA_MEDIATYPE set DATA_CONSUMED = 1 where ID_MEDIATYPE in (" + ids;

                    cmd.Connection = conn;
                    cmd.Transaction = trans;
                    cmd.CommandType = CommandType.Text;

                    // The UPDATE runs in trans, so other transactions do not see the flags until
                    // the Commit that follows.
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                }
            }
            catch (Exception) { throw; }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
                conn.Dispose();
            }
        }        
    }

    /// <summary>
    /// Same pattern on TB_PDATA_JOB. Each job row points to a printer, a print environment and a
    /// media type by id.
    /// </summary>
    public class ZJobProvider : BaseStorage, IZJob
    {
        public ZJobProvider()
            : base() { }

        /// <summary>
        /// Only the name, the three dates, JB_JOBGUID and JB_PREVIEW are checked for NULL. A NULL
        /// in any int or float column makes GetInt32 or GetFloat throw, and that throw aborts the
        /// whole batch.
        /// </summary>
        private ZJob ZJobMapper(IDataReader idr, int siteId, string zGuid)
        {
            // Arguments are positional, so each must stay in the slot the ZJob constructor
            // expects; several floats sit side by side, where a swap would still compile. ID_JOB
            // is the key later used by SetDataConsumed, while ID_PRINTER, ID_PRINTENV and
            // ID_MEDIATYPE carry the job's links. Each NULL date falls back to DateTime.Now on its
            // own, so two NULL dates in one row can differ slightly, and a NULL JB_PREVIEW gives a
            // null byte array rather than an empty one.
            return new ZJob(siteId,
                            idr.GetInt32(idr.GetOrdinal("ID_JOB")),
                            idr.GetInt32(idr.GetOrdinal("ID_PRINTER")),
                            idr.GetInt32(idr.GetOrdinal("ID_PRINTENV")),
                            idr.GetInt32(idr.GetOrdinal("ID_MEDIATYPE")),
                            idr.GetInt32(idr.GetOrdinal("JB_JOBID")),
                            ((idr.IsDBNull(idr.GetOrdinal("JB_JOBNAME"))) ? "" : idr.GetString(idr.GetOrdinal("JB_JOBNAME"))),
                            ((idr.IsDBNull(idr.GetOrdinal("JB_CREATED"))) ? System.DateTime.Now : idr.GetDateTime(idr.GetOrdinal("JB_CREATED"))),
                            idr.GetInt32(idr.GetOrdinal("JB_COPIESTOPRINT")),
                            idr.GetFloat(idr.GetOrdinal("JB_MEDIAWIDTHMM")),
                            idr.GetFloat(idr.GetOrdinal("JB_CONSUMEMEDIAMM")),
                            idr.GetFloat(idr.GetOrdinal("JB_JOBWIDTHMM")),
                            idr.GetFloat(idr.GetOrdinal("JB_JOBLENGTHMM")),
                            idr.GetFloat(idr.GetOrdinal("JB_COSTFACTORPERSQMETER")),
                            idr.GetFloat(idr.GetOrdinal("JB_COSTFACTORPERHOUR")),
                            idr.GetInt32(idr.GetOrdinal("JB_CURRENCYCODE")),
                            idr.GetFloat(idr.GetOrdinal("JB_COSTFACTORPRINTERPERSQM")),
                            ((idr.IsDBNull(idr.GetOrdinal("JB_PRENVTIME"))) ? System.DateTime.Now : idr.GetDateTime(idr.GetOrdinal("JB_PRENVTIME"))),
                            ((idr.IsDBNull(idr.GetOrdinal("JB_DATE_BUILT"))) ? System.DateTime.Now : idr.GetDateTime(idr.GetOrdinal("JB_DATE_BUILT"))),
                            ((idr.IsDBNull(idr.GetOrdinal("JB_JOBGUID"))) ? "" : idr.GetString(idr.GetOrdinal("JB_JOBGUID"))),
                            idr.GetInt32(idr.GetOrdinal("ID_CUST_ORDER")),
                            zGuid,
                            ((idr.IsDBNull(idr.GetOrdinal("JB_PREVIEW"))) ? null : SharedTools.GetBytes(idr, idr.GetOrdinal("JB_PREVIEW"))));
        }        

        /// <summary>
        /// Jobs are read without their ink or image rows; those arrive through ZInkProvider and
        /// ZImageProvider as separate batches, linked by ID_JOB.
        /// </summary>
        public ZJobCollection GetZJobList(int siteId, string zGuid, int numberOfRows)
        {
            ZJobCollection cc = null;
            FbConnection conn;
            conn = new FbConnection(this.Connection);
            try
            {
                conn.Open();
                FbTransaction trans = conn.BeginTransaction();
                using (FbCommand cmd = new FbCommand())
                {
                    // SELECT * also fetches JB_PREVIEW, which the mapper reads through
                    // SharedTools.GetBytes when it is not NULL.
                    cmd.CommandText = "Select first " + numberOfRows.ToString() + " * from TB_PDATA_JOB where DATA_CONSUMED = 0";
                    cmd.Connection = conn;
                    cmd.Transaction = trans;
                    cmd.CommandType = CommandType.Text;

                    using (FbDataReader idr = cmd.ExecuteReader())
                    {
                        cc = PopulateCollection<ZJobCollection, ZJob>(idr, siteId, zGuid, ZJobMapper);
                    }
                }
                // Committed after the whole batch is mapped, so a NULL in any unchecked numeric
                // column stops the batch before this point.
                trans.Commit();
            }
            catch (Exception) { throw; }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
                conn.Dispose();
            }
            return cc;
        }

        /// <summary>
        /// The ids come from each ZJob's JobId; an id with no matching row in TB_PDATA_JOB simply
        /// matches nothing.
        /// </summary>
        public void SetDataConsumed(ZJobCollection cc)
        {
            FbConnection conn;
            conn = new FbConnection(this.Connection);
            try
            {
                conn.Open();
                FbTransaction trans = conn.BeginTransaction();
                using (FbCommand cmd = new FbCommand())
                {
                    string ids = "";
                    int i = 0;
                    // cc must not be null, or this foreach throws before any SQL is built.
                    foreach (ZJob J in cc)
                    {
                        if (i > 0)
                            ids += ",";

                        ids += J.JobId.ToString();
                        i++;
                    }
                    ids += ")";
                    // Rows are flagged by ID_JOB, the table key, not by JB_JOBID, which is mapped
                    // separately.
                    cmd.CommandText = "update TB_PDATA_JOB set DATA_CONSUMED = 1 where ID_JOB in (" + ids;

                    cmd.Connection = conn;
                    cmd.Transaction = trans;
                    cmd.CommandType = CommandType.Text;

                    // Flagging a job here leaves its ink and image rows untouched; each of those
                    // tables keeps its own DATA_CONSUMED.
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                }
            }
            catch (Exception) { throw; }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
                conn.Dispose();
            }
        }
    }

    /// <summary>
    /// Same pattern on TB_PDATA_INK. Each ink row belongs to a job through ID_JOB.
    /// </summary>
    public class ZInkProvider : BaseStorage, IZInk
    {
        public ZInkProvider()
            : base() { }

        private ZInk ZInkMapper(IDataReader idr, int siteId, string zGuid)
        {
            // IK_DOTS is read with GetInt64, unlike the other counts, so dot totals beyond the int
            // range fit. Every numeric column here has no NULL check and throws on NULL; only
            // IK_DATE_BUILT falls back to the current time.
            return new ZInk(siteId,
                            idr.GetInt32(idr.GetOrdinal("ID_INK")),
                            idr.GetInt32(idr.GetOrdinal("ID_JOB")),
                            idr.GetInt32(idr.GetOrdinal("IK_DEVPRIMCOL")),
                            idr.GetInt32(idr.GetOrdinal("IK_UNITPERDOT")),
                            idr.GetInt64(idr.GetOrdinal("IK_DOTS")),
                            idr.GetFloat(idr.GetOrdinal("IK_CORRECTION")),
                            idr.GetFloat(idr.GetOrdinal("IK_COSTFACTORPERMILLILITER")),
                            ((idr.IsDBNull(idr.GetOrdinal("IK_DATE_BUILT"))) ? System.DateTime.Now : idr.GetDateTime(idr.GetOrdinal("IK_DATE_BUILT"))),
                            zGuid);
        }

        /// <summary>
        /// Reads pending ink rows on their own, so a batch may hold inks whose job was flagged in
        /// an earlier batch or has not been read yet.
        /// </summary>
        public ZInkCollection GetZInkList(int siteId, string zGuid, int numberOfRows)
        {
            ZInkCollection cc = null;
            FbConnection conn;
            conn = new FbConnection(this.Connection);
            try
            {
                conn.Open();
                FbTransaction trans = conn.BeginTransaction();
                using (FbCommand cmd = new FbCommand())
                {
                    // Example: numberOfRows 1000 gives "Select first 1000 * from TB_PDATA_INK
                    // where DATA_CONSUMED = 0".
                    cmd.CommandText = "Select first " + numberOfRows.ToString() + " * from TB_PDATA_INK where DATA_CONSUMED = 0";
                    cmd.Connection = conn;
                    cmd.Transaction = trans;
                    cmd.CommandType = CommandType.Text;

                    using (FbDataReader idr = cmd.ExecuteReader())
                    {
                        cc = PopulateCollection<ZInkCollection, ZInk>(idr, siteId, zGuid, ZInkMapper);
                    }
                }
                // Committed only after ZInkMapper has handled every row.
                trans.Commit();
            }
            catch (Exception) { throw; }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
                conn.Dispose();
            }
            return cc;
        }

        /// <summary>
        /// Flags by ID_INK, using the InkId values that ZInkMapper read.
        /// </summary>
        public void SetDataConsumed(ZInkCollection cc)
        {
            FbConnection conn;
            conn = new FbConnection(this.Connection);
            try
            {
                conn.Open();
                FbTransaction trans = conn.BeginTransaction();
                using (FbCommand cmd = new FbCommand())
                {
                    string ids = "";
                    int i = 0;
                    // Example: inks with ids 10 and 11 build "10,11" and, after the closing
                    // parenthesis, "where ID_INK in (10,11)".
                    foreach (ZInk ink in cc)
                    {
                        if (i > 0)
                            ids += ",";

                        ids += ink.InkId.ToString();
                        i++;
                    }
                    ids += ")";
                    cmd.CommandText = "update TB_PDATA_INK set DATA_CONSUMED = 1 where ID_INK in (" + ids;

                    cmd.Connection = conn;
                    cmd.Transaction = trans;
                    cmd.CommandType = CommandType.Text;

                    // If this throws, Commit is skipped and the finally block closes the
                    // connection with no ink rows flagged.
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                }
            }
            catch (Exception) { throw; }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
                conn.Dispose();
            }
        }
    }

    /// <summary>
    /// Same pattern on TB_PDATA_IMAGE. Each image row belongs to a job through ID_JOB.
    /// </summary>
    public class ZImageProvider : BaseStorage, IZImage
    {
        public ZImageProvider()
            : base() { }

        private ZImage ZImageMapper(IDataReader idr, int siteId, string zGuid)
        {
            // IG_WIDTHMM and IG_HEIGHTMM are read with GetFloat and need non-NULL values; only
            // IG_DATE_BUILT has a fallback, the current time.
            return new ZImage(siteId,
                            idr.GetInt32(idr.GetOrdinal("ID_IMAGE")),
                            idr.GetInt32(idr.GetOrdinal("ID_JOB")),
                            idr.GetFloat(idr.GetOrdinal("IG_WIDTHMM")),
                            idr.GetFloat(idr.GetOrdinal("IG_HEIGHTMM")),
                            ((idr.IsDBNull(idr.GetOrdinal("IG_DATE_BUILT"))) ? System.DateTime.Now : idr.GetDateTime(idr.GetOrdinal("IG_DATE_BUILT"))),
                            zGuid);
        }

        /// <summary>
        /// Reads pending image rows in the same way as the other providers, independently of the
        /// jobs they point to.
        /// </summary>
        public ZImageCollection GetZImageList(int siteId, string zGuid, int numberOfRows)
        {
            ZImageCollection cc = null;
            FbConnection conn;
            conn = new FbConnection(this.Connection);
            try
            {
                conn.Open();
                FbTransaction trans = conn.BeginTransaction();
                using (FbCommand cmd = new FbCommand())
                {
                    cmd.CommandText = "Select first " + numberOfRows.ToString() + " * from TB_PDATA_IMAGE where DATA_CONSUMED = 0";
                    cmd.Connection = conn;
                    cmd.Transaction = trans;
                    cmd.CommandType = CommandType.Text;

                    using (FbDataReader idr = cmd.ExecuteReader())
                    {
                        cc = PopulateCollection<ZImageCollection, ZImage>(idr, siteId, zGuid, ZImageMapper);
                    }
                }
                // Commit after reading; if ZImageMapper throws, this is skipped and the exception
                // passes on.
                trans.Commit();
            }
            catch (Exception) { throw; }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
                conn.Dispose();
            }
            return cc;
        }

        /// <summary>
        /// Flags by ID_IMAGE, using the ImageId values taken from the collection read earlier.
        /// </summary>
        public void SetDataConsumed(ZImageCollection cc)
        {
            FbConnection conn;
            conn = new FbConnection(this.Connection);
            try
            {
                conn.Open();
                FbTransaction trans = conn.BeginTransaction();
                using (FbCommand cmd = new FbCommand())
                {
                    string ids = "";
                    int i = 0;
                    foreach (ZImage image in cc)
                    {
                        if (i > 0)
                            ids += ",";

                        ids += image.ImageId.ToString();
                        i++;
                    }
                    ids += ")";
                    // The id list holds only integers from ImageId, so the concatenated SQL
                    // contains digits and commas only.
                    cmd.CommandText = "update TB_PDATA_IMAGE set DATA_CONSUMED = 1 where ID_IMAGE in (" + ids;

                    cmd.Connection = conn;
                    cmd.Transaction = trans;
                    cmd.CommandType = CommandType.Text;

                    // One statement flags the whole batch, so the SQL text grows with the size of
                    // cc, since every id becomes part of it.
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                }
            }
            catch (Exception) { throw; }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
                conn.Dispose();
            }
        }
    }
}
