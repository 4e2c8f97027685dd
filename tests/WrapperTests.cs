/*
 * xUnit tests that drive a wrapper through a Service fixture and check what each call returns and
 * writes back through its ref argument. An empty returned string counts as success, and a failure
 * carries the HTTP status. The tests cover site registration, a create, read, update and delete
 * round trip, a rejected password, byte filling and stack-trace formatting.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

public class WrapperTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so every test gets its own Service, which
    /// Dispose releases.
    /// </summary>
    readonly Service service = new Service();

    public void Dispose()
    {
        service.Dispose();
    }

    [Fact]
    public void RegisteringTheSiteSendsTheCredentialsSite()
    {
        string data = "ignored";

        // The call overwrites data with the body it sent, so the site JSON can be parsed from it.
        Assert.Equal("", service.Call("POST", "/esonline/config/sites", ref data));

        JObject site = JObject.Parse(data);
        Assert.Equal((1, service.SiteGuid, Environment.MachineName, true),
            ((int)site["SiteId"], (string)site["SiteGuid"], (string)site["SiteName"], (bool)site["SiteIsActive"]));
    }

    [Fact]
    public void ServiceCallSendsEachMethod()
    {
        string data = "{\"Id\":1,\"Text\":\"one\"}";
        Assert.Equal("", service.Call("POST", "/analytics/Notes", ref data));
        data = "[{\"Id\":2,\"Text\":\"two\"},{\"Id\":3,\"Text\":\"three\"}]";
        // Posting an array adds each element, so the GET returns one, two and three in order.
        Assert.Equal("", service.Call("POST", "/analytics/Notes", ref data));

        data = "";
        Assert.Equal("", service.Call("GET", "/analytics/Notes", ref data));
        Assert.Equal(new[] { "one", "two", "three" }, JArray.Parse(data).Values<string>("Text"));

        data = "[{\"Id\":4,\"Text\":\"four\"},{\"Id\":5,\"Text\":\"five\"}]";
        // After this PUT and deleting Id 4, only "five" is left, so the PUT replaced the whole
        // list.
        Assert.Equal("", service.Call("PUT", "/analytics/Notes", ref data));
        data = "4";
        Assert.Equal("", service.Call("DELETE", "/analytics/Notes", ref data));

        Assert.Equal(new[] { "five" }, service.Get("/analytics/Notes").Values<string>("Text"));
        Assert.False(ServicePointManager.SecurityProtocol.HasFlag(SecurityProtocolType.Ssl3));
    }

    [Fact]
    public void WrongPasswordReturnsThe401AndLeavesData()
    {
        string data = "as it was";

        string result = service.Wrapper.ServiceCall(service.Credentials("wrong"), "GET", "/analytics/Notes", ref data, service.Callback);

        Assert.Contains("401", result);
        Assert.Equal("as it was", data);

        // A URL without a port still asks port 9444 for the token.
        string file = "unused";
        Assert.Contains("401", service.Wrapper.ServiceCallGetImg(service.Credentials("wrong", "http://localhost"), "GET", "/files/x", ref file, service.Callback));
    }

    [Fact]
    public void ServiceCall2KeepsTheFirstByteAndFillsTheRest()
    {
        byte[] data = { 200, 9 };

        // The call grows the two-byte array to 128 bytes, keeps byte 0 and sets each later byte to
        // its own index.
        Assert.Equal("", service.Wrapper.ServiceCall2(service.Credentials(), "GET", "/any", ref data, service.Callback));

        Assert.Equal(128, data.Length);
        Assert.Equal(200, data[0]);
        for (int i = 1; i < 128; i++)
            Assert.Equal(i, data[i]);
    }

    static int thrownAt;
    static int Line([CallerLineNumber] int line = 0) => line;
    /// <summary>
    /// NoInlining keeps Thrower as a separate frame, so its name and recorded line show in the
    /// trace.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static void Thrower() { thrownAt = Line(); throw new InvalidOperationException(); }

    [Fact]
    public void GetAllFootprintsNamesFileMethodAndLine()
    {
        Exception ex = Record.Exception(() => Thrower());

        string footprints = service.Wrapper.GetAllFootprints(ex);

        Assert.Contains("WrapperTests.cs, Method:Thrower, LineNumber: " + thrownAt + "  -->  ", footprints);

        // Thrown where no frame has a line number, as in a build without debug symbols.
        Task<int> pop = Task.Run(new Func<int>(new Stack<int>().Pop));
        // Popping an empty Stack throws, and Wait wraps that in an AggregateException, hence
        // InnerException.
        Exception noLines = Record.Exception(() => pop.Wait()).InnerException;
        Assert.Contains(noLines.Message, service.Wrapper.GetAllFootprints(noLines));
    }
}
