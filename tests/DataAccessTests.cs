/*
 * Tests ZCustomerOrderService and DataVersionService directly against the database, without the
 * web service. Every test starts from Db.Reset, which empties the tables and flags the version row
 * new. AddOrder writes rows with DATA_CONSUMED = 0 (pending) unless told otherwise. The tests
 * cover how pending orders map to entities, the defaults used for missing values, the row limit,
 * the null given when nothing is pending, SetDataConsumed, and the version update.
 */
using System;
using System.Linq;
using Xunit;
using Zebra.DataAccess;
using Zebra.Entities;

public class DataAccessTests
{
    /// <summary>
    /// The foreign ids are derived from id: order 7 gets customer 107, resp 207 and project 307,
    /// which the mapping test checks.
    /// </summary>
    static void AddOrder(int id, string number, string name, object built, int consumed = 0)
    {
        Db.Insert("TB_CUST_ORDER", "ID_CUST_ORDER, ID_CUSTOMER, ID_CUST_RESP, ID_CUST_PROJECT, CUST_ORDER_NUMBER, " +
                  "CUST_ORDER_NAME, CUST_ORDER_DATE_BUILT, DATA_CONSUMED", id, id + 100, id + 200, id + 300, number, name, built, consumed);
    }

    static int[] PendingOrderIds()
    {
        var list = ZCustomerOrderService.GetZCustomerOrderList(1, "g", 100);
        // GetZCustomerOrderList gives null when no rows are pending, so that case becomes an empty
        // array.
        return list == null ? new int[0] : list.Select(o => o.CustomerOrderId).OrderBy(i => i).ToArray();
    }

    [Fact]
    public void PendingRowsComeBackMapped()
    {
        Db.Reset();
        var built = new DateTime(2026, 3, 4, 5, 6, 7);
        AddOrder(7, "1234", "Order A", built);
        // Order 8 is already consumed, so only order 7 comes back.
        AddOrder(8, "99", "Sent before", built, consumed: 1);

        ZCustomerOrderCollection list = ZCustomerOrderService.GetZCustomerOrderList(5, "zguid", 10);

        ZCustomerOrder o = Assert.Single(list);
        // The text "1234" maps to the int 1234; SiteId and ZGuid come from the arguments, not from
        // the row.
        Assert.Equal((5, 7, 107, 207, 307, 1234, "Order A", built, "zguid"),
            (o.SiteId, o.CustomerOrderId, o.CustomerId, o.CustomerRespId, o.CustomerProjectId, o.CustomerOrderNumber,
             o.CustomerOrderName, o.CustomerOrderCreationDate, o.ZGuid));
    }

    [Fact]
    public void NullColumnsAndOrderNumbersThatAreNoIntMapToDefaults()
    {
        Db.Reset();
        AddOrder(1, null, null, null);
        AddOrder(2, "  ", null, null);
        // A null number, a blank one and "A-17" all map to 0, null names map to empty, and null
        // dates map to the time of the call.
        AddOrder(3, "A-17", null, null);

        DateTime before = DateTime.Now;
        ZCustomerOrderCollection list = ZCustomerOrderService.GetZCustomerOrderList(1, "g", 10);

        Assert.Equal(3, list.Count);
        foreach (ZCustomerOrder o in list)
        {
            Assert.Equal(0, o.CustomerOrderNumber);
            Assert.Equal(string.Empty, o.CustomerOrderName);
            Assert.InRange(o.CustomerOrderCreationDate, before, DateTime.Now);
        }
    }

    [Fact]
    public void NumberOfRowsBoundsTheBatchAndNothingPendingGivesNull()
    {
        Db.Reset();
        Assert.Null(ZCustomerOrderService.GetZCustomerOrderList(1, "g", 10));

        for (int id = 1; id <= 3; id++)
            AddOrder(id, "1", "o", DateTime.Now);

        // Three rows are pending, but a limit of 2 returns two of them.
        Assert.Equal(2, ZCustomerOrderService.GetZCustomerOrderList(1, "g", 2).Count);
    }

    [Fact]
    public void SetDataConsumedFlagsExactlyTheListedRows()
    {
        Db.Reset();
        for (int id = 1; id <= 4; id++)
            AddOrder(id, "1", "o", DateTime.Now);
        ZCustomerOrderCollection list = ZCustomerOrderService.GetZCustomerOrderList(1, "g", 10);
        // Orders 2 and 4 are dropped from the list before flagging, so only 1 and 3 are marked,
        // and 2 and 4 stay pending.
        list.RemoveAll(o => o.CustomerOrderId == 2 || o.CustomerOrderId == 4);

        ZCustomerOrderService.SetDataConsumed(list);

        Assert.Equal(new[] { 2, 4 }, PendingOrderIds());
    }

    [Fact]
    public void DataVersionIsReadAndUpdateClearsNewDatabase()
    {
        Db.Reset();

        DataVersion version = DataVersionService.GetDataVersion();

        // After Db.Reset, NEW_DATABASE is 1; version id and VE are 1 in this database.
        Assert.Equal((1, 1, 1), (version.VersionId, version.VersionVe, version.NewDataBase));
        Assert.Equal(Db.Exec("select GUID from TB_PDATA_VERSION"), version.Guid);

        DataVersionService.UpdateDataVersion(version);

        DataVersion after = DataVersionService.GetDataVersion();
        // The update clears only NewDataBase; the id, VE and guid stay the same.
        Assert.Equal((1, 1, 0, version.Guid), (after.VersionId, after.VersionVe, after.NewDataBase, after.Guid));
    }
}
