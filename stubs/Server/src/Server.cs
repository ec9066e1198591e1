/*
 * Stand-in for every HTTP service the client calls (CATest's QR services, the sweep-code signing
 * service, the update server, the bid-opening server, the seal server): one HttpListener on
 * 127.0.0.1, state in memory. Port and data come from Server.config beside Server.exe.
 *
 * Adding endpoints: write your area in a file of its own as `partial class Server` (see QRCode.cs),
 * one method per endpoint, found by reflection, nothing else to register:
 *
 *     [Endpoint("getQRCodeIsScaned")]
 *     private object GetQRCodeIsScaned(NameValueCollection form)
 *     {
 *         return new { isScaned = "01" };
 *     }
 *
 * The endpoint name is what the caller puts in the URL: the first word of the query when it holds
 * no '=' (<base>baseHS.do?getToolUpdateVersionInfo), else the last path segment
 * (<base>getQRCodeIsScaned?). `form` holds the POSTed UTF-8 form parameters. The returned object
 * is sent as the data of the envelope {"code":"0","msg":"","data":...}; an exception is sent as
 * {"code":"1","msg":message,"data":null}. A returned byte[] is sent as a file instead (honouring a
 * Range header: "bytes=from-to"). Endpoints run one at a time (a lock), so plain fields
 * keep the state. Keep your fields and helper types in your own file.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    /// <summary>
    /// Marks a method of <see cref="Server"/> as the endpoint of the given name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class EndpointAttribute : Attribute
    {
        public EndpointAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The server stand-in: Start/Stop; each area adds its endpoints in a partial file.
    /// </summary>
    public partial class Server
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, MethodInfo> _endpoints;
        private readonly object _lock = new object();
        private Thread _thread;

        /// <summary>
        /// A server on the given port, or on the port of Server.config when 0.
        /// </summary>
        public Server(int port = 0)
        {
            Port = port == 0 ? int.Parse(GetSetting("Port")) : port;
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
            _endpoints = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.IsDefined(typeof(EndpointAttribute), false))
                .ToDictionary(m => m.GetCustomAttribute<EndpointAttribute>().Name, StringComparer.OrdinalIgnoreCase);
        }

        public int Port { get; private set; }

        /// <summary>
        /// Base URL of the services, as the clients' settings hold it.
        /// </summary>
        public string Url
        {
            get { return string.Format("http://127.0.0.1:{0}/", Port); }
        }

        /// <summary>
        /// A value of Server.config (&lt;settings&gt;&lt;add key="" value=""/&gt;&lt;/settings&gt;), "" when missing.
        /// </summary>
        public static string GetSetting(string key)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(GetPath("Server.config"));
            XmlElement node = doc.SelectSingleNode("/settings/add[@key='" + key + "']") as XmlElement;
            return node == null ? "" : node.GetAttribute("value");
        }

        /// <summary>
        /// A path relative to the server's folder.
        /// </summary>
        public static string GetPath(string relativePath)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), relativePath);
        }

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true };
            _thread.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Reply(context);
            }
        }

        private void Reply(HttpListenerContext context)
        {
            string query = context.Request.Url.Query.TrimStart('?');
            string word = query.Split('&')[0];
            string name = word.Length > 0 && !word.Contains("=") ? word : context.Request.Url.Segments.Last();
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            JObject reply = new JObject { { "code", "0" }, { "msg", "" }, { "data", null } };
            MethodInfo endpoint;
            if (!_endpoints.TryGetValue(name, out endpoint))
            {
                context.Response.StatusCode = 404;
                reply["code"] = "1";
                reply["msg"] = "未知接口：" + name;
            }
            else
            {
                try
                {
                    NameValueCollection form = HttpUtility.ParseQueryString(body, Encoding.UTF8);
                    object data;
                    lock (_lock)
                    {
                        data = endpoint.Invoke(this, new object[] { form });
                    }
                    if (data is byte[])
                    {
                        SendFile(context, (byte[])data);
                        return;
                    }
                    reply["data"] = data == null ? null : JToken.FromObject(data);
                }
                catch (TargetInvocationException ex)
                {
                    reply["code"] = "1";
                    reply["msg"] = ex.InnerException.Message;
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(Newtonsoft.Json.Formatting.None));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Sends bytes as a file: all of them, or the part a Range header "bytes=from-to" asks (206).
        /// </summary>
        private static void SendFile(HttpListenerContext context, byte[] bytes)
        {
            long from = 0, to = bytes.Length - 1;
            string range = context.Request.Headers["Range"];
            if (range != null && range.StartsWith("bytes="))
            {
                string[] ends = range.Substring(6).Split('-');
                from = long.Parse(ends[0]);
                to = ends[1].Length > 0 ? Math.Min(to, long.Parse(ends[1])) : to;
                context.Response.StatusCode = 206;
                context.Response.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", from, to, bytes.Length));
            }
            context.Response.ContentType = "application/octet-stream";
            context.Response.ContentLength64 = to - from + 1;
            context.Response.OutputStream.Write(bytes, (int)from, (int)(to - from + 1));
            context.Response.Close();
        }
    }
}
