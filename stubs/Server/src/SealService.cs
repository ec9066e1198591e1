/*
 * Stand-in for the seal server that the seal engine (stubs/SealEngine) signs users in to, at the URL
 * TorbeRio.PRIDEVIOSeal builds: http://<ip>:<port>/SignService/interface/common.do. The users and
 * their passwords are the SealUser.<name> entries of Server.config; a user's seal is signed with the
 * soft key's server key (SoftKeyStore.Server()).
 */
using System;
using System.Collections.Specialized;
using System.Text;
using SoftKey;

namespace ServerStandIn
{
    public partial class Server
    {
        /// <summary>
        /// Signs the user in (userName, password). With a digest (the document's MD5 in hex) it issues the
        /// user's seal for it: sealName, certBody (DER), signature (RSA PKCS#1 of the digest text, no hash)
        /// and sealImage (PNG), in Base64.
        /// </summary>
        [Endpoint("common.do")]
        private object IssueSeal(NameValueCollection form)
        {
            string user = form["userName"] ?? "";
            string password = GetSetting("SealUser." + user);
            if (password == "" || password != form["password"])
                throw new ArgumentException("用户名或密码错误");
            string digest = form["digest"] ?? "";
            if (digest == "")
                return new { userName = user };
            KeyCert key = SoftKeyStore.Server();
            return new
            {
                userName = user,
                sealName = user + "的印章",
                certBody = SoftKeyStore.ToBase64(key.Certificate),
                signature = Convert.ToBase64String(SoftKeyStore.Sign(key, Encoding.ASCII.GetBytes(digest), "NONE")),
                sealImage = DrawSeal(user, false)
            };
        }
    }
}
