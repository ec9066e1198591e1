using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using ServerStandIn;
using WELRITEC.HttpWebRequestUtils;

namespace Security.Tests
{
    /// <summary>
    /// Starts the server stand-in on a free loopback port and points the settings' SelectedServiceUrl
    /// (bin/Res/Config/ServicesConfig.config) at it; Dispose stops it and restores the file.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        private readonly string _settingsFile = Path.Combine(WELRITEC.BaseLibrary.Application.GetApplicationResConfigPath(), "ServicesConfig.config");
        private readonly byte[] _settings;

        public readonly Server Server;

        public ServerFixture()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new Server(port);
            Server.Start();
            _settings = File.ReadAllBytes(_settingsFile);
            XmlDocument doc = new XmlDocument();
            doc.Load(_settingsFile);
            ((XmlElement)doc.SelectSingleNode("/settings/add[@key='SelectedServiceUrl']")).SetAttribute("value", Server.Url);
            doc.Save(_settingsFile);
        }

        /// <summary>
        /// Posts form parameters to an endpoint, as a client does; returns the reply.
        /// </summary>
        public string Post(string endpoint, string form)
        {
            string reply, info;
            return HttpWebRequestUtils.RequestString(Server.Url + endpoint + "?", form, out reply, out info) ? reply : info;
        }

        public void Dispose()
        {
            Server.Stop();
            File.WriteAllBytes(_settingsFile, _settings);
        }
    }
}
