/*
 * Builds the bid-guarantee envelope, an XML-serialized BidEnvelop held in one static field that
 * every caller shares. OpenBidEnvelop must run first: it either starts a fresh envelope or reloads
 * BidGuaranteeEnvelop.xml from the work folder, then stamps the project, package, CA and
 * certificate fields on it. AddEncryptFileInfoToBidEnvelop then records one entry per encrypted
 * file. SaveBidEnvelop writes the shared envelope to whatever path it is given, normally the one
 * OpenBidEnvelop returned. The remaining methods convert between BidEnvelop objects and XML
 * strings or files without touching the shared envelope.
 */
using CA.Helper.Model;
using Comm.Library;
using Comm.Library.XML;
using System;
using System.IO;
using System.Windows.Forms;

namespace CA.Helper
{
    public class BidGuaranteeEnvelopHelper
    {
        /// <summary>
        /// Only one envelope can be open per process; a second OpenBidEnvelop replaces it, and
        /// later Add or Save calls act on the replacement.
        /// </summary>
        private static BidEnvelop bidEnvelop = null;
        public const string BidGuaranteeEnvelopFileName = "BidGuaranteeEnvelop.xml";

        public static bool OpenBidEnvelop(string workPath, string prjCode, string packCode, string caType, string certId, string encCertId,string signType, out string bidEnvelopFile, bool newOpenBidEnvelop)
        {
            bidEnvelopFile = null;
            try
            {
                if (string.IsNullOrEmpty(workPath)) return false;
                bidEnvelopFile = Path.Combine(workPath, BidGuaranteeEnvelopFileName);
                // When newOpenBidEnvelop is true, the entries of any saved file are discarded.
                // When it is false, the saved entries are kept and only the header fields below
                // are overwritten.
                if (newOpenBidEnvelop || !File.Exists(bidEnvelopFile))
                {
                    bidEnvelop = new BidEnvelop();
                }
                else
                {
                    bidEnvelop= XmlSerializerHelper.DeserializerFromFile<BidEnvelop>(bidEnvelopFile);
                }
                bidEnvelop.PrjCode = prjCode;
                bidEnvelop.PackCode = packCode;
                bidEnvelop.CaType = caType;
                bidEnvelop.SignType = signType;
                bidEnvelop.CertID = certId;
                bidEnvelop.EncCertId = encCertId;
                return true;
            }
            catch
            {
                // If reading the file fails, the method returns false with bidEnvelopFile already
                // set and the static envelope left as it was before the call.
                return false;
            }
        }

        /// <summary>
        /// 将加密过的文件信息写入投标文件的的信息包中
        /// </summary>
        /// <param name="fileID">文件ID</param>
        /// <param name="fileType">文件类型</param>
        /// <param name="encryptPwd">加密密码</param>
        /// <param name="encFileMd5">E文件MD5值</param>
        /// <param name="oriFIleMd5">原文件MD5值</param>
        /// <param name="encFileSignValue">E文件签名值</param>
        /// <param name="oriFileSignValue">原文件签名值</param>
        public static bool AddEncryptFileInfoToBidEnvelop(string fileID, string fileType, string encryptPwd,string keyMd5, string encFileMd5, string oriFIleMd5, string encFileSignValue, string oriFileSignValue)
        {
            try
            {
                // Before OpenBidEnvelop has run, the static is null, so this loop throws and the
                // method logs the exception and returns false.
                foreach (EncryptFileInfo ef in bidEnvelop.EncryptFileInfoList)
                {
                    // A repeated fileID refreshes the time, key, hashes and signatures of its entry.
                    if (ef.FileID == fileID)
                    {
                        ef.EncryptTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        ef.EncryptKey = encryptPwd;
                        ef.KeyMD5 = keyMd5;
                        ef.EncFileMd5 = encFileMd5;
                        ef.OriFileMd5 = oriFIleMd5;
                        ef.EncFileSignValue = encFileSignValue;
                        ef.OriFileSignValue = oriFileSignValue;
                        return true;
                    }
                }
                // Only this path sets Type, so a later call with the same fileID keeps the type
                // given on the first call.
                EncryptFileInfo encFileInfo = new EncryptFileInfo();
                encFileInfo.FileID = fileID;
                encFileInfo.Type = fileType;
                encFileInfo.EncryptKey = encryptPwd;
                encFileInfo.KeyMD5 = keyMd5;
                encFileInfo.EncFileMd5 = encFileMd5;
                encFileInfo.OriFileMd5 = oriFIleMd5;
                encFileInfo.EncFileSignValue = encFileSignValue;
                encFileInfo.OriFileSignValue = oriFileSignValue;
                encFileInfo.EncryptTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                bidEnvelop.EncryptFileInfoList.Add(encFileInfo);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("异常", ex);
                return false;
            }
        }

        public static void SaveBidEnvelop(string bidEnvelopFileName)
        {
            XmlSerializerHelper.SerializerToFile<BidEnvelop>(bidEnvelop, bidEnvelopFileName);
        }


        public static BidEnvelop GetBidEvelopObject(string bidEnvelopFileStr)
        {
            return XmlSerializerHelper.Deserializer<BidEnvelop>(bidEnvelopFileStr);
        }
        public static BidEnvelop GetBidEvelopFromFile(string bidEnvelopFileName)
        {
            return XmlSerializerHelper.DeserializerFromFile<BidEnvelop>(bidEnvelopFileName);
        }

        /// <summary>
        /// Serializes the object passed in, not the shared envelope; GetBidEvelopObject performs
        /// the reverse conversion.
        /// </summary>
        public static string GetBidEvelopStr(BidEnvelop bidEnvelop)
        {
            return XmlSerializerHelper.Serializer<BidEnvelop>(bidEnvelop);
        }
    }
}
