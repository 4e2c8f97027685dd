/*
 * Tests site backups and clones going through ServiceCallBackUp to the in-process analytics
 * server. Each test gets a new Service, which starts the server, and a reset database. The
 * constructor writes site.bak with seeded random bytes. A test uploads that file as BACKUP or
 * CLONE and checks the single record posted under SiteBackup or SiteClone. The backup test then
 * downloads the file through both download calls and compares the bytes. The last test stops the
 * server during the upload and checks that an error comes back and no record is posted.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

public class BackUpTests : IDisposable
{
    readonly Service service = new Service();
    readonly string folder = Path.Combine(Path.GetTempPath(), "BackUpTests-" + Guid.NewGuid());
    /// <summary>
    /// The file is 3 * 1024 * 1024 + 17 = 3,145,745 bytes.
    /// </summary>
    readonly byte[] bytes = new byte[3 * 1024 * 1024 + 17];

    public BackUpTests()
    {
        Db.Reset();
        Directory.CreateDirectory(folder);
        // Seed 5 gives the same file content on every run.
        new Random(5).NextBytes(bytes);
        File.WriteAllBytes(Path.Combine(folder, "site.bak"), bytes);
    }

    public void Dispose()
    {
        service.Dispose();
        Directory.Delete(folder, true);
    }

    string UploadInfo(string type)
    {
        return new JObject
        {
            ["FilePath"] = Path.Combine(folder, "site.bak"),
            ["SiteBackupName"] = "Nightly",
            ["BackupType"] = type
        }.ToString();
    }

    /// <summary>Uploads site.bak as the given type and returns the record the service keeps for it.</summary>
    JObject Upload(string type, string recordList)
    {
        string inData = UploadInfo(type);

        // An empty result means success. The "<site/>" xmlData comes back in the record's XmlData
        // field.
        Assert.Equal("", service.Wrapper.ServiceCallBackUp(service.Credentials(), "POST", "/ayeaye/LanreTec/Upload", ref inData, "<site/>", service.Callback));

        // The callback queues reports as "type: text", so this is a report of type Finished with
        // empty text.
        Assert.Equal("Finished: ", service.Reports.Last());
        // Assert.Single also fails if the list holds more than one record.
        return Assert.Single(service.Get("/ayeaye/LanreTec/" + recordList)).Value<JObject>();
    }

    [Fact]
    public void BackupIsKeptRecordedAndDownloadsBack()
    {
        int siteId = service.Register();

        JObject record = Upload("BACKUP", "SiteBackup");

        string guid = (string)record["SiteBackupGuid"];
        // SiteId comes from registration, ZGuid from the version row, and the ".bak" extension
        // from site.bak's name.
        Assert.Equal((siteId, "Nightly", ".bak", (string)Db.Exec("select GUID from TB_PDATA_VERSION"), "<site/>"),
            ((int)record["SiteId"], (string)record["SiteBackupName"], (string)record["SiteBackupExtension"],
             (string)record["ZGuid"], (string)record["SiteBackupXmlData"]));

        string restored = Path.Combine(folder, "restored.bak");
        // For GET, the ref argument carries the destination file path, and the call writes the
        // downloaded bytes there.
        Assert.Equal("", service.Wrapper.ServiceCallBackUp(service.Credentials(), "GET", "/ayeaye/LanreTec/SiteBackup/" + guid, ref restored, "", service.Callback));
        Assert.Equal(bytes, File.ReadAllBytes(restored));
        Assert.Equal("Finished: ", service.Reports.Last());

        string image = Path.Combine(folder, "image.bin");
        // The guid from the record also fetches the same bytes through ServiceCallGetImg.
        Assert.Equal("", service.Wrapper.ServiceCallGetImg(service.Credentials(), "GET", "/files/" + guid, ref image, service.Callback));
        Assert.Equal(bytes, File.ReadAllBytes(image));
    }

    [Fact]
    public void CloneIsRecordedAsSiteClone()
    {
        int siteId = service.Register();

        JObject record = Upload("CLONE", "SiteClone");

        Assert.Equal((siteId, "Nightly", ".bak", (string)Db.Exec("select GUID from TB_PDATA_VERSION"), "<site/>"),
            ((int)record["SiteId"], (string)record["SiteCloneName"], (string)record["SiteCloneExtension"],
             (string)record["ZGuid"], (string)record["SiteCloneXmlData"]));
        Assert.True(Guid.TryParse((string)record["SiteCloneGuid"], out Guid _));
        // Get gives null when the call fails, so a clone leaves no SiteBackup list at all.
        Assert.Null(service.Get("/ayeaye/LanreTec/SiteBackup"));
    }

    [Fact]
    public void FailedUploadIsReportedAndNoRecordIsPosted()
    {
        service.Register();
        string inData = UploadInfo("BACKUP");

        // The service goes away just as the file is about to go up.
        string result = service.Wrapper.ServiceCallBackUp(service.Credentials(), "POST", "/ayeaye/LanreTec/Upload", ref inData, "<site/>",
            (type, text, read) => { if (text == "Uploading the data") service.Dispose(); return service.Callback(type, text, read); });

        // Any non-empty result is the failure message.
        Assert.NotEqual("", result);
        // The report that comes before posting the record never appears, so nothing was recorded.
        Assert.DoesNotContain("Sync in progress: Uploading the Site backup info", service.Reports);
    }
}
