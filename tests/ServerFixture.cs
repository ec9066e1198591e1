using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using ServerStandIn;
using WELRITEC.HttpWebRequestUtils;

namespace Security.Tests
{
    /// <summary>
    /// Starts the server stand-in on a free loopback port and points the settings' SelectedServiceUrl
    /// (bin/Res/Config/ServicesConfig.config) at it; Dispose stops it and restores the file.
    /// When Server.config's certificate file is missing, getEncSignInfo answers with a throwaway one.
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
            if (!File.Exists(Server.EncCertFile))
                Server.EncCertFile = MakeCertFile();
            Server.Start();
            _settings = File.ReadAllBytes(_settingsFile);
            XmlDocument doc = new XmlDocument();
            doc.Load(_settingsFile);
            ((XmlElement)doc.SelectSingleNode("/settings/add[@key='SelectedServiceUrl']")).SetAttribute("value", Server.Url);
            doc.Save(_settingsFile);
        }

        /// <summary>
        /// Base64 DER of the certificate getEncSignInfo answers with.
        /// </summary>
        public string EncCert
        {
            get { return Convert.ToBase64String(new System.Security.Cryptography.X509Certificates.X509Certificate2(Server.EncCertFile).RawData); }
        }

        /// <summary>
        /// Posts form parameters to an endpoint, as a client does; returns the reply.
        /// </summary>
        public string Post(string endpoint, string form)
        {
            string reply, info;
            return HttpWebRequestUtils.RequestString(Server.Url + endpoint + "?", form, out reply, out info) ? reply : info;
        }

        private static string MakeCertFile()
        {
            RsaKeyPairGenerator keys = new RsaKeyPairGenerator();
            keys.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            AsymmetricCipherKeyPair pair = keys.GenerateKeyPair();
            X509V3CertificateGenerator generator = new X509V3CertificateGenerator();
            X509Name name = new X509Name("CN=Test Enc");
            generator.SetSerialNumber(BigInteger.One);
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddDays(1));
            generator.SetPublicKey(pair.Public);
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private)).GetEncoded());
            return file;
        }

        public void Dispose()
        {
            Server.Stop();
            File.WriteAllBytes(_settingsFile, _settings);
        }
    }
}
