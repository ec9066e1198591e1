/*
 * Builds the bid envelope, an XML file named BidEnvelop.xml in a work folder, that lists each
 * encrypted bid file with its key data, hashes and signatures. An OpenBidEnvelop overload first
 * puts a BidEnvelop into the private static field, either new or loaded from the existing file,
 * and then overwrites its header fields. AddEncryptFileInfoToBidEnvelop updates or appends entries
 * in that object, and SaveBidEnvelop writes it to disk, so calls must run in the order open, add,
 * save. The remaining static methods convert between BidEnvelop objects and XML text or files
 * without touching the shared field.
 */
using System;
using System.Collections.Generic;
using CA.Helper.Model;
using Comm.Library.XML;
using System.IO;
using System.Windows.Forms;
using Comm.Library;

namespace CA.Helper
{
    /// <summary>
    /// Same open, add and save pattern as the guarantee helper, but on BidEnvelop.xml, with
    /// overloads that set more header fields.
    /// </summary>
    public class BidEnvelopHelper
    {
        /// <summary>
        /// Separate from the guarantee helper's static field, so a bid envelope and a guarantee
        /// envelope can be open together.
        /// </summary>
        private static BidEnvelop bidEnvelop = null;
        /// <summary>
        /// Joined to workPath by each OpenBidEnvelop overload, so every overload reads and writes
        /// the same file name in the folder it is given.
        /// </summary>
        public const string TenderEnvelopFileName = "BidEnvelop.xml";

        /// <summary>
        /// This narrowest overload sets six header fields, leaving CaOrgType, the signature values
        /// and the service certificate fields at whatever the loaded file or the new object holds.
        /// </summary>
        public static bool OpenBidEnvelop(string workPath, string prjCode, string packCode, string caType, string certId, string encCertId,string signType, out string bidEnvelopFile, bool newOpenBidEnvelop)
        {
            // Set before the try so the out value is null on the empty-workPath return, while a
            // failure after Path.Combine leaves the combined path in place even though false is
            // returned.
            bidEnvelopFile = null;
            try
            {
                if (string.IsNullOrEmpty(workPath)) return false;
                // For example, a workPath of "C:\bid" gives "C:\bid\BidEnvelop.xml"; Path.Combine
                // throws on invalid path characters, and the catch turns that into false.
                bidEnvelopFile = Path.Combine(workPath, TenderEnvelopFileName);
                // The file is loaded only when the caller asks not to start fresh and the file
                // already exists; otherwise entries saved earlier are dropped once SaveBidEnvelop
                // runs.
                if (newOpenBidEnvelop || !File.Exists(bidEnvelopFile))
                {
                    bidEnvelop = new BidEnvelop();
                }
                else
                {
                    // If deserialisation throws, the assignment never happens, so the static field
                    // keeps whatever envelope an earlier open left there and false is returned.
                    bidEnvelop= XmlSerializerHelper.DeserializerFromFile<BidEnvelop>(bidEnvelopFile);
                }
                // The header values are written even over a loaded envelope, so the parameters
                // always win over what the file held.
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
                // Every exception is swallowed without logging, unlike the Add methods, so a
                // caller sees only false.
                return false;
            }
        }

        /// <summary>
        /// Adds CaOrgType; the shorter overload leaves that field at whatever the loaded file or
        /// new object holds.
        /// </summary>
        public static bool OpenBidEnvelop(string workPath, string prjCode, string packCode, string caType, string certId, string encCertId, string signType, out string bidEnvelopFile, bool newOpenBidEnvelop,string caOrgType)
        {
            bidEnvelopFile = null;
            try
            {
                // An empty workPath returns before any file access and leaves bidEnvelopFile null.
                if (string.IsNullOrEmpty(workPath)) return false;
                bidEnvelopFile = Path.Combine(workPath, TenderEnvelopFileName);
                if (newOpenBidEnvelop || !File.Exists(bidEnvelopFile))
                {
                    bidEnvelop = new BidEnvelop();
                }
                else
                {
                    bidEnvelop = XmlSerializerHelper.DeserializerFromFile<BidEnvelop>(bidEnvelopFile);
                }
                bidEnvelop.PrjCode = prjCode;
                bidEnvelop.PackCode = packCode;
                bidEnvelop.CaType = caType;
                bidEnvelop.SignType = signType;
                bidEnvelop.CertID = certId;
                bidEnvelop.EncCertId = encCertId;
                // This is the only field beyond the narrowest overload's set; passing null here
                // writes null over a value loaded from the file.
                bidEnvelop.CaOrgType = caOrgType;
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Also stores the signed original and its signature value alongside the header.
        /// </summary>
        public static bool OpenBidEnvelop(string workPath, string prjCode, string packCode, string caType, string certId, string encCertId, string signType,string signOriVal,string signVal, out string bidEnvelopFile, bool newOpenBidEnvelop, string caOrgType)
        {
            bidEnvelopFile = null;
            try
            {
                // Same early exit as the other overloads: nothing is created or loaded, and the
                // static field keeps its previous envelope.
                if (string.IsNullOrEmpty(workPath)) return false;
                bidEnvelopFile = Path.Combine(workPath, TenderEnvelopFileName);
                if (newOpenBidEnvelop || !File.Exists(bidEnvelopFile))
                {
                    bidEnvelop = new BidEnvelop();
                }
                else
                {
                    bidEnvelop = XmlSerializerHelper.DeserializerFromFile<BidEnvelop>(bidEnvelopFile);
                }
                bidEnvelop.PrjCode = prjCode;
                bidEnvelop.PackCode = packCode;
                bidEnvelop.CaType = caType;
                bidEnvelop.SignType = signType;
                bidEnvelop.CertID = certId;
                bidEnvelop.EncCertId = encCertId;
                // The signed original text and its signature value go into the header next to the
                // certificate ids.
                bidEnvelop.SignOriVal = signOriVal;
                bidEnvelop.SignVal = signVal;
                bidEnvelop.CaOrgType = caOrgType;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The widest overload; fields not passed in by the shorter overloads keep their loaded or
        /// default values.
        /// </summary>
        public static bool OpenBidEnvelop(string workPath, string prjCode, string packCode, string caType, string certId, string encCertId, string signType, string signOriVal, string signVal, out string bidEnvelopFile, bool newOpenBidEnvelop, string caOrgType, string serviceCertType, string serviceCertId)
        {
            bidEnvelopFile = null;
            try
            {
                // As in the other overloads, the out path stays null only for an empty workPath.
                if (string.IsNullOrEmpty(workPath)) return false;
                bidEnvelopFile = Path.Combine(workPath, TenderEnvelopFileName);
                // A true newOpenBidEnvelop starts from an empty file list even if an envelope
                // already exists beside the bid.
                if (newOpenBidEnvelop || !File.Exists(bidEnvelopFile))
                {
                    bidEnvelop = new BidEnvelop();
                }
                else
                {
                    bidEnvelop = XmlSerializerHelper.DeserializerFromFile<BidEnvelop>(bidEnvelopFile);
                }
                bidEnvelop.PrjCode = prjCode;
                bidEnvelop.PackCode = packCode;
                bidEnvelop.CaType = caType;
                bidEnvelop.SignType = signType;
                bidEnvelop.CertID = certId;
                bidEnvelop.EncCertId = encCertId;
                bidEnvelop.SignOriVal = signOriVal;
                bidEnvelop.SignVal = signVal;
                bidEnvelop.CaOrgType = caOrgType;
                // The service certificate type and id are set only by this overload; the others
                // leave them untouched.
                bidEnvelop.ServiceCertType = serviceCertType;
                bidEnvelop.ServiceCertId = serviceCertId;
                return true;
            }
            catch
            {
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
                // Fails with false, after logging, if no envelope has been opened yet.
                foreach (EncryptFileInfo ef in bidEnvelop.EncryptFileInfoList)
                {
                    // When the file is already recorded, its time, key, MD5 and signature values are
                    // updated.
                    if (ef.FileID == fileID)
                    {
                        // Local time in 24-hour form with seconds, so a refreshed entry's time is
                        // the time of the latest call for that file.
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
                // Reached only when no entry matched fileID, so each fileID appears at most once
                // if every entry is added through these methods.
                EncryptFileInfo encFileInfo = new EncryptFileInfo();
                encFileInfo.FileID = fileID;
                // The file type is set only when the entry is created; a later call for the same
                // fileID keeps the first type.
                encFileInfo.Type = fileType;
                encFileInfo.EncryptKey = encryptPwd;
                encFileInfo.KeyMD5 = keyMd5;
                encFileInfo.EncFileMd5 = encFileMd5;
                encFileInfo.OriFileMd5 = oriFIleMd5;
                encFileInfo.EncFileSignValue = encFileSignValue;
                encFileInfo.OriFileSignValue = oriFileSignValue;
                encFileInfo.EncryptTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // Appended at the end, so the list keeps the order in which files were first
                // added.
                bidEnvelop.EncryptFileInfoList.Add(encFileInfo);
                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller sees only false.
                LogHelper.WriteLog("异常", ex);
                return false;
            }
        }

        /// <summary>
        /// 将加密过的文件信息写入投标文件的的信息包中
        /// </summary>
        /// <param name="fileID">文件ID</param>
        /// <param name="fileType">文件类型</param>
        /// <param name="encFileMd5">E文件MD5值</param>
        /// <param name="oriFIleMd5">原文件MD5值</param>
        /// <param name="encFileSignValue">E文件签名值</param>
        /// <param name="oriFileSignValue">原文件签名值</param>
        public static bool AddEncryptFileInfoToBidEnvelop(string fileID, string fileType, List<EncCertInfo> encCertInfoList, string keyMd5, string encFileMd5, string oriFIleMd5, string encFileSignValue, string oriFileSignValue)
        {
            // This variant stores a list of per-certificate key entries instead of a single key,
            // so one file can be opened by several certificates.
            try
            {
                foreach (EncryptFileInfo ef in bidEnvelop.EncryptFileInfoList)
                {
                    // IDs are compared with string equality, which is case-sensitive, so IDs
                    // differing only in case produce two entries.
                    if (ef.FileID == fileID)
                    {
                        ef.EncryptTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        // Replaces the whole list rather than merging it, so earlier certificate
                        // entries for this file are lost.
                        ef.EncCertInfoList = encCertInfoList;
                        ef.KeyMD5 = keyMd5;
                        ef.EncFileMd5 = encFileMd5;
                        ef.OriFileMd5 = oriFIleMd5;
                        ef.EncFileSignValue = encFileSignValue;
                        ef.OriFileSignValue = oriFileSignValue;
                        return true;
                    }
                }
                // This path sets EncCertInfoList and not EncryptKey, so a new entry made here has
                // no single key.
                EncryptFileInfo encFileInfo = new EncryptFileInfo();
                encFileInfo.FileID = fileID;
                encFileInfo.Type = fileType;
                // The list passed by the caller is the one stored on the entry.
                encFileInfo.EncCertInfoList = encCertInfoList;
                encFileInfo.KeyMD5 = keyMd5;
                encFileInfo.EncFileMd5 = encFileMd5;
                encFileInfo.OriFileMd5 = oriFIleMd5;
                encFileInfo.EncFileSignValue = encFileSignValue;
                encFileInfo.OriFileSignValue = oriFileSignValue;
                // The timestamp uses the same format as the single-key variant, so entries from
                // both variants read alike.
                encFileInfo.EncryptTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                bidEnvelop.EncryptFileInfoList.Add(encFileInfo);
                return true;
            }
            catch (Exception ex)
            {
                // The same logged-and-false handling as the single-key variant, for example when
                // no envelope has been opened yet.
                LogHelper.WriteLog("异常", ex);
                return false;
            }
        }

        /// <summary>
        /// Has no try/catch, so a serialisation or file error reaches the caller; the path passed
        /// here need not match the one OpenBidEnvelop returned.
        /// </summary>
        public static void SaveBidEnvelop(string bidEnvelopFileName)
        {
            XmlSerializerHelper.SerializerToFile<BidEnvelop>(bidEnvelop, bidEnvelopFileName);
        }


        /// <summary>
        /// Takes XML text, not a path; GetBidEvelopFromFile below reads a file instead, and neither
        /// touches the static envelope.
        /// </summary>
        public static BidEnvelop GetBidEvelopObject(string bidEnvelopFileStr)
        {
            return XmlSerializerHelper.Deserializer<BidEnvelop>(bidEnvelopFileStr);
        }
        public static BidEnvelop GetBidEvelopFromFile(string bidEnvelopFileName)
        {
            // Reads a separate object from disk without replacing the envelope that the Add
            // methods edit.
            return XmlSerializerHelper.DeserializerFromFile<BidEnvelop>(bidEnvelopFileName);
        }

        /// <summary>
        /// The parameter shadows the static field, so this serialises only the object passed in,
        /// never the open envelope.
        /// </summary>
        public static string GetBidEvelopStr(BidEnvelop bidEnvelop)
        {
            return XmlSerializerHelper.Serializer<BidEnvelop>(bidEnvelop);
        }
    }
}
