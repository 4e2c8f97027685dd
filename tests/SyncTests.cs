/*
 * Tests ZebraSync end to end against the in-process analytics server. The tests fill every data
 * table through Db, register the site, sync, and read each table's list back from
 * /analytics/DataBase/<list>. The checks cover SiteId and ZGuid on each item, the new-database
 * notice, progress reports in table order, and flagging rows consumed so that a second sync sends
 * nothing new. Further tests cover the row limit, previews sent only on request, an unregistered
 * site, a callback answering false, and database errors that leave rows pending.
 */
using System;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using Newtonsoft.Json.Linq;
using Xunit;
using Zebra.DataAccess;

public class SyncTests : IDisposable
{
    /// <summary>
    /// Each test gets a new server and wrapper; Dispose stops the server.
    /// </summary>
    readonly Service service = new Service();

    public SyncTests()
    {
        Db.Reset();
    }

    public void Dispose()
    {
        service.Dispose();
    }

    /// <summary>One pending row in every table; values follow from the id.</summary>
    static void AddRows(int id, byte[] preview)
    {
        // Row values follow from id. For id 1 these are order number "401", total size 5000000001,
        // height 21.25, dots 6000000001 and 31 copies, the values Lists expects. The two large
        // values are above the int range. Foreign keys point to id 1.
        Db.Insert("TB_CUSTOMER", "ID_CUSTOMER, CUST_NAME", id, "Customer " + id);
        Db.Insert("TB_CUST_ORDER", "ID_CUST_ORDER, ID_CUSTOMER, ID_CUST_RESP, ID_CUST_PROJECT, CUST_ORDER_NUMBER", id, 1, 1, 1, "40" + id);
        Db.Insert("TB_CUST_PROJECT", "ID_CUST_PROJECT, ID_CUSTOMER, CUST_PROJECT_NAME", id, 1, "Project " + id);
        Db.Insert("TB_CUST_RESP", "ID_CUST_RESP, ID_CUSTOMER, CUST_RESP_NAME", id, 1, "Resp " + id);
        Db.Insert("TB_PDATA_DESPOOL", "ID_DESPOOL, ID_JOB, ID_PRINTER, ID_MEDIATYPE, DP_MEDIAWIDTHMM, DP_MEDIALENGTHMM, " +
                  "DP_COSTFACTORPERSQMETER, DP_COPIESPRINTED, DP_TOTALSIZE", id, 1, 1, 1, 1f, 2f, 3f, 4, 5000000000L + id);
        Db.Insert("TB_PDATA_IMAGE", "ID_IMAGE, ID_JOB, IG_WIDTHMM, IG_HEIGHTMM", id, 1, 10.5f, 20.25f + id);
        Db.Insert("TB_PDATA_INK", "ID_INK, ID_JOB, IK_DEVPRIMCOL, IK_UNITPERDOT, IK_DOTS, IK_CORRECTION, IK_COSTFACTORPERMILLILITER",
                  id, 1, 2, 3, 6000000000L + id, 1f, 0.5f);
        Db.Insert("TB_PDATA_JOB", "ID_JOB, ID_PRINTER, ID_PRINTENV, ID_MEDIATYPE, JB_JOBID, JB_JOBNAME, JB_COPIESTOPRINT, " +
                  "JB_MEDIAWIDTHMM, JB_CONSUMEMEDIAMM, JB_JOBWIDTHMM, JB_JOBLENGTHMM, JB_COSTFACTORPERSQMETER, JB_COSTFACTORPERHOUR, " +
                  "JB_CURRENCYCODE, JB_COSTFACTORPRINTERPERSQM, ID_CUST_ORDER, JB_PREVIEW",
                  id, 1, 1, 1, 77, "Job " + id, 2, 1f, 1f, 1f, 1f, 1f, 1f, 978, 1f, id, preview);
        Db.Insert("TB_PDATA_MEDIATYPE", "ID_MEDIATYPE, ME_NAME", id, "Media " + id);
        Db.Insert("TB_PDATA_PRINTENV", "ID_PRINTENV, PE_NAME", id, "Env " + id);
        Db.Insert("TB_PDATA_PRINTER", "ID_PRINTER, PR_NAME", id, "Printer " + id);
        Db.Insert("TB_PDATA_RIP", "ID_RIP, ID_JOB, ID_PRINTER, RP_COPIESPRINTED", id, 1, 1, 30 + id);
    }

    /// <summary>Each table's list, its key property, and a property with the value that AddRows gives id 1.</summary>
    static readonly (string list, string key, string property, object value)[] Lists =
    {
        ("Customer", "CustomerId", "CustomerName", "Customer 1"),
        ("CustomerOrder", "CustomerOrderId", "CustomerOrderNumber", 401),
        ("CustomerProject", "CustomerProjectId", "CustomerProjectName", "Project 1"),
        ("CustomerResp", "CustomerRespId", "CustomerRespName", "Resp 1"),
        ("Despool", "DespoolId", "DespoolTotalSize", 5000000001L),
        ("Image", "ImageId", "ImageHeight", 21.25f),
        ("Ink", "InkId", "InkDots", 6000000001L),
        ("Job", "JobId", "JobName", "Job 1"),
        ("MediaType", "MediaTypeId", "MediaTypeName", "Media 1"),
        ("PrintEnv", "PrintEnvId", "PrintEnvName", "Env 1"),
        ("Printer", "PrinterId", "PrinterName", "Printer 1"),
        ("Rip", "RipId", "RipCopiesPrinted", 31),
    };

    /// <summary>
    /// The report texts in the order the sync sends the tables; each one appears as "Sync in
    /// progress: Sending &lt;step&gt;".
    /// </summary>
    static readonly string[] Steps =
    {
        "customer data", "customer order data", "customer project data", "customer resp", "Despool", "Image", "Ink",
        "Job", "MediaType", "PrintEnv", "Printer", "Rip"
    };

    string Sync(int rows, bool previews)
    {
        return service.Wrapper.ZebraSync(service.Credentials(), rows, previews, service.Callback);
    }

    [Fact]
    public void SyncSendsThePendingRowsOfEveryTableOnce()
    {
        int siteId = service.Register();
        byte[] preview = { 1, 2, 3, 250 };
        AddRows(1, preview);
        string zGuid = (string)Db.Exec("select GUID from TB_PDATA_VERSION");

        Assert.Equal("", Sync(100, true));

        foreach (var l in Lists)
        {
            JObject item = Assert.Single(service.Get("/analytics/DataBase/" + l.list)).Value<JObject>();
            Assert.Equal((siteId, 1, zGuid), ((int)item["SiteId"], (int)item[l.key], (string)item["ZGuid"]));
            // Converting to the expected value's own type makes 401 compare as an int, 21.25f as a
            // float and 5000000001 as a long.
            Assert.Equal(l.value, item[l.property].ToObject(l.value.GetType()));
        }
        // The four preview bytes, including 250, must come back unchanged.
        Assert.Equal(preview, service.Get("/analytics/DataBase/Job")[0]["JobPreview"].ToObject<byte[]>());
        JToken notice = Assert.Single(service.Get("/analytics/DataBase/NewDataBaseVersion"));
        // The notice's guid field is named "ZGui", and the test reads it under that name.
        Assert.Equal((siteId, zGuid), ((int)notice["SiteId"], (string)notice["ZGui"]));
        // A successful sync clears NEW_DATABASE, so the notice is sent only once.
        Assert.Equal(0, Db.Exec("select NEW_DATABASE from TB_PDATA_VERSION"));
        // The reports are the twelve sending steps followed by one report with empty type and
        // text.
        Assert.Equal(Steps.Select(s => "Sync in progress: Sending " + s).Concat(new[] { ": " }), service.Reports);

        Assert.All(Db.Tables, t => Assert.Equal(0, Db.Count(t, "DATA_CONSUMED = 0")));
        // Every row is now consumed and NEW_DATABASE is 0, so a second sync adds no rows and no
        // second notice.
        Assert.Equal("", Sync(100, true));
        Assert.All(Lists, l => Assert.Single(service.Get("/analytics/DataBase/" + l.list)));
        Assert.Single(service.Get("/analytics/DataBase/NewDataBaseVersion"));
    }

    [Fact]
    public void RowsToSyncBoundEachPostAndPreviewsGoOnlyWhenAsked()
    {
        service.Register();
        for (int id = 1; id <= 3; id++)
            AddRows(id, new byte[] { 7 });

        // Three rows are pending per table; a limit of 2 sends two rows to each list and leaves
        // one row per table pending.
        Assert.Equal("", Sync(2, false));

        Assert.All(Lists, l => Assert.Equal(2, service.Get("/analytics/DataBase/" + l.list).Count));
        // With previews off, JobPreview is sent as JSON null.
        Assert.All(service.Get("/analytics/DataBase/Job"), job => Assert.Equal(JTokenType.Null, job["JobPreview"].Type));
        Assert.All(Db.Tables, t => Assert.Equal(1, Db.Count(t, "DATA_CONSUMED = 0")));
    }

    [Fact]
    public void UnregisteredSiteReturnsThe404AndSendsNothing()
    {
        // The site is never registered, so the site lookup answers 404 and that code shows in the
        // result.
        AddRows(1, null);

        string result = Sync(100, true);

        Assert.Contains("404", result);
        Assert.Null(service.Get("/analytics/DataBase/NewDataBaseVersion"));
        Assert.All(Lists, l => Assert.Null(service.Get("/analytics/DataBase/" + l.list)));
        // Nothing is posted and no row is flagged.
        Assert.All(Db.Tables, t => Assert.Equal(1, Db.Count(t, "DATA_CONSUMED = 0")));
    }

    [Fact]
    public void CallbackAnsweringFalseStopsTheSync()
    {
        service.Register();
        AddRows(1, null);
        service.Answer = false;

        // The first report is answered false, so the sync stops before any list is posted.
        Assert.Equal("Callback error", Sync(100, true));

        Assert.Null(service.Get("/analytics/DataBase/Customer"));
    }

    [Fact]
    public void DatabaseFailuresAreReportedAndTheirRowsStayPending()
    {
        service.Register();
        AddRows(1, null);

        // The host holds the customer row, so it can't be flagged.
        using (var conn = new FbConnection(new BaseStorage().Connection))
        {
            conn.Open();
            // This open transaction holds the customer row, so the sync's attempt to flag it fails
            // with Firebird's update-conflict message; the rollback releases the row.
            FbTransaction host = conn.BeginTransaction();
            new FbCommand("update TB_CUSTOMER set CUST_NAME = 'held'", conn, host).ExecuteNonQuery();
            Assert.Contains("update conflicts with concurrent update", Sync(100, true));
            host.Rollback();
        }
        // Because flagging failed, the customer row stays pending and is sent again by the next
        // sync.
        Assert.Equal(1, Db.Count("TB_CUSTOMER", "DATA_CONSUMED = 0"));

        // A job without a copies count can't be read.
        Db.Exec("update TB_PDATA_JOB set JB_COPIESTOPRINT = null");
        // The second sync fails at reading jobs, after the earlier tables were sent and flagged.
        Assert.NotEqual("", Sync(100, true));
        Assert.Equal(0, Db.Count("TB_CUSTOMER", "DATA_CONSUMED = 0"));
        Assert.Null(service.Get("/analytics/DataBase/Job"));
        // No Job list is posted and the job row stays pending.
        Assert.Equal(1, Db.Count("TB_PDATA_JOB", "DATA_CONSUMED = 0"));
    }
}
