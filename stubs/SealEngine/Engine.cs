/*
 * Stand-in for the vendor's native seal engine that TorbeRio.PRIDEVIOSeal calls by DllImport:
 * UTCAUI (DoGetinfoEX: signs the user in to the seal server and fills the seal-request file with the
 * seal entity) and UTCJSinW/UTCJSinE/UTCJSinA (seal, delete and verify seals in Word, Excel and
 * AutoCAD files). native/sealengine.c (libsealengine.so, mapped by TorbeRio.Seal.dll.config) hands
 * each call here; the methods keep the native names and parameters and return the engine's codes
 * (TorbeRio.PRIDEVIOSealerErrorCode).
 * The seal server is the URL the caller gives (the server stand-in's "common.do"): it checks the user
 * and password and issues the user's seal for a document digest: certificate, RSA signature of the
 * digest text, seal image. A Word, Excel or AutoCAD file keeps its seals after its own bytes, each as
 * "UTCESDB:" + seal entity, the digest being the MD5 of the bytes before them. A zip package (.docx, .xlsx)
 * keeps them inside the package: an entry of its own ("UTCESeals") after the package's bytes, listed with the
 * package's entries in a central directory written after it; the package's bytes stay as they are, so they
 * are the digest's bytes, and the package comes back exactly once its last seal is deleted.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using TorbeRio;

namespace SealEngine
{
    public static class Engine
    {
        private const string SealMark = "UTCESDB:";
        private const string CadSeparator = "\r\n--SEALLIST--\r\n";
        private const string SealEntry = "UTCESeals";
        private const string ZipMark = "PK\u0003\u0004";
        private static readonly string[] Word = { ".doc", ".docx" };
        private static readonly string[] Excel = { ".xls", ".xlsx" };
        private static readonly string[] Cad = { ".dwg" };

        public static int DoGetinfoEX(string doPassword, string initData, string sealList, string selectSeal,
            string serverPassword, string eKeyPassword, string pfxPassword, string otherPassword)
        {
            UTCESData request = new UTCESData();
            if (!request.ImportFile(initData) || request.m_sDigest == "")
                return (int)PRIDEVIOSealerErrorCode.PRIDEVIO_TM_ESVALUE_ERR;
            int ret = IssueSeal(request, serverPassword);
            if (ret == 0)
                request.ExportFile(initData);
            return ret;
        }

        public static int DoSealinWordFileEXSecurity(int function, string server, string user, string password, string file,
            int regular, string role, int lockFile, int entityShow, string sealSel, string signSel)
        {
            return Seal(Word, file, function, server, user, password, entityShow);
        }

        public static int DoSealinExcelFileEXSecurity(int function, string server, string user, string password, string file,
            int regular, string role, int lockFile, int entityShow, string sealSel, string signSel)
        {
            return Seal(Excel, file, function, server, user, password, entityShow);
        }

        public static int DoSealinWordFileEXPosSecurity(int function, string server, string user, string password, string file,
            int regular, string role, int lockFile, int entityShow, int page, double x, double y, double x2, double y2,
            string sealSel, string signSel)
        {
            return Seal(Word, file, function, server, user, password, entityShow);
        }

        public static int DoSealinExcelFileEXPosSecurity(int function, string server, string user, string password, string file,
            int regular, string role, int lockFile, int entityShow, int page, double x, double y, double x2, double y2,
            string sealSel, string signSel)
        {
            return Seal(Excel, file, function, server, user, password, entityShow);
        }

        public static int DoSealinAutoCADFilePosServerSecurity(int function, string file, string role, double x, double y,
            double x2, double y2, string server, string user, string password, int regular, int showMode, int lockFile,
            int show, string sealSel, string signSel)
        {
            return Seal(Cad, file, function, server, user, password, showMode);
        }

        public static int DoDelSealInWordFileAll(string user, string password, string file, int regular, string role)
        {
            return Delete(Word, file, user, password);
        }

        public static int DoDelSealInExcelFile(string user, string password, string file, int regular, string role)
        {
            return Delete(Excel, file, user, password);
        }

        public static int DoDelSealInAutoCADFile(string user, string password, string file, int regular, string role)
        {
            return Delete(Cad, file, user, password);
        }

        public static int JudgeSealinWordFileEX20170808(string file, string resultFile)
        {
            return Judge(Word, file, resultFile, SealMark);
        }

        public static int JudgeSealinExcelFileEX20170808(string file, string resultFile)
        {
            return Judge(Excel, file, resultFile, SealMark);
        }

        public static int JudgeSealinCADFileEX20170808(string file, string resultFile)
        {
            return Judge(Cad, file, resultFile, CadSeparator);
        }

        /// <summary>
        /// Seals the file for each of the comma-separated users (passwords in the same order), all or none;
        /// the seal entity holds no position, so the positions given are not kept.
        /// </summary>
        private static int Seal(string[] extensions, string file, int function, string server, string users,
            string passwords, int entityShow)
        {
            int ret = Check(extensions, file);
            if (ret != 0)
                return ret;
            string[] names = (users ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] pwds = (passwords ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (names.Length == 0 || names.Length != pwds.Length)
                return (int)PRIDEVIOSealerErrorCode.PRIDEVIO_TM_ESVALUE_ERR;
            string[] entities;
            string content = Read(file, out entities);
            string digest = Digest(content);
            StringBuilder seals = new StringBuilder(string.Concat(entities.Select(e => SealMark + e)));
            for (int i = 0; i < names.Length; i++)
            {
                UTCESData seal = new UTCESData
                {
                    m_lSealFunction = function, m_sServer = server, m_sUserName = names[i], m_sDigest = digest,
                    m_lEntityShow = entityShow
                };
                ret = IssueSeal(seal, pwds[i]);
                if (ret != 0)
                    return ret;
                seals.Append(SealMark).Append(seal.GetSealEntity());
            }
            Write(file, content, seals.ToString());
            return 0;
        }

        /// <summary>
        /// Removes the user's seals once the seal server they came from signs the user in.
        /// </summary>
        private static int Delete(string[] extensions, string file, string user, string password)
        {
            int ret = Check(extensions, file);
            if (ret != 0)
                return ret;
            string[] entities;
            string content = Read(file, out entities);
            UTCESData own = entities.Select(Parse).FirstOrDefault(s => s.m_sUserName == user);
            if (own == null)
                return (int)PRIDEVIOSealerErrorCode.PRIDEVIO_TM_ESVALUE_ERR;
            JObject data;
            ret = Post(own.m_sServer, user, password, "", out data);
            if (ret != 0)
                return ret;
            string kept = string.Concat(entities.Where(e => Parse(e).m_sUserName != user).Select(e => SealMark + e));
            Write(file, content, kept);
            return 0;
        }

        /// <summary>
        /// Writes the file's seals to the result file, each after the separator, marked invalid when the file
        /// changed since or the signature fails.
        /// </summary>
        private static int Judge(string[] extensions, string file, string resultFile, string separator)
        {
            int ret = Check(extensions, file);
            if (ret != 0)
                return ret;
            string[] entities;
            string digest = Digest(Read(file, out entities));
            StringBuilder result = new StringBuilder();
            foreach (string entity in entities)
            {
                UTCESData seal = Parse(entity);
                seal.m_bSealInvalidated = seal.m_sDigest != digest || !Signed(seal);
                result.Append(separator).Append(seal.GetSealEntity());
            }
            PRIDEVIOEnDe.writefile(resultFile, PRIDEVIOEnDe.s2b(result.ToString()));
            return 0;
        }

        private static int Check(string[] extensions, string file)
        {
            if (!extensions.Contains(Path.GetExtension(file ?? "").ToLower()))
                return (int)PRIDEVIOSealerErrorCode.FWLX_res_not_support;
            return File.Exists(file) ? 0 : (int)PRIDEVIOSealerErrorCode.PRIDEVIO_TM_ESVALUE_ERR;
        }

        /// <summary>
        /// The file's own bytes (as Latin-1 text) and the seal entities after them (in a zip package, in the seal
        /// entry, whose local header follows the package's bytes).
        /// </summary>
        private static string Read(string file, out string[] entities)
        {
            byte[] bytes = File.ReadAllBytes(file);
            string text = PRIDEVIOEnDe.b2s(bytes);
            bool zip = text.StartsWith(ZipMark, StringComparison.Ordinal);
            int at = zip ? text.IndexOf(SealEntry, StringComparison.Ordinal) - 30 : text.IndexOf(SealMark, StringComparison.Ordinal);
            string seals = at < 0 ? "" : zip ? ZipSeals(bytes) : text.Substring(at);
            entities = seals.Split(new[] { SealMark }, StringSplitOptions.RemoveEmptyEntries);
            return at < 0 ? text : text.Substring(0, at);
        }

        private static string ZipSeals(byte[] bytes)
        {
            using (ZipArchive archive = new ZipArchive(new MemoryStream(bytes)))
            using (StreamReader reader = new StreamReader(archive.GetEntry(SealEntry).Open(), Encoding.GetEncoding(28591)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Writes the file's own bytes and its seals after them; a zip package's seals go into the seal entry
        /// after the package's bytes, then the package's central directory records, the entry's record and a new
        /// end record (the package's own stay unused in front).
        /// </summary>
        private static void Write(string file, string content, string seals)
        {
            if (seals == "" || !content.StartsWith(ZipMark, StringComparison.Ordinal))
            {
                PRIDEVIOEnDe.writefile(file, PRIDEVIOEnDe.s2b(content + seals));
                return;
            }
            byte[] package = PRIDEVIOEnDe.s2b(content), data = PRIDEVIOEnDe.s2b(seals);
            int end = package.Length - 22, count = BitConverter.ToUInt16(package, end + 10) + 1, size = BitConverter.ToInt32(package, end + 12);
            using (MemoryStream zip = new MemoryStream())
            {
                zip.Write(package, 0, package.Length);
                using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                using (Stream entry = archive.CreateEntry(SealEntry).Open())
                {
                    entry.Write(data, 0, data.Length);
                }
                byte[] tail = zip.ToArray();
                int directory = BitConverter.ToInt32(tail, tail.Length - 6), record = tail.Length - 22 - directory;
                using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
                {
                    writer.Write(tail, 0, directory);
                    writer.Write(package, BitConverter.ToInt32(package, end + 16), size);
                    writer.Write(tail, directory, record + 8);
                    writer.Write((short)count);
                    writer.Write((short)count);
                    writer.Write(size + record);
                    writer.Write(tail, tail.Length - 6, 6);
                }
            }
        }

        private static string Digest(string content)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(PRIDEVIOEnDe.s2b(content))).Replace("-", "").ToLower();
            }
        }

        private static UTCESData Parse(string entity)
        {
            UTCESData seal = new UTCESData();
            seal.SetEntryData(PRIDEVIOEnDe.s2b(entity));
            return seal;
        }

        private static bool Signed(UTCESData seal)
        {
            try
            {
                X509Certificate cert = new X509CertificateParser().ReadCertificate(PRIDEVIOEnDe.PRIDEVIODecryptToBytes(seal.m_sCertBody));
                ISigner signer = SignerUtilities.GetSigner("RSA");
                signer.Init(false, cert.GetPublicKey());
                byte[] digest = PRIDEVIOEnDe.s2b(seal.m_sDigest);
                signer.BlockUpdate(digest, 0, digest.Length);
                return signer.VerifySignature(PRIDEVIOEnDe.PRIDEVIODecryptToBytes(seal.m_sVerifyMessageBody));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Signs the seal's user in to its server and puts the issued seal for its digest into it.
        /// </summary>
        private static int IssueSeal(UTCESData seal, string password)
        {
            JObject data;
            int ret = Post(seal.m_sServer, seal.m_sUserName, password, seal.m_sDigest, out data);
            if (ret != 0)
                return ret;
            seal.m_sSealName = (string)data["sealName"];
            seal.m_sCertBody = PRIDEVIOEnDe.PRIDEVIOEncryptBytes(Convert.FromBase64String((string)data["certBody"]));
            seal.m_sVerifyMessageBody = PRIDEVIOEnDe.PRIDEVIOEncryptBytes(Convert.FromBase64String((string)data["signature"]));
            seal.m_sSealBody = PRIDEVIOEnDe.PRIDEVIOEncryptBytes(Convert.FromBase64String((string)data["sealImage"]));
            seal.m_dtUserTime = PRIDEVIOEnDe.time() / 1000;
            return 0;
        }

        /// <summary>
        /// Posts the sign-in (and the digest to seal, if any) to the seal server.
        /// </summary>
        private static int Post(string server, string user, string password, string digest, out JObject data)
        {
            data = null;
            JObject reply;
            try
            {
                using (WebClient client = new WebClient())
                {
                    NameValueCollection form = new NameValueCollection { { "userName", user }, { "password", password }, { "digest", digest } };
                    reply = JObject.Parse(Encoding.UTF8.GetString(client.UploadValues(server, form)));
                }
            }
            catch (Exception)
            {
                return (int)PRIDEVIOSealerErrorCode.PRIDEVIO_SERVER_ERR;
            }
            if ((string)reply["code"] != "0")
                return (int)PRIDEVIOSealerErrorCode.PRIDEVIO_USER_ERR;
            data = reply["data"] as JObject;
            return 0;
        }
    }
}
