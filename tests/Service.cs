using System;
using System.Collections.Concurrent;
using System.IO;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using PelveRix;
using Xunit;

/// <summary>
/// The analytics stand-in started in-process for one test on port 9444 (where GetToken asks), and
/// CWebServiceWrapper called as a host calls it, with credentials XML and a callback that records
/// each report.
/// </summary>
sealed class Service : IDisposable
{
    const string ClientId = "test-client", Secret = "test-secret", UserName = "operator", Password = "op-pass";

    AnalyticsServer.Server server = new AnalyticsServer.Server(9444, ClientId, Secret, UserName, Password);
    public readonly CWebServiceWrapper Wrapper = new CWebServiceWrapper();
    public readonly ConcurrentQueue<string> Reports = new ConcurrentQueue<string>();
    public readonly string SiteGuid = Guid.NewGuid().ToString();
    public bool Answer = true;

    public Service()
    {
        server.Start();
    }

    /// <summary>Stops the stand-in; a test may stop it early.</summary>
    public void Dispose()
    {
        server?.Dispose();
        server = null;
    }

    public bool Callback(string type, string text, long bytes)
    {
        Reports.Enqueue(type + ": " + text);
        return Answer;
    }

    public string Credentials(string password = Password, string url = "http://localhost:9444")
    {
        var credentials = new CWebServiceWrapper.SysaRioCredentials
        {
            UserData = new CWebServiceWrapper.UserData { MachineName = Environment.MachineName, UserName = UserName, Password = password },
            SiteData = new CWebServiceWrapper.SiteData { WebServiceURL = url, Guid = SiteGuid, ClientID = ClientId, SecretID = Secret }
        };
        using (var writer = new StringWriter())
        {
            new XmlSerializer(typeof(CWebServiceWrapper.SysaRioCredentials)).Serialize(writer, credentials);
            return writer.ToString();
        }
    }

    public string Call(string method, string path, ref string data)
    {
        return Wrapper.ServiceCall(Credentials(), method, path, ref data, Callback);
    }

    /// <summary>Registers the site and returns its SiteId.</summary>
    public int Register()
    {
        string data = "";
        Assert.Equal("", Call("POST", "/esonline/config/sites", ref data));
        return (int)JObject.Parse(data)["SiteId"];
    }

    /// <summary>The list the service keeps for the path; null when it has none.</summary>
    public JArray Get(string path)
    {
        string data = "";
        return Call("GET", path, ref data) == "" ? JArray.Parse(data) : null;
    }
}
