/*
 * Checks ZCustomerCollection's list behaviour, using CustomerId to tell items apart. It covers
 * RemoveAll, CopyTo's argument checks, the Find methods, and the collection seen through the
 * non-generic IList.
 */
using System;
using System.Collections;
using System.Linq;
using Xunit;
using Zebra.Entities;

public class EntityCollectionTests
{
    static ZCustomerCollection Make(params int[] ids)
    {
        var c = new ZCustomerCollection();
        foreach (int id in ids)
            c.Add(new ZCustomer { CustomerId = id });
        return c;
    }

    static int[] Ids(System.Collections.Generic.IEnumerable<ZCustomer> items)
    {
        return items.Select(c => c.CustomerId).ToArray();
    }

    [Fact]
    public void RemoveAllKeepsOrderAndReturnsTheRemoved()
    {
        ZCustomerCollection c = Make(1, 2, 3, 4, 5, 6);

        var removed = c.RemoveAll(x => x.CustomerId % 2 == 0);

        Assert.Equal(new[] { 1, 3, 5 }, Ids(c));
        Assert.Equal(new[] { 2, 4, 6 }, Ids(removed));
        // Removing with no match returns an empty result, and a null predicate throws.
        Assert.Empty(c.RemoveAll(x => false));
        Assert.Throws<ArgumentNullException>(() => c.RemoveAll(null));
    }

    [Fact]
    public void CopyToChecksItsArguments()
    {
        ZCustomerCollection c = Make(1, 2, 3);

        Assert.Throws<ArgumentNullException>(() => c.CopyTo(null, 0));
        Assert.Throws<ArgumentOutOfRangeException>(() => c.CopyTo(new ZCustomer[5], -1));
        // Three items from index 3 need slots 3 to 5, but the array only has 0 to 4, so this
        // throws.
        Assert.Throws<ArgumentException>(() => c.CopyTo(new ZCustomer[5], 3));
        Assert.Throws<ArgumentException>(() => c.CopyTo(new ZCustomer[5], 5));
        // An empty collection copies nothing, and this call must not throw even with a null array.
        Make().CopyTo(null, 0);

        var array = new ZCustomer[5];
        c.CopyTo(array, 2);
        Assert.Equal(new[] { 1, 2, 3 }, Ids(array.Skip(2)));
        // Only slots 2 to 4 are written; the earlier slots stay null.
        Assert.Null(array[1]);
    }

    [Fact]
    public void FindFamilyReturnsFirstAllAndLastMatches()
    {
        ZCustomerCollection c = Make(1, 12, 3, 14, 5);
        Predicate<ZCustomer> big = x => x.CustomerId > 10;

        Assert.Equal(12, c.Find(big).CustomerId);
        Assert.Null(c.Find(x => x.CustomerId > 99));
        Assert.Equal(new[] { 12, 14 }, Ids(c.FindAll(big)));
        Assert.Equal(1, c.FindIndex(big));
        Assert.Equal(-1, c.FindIndex(x => x.CustomerId > 99));
        Assert.Equal(14, c.FindLast(big).CustomerId);
        Assert.Null(c.FindLast(x => x.CustomerId > 99));

        var lazy = c.FindAll(null);
        // FindAll(null) does not throw when called; the null predicate only fails once the result
        // is enumerated.
        Assert.Throws<ArgumentNullException>(() => lazy.GetEnumerator().MoveNext());
    }

    [Fact]
    public void NonGenericListView()
    {
        ZCustomerCollection c = Make(1, 2);
        IList list = c;
        var added = new ZCustomer { CustomerId = 3 };

        // IList.Add returns the new item's index: 2, after the items 1 and 2.
        Assert.Equal(2, list.Add(added));
        Assert.Equal(2, list.IndexOf(added));
        Assert.True(list.Contains(added));
        Assert.False(list.Contains("not a customer"));
        Assert.Equal(-1, list.IndexOf("not a customer"));
        // An object of another type is not found and is not removed, and the call does not throw;
        // only Add rejects it.
        list.Remove("not a customer");
        Assert.Equal(3, list.Count);
        Assert.Throws<InvalidCastException>(() => list.Add("not a customer"));

        // After this, the list is [3, 2, 3]. Remove takes the first 3, which leaves ids 2 and 3.
        list[0] = added;
        Assert.Same(added, c[0]);
        list.Remove(added);
        Assert.Equal(new[] { 2, 3 }, Ids(c));

        var objects = new object[3];
        list.CopyTo(objects, 1);
        Assert.Equal(new object[] { null, c[0], c[1] }, objects);
    }
}
