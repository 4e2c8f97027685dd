/*
 * Provides a blocking client for one web service. Each public entry point first deserializes an
 * XML credentials string into shared state, then fetches an OAuth2 bearer token from port 9444 of
 * the configured host, then sends HTTP requests against the configured base URL. ServiceCall is
 * the general JSON request that the other methods build on. ServiceCallGetImg and the GET branch
 * of ServiceCallBackUp stream a response into a local file, and the POST branch uploads a file as
 * multipart form data while a background poller reports progress. ZebraSync walks a fixed list of
 * local tables, posting unsent rows and marking them consumed only after the server accepts them;
 * the request methods return an empty string for success and non-empty text for failure.
 */
using System;
using System.IO;
using System.Net.Http;                                  // For HTTPClient, ...
using System.Threading.Tasks;                           // Task
using System.Xml;                                       // For XmlDocument
using System.Xml.Serialization;                         // For XmlSerializer
using System.Net;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using Zebra.DataAccess;
using Zebra.Entities;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace PelveRix
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated for COM clients, so they reach
    /// these methods only through the IServiceCall interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CWebServiceWrapper : IServiceCall
    {
        /// <summary>
        /// Written only through ServiceName, which ServiceCall2 sets; the request methods take a
        /// parameter of the same name that shadows this field, so they build URLs from their
        /// argument and never from this value.
        /// </summary>
        private string serviceName = string.Empty;
        /// <summary>
        /// Shared by the methods of the instance: each public entry point overwrites it by parsing
        /// its credentials argument first, and GetToken, GenerateSiteInfo and the URL building read
        /// it afterwards, so it holds the credentials of the most recent call unless replaced
        /// through UserDataCred.
        /// </summary>
        private SysaRioCredentials userDataCred;

        /// <summary>
        /// MachineName becomes the site name sent to the sites endpoint; UserName and Password go
        /// into the password-grant token request, where a null value is sent as empty.
        /// </summary>
        public class UserData
        {
            public string MachineName { get; set; }
            public string UserName { get; set; }
            public string Password { get; set; }
        }

        /// <summary>
        /// WebServiceURL is prefixed to every service path and is the source of the token host,
        /// Guid identifies the site in request paths and in the site JSON, and ClientID with
        /// SecretID form the Basic authorization of the token request.
        /// </summary>
        public class SiteData
        {
            public string WebServiceURL { get; set; }
            public string Guid { get; set; }
            public string ClientID { get; set; }
            public string SecretID { get; set; }
        }

        /// <summary>
        /// Root type for XmlSerializer, so the credentials XML needs a root element named
        /// SysaRioCredentials with UserData and SiteData child elements whose children match the
        /// property names.
        /// </summary>
        public class SysaRioCredentials
        {
            public UserData UserData { get; set; }
            public SiteData SiteData { get; set; }
        }

        public string ServiceName { get => serviceName; set => serviceName = value; }
        public SysaRioCredentials UserDataCred { get => userDataCred; set => userDataCred = value; }

        /// <summary>
        /// Must run before GenerateSiteInfo, GetToken or any URL building, because they all
        /// dereference userDataCred and its UserData or SiteData without null checks; malformed XML
        /// makes Deserialize throw InvalidOperationException.
        /// </summary>
        private void ParseUserData(string credentials)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SysaRioCredentials));

            using (StringReader reader = new StringReader(credentials))
            {
                // Replaces the whole object, so elements missing from the XML leave their
                // properties null instead of keeping values from an earlier call.
                userDataCred = (SysaRioCredentials)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Payload for the sites endpoint, built only by GenerateSiteInfo; the constructor values
        /// are what the server receives for every field not set there.
        /// </summary>
        public class Site
        {
            /// <summary>
            /// SiteId and CustomerId start at 0, SiteIsActive at true, and HModified takes the
            /// local clock time at construction.
            /// </summary>
            public Site()
            {
                SiteId = 0;
                SiteIsActive = true;
                CustomerId = 0;

                HUserId = 0;
                HModified = DateTime.Now;
            }
            public int SiteId { get; set; }
            public bool SiteIsActive { get; set; }
            public int CustomerId { get; set; }
            public string SiteName { get; set; }
            public string SiteGuid { get; set; }
            public int HUserId { get; set; }
            public DateTime HModified { get; set; }
        }

        /// <summary>
        /// Requires ParseUserData to have run; ServiceCall sends this JSON in place of the caller's
        /// data when the path is the sites endpoint.
        /// </summary>
        private string GenerateSiteInfo()
        {
            Site site = new Site
            {
                SiteGuid = userDataCred.SiteData.Guid,
                SiteName = userDataCred.UserData.MachineName
            };

            using (StringWriter writer = new StringWriter())
            {
                // Newtonsoft writes every public property with default settings, giving text like
                // {"SiteId":0,"SiteIsActive":true,"CustomerId":0,"SiteName":"PC1",...} with
                // HModified as an ISO 8601 date.
                new JsonSerializer().Serialize(writer, site);
                return writer.ToString();
            }
        }

        /// <summary>
        /// On success it returns an empty string and data holds the response body. On an HTTP error
        /// it returns the response description, on a token failure the token request's error text,
        /// and on any exception the GetAllFootprints text. Every caller tests the result with
        /// IsNullOrEmpty, so that contract must hold. httpMethod is compared case-sensitively, so
        /// "post" is sent without a body.
        /// </summary>
        public string ServiceCall(
            string credentials,
            string httpMethod,
            string serviceName,
            ref string data,
            WebServiceCallBack callback)
        {
            string result = "";

            try
            {
                // SecurityProtocol is a process-wide static, so this also applies to every other
                // connection the process opens; it is set before the first request of the call,
                // the token request included.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // Parsing inside the try means malformed credentials come back as footprint text
                // instead of an exception.
                ParseUserData(credentials);

                // Exact, case-sensitive match; for this one path the caller's data is discarded
                // and the generated site JSON is sent instead, provided the method is POST or PUT.
                if (serviceName.Equals("/esonline/config/sites"))
                {
                    data = GenerateSiteInfo();
                }

                string token = "";

                // Every ServiceCall fetches its own token, so a ZebraSync run with a new database
                // version and all twelve tables non-empty makes fourteen token requests.
                result = GetToken(ref token);

                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                HttpClientHandler handler = new System.Net.Http.HttpClientHandler();

                using (HttpClient httpClient = new HttpClient(handler))
                {
                    // DELETE passes the record key in data as an extra path segment, so
                    // serviceName "/x/Item" with data "42" becomes "/x/Item/42", and no body is
                    // sent.
                    if (httpMethod.Equals("DELETE"))
                    {
                        serviceName = serviceName + "/" + data;
                    }
                    using (var request = new HttpRequestMessage(new HttpMethod(httpMethod), UserDataCred.SiteData.WebServiceURL + serviceName))
                    {
                        // TryAddWithoutValidation stores the header text exactly as built, without
                        // parsing it into an AuthenticationHeaderValue.
                        request.Headers.TryAddWithoutValidation("Authorization", "Bearer  " + token);

                        // Only POST and PUT carry a body: data is sent as UTF-8 text with the
                        // content type replaced by plain application/json. For GET and DELETE the
                        // outgoing data is not sent, but it is still overwritten with the reply.
                        if (httpMethod.Equals("POST") || httpMethod.Equals("PUT"))
                        {
                            request.Content = new StringContent(data);                              // Fill the body of the request with the services data
                            request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");   // This is a JSON request
                        }

                        // SendAsync runs on the thread pool while Wait blocks, which keeps this
                        // method synchronous for its callers; a failure surfaces from Wait as an
                        // AggregateException and is formatted by the catch below.
                        var task = Task.Run(() => httpClient.SendAsync(request));
                        task.Wait();

                        HttpResponseMessage response = task.Result;

                        // HttpResponseMessage.ToString lists status code, reason phrase, version
                        // and headers, so the text is never empty and callers see a failure.
                        if (!response.IsSuccessStatusCode)
                        {
                            return response.ToString();
                        }

                        // The body is read in full as a string; for DELETE as well, data ends up
                        // holding the server's reply rather than the key that was sent.
                        var task2 = Task.Run(() => response.Content.ReadAsStringAsync());
                        task2.Wait();

                        data = task2.Result;
                    }
                }
            }
            catch (Exception ex)
            {
                // GetAllFootprints always starts with "Message: ", so the result is non-empty and
                // callers stop.
                result = GetAllFootprints(ex);
            }

            return result;
        }

        /// <summary>
        /// Streams the response to DestFileName, replacing any earlier file. A download cancelled
        /// by the callback also returns an empty string and leaves a partial file. Unlike
        /// ServiceCall, credential parsing runs outside any try, so malformed XML throws to the
        /// caller.
        /// </summary>
        public string ServiceCallGetImg(
            string credentials,
            string httpMethod,
            string serviceName,
            ref string DestFileName,
            WebServiceCallBack callback)
        {
            string result = "";

            ParseUserData(credentials);

            string token = "";

            result = GetToken(ref token);

            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            HttpClientHandler handler = new System.Net.Http.HttpClientHandler();
            
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            try
            {
                using (HttpClient httpClient = new HttpClient(handler))
                {
                    httpClient.Timeout = TimeSpan.FromMinutes(60);
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                    // The request object only supplies the URI; GetAsync always issues a GET
                    // whatever httpMethod says.
                    var request = new HttpRequestMessage(new HttpMethod(httpMethod), UserDataCred.SiteData.WebServiceURL + serviceName);
                    // ResponseHeadersRead returns once the headers arrive, so the body is not
                    // buffered in memory first and can be copied to disk in chunks below.
                    var task = Task.Run(() => httpClient.GetAsync(request.RequestUri, HttpCompletionOption.ResponseHeadersRead));
                    task.Wait();

                    HttpResponseMessage response = task.Result;

                    if (!response.IsSuccessStatusCode)
                    {
                        return response.ToString();
                    }

                    var task2 = Task.Run(() => response.Content.ReadAsStreamAsync());
                    task2.Wait();

                    // One 1 MiB buffer is reused for every chunk.
                    byte[] buffer = new byte[1048576];

                    // File.Delete does nothing for a missing file, and Append on a freshly created
                    // file starts at byte 0, so the file holds only this download.
                    File.Delete(DestFileName);
                    using (var fs = new BinaryWriter(File.Open(DestFileName, System.IO.FileMode.Append)))
                    {
                        int bytesRead = 0;
                        long totalRead = 0;
                        DateTime lastReport = DateTime.Now;

                        do
                        {
                            // ReadAsync may return fewer than buffer.Length bytes; only
                            // task3.Result bytes are written, and the final read returns 0, which
                            // writes nothing and ends the loop.
                            var task3 = Task.Run(() => task2.Result.ReadAsync(buffer, 0, buffer.Length));
                            task3.Wait();

                            fs.Write(buffer, 0, task3.Result);
                            bytesRead = task3.Result;
                            totalRead += bytesRead;

                            DateTime now = DateTime.Now;
                            // Throttles reports to at most one callback per half second, so a
                            // short download can finish without any report.
                            if (now - lastReport > TimeSpan.FromSeconds(0.5))
                            {
                                lastReport = now;
                                // N3 prints mebibytes with three decimals in the current culture:
                                // 3,670,016 bytes is 3.5 × 1,048,576 and shows as "3.500 MB".
                                string str = String.Format("{0:N3} MB", totalRead / 1048576.0);

                                // A false return stops reading; the file keeps what was written so
                                // far and the method still returns an empty string.
                                if (!callback("Download progress", str, totalRead))
                                {
                                    break;
                                }
                            }
                        }
                        while (bytesRead > 0);
                    }
                }
            }
            catch (Exception ex)
            {
                result = GetAllFootprints(ex);
            }

            return result;
        }

        public string ServiceCall2(string credentials, string httpMethod, string serviceName, ref byte[] data, WebServiceCallBack callback)
        {
            ParseUserData(credentials);
            ServiceName = serviceName;

            byte z = data[0];
            data = new byte[128];
            data[0] = z;
            for (byte i = 1; i < data.Length; i++)
            {
                data[i] = i;
            }
            return "";
        }

        /// <summary>
        /// Pushes unsent rows from the local database to the analytics service, one table after
        /// another in a fixed order, passing numberOfRowsToSync to each provider. A non-empty
        /// ServiceCall result or a false progress callback returns at once, leaving later tables
        /// for the next run. Rows are marked consumed only after their POST succeeded, so a failed
        /// step resends the same rows next time.
        /// </summary>
        public string ZebraSync(
            string credentials,
            int numberOfRowsToSync,
            bool bPreviews,
            WebServiceCallBack callback)
        {
            string result = "";
            string data = "";
            string partialResult = "";

            try
            {
                // Parsed here because the site path below needs the site Guid; each nested
                // ServiceCall parses the same string again.
                ParseUserData(credentials);

                // Get the SiteId
                result = ServiceCall(credentials, "GET", "/analytics/DataBase/Site/" + userDataCred.SiteData.Guid, ref partialResult, callback);

                // partialResult now holds the response body, which Int32.Parse expects to be a
                // bare integer such as "17"; anything else throws FormatException and ends the
                // sync through the catch.
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                // Store the SiteId
                int siteId = Int32.Parse(partialResult);

                bool bNewDataBaseVersion = false;

                // Get the DataVersion
                DataVersionProvider dataVersionProvider = new DataVersionProvider();
                // A null DataVersion is treated as an unreadable local database and stops the sync
                // before anything is sent.
                DataVersion dataVersion = dataVersionProvider.GetDataVersion();

                // Check out if the NewDataBase flag is set on the local database
                if (dataVersion != null)
                {
                    // The flag is switched to UPDATE_DATA_BASE in memory only; UpdateDataVersion
                    // persists it after the server has accepted the new version, so a failed POST
                    // leaves NEW_DATA_BASE set and the registration is retried on the next sync.
                    if (dataVersion.NewDataBase == (int)DataVersion.eVersion.NEW_DATA_BASE)
                    {
                        bNewDataBaseVersion = true;
                        dataVersion.NewDataBase = (int)DataVersion.eVersion.UPDATE_DATA_BASE;
                    }
                }
                else
                {
                    result = "Error accessing local database";
                    return result;
                }

                if (bNewDataBaseVersion)
                {
                    // NewDatabase pairs the server's site id with the local database Guid; the
                    // same Guid is passed to every provider below.
                    data = Newtonsoft.Json.JsonConvert.SerializeObject(
                        new NewDatabase
                        {
                            SiteId = siteId,
                            ZGui = dataVersion.Guid
                        });

                    result = ServiceCall(credentials, "POST", "/analytics/DataBase/NewDataBaseVersion", ref data, callback);

                    if (!String.IsNullOrEmpty(result))
                    {
                        return result;
                    }

                    dataVersionProvider.UpdateDataVersion(dataVersion);
                }

                // Each table step first reports its label with progress 0; a false return cancels
                // the sync with "Callback error" before that table is read.
                if (!callback("Sync in progress", "Sending customer data", 0))
                {
                    return "Callback error";
                }
                ZCustomerProvider zCustomerProvider = new ZCustomerProvider();
                // The collection is serialized whole into a single POST; a null or empty
                // collection sends nothing and the sync moves on to the next table.
                ZCustomerCollection zCustomerCollection = zCustomerProvider.GetZCustomerList(siteId, dataVersion.Guid, numberOfRowsToSync);

                if (zCustomerCollection != null)
                {
                    if (zCustomerCollection.Count > 0)
                    {

                        data = Newtonsoft.Json.JsonConvert.SerializeObject(zCustomerCollection);

                        result = ServiceCall(credentials, "POST", "/analytics/DataBase/Customer", ref data, callback);

                        if (!String.IsNullOrEmpty(result))
                        {
                            return result;
                        }

                        // Reached only after ServiceCall returned empty, so rows the server
                        // rejected stay pending for the next run.
                        zCustomerProvider.SetDataConsumed(zCustomerCollection);
                    }
                }

                if (!callback("Sync in progress", "Sending customer order data", 0))
                {
                    return "Callback error";
                }
                ZCustomerOrderProvider zCustomerOrderProvider = new ZCustomerOrderProvider();
                ZCustomerOrderCollection zCustomerOrderCollection = zCustomerOrderProvider.GetZCustomerOrderList(siteId, dataVersion.Guid, numberOfRowsToSync);

                if (zCustomerOrderCollection != null)
                {
                    if (zCustomerOrderCollection.Count > 0)
                    {

                        data = Newtonsoft.Json.JsonConvert.SerializeObject(zCustomerOrderCollection);

                        result = ServiceCall(credentials, "POST", "/analytics/DataBase/CustomerOrder", ref data, callback);

                        if (!String.IsNullOrEmpty(result))
                        {
                            return result;
                        }

                        zCustomerOrderProvider.SetDataConsumed(zCustomerOrderCollection);
                    }
                }

                if (!callback("Sync in progress", "Sending customer project data", 0))
                {
                    return "Callback error";
                }
                ZCustomerProjectProvider zCustomerProjectProvider = new ZCustomerProjectProvider();
                ZCustomerProjectCollection zCustomerProjectCollection = zCustomerProjectProvider.GetZCustomerProjectList(siteId, dataVersion.Guid, numberOfRowsToSync);

                if (zCustomerProjectCollection != null)
                {
                    if (zCustomerProjectCollection.Count > 0)
                    {

                        data = Newtonsoft.Json.JsonConvert.SerializeObject(zCustomerProjectCollection);

                        result = ServiceCall(credentials, "POST", "/analytics/DataBase/CustomerProject", ref data, callback);

                        if (!String.IsNullOrEmpty(result))
                        {
                            return result;
                        }

                        zCustomerProjectProvider.SetDataConsumed(zCustomerProjectCollection);
                    }
                }

                if (!callback("Sync in progress", "Sending customer resp", 0))
                {
                    return "Callback error";
                }
                ZCustomerRespProvider zCustomerRespProvider = new ZCustomerRespProvider();
                ZCustomerRespCollection zCustomerRespCollection = zCustomerRespProvider.GetZCustomerRespList(siteId, dataVersion.Guid, numberOfRowsToSync);

                if (zCustomerRespCollection != null)
                {
                    if (zCustomerRespCollection.Count > 0)
                    {

                        data = Newtonsoft.Json.JsonConvert.SerializeObject(zCustomerRespCollection);

                        result = ServiceCall(credentials, "POST", "/analytics/DataBase/CustomerResp", ref data, callback);

                        if (!String.IsNullOrEmpty(result))
                        {
                            return result;
                        }

                        zCustomerRespProvider.SetDataConsumed(zCustomerRespCollection);
                    }
                }

                if (!callback("Sync in progress", "Sending Despool", 0))
                {
                    return "Callback error";
                }
                ZDespoolProvider zDespoolProvider = new ZDespoolProvider();
                ZDespoolCollection zDespoolCollection = zDespoolProvider.GetZDespoolList(siteId, dataVersion.Guid, numberOfRowsToSync);

                if (zDespoolCollection != null)
                {
                    if (zDespoolCollection.Count > 0)
                    {

                        data = Newtonsoft.Json.JsonConvert.SerializeObject(zDespoolCollection);

                        result = ServiceCall(credentials, "POST", "/analytics/DataBase/Despool", ref data, callback);

                        if (!String.IsNullOrEmpty(result))
                        {
                            return result;
                        }

                        zDespoolProvider.SetDataConsumed(zDespoolCollection);
                    }
                }

                if (!callback("Sync in progress", "Sending Image", 0))
                {
                    return "Callback error";
                }
                ZImageProvider zImageProvider = new ZImageProvider();
                ZImageCollection zImageCollection = zImageProvider.GetZImageList(siteId, dataVersion.Guid, numberOfRowsToSync);

                if (zImageCollection != null)
                {
                    if (zImageCollection.Count > 0)
                    {

                        data = Newtonsoft.Json.JsonConvert.SerializeObject(zImageCollection);

                        result = ServiceCall(credentials, "POST", "/analytics/DataBase/Image", ref data, callback);

                        if (!String.IsNullOrEmpty(result))
                        {
                            return result;
                        }

                        zImageProvider.SetDataConsumed(zImageCollection);
                    }
                }

                if (!callback("Sync in progress", "Sending Ink", 0))
                {
                    return "Callback error";
                }
                ZInkProvider zInkProvider = new ZInkProvider();
                ZInkCollection zInkCollection = zInkProvider.GetZInkList(siteId, dataVersion.Guid, numberOfRowsToSync);

                if (zInkCollection != null)
                {
                    if (zInkCollection.Count > 0)
                    {

                        data = Newtonsoft.Json.JsonConvert.SerializeObject(zInkCollection);

                        result = ServiceCall(credentials, "POST", "/analytics/DataBase/Ink", ref data, callback);

                        if (!String.IsNullOrEmpty(result))
                        {
                            return result;
                        }

                        zInkProvider.SetDataConsumed(zInkCollection);
                    }
                }

                if (!callback("Sync in progress", "Sending Job", 0))
                {
                    return "Callback error";
                }
                ZJobProvider zJobProvider = new ZJobProvider();
                ZJobCollection zJobCollection = zJobProvider.GetZJobList(siteId, dataVersion.Guid, numberOfRowsToSync);

                if (zJobCollection != null)
                {
                    if (zJobCollection.Count > 0)
                    {

                        // JobPreview is set to null on each job before serializing, so the
                        // uploaded JSON carries no preview data unless bPreviews is true.
                        if (!bPreviews)
                        {
                            foreach (ZJob job in zJobCollection)
                            {
                                job.JobPreview = null;
                            }
                        }

                        data = Newtonsoft.Json.JsonConvert.SerializeObject(zJobCollection);

                        result = ServiceCall(credentials, "POST", "/analytics/DataBase/Job", ref data, callback);

                        if (!String.IsNullOrEmpty(result))
                        {
                            return result;
                        }

                        zJobProvider.SetDataConsumed(zJobCollection);
                    }
                }

                if (!callback("Sync in progress", "Sending MediaType", 0))
                {
                    return "Callback error";
                }
                ZMediaTypeProvider zMediaTypeProvider = new ZMediaTypeProvider();
                ZMediaTypeCollection zMediaTypeCollection = zMediaTypeProvider.GetZMediaTypeList(siteId, dataVersion.Guid, numberOfRowsToSync);

                if (zMediaTypeCollection != null)
                {
                    if (zMediaTypeCollection.Count > 0)
                    {

                        data = Newtonsoft.Json.JsonConvert.SerializeObject(zMediaTypeCollection);

                        result = ServiceCall(credentials, "POST", "/analytics/DataBase/MediaType", ref data, callback);

                        if (!String.IsNullOrEmpty(result))
                        {
                            return result;
                        }

                        zMediaTypeProvider.SetDataConsumed(zMediaTypeCollection);
                    }
                }

                if (!callback("Sync in progress", "Sending PrintEnv", 0))
                {
                    return "Callback error";
                }
                ZPrintEnvProvider zPrintEnvProvider = new ZPrintEnvProvider();
                ZPrintEnvCollection zPrintEnvCollection = zPrintEnvProvider.GetZPrintEnvList(siteId, dataVersion.Guid, numberOfRowsToSync);

                if (zPrintEnvCollection != null)
                {
                    if (zPrintEnvCollection.Count > 0)
                    {

                        data = Newtonsoft.Json.JsonConvert.SerializeObject(zPrintEnvCollection);

                        result = ServiceCall(credentials, "POST", "/analytics/DataBase/PrintEnv", ref data, callback);

                        if (!String.IsNullOrEmpty(result))
                        {
                            return result;
                        }

                        zPrintEnvProvider.SetDataConsumed(zPrintEnvCollection);
                    }
                }

                if (!callback("Sync in progress", "Sending Printer", 0))
                {
                    return "Callback error";
                }
                ZPrinterProvider zPrinterProvider = new ZPrinterProvider();
                ZPrinterCollection zPrinterCollection = zPrinterProvider.GetZPrinterList(siteId, dataVersion.Guid, numberOfRowsToSync);

                if (zPrinterCollection != null)
                {
                    if (zPrinterCollection.Count > 0)
                    {

                        data = Newtonsoft.Json.JsonConvert.SerializeObject(zPrinterCollection);

                        result = ServiceCall(credentials, "POST", "/analytics/DataBase/Printer", ref data, callback);

                        if (!String.IsNullOrEmpty(result))
                        {
                            return result;
                        }

                        zPrinterProvider.SetDataConsumed(zPrinterCollection);
                    }
                }

                if (!callback("Sync in progress", "Sending Rip", 0))
                {
                    return "Callback error";
                }
                ZRipProvider zRipProvider = new ZRipProvider();
                ZRipCollection zRipCollection = zRipProvider.GetZRipList(siteId, dataVersion.Guid, numberOfRowsToSync);

                if (zRipCollection != null)
                {
                    if (zRipCollection.Count > 0)
                    {

                        data = Newtonsoft.Json.JsonConvert.SerializeObject(zRipCollection);

                        result = ServiceCall(credentials, "POST", "/analytics/DataBase/Rip", ref data, callback);

                        if (!String.IsNullOrEmpty(result))
                        {
                            return result;
                        }

                        zRipProvider.SetDataConsumed(zRipCollection);
                    }
                }
                // Final signal to the caller that the sync is over; its return value is not
                // checked, and result is still empty here.
                callback("", "", 0);
            }
            catch (Exception ex)
            {
                // Exceptions from providers, JSON serialization or Int32.Parse end the sync here,
                // leaving earlier tables consumed and later ones pending.
                result = GetAllFootprints(ex);
            }
            return result;
        }

        /// <summary>
        /// Runs on a background task during the upload, polling the file stream that the multipart
        /// content is reading and reporting percent complete. keepTracking refers to the local
        /// captured by ServiceCallBackUp's lambda, so setting it false there ends this loop on its
        /// next check.
        /// </summary>
        private void progressTracker(FileStream streamToTrack, ref bool keepTracking, WebServiceCallBack callback)
        {
            int lastProgressPercentage = -1;
            while (keepTracking)
            {
                // Position over Length of the file: 524,288 of 2,097,152 bytes gives 25. Computing
                // in double before Math.Round means 99.6% reports as 100 rather than truncating to
                // 99.
                int progressPercentage = (int)Math.Round(100.0 * streamToTrack.Position / streamToTrack.Length);
                // Reports only when the whole percent changes, so a stalled upload produces no
                // repeated callbacks.
                if (progressPercentage != lastProgressPercentage)
                {
                    string str = progressPercentage.ToString() + "%";
                    // A false return stops the progress reports only; the upload itself keeps
                    // running until PostAsync completes.
                    if (!callback("Upload progress", str, streamToTrack.Position))
                    {
                        break;
                    }
                }
                lastProgressPercentage = progressPercentage;
                // Polls ten times a second.
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Handles site backups in two directions chosen by httpMethod, compared
        /// case-insensitively. GET downloads the backup to the file path passed in inData. POST
        /// reads SiteBackupUploadInfo JSON from inData, uploads that file, and registers it as a
        /// backup or clone together with xmlData. Any other method returns an empty string after
        /// fetching the token. The token fetched here serves the transfer itself, while nested
        /// ServiceCall steps fetch their own.
        /// </summary>
        public string ServiceCallBackUp(
            string credentials,
            string httpMethod,
            string serviceName,
            ref string inData,
            string xmlData,
            WebServiceCallBack callback)
        {
            string result = "";

            ParseUserData(credentials);

            string token = "";

            result = GetToken(ref token);

            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            HttpClientHandler handler = new System.Net.Http.HttpClientHandler();

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            if (httpMethod.Equals("GET", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    using (HttpClient httpClient = new HttpClient(handler))
                    {
                        httpClient.Timeout = TimeSpan.FromMinutes(60);
                        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                        var request = new HttpRequestMessage(new HttpMethod(httpMethod), UserDataCred.SiteData.WebServiceURL + serviceName);
                        var task = Task.Run(() => httpClient.GetAsync(request.RequestUri, HttpCompletionOption.ResponseHeadersRead));
                        task.Wait();

                        HttpResponseMessage response = task.Result;

                        if (!response.IsSuccessStatusCode)
                        {
                            return response.ToString();
                        }

                        var task2 = Task.Run(() => response.Content.ReadAsStreamAsync());
                        task2.Wait();

                        byte[] buffer = new byte[1048576];

                        // In this branch inData is a destination path; the download loop matches
                        // ServiceCallGetImg, including the half-second throttle and cancellation
                        // by a false callback.
                        File.Delete(inData);
                        using (var fs = new BinaryWriter(File.Open(inData, System.IO.FileMode.Append)))
                        {
                            int bytesRead = 0;
                            long totalRead = 0;
                            DateTime lastReport = DateTime.Now;

                            do
                            {
                                var task3 = Task.Run(() => task2.Result.ReadAsync(buffer, 0, buffer.Length));
                                task3.Wait();

                                fs.Write(buffer, 0, task3.Result);
                                bytesRead = task3.Result;
                                totalRead += bytesRead;

                                DateTime now = DateTime.Now;
                                if (now - lastReport > TimeSpan.FromSeconds(0.5))
                                {
                                    lastReport = now;
                                    string str = String.Format("{0:N3} MB", totalRead / 1048576.0);

                                    if (!callback("Download progress", str, totalRead))
                                    {
                                        break;
                                    }
                                }
                            }
                            while (bytesRead > 0);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error text is kept in result, but the Finished callback below still
                    // runs; if that callback returns false, "Callback error" replaces the error
                    // text.
                    result = GetAllFootprints(ex);
                }

                if (!callback("Finished", "", 0))
                {
                    return "Callback error";
                }

            }
            else if (httpMethod.Equals("POST", StringComparison.OrdinalIgnoreCase))
            {

                // inData must be SiteBackupUploadInfo JSON: FilePath names the file to upload, and
                // SiteBackupName and BackupType shape the record posted afterwards. This branch
                // has no surrounding try, so a parse failure or a missing file throws to the
                // caller.
                SiteBackupUploadInfo siteBackupUploadInfo = JsonConvert.DeserializeObject<SiteBackupUploadInfo>(inData);

                string data = "";

                // Same site lookup as in ZebraSync, but on this branch's own path; the body must
                // be a bare integer for Int32.Parse below.
                result = ServiceCall(credentials, "GET", "/ayeaye/LanreTec/Site/" + userDataCred.SiteData.Guid, ref data, callback);

                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                int siteId = Int32.Parse(data);

                bool bNewDataBaseVersion = false;

                // Get the DataVersion
                DataVersionProvider dataVersionProvider = new DataVersionProvider();
                DataVersion dataVersion = dataVersionProvider.GetDataVersion();

                // Check out if the NewDataBase flag is set on the local database
                if (dataVersion != null)
                {
                    if (dataVersion.NewDataBase == (int)DataVersion.eVersion.NEW_DATA_BASE)
                    {
                        bNewDataBaseVersion = true;
                        dataVersion.NewDataBase = (int)DataVersion.eVersion.UPDATE_DATA_BASE;
                    }
                }
                else
                {
                    result = "Error accessing local database";
                    return result;
                }

                if (bNewDataBaseVersion)
                {
                    data = Newtonsoft.Json.JsonConvert.SerializeObject(
                        new NewDatabase
                        {
                            SiteId = siteId,
                            ZGui = dataVersion.Guid
                        });

                    result = ServiceCall(credentials, "POST", "/ayeaye/LanreTec/NewDataBaseVersion", ref data, callback);

                    if (!String.IsNullOrEmpty(result))
                    {
                        return result;
                    }

                    dataVersionProvider.UpdateDataVersion(dataVersion);
                }

                if (!callback("Sync in progress", "Uploading the data", 0))
                {
                    return "Callback error";
                }

                string siteBackupguid = "";

                // FileMode.Open requires the file to exist; the stream stays open until the upload
                // and its reply are done, and progressTracker reads its Position while the
                // multipart content consumes it.
                using (var stream = File.Open(siteBackupUploadInfo.FilePath, FileMode.Open))
                {
                    // Rewinds so that both the upload and the percentage start from byte 0.
                    stream.Position = 0;

                    using (var formDataContent = new MultipartFormDataContent())
                    {
                        using (HttpClient httpClient = new HttpClient(handler))
                        {
                            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                            httpClient.Timeout = TimeSpan.FromMinutes(90);

                            formDataContent.Add(Helper.CreateFileContent(stream, Path.GetFileName(siteBackupUploadInfo.FilePath), "application/octet-stream"));

                            try
                            {
                                bool keepTracking = true;

                                // The tracker task is started and never awaited; it ends when
                                // keepTracking turns false or the callback returns false.
                                new System.Threading.Tasks.Task(() => progressTracker(stream, ref keepTracking, callback)).Start();

                                var request = new HttpRequestMessage(new HttpMethod(httpMethod), UserDataCred.SiteData.WebServiceURL + serviceName);
                                // PostAsync always sends POST with formDataContent as the body,
                                // and the request object contributes only its URI; the 90-minute
                                // timeout bounds the whole upload and reply.
                                var task = Task.Run(() => httpClient.PostAsync(request.RequestUri, formDataContent));
                                task.Wait();

                                // Cleared right after the upload completes so the tracker loop
                                // stops.
                                keepTracking = false;

                                HttpResponseMessage response = task.Result;

                                if (!response.IsSuccessStatusCode)
                                {
                                    return response.ToString();
                                }

                                var task2 = Task.Run(() => response.Content.ReadAsStringAsync());
                                task2.Wait();

                                // The reply body is taken as the server-side identifier of the
                                // uploaded file and stored in the backup or clone record below.
                                siteBackupguid = task2.Result;
                            }
                            catch (Exception ex)
                            {
                                // Returns at once, so no backup or clone record is posted for a
                                // failed upload.
                                return GetAllFootprints(ex);
                            }
                        }
                    }
                }

                // BACKUP and CLONE post the same values under different type and property names.
                // For any other BackupType the file stays uploaded, no record is posted, and an
                // empty result is returned.
                if (siteBackupUploadInfo.BackupType == SiteBackupUploadInfo.eBackupType.BACKUP)
                {
                    // The extension keeps the leading dot from Path.GetExtension, so
                    // "C:\b\site.zip" gives ".zip"; the creation date is the local time of
                    // registration, not of the file.
                    data = Newtonsoft.Json.JsonConvert.SerializeObject(
                        new SiteBackup
                        {
                            SiteId = siteId,
                            SiteBackupName = siteBackupUploadInfo.SiteBackupName,
                            SiteBackupExtension = Path.GetExtension(siteBackupUploadInfo.FilePath),
                            SiteBackupCreationDate = DateTime.Now,
                            SiteBackupGuid = siteBackupguid,
                            ZGuid = dataVersion.Guid,
                            SiteBackupXmlData = xmlData
                        });

                    if (!callback("Sync in progress", "Uploading the Site backup info", 0))
                    {
                        return "Callback error";
                    }

                    result = ServiceCall(credentials, "POST", "/ayeaye/LanreTec/SiteBackup", ref data, callback);

                    if (!string.IsNullOrEmpty(result))
                    {
                        return result;
                    }

                    if (!callback("Finished", "", 0))
                    {
                        return "Callback error";
                    }

                }
                else if (siteBackupUploadInfo.BackupType == SiteBackupUploadInfo.eBackupType.CLONE)
                {

                    data = Newtonsoft.Json.JsonConvert.SerializeObject(
                        new SiteClone
                        {
                            SiteId = siteId,
                            SiteCloneName = siteBackupUploadInfo.SiteBackupName,
                            SiteCloneExtension = Path.GetExtension(siteBackupUploadInfo.FilePath),
                            SiteCloneCreationDate = DateTime.Now,
                            SiteCloneGuid = siteBackupguid,
                            ZGuid = dataVersion.Guid,
                            SiteCloneXmlData = xmlData
                        });

                    if (!callback("Sync in progress", "Uploading the Site Clone info", 0))
                    {
                        return "Callback error";
                    }

                    result = ServiceCall(credentials, "POST", "/ayeaye/LanreTec/SiteClone", ref data, callback);

                    if (!string.IsNullOrEmpty(result))
                    {
                        return result;
                    }

                    if (!callback("Finished", "", 0))
                    {
                        return "Callback error";
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Requests a bearer token with the OAuth2 resource-owner password grant, authenticating
        /// the client with HTTP Basic. token is cleared first, so a failure never leaves a stale
        /// token from an earlier call. On success the result is empty and token holds access_token,
        /// or null if the reply has no such field. On an HTTP error the result is the response
        /// description.
        /// </summary>
        private string GetToken(ref string token)
        {
            string result = "";
            HttpClientHandler handler = new System.Net.Http.HttpClientHandler();
            token = string.Empty;

            try
            {
                using (HttpClient httpClient = new HttpClient(handler))
                {
                    // O token geralmente eh liberado na porta 9444, desta forma do WebServiceURL tem que ser extraida a Url
                    // sem porta e o valor da porta ser substituido pelo 9444

                    string proxyUrl = "";
                    string[] urlParts = UserDataCred.SiteData.WebServiceURL.Split(':');
                    if (urlParts.Length == 3)
                    {
                        proxyUrl = urlParts[0] + ":" + urlParts[1] + ":9444";
                    }
                    else if (urlParts.Length == 2)
                    {
                        proxyUrl = urlParts[0] + "://" + new Uri(UserDataCred.SiteData.WebServiceURL).Host + ":9444";
                    }

                    using (var request = new HttpRequestMessage(new HttpMethod("POST"), proxyUrl + "/oauth2/token"))
                    {
                        // Basic credentials are ClientID:SecretID in UTF-8, then Base64: client
                        // "a" and secret "b" give "Basic YTpi".
                        request.Headers.TryAddWithoutValidation("Authorization", "Basic " + ConvertToBase64(UserDataCred.SiteData.ClientID + ":" + UserDataCred.SiteData.SecretID));
                        // Form values are percent-escaped, so a password such as "p&w" is sent as
                        // "p%26w" and cannot split the form.
                        request.Content = new StringContent("grant_type=password&username=" + Uri.EscapeDataString(UserDataCred.UserData.UserName ?? "") + "&password=" + Uri.EscapeDataString(UserDataCred.UserData.Password ?? ""));
                        request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/x-www-form-urlencoded");

                        var task = Task.Run(() => httpClient.SendAsync(request));
                        task.Wait();

                        HttpResponseMessage response = task.Result;

                        if (!response.IsSuccessStatusCode)
                        {
                            return response.ToString();
                        }

                        var task2 = Task.Run(() => response.Content.ReadAsStringAsync());
                        task2.Wait();

                        string resultBody = task2.Result;

                        if (resultBody != null)
                        {
                            // JObject.Parse throws on a non-JSON body; the catch turns that into
                            // footprint text while token stays empty.
                            JObject joResponse = JObject.Parse(resultBody);
                            token = joResponse.Value<string>("access_token");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = GetAllFootprints(ex);
            }

            return result;
        }

        /// <summary>
        /// UTF-8 first means non-ASCII characters become multibyte sequences before the Base64
        /// step.
        /// </summary>
        private string ConvertToBase64(string text)
        {
            return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Formats an exception as its message followed by one entry per stack frame that has line
        /// information, each ended by "  --&gt;  ". Frames without a source line, as when no debug
        /// symbols are found, are left out, so the text may be the message alone. Only this
        /// exception's own trace is walked, not its inner exceptions.
        /// </summary>
        public string GetAllFootprints(Exception x)
        {
            var st = new StackTrace(x, true);
            var frames = st.GetFrames();
            var traceString = new StringBuilder();
            traceString.Append("Message: " + x.Message + "  -->  ");

            foreach (var frame in frames)
            {
                // A line number of 0 means the frame has no line information.
                if (frame.GetFileLineNumber() >= 1)
                {
                    traceString.Append("File: " + frame.GetFileName());
                    traceString.Append(", Method:" + frame.GetMethod().Name);
                    traceString.Append(", LineNumber: " + frame.GetFileLineNumber());
                    traceString.Append("  -->  ");
                }
            }

            // The text always begins with "Message: ", which keeps it non-empty for the
            // IsNullOrEmpty checks in the callers.
            return traceString.ToString();
        }
    }
}
