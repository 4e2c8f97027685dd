// Stand-in for the analytics web service that CWebServiceWrapper calls, which can't be had here:
// the token (/oauth2/token), sites, the synced tables' lists, backup and clone uploads and file
// downloads, all on one port. Data is kept in memory, uploaded files in a temporary folder.
// Start: mono AnalyticsServer.exe <port> <clientId> <secret> <userName> <password>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace AnalyticsServer
{
    public class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string basicAuthorization, userName, password;
        readonly HashSet<string> tokens = new HashSet<string>();
        readonly Dictionary<string, JObject> sites = new Dictionary<string, JObject>();
        readonly Dictionary<string, JArray> lists = new Dictionary<string, JArray>();
        readonly string fileFolder = Path.Combine(Path.GetTempPath(), "AnalyticsServer-" + Guid.NewGuid());

        /// <summary>Accepts the one account given: client id and secret, user name and password.</summary>
        public Server(int port, string clientId, string secret, string userName, string password)
        {
            listener.Prefixes.Add("http://localhost:" + port + "/");
            basicAuthorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(clientId + ":" + secret));
            this.userName = userName;
            this.password = password;
        }

        public static void Main(string[] args)
        {
            new Server(int.Parse(args[0]), args[1], args[2], args[3], args[4]).Start();
            Console.WriteLine("Analytics stand-in listening on http://localhost:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            Directory.CreateDirectory(fileFolder);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
            Directory.Delete(fileFolder, true);
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) // closed
                {
                    return;
                }
                try
                {
                    Respond(context.Request, context.Response);
                }
                catch (Exception ex)
                {
                    Write(context.Response, 500, ex.ToString());
                }
                context.Response.Close();
            }
        }

        void Respond(HttpListenerRequest request, HttpListenerResponse response)
        {
            string method = request.HttpMethod;
            string path = request.Url.AbsolutePath;
            string parent = path.Substring(0, path.LastIndexOf('/'));
            string last = path.Substring(path.LastIndexOf('/') + 1);
            string contentType = request.ContentType ?? "";
            string authorization = request.Headers["Authorization"] ?? "";

            if (method == "POST" && path == "/oauth2/token")
            {
                IssueToken(request, response);
                return;
            }
            // ServiceCall writes two spaces after Bearer, the other calls one.
            if (!authorization.StartsWith("Bearer ") || !tokens.Contains(authorization.Substring(7).Trim()))
            {
                response.StatusCode = 401;
                return;
            }

            JArray list;
            if ((method == "POST" || method == "PUT") && path == "/esonline/config/sites")
            {
                JObject site = JObject.Parse(ReadBody(request));
                string guid = (string)site["SiteGuid"];
                site["SiteId"] = sites.ContainsKey(guid) ? sites[guid]["SiteId"] : sites.Count + 1;
                sites[guid] = site;
                Write(response, 200, site.ToString(), "application/json");
            }
            else if (method == "GET" && (parent == "/analytics/DataBase/Site" || parent == "/ayeaye/LanreTec/Site"))
            {
                if (sites.ContainsKey(last))
                    Write(response, 200, sites[last]["SiteId"].ToString());
                else
                    response.StatusCode = 404;
            }
            else if (method == "POST" && contentType.StartsWith("multipart/form-data"))
            {
                KeepFile(request, response);
            }
            else if (method == "GET" && Guid.TryParse(last, out _) && File.Exists(FilePath(last)))
            {
                byte[] bytes = File.ReadAllBytes(FilePath(last));
                response.ContentType = "application/octet-stream";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            else if ((method == "POST" || method == "PUT") && contentType.StartsWith("application/json"))
            {
                JToken body = JToken.Parse(ReadBody(request));
                if (method == "PUT" || !lists.TryGetValue(path, out list))
                    lists[path] = list = new JArray();
                foreach (JToken item in body as JArray ?? new JArray(body))
                    list.Add(item);
            }
            else if (method == "GET" && lists.TryGetValue(path, out list))
            {
                Write(response, 200, list.ToString(), "application/json");
            }
            else if (method == "DELETE" && lists.TryGetValue(parent, out list))
            {
                List<JToken> matches = list.Where(item => item is JObject o && o.Properties().Any(p => p.Value.ToString() == last)).ToList();
                matches.ForEach(item => item.Remove());
                response.StatusCode = matches.Count > 0 ? 200 : 404;
            }
            else
            {
                response.StatusCode = 404;
            }
        }

        /// <summary>Basic client id:secret and a form of grant_type=password, username, password.</summary>
        void IssueToken(HttpListenerRequest request, HttpListenerResponse response)
        {
            Dictionary<string, string> form = ReadBody(request).Split('&')
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .ToDictionary(pair => pair[0], pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1].Replace('+', ' ')) : "");
            string value;
            if (request.Headers["Authorization"] != basicAuthorization
                || !form.TryGetValue("grant_type", out value) || value != "password"
                || !form.TryGetValue("username", out value) || value != userName
                || !form.TryGetValue("password", out value) || value != password)
            {
                response.StatusCode = 401;
                return;
            }
            string token = Guid.NewGuid().ToString("N");
            tokens.Add(token);
            Write(response, 200, new JObject { ["access_token"] = token }.ToString(), "application/json");
        }

        /// <summary>Keeps the bytes of the "file" part and answers the new guid that names them.</summary>
        void KeepFile(HttpListenerRequest request, HttpListenerResponse response)
        {
            var content = new StreamContent(request.InputStream);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(request.ContentType);
            HttpContent file = content.ReadAsMultipartAsync().Result.Contents
                .FirstOrDefault(part => part.Headers.ContentDisposition?.Name?.Trim('"') == "file");
            if (file == null)
            {
                response.StatusCode = 404;
                return;
            }
            string guid = Guid.NewGuid().ToString();
            File.WriteAllBytes(FilePath(guid), file.ReadAsByteArrayAsync().Result);
            Write(response, 200, guid);
        }

        string FilePath(string guid)
        {
            return Path.Combine(fileFolder, guid);
        }

        static string ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        static void Write(HttpListenerResponse response, int status, string text, string contentType = "text/plain")
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType + "; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
