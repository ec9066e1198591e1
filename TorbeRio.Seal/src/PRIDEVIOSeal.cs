/*
 * Seals and verifies documents: PDFs are handled in managed code with iTextSharp and BouncyCastle,
 * while .doc/.docx, .xls/.xlsx and .dwg files are passed to native entry points chosen by process
 * bitness. A PDF seal starts from getHashCode, which digests the file but skips appended updates
 * carrying the seal flag, so adding a seal leaves the digest unchanged. A seal record bound to
 * that digest comes either from a PKCS#12 signature (BuildSealDatFromPfx) or from a native server
 * call. _DoSeal draws it through an append-mode PdfStamper into a temp copy that then overwrites
 * the source. Verification finds flagged streams with getSealsInfo and checks each stored RSA
 * signature against a freshly computed digest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Collections;
using System.Drawing;
using iTextSharp.text.exceptions;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Asn1;
using iTextSharp.text.pdf.security;
using iTextSharp.text.pdf.parser;
using Rectangle = iTextSharp.text.Rectangle;
using Path = System.IO.Path;

namespace TorbeRio
{
    /// <summary>
    /// Instances carry mutable state shared between calls. InkWidth is read by every seal path and
    /// overwritten by DoSign. xPoint and yPoint are set by DoSealWithKeyString and later copied
    /// into seal records by _DoSeal and DoSealOnString. Two seal operations running at once on one
    /// instance would therefore mix these values. lastErrorString is static, so it is shared by all
    /// instances.
    /// </summary>
    public class PRIDEVIOSeal
    {
        /*#####################################*/
        /* 签章引擎的密码验证接口中主要使用 */
        [DllImport("UTCAUI64.dll", EntryPoint = "DoGetinfoEX")]
        private static extern Int32 DoGetinfoEX64(String sDoPassword, String sInitData, String sSealList,
            String sSelectSeal, String sServerPassword, String sEKeyPassword, String sPFXPassword, String sOtherPassword);
        /// <summary>
        /// Each native routine is declared twice: the 64 variant binds the same export name in the
        /// 64-bit library through EntryPoint. Every caller takes that variant when IntPtr.Size is 8
        /// and the plain one otherwise, so both declarations of a pair must keep identical
        /// signatures.
        /// </summary>
        [DllImport("UTCAUI.dll")]
        private static extern Int32 DoGetinfoEX(String sDoPassword, String sInitData, String sSealList,
            String sSelectSeal, String sServerPassword, String sEKeyPassword, String sPFXPassword, String sOtherPassword);
        /*#####################################*/
        /*#####################################*/
        /* 以下为office文档签章接口声明        */
        [DllImport("UTCJSinW64.dll", EntryPoint = "DoSealinWordFileEXSecurity")]
        private static extern Int32 DoSealinWordFileEXSecurity64(Int32 lSealFunction, String sServerAddress, String sUserName, String sUserPassword, String sSourceFile,
            Int32 lRegular, String sUserRole, Int32 lLockFile, Int32 lEntityshow, String sealsel, String signsel);
        /// <summary>
        /// Unpositioned document sealing, used by DoSealWithServerWord. User, password and role
        /// arrive there as comma-joined lists.
        /// </summary>
        [DllImport("UTCJSinW.dll")]
        private static extern Int32 DoSealinWordFileEXSecurity(Int32 lSealFunction, String sServerAddress, String sUserName, String sUserPassword, String sSourceFile,
            Int32 lRegular, String sUserRole, Int32 lLockFile, Int32 lEntityshow, String sealsel, String signsel);
        /// <summary>
        /// Spreadsheet counterpart of the routine above, with the same argument layout;
        /// DoSealWithServerWord picks it when its word flag is false.
        /// </summary>
        [DllImport("UTCJSinE64.dll", EntryPoint = "DoSealinExcelFileEXSecurity")]
        private static extern Int32 DoSealinExcelFileEXSecurity64(Int32 lSealFunction, String sServerAddress, String sUserName, String sUserPassword, String sSourceFile,
            Int32 lRegular, String sUserRole, Int32 lLockFile, Int32 lEntityshow, String sealsel, String signsel);
        [DllImport("UTCJSinE.dll")]
        private static extern Int32 DoSealinExcelFileEXSecurity(Int32 lSealFunction, String sServerAddress, String sUserName, String sUserPassword, String sSourceFile,
            Int32 lRegular, String sUserRole, Int32 lLockFile, Int32 lEntityshow, String sealsel, String signsel);
        /* 以下为CAD签章接口声明              */
        [DllImport("UTCJSinA64.dll", EntryPoint = "DoSealinAutoCADFilePosServerSecurity")]
        private static extern Int32 DoSealinAutoCADFilePosServerSecurity64(Int32 lSealFunction, String sSourceFile, String sUserRole, Double lX, Double lY, Double lX2, Double lY2,
            String sServerAddress, String sUserName, String sUserPassword, int lRegular, int lShowMode, int llock, int lshow, String ssealsel, String ssignsel);
        /// <summary>
        /// Positioned sealing for .dwg files, called from DoSealWithServerByPos with the caller's
        /// box corners (lX, lY) and (lX2, lY2). The box is passed through unchanged.
        /// </summary>
        [DllImport("UTCJSinA.dll")]
        private static extern Int32 DoSealinAutoCADFilePosServerSecurity(Int32 lSealFunction, String sSourceFile, String sUserRole, Double lX, Double lY, Double lX2, Double lY2,
            String sServerAddress, String sUserName, String sUserPassword, int lRegular, int lShowMode, int llock, int lshow, String ssealsel, String ssignsel);
        /// <summary>
        /// Positioned spreadsheet sealing; unlike the CAD call it also takes a page number, given
        /// by DoSealWithServerByPos as lPage.
        /// </summary>
        [DllImport("UTCJSinE64.dll", EntryPoint = "DoSealinExcelFileEXPosSecurity")]
        private static extern Int32 DoSealinExcelFileEXPosSecurity64(Int32 lSealFunction, String sServerAddress, String sUserName, String sUserPassword, String sSourceFile,
            Int32 lRegular, String sUserRole, Int32 lLockFile, Int32 lEntityshow, Int32 lPage, Double lX, Double lY, Double lX2, Double lY2, String ssealsel, String ssignsel);
        [DllImport("UTCJSinE.dll")]
        private static extern Int32 DoSealinExcelFileEXPosSecurity(Int32 lSealFunction, String sServerAddress, String sUserName, String sUserPassword, String sSourceFile,
            Int32 lRegular, String sUserRole, Int32 lLockFile, Int32 lEntityshow, Int32 lPage, Double lX, Double lY, Double lX2, Double lY2, String ssealsel, String ssignsel);
        /// <summary>
        /// Positioned document sealing with the same argument order as the spreadsheet routine, so
        /// DoSealWithServerByPos uses one call shape for both.
        /// </summary>
        [DllImport("UTCJSinW64.dll", EntryPoint = "DoSealinWordFileEXPosSecurity")]
        private static extern Int32 DoSealinWordFileEXPosSecurity64(Int32 lSealFunction, String sServerAddress, String sUserName, String sUserPassword, String sSourceFile,
            Int32 lRegular, String sUserRole, Int32 lLockFile, Int32 lEntityshow, Int32 lPage, Double lX, Double lY, Double lX2, Double lY2, String ssealsel, String ssignsel);
        [DllImport("UTCJSinW.dll")]
        private static extern Int32 DoSealinWordFileEXPosSecurity(Int32 lSealFunction, String sServerAddress, String sUserName, String sUserPassword, String sSourceFile,
            Int32 lRegular, String sUserRole, Int32 lLockFile, Int32 lEntityshow, Int32 lPage, Double lX, Double lY, Double lX2, Double lY2, String ssealsel, String ssignsel);
        /// <summary>
        /// Seal removal routines used by DoSealDelByUser; their integer result is returned to the
        /// caller without interpretation.
        /// </summary>
        [DllImport("UTCJSinA64.dll", EntryPoint = "DoDelSealInAutoCADFile")]
        private static extern Int32 DoDelSealInAutoCADFile64(String sUserName, String sUserPassword, String sSourceFile, Int32 lRegular, String sUserRole);
        [DllImport("UTCJSinA.dll")]
        private static extern Int32 DoDelSealInAutoCADFile(String sUserName, String sUserPassword, String sSourceFile, Int32 lRegular, String sUserRole);
        [DllImport("UTCJSinE64.dll", EntryPoint = "DoDelSealInExcelFile")]
        private static extern Int32 DoDelSealInExcelFile64(String sUserName, String sUserPassword, String sSourceFile, Int32 lRegular, String sUserRole);
        [DllImport("UTCJSinE.dll")]
        private static extern Int32 DoDelSealInExcelFile(String sUserName, String sUserPassword, String sSourceFile, Int32 lRegular, String sUserRole);
        [DllImport("UTCJSinW64.dll", EntryPoint = "DoDelSealInWordFileAll")]
        private static extern Int32 DoDelSealInWordFileAll64(String sUserName, String sUserPassword, String sSourceFile, Int32 lRegular, String sUserRole);
        [DllImport("UTCJSinW.dll")]
        private static extern Int32 DoDelSealInWordFileAll(String sUserName, String sUserPassword, String sSourceFile, Int32 lRegular, String sUserRole);
        /// <summary>
        /// Verification routines write their findings to sResultFile. DoSealVerify treats a return
        /// of 0 as success and then splits that file into seal records.
        /// </summary>
        [DllImport("UTCJSinA64.dll", EntryPoint = "JudgeSealinCADFileEX20170808")]
        private static extern Int32 JudgeSealinCADFileEX2017080864(String sSourceFile, String sResultFile);
        [DllImport("UTCJSinA.dll")]
        private static extern Int32 JudgeSealinCADFileEX20170808(String sSourceFile, String sResultFile);
        [DllImport("UTCJSinE64.dll", EntryPoint = "JudgeSealinExcelFileEX20170808")]
        private static extern Int32 JudgeSealinExcelFileEX2017080864(String sSourceFile, String sResultFile);
        [DllImport("UTCJSinE.dll")]
        private static extern Int32 JudgeSealinExcelFileEX20170808(String sSourceFile, String sResultFile);
        [DllImport("UTCJSinW64.dll", EntryPoint = "JudgeSealinWordFileEX20170808")]
        private static extern Int32 JudgeSealinWordFileEX2017080864(String sSourceFile, String sResultFile);
        [DllImport("UTCJSinW.dll")]
        private static extern Int32 JudgeSealinWordFileEX20170808(String sSourceFile, String sResultFile);
        /*#####################################*/
        private static String PRIDEVIOSealFlag = "PRIDEVIOSealForPdf";
        /// <summary>
        /// When the flag key's value equals this string, getSealsInfo leaves that stream out of the
        /// seal list.
        /// </summary>
        private static String PRIDEVIOInvalidFlag = "PRIDEVIOSealInvalid";
        private static String PRIDEVIOIsSealFlag = "PRIDEVIOIsSeal";
        /// <summary>
        /// Keys written into the seal mask stream's dictionary by _DoSeal and read back by
        /// getSealsInfo. Renaming any of them would stop this code from finding the seals in files
        /// sealed earlier.
        /// </summary>
        private static String PRIDEVIOSealPage = "pageNo";
        private static String PRIDEVIOSealX = "xPosition";
        private static String PRIDEVIOSealY = "yPosition";
        private static String PRIDEVIOSealImgW = "sealImgW";
        private static String PRIDEVIOSealImgH = "sealImgH";
        private static String PRIDEVIOSealInfo = "sealInfo";
        /// <summary>
        /// Key under which the document digest at sealing time is stored beside the seal.
        /// </summary>
        private static String PRIDEVIOHashFlag = "utchs";
        /// <summary>
        /// Searched for as raw bytes in the whole file by getInvalidFlag, not looked up as a
        /// dictionary key; the digits that follow it name an invalidated object.
        /// </summary>
        private static String PRIDEVIOInvalidObjId = "invalidObjID";
        private static String PRIDEVIOSealType = "sealType";
        /// <summary>
        /// _DoSeal does not write these four keys; getSealsInfo reads each of them only when it is
        /// present.
        /// </summary>
        private static String PRIDEVIOSealPosition = "sealPosition";
        private static String PRIDEVIOSealOffset = "sealOffset";
        private static String PRIDEVIOSealStartPage = "sealStartPage";
        private static String PRIDEVIOSealEndPage = "sealEndPage";

        /// <summary>
        /// getHashCode splits the file at every occurrence of this byte marker and treats each
        /// piece after the first as a separate appended update.
        /// </summary>
        private static byte[] endflag = new byte[] { 0x25, 0x25, 0x45, 0x4F, 0x46 };
        /// <summary>
        /// Width handed to PRIDEVIOInk.draw when a record carries ink strokes instead of an image.
        /// The default is 100, and DoSign replaces it with the width of its box.
        /// </summary>
        public int InkWidth = 100;
        /// <summary>
        /// Logging switches passed to PRIDEVIOEnDe.log from _DoSeal and DoSealWithServerPDFByPos.
        /// </summary>
        public string sLogFile = "";

        public bool bLogFile = false;
        public bool bLogConsole = false;

        public void setInkWidth(int width)
        {
            // Zero or negative widths are ignored, and the previous value is kept.
            if (width > 0)
                InkWidth = width;
        }
        /// <summary>
        /// Returns the MD5 of the file as 32 lowercase hex characters, or null when the file does
        /// not exist. The whole file is read into memory first.
        /// </summary>
        public string getHashCode(string pdfFile)
        {
            if (!File.Exists(pdfFile))
                return null;
            //生成MD5特征码
            FileStream fs = new FileStream(pdfFile, FileMode.Open);
            // Buffer offsets below are cast to int, so they only address correctly while the file
            // size fits in an int.
            Byte[] buffer = new Byte[fs.Length];
            long filesize = fs.Length;
            long pos = 0;
            long length = 0;
            while ((length = filesize - pos) > 0)
            {
				// Reads in chunks of at most 1048576 bytes. A zero-length read ends the loop,
				// leaving the rest of the buffer at zero.
				int readSize = (int)(length > 1048576 ? 1048576 : length);
                readSize = fs.Read(buffer, (int)pos, readSize);
                if (readSize <= 0)
                    break;
                pos += readSize;
            }
            fs.Close();
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

            // Offsets of every marker occurrence across the whole file, in ascending order.
            int[] foundflagposition = getFlagPosition(buffer, endflag, 0, (int)filesize);
            // With no marker or only one, the whole file is hashed except trailing CR and LF
            // bytes. A file ending in "\r\n" therefore hashes the same as one without those two
            // bytes.
            if (foundflagposition == null || foundflagposition.Length <= 1)
            {
                while (buffer[filesize - 1] == '\n' || buffer[filesize - 1] == '\r')
                    filesize--;
                // TransformBlock needs an output array, but only md5's running state matters; this
                // copy is not used afterwards.
                Byte[] resultbuffer = new byte[filesize];
                md5.TransformBlock(buffer, 0, (int)filesize, resultbuffer, 0);
            }
            else
            {
                int flagCount = foundflagposition.Length;
				// The first segment runs from offset 0 through the end of the first marker. With
				// the marker at 1000 and five marker bytes, bytes 0 to 1004 are hashed.
				Byte[] resultbuffer = new byte[foundflagposition[0] + endflag.Length];
				md5.TransformBlock(buffer, 0, foundflagposition[0] + endflag.Length, resultbuffer, 0);
                int i = 1;
                for (; i < flagCount; i++)
                {
                    // Searches the update lying between the end of the previous marker and the end
                    // of the current one for the seal flag text written by _DoSeal.
                    int[] founds = getFlagPosition(buffer, Encoding.Default.GetBytes(PRIDEVIOSealFlag), foundflagposition[i - 1] + endflag.Length, foundflagposition[i] + endflag.Length);
                    // Updates containing the flag are skipped. This keeps the digest unchanged
                    // when seals are appended, which is why earlier seals still verify after later
                    // ones are added.
                    if (founds != null && founds.Length > 0 )
                        continue;
                    Byte[] resultbuffer2 = new byte[foundflagposition[i] - foundflagposition[i - 1]];
                    // Starts right after the previous marker and runs through the end of the
                    // current one. With markers at 1000 and 2000, bytes 1005 to 2004 are hashed;
                    // bytes after the last marker never are.
                    md5.TransformBlock(buffer, foundflagposition[i - 1] + endflag.Length, foundflagposition[i] - foundflagposition[i - 1], resultbuffer2, 0);
                }
            }
            // An empty final block closes the digest so md5.Hash can be read.
            md5.TransformFinalBlock(buffer, 0, 0);

            // BitConverter gives upper-case pairs joined by hyphens; the hyphens are removed and
            // the result lower-cased to match stored digests.
            string result = System.BitConverter.ToString(md5.Hash);
            result = result.Replace("-", "");
            result = result.ToLower();
            return result;
        }
        /// <summary>
        /// Signs the current digest with the PFX key, embeds sealImg and seals page pageNo at
        /// (pageX, pageY). Page 0 seals every page and -1 the last one, as resolved in
        /// DoSealWithKeyString and _DoSeal.
        /// </summary>
        public Boolean DoSealWithPfx(String pdfFile, int pageNo, float pageX, float pageY, String pfxFile, String pfxPass, String sealImg)
        {
            string hashCode = getHashCode(pdfFile);
            String sealData = BuildSealDatFromPfx(pfxFile, pfxPass, sealImg, hashCode);
            return DoSealWithKeyString(pdfFile, pageNo, pageX, pageY, sealData, hashCode);
        }
        /// <summary>
        /// Same as above, but the signer fields are recorded in the seal record and the signing
        /// time is taken as now (time 0).
        /// </summary>
        public Boolean DoSealWithPfx(String pdfFile, int pageNo, float pageX, float pageY, String pfxFile, String pfxPass, String sealImg, String UserCompany, String UserDepartment,
            String UserName, String UserPosition, String Reason, String Location)
        {
            string hashCode = getHashCode(pdfFile);
            String sealData = BuildSealDatFromPfx(pfxFile, pfxPass, sealImg, hashCode, UserCompany, UserDepartment,
            UserName, UserPosition, Reason, Location, 0, InkWidth);
            return DoSealWithKeyString(pdfFile, pageNo, pageX, pageY, sealData, hashCode);
        }
        /// <summary>
        /// time may be given in seconds or milliseconds; BuildSealDatFromPfx divides values with
        /// more than 10 digits by 1000.
        /// </summary>
        public Boolean DoSealWithPfx(String pdfFile, int pageNo, float pageX, float pageY, String pfxFile, String pfxPass, String sealImg, String UserCompany, String UserDepartment,
            String UserName, String UserPosition, String Reason, String Location, long time)
        {
            string hashCode = getHashCode(pdfFile);
            String sealData = BuildSealDatFromPfx(pfxFile, pfxPass, sealImg, hashCode, UserCompany, UserDepartment,
            UserName, UserPosition, Reason, Location, time, InkWidth);
            return DoSealWithKeyString(pdfFile, pageNo, pageX, pageY, sealData, hashCode);
        }
        /// <summary>
        /// Builds a signed record, hands it to DoSealOnString through a temp file because that
        /// method imports from a path, then deletes the file.
        /// </summary>
        public Boolean DoSealWithPfxOnString(String pdfFile, String pfxFile, String pfxPass, String sealImg, String charString)
        {
            string hashCode = getHashCode(pdfFile);
            String sealData = BuildSealDatFromPfx(pfxFile, pfxPass, sealImg, hashCode);
            String fTemp = PRIDEVIOEnDe.createTempFile("dat");
            PRIDEVIOEnDe.writefile(fTemp, PRIDEVIOEnDe.s2b(sealData));
            Boolean iRet = DoSealOnString(pdfFile, fTemp, charString);
            System.IO.File.Delete(fTemp);
            return iRet;
        }
		/// <summary>
		/// Works only for records with m_lSealFunction 0. The certificate and image are decrypted
		/// into files beside sealInfoFile, and m_sPrintPassword is used as the PFX password; any
		/// other record returns false.
		/// </summary>
		public Boolean DoSealWithPfxDat(String pdfFile, int pageNo, float xPosition, float yPosition, String sealInfoFile)
        {
			UTCESData esdata = new UTCESData();
            esdata.ImportFile(sealInfoFile);
            if (esdata.m_lSealFunction == 0)
            {
                // For a record file named s.dat this yields pfxs.dat, and below sealImgs.dat, in
                // the same folder.
                String pfxFile = Path.Combine(Path.GetDirectoryName(sealInfoFile), "pfx" + Path.GetFileName(sealInfoFile));
                String pfxPass = esdata.m_sPrintPassword;
                String sealImg = Path.Combine(Path.GetDirectoryName(sealInfoFile), "sealImg" + Path.GetFileName(sealInfoFile));
                PRIDEVIOEnDe.writefile(pfxFile, PRIDEVIOEnDe.PRIDEVIODecryptToBytes(esdata.m_sCertBody));
                PRIDEVIOEnDe.writefile(sealImg, PRIDEVIOEnDe.PRIDEVIODecryptToBytes(esdata.m_sSealBody));
                return DoSealWithPfx(pdfFile,pageNo,xPosition,yPosition,pfxFile,pfxPass,sealImg);

            }
            return false;
        }
        /// <summary>
        /// Seals at every occurrence of charString without printing a date.
        /// </summary>
        public Boolean DoSealOnString(String pdfFileName, String sealInfoFile, String charString)
        {
            return DoSealOnString(pdfFileName, sealInfoFile, charString, false);
        }
        /// <summary>
        /// Seals beside every occurrence of charString on every page. When bDate is set, the
        /// record's date is printed under each seal. Returns false when nothing matched or any seal
        /// failed.
        /// </summary>
        public Boolean DoSealOnString(String pdfFileName, String sealInfoFile, String charString, bool bDate)
        {
            Boolean bRet = false;
            String hashCode = getHashCode(pdfFileName);
            if (hashCode.Equals(""))
                return false;
            ArrayList seats = new ArrayList();
            PdfReader reader = new PdfReader(pdfFileName);
            // Each page gets its own listener, which appends one [page, x, y] triple per matching
            // line into the shared seats list. x is measured from the left and y from the page
            // top.
            for (int i = 1; i <= reader.NumberOfPages; i++)
            {
                Rectangle rect = reader.GetPageSize(i);
                int pageRotation = reader.GetPageRotation(i);
                IRenderListener listener = new MyTextRenderListener(charString, i, seats, pageRotation, rect);
                PdfContentStreamProcessor processor = new PdfContentStreamProcessor(listener);
                PdfDictionary pageDictionary = reader.GetPageN(i);
                PdfDictionary resources = pageDictionary.GetAsDict(PdfName.Resources);
                processor.ProcessContent(
                  ContentByteUtils.GetContentBytesForPage(reader, i), resources
                );
            }
            UTCESData esdata = new UTCESData();
            esdata.ImportFile(sealInfoFile);
            // A record holding a certificate and password but no signature (function 0) is signed
            // here against the current digest before use.
            if (esdata.m_lSealFunction == 0 && esdata.m_sCertBody.Equals("") == false && esdata.m_sPrintPassword.Equals("") == false)
            {
                byte[] sealImage = getSealImage(esdata, InkWidth);
                UTCESData esdataResult = BuildSealDatFromPfx(PRIDEVIOEnDe.PRIDEVIODecryptToBytes(esdata.m_sCertBody), esdata.m_sPrintPassword, sealImage, hashCode,
                    "", "", "", "", "", "", 0, InkWidth);
                esdata.m_sDigest = esdataResult.m_sDigest;
                esdata.m_sCertBody = esdataResult.m_sCertBody;
                esdata.m_sVerifyMessageBody = esdataResult.m_sVerifyMessageBody;
                // BuildSealDatFromPfx sets the function to 1, so the record is not signed again
                // further down.
                esdata.m_lSealFunction = esdataResult.m_lSealFunction; 
                // xPoint and yPoint are whatever the last DoSealWithKeyString on this instance
                // left, or 0 on a fresh instance; this method does not set them.
                esdata.m_lSealXPosition = this.xPoint.ToString();
                esdata.m_lSealYPosition = this.yPoint.ToString();
            }
            // Except for object-reference seals, the record must be bound to this exact file
            // content or nothing is written.
            if (esdata.m_lEntityShow != (int)TorbeRio.PRIDEVIOSealType.UTCST_ObjectReference && !esdata.m_sDigest.Equals(hashCode))
            {
                reader.Close();
                return false;
            }
            String tempPDF = pdfFileName + ".tmp.pdf";
            Stream ostream = new FileStream(tempPDF, FileMode.OpenOrCreate);
            // Append mode keeps the original bytes and adds the seal as a flagged incremental
            // update, which getHashCode later skips.
            PdfStamper stamper = new PdfStamper(reader, ostream, '\0',true);

            // Stops at the first failed seal, but seals already stamped are still written when the
            // stamper closes.
            for (int cou = 0; cou < seats.Count; cou++)
            {
                float[] posit = (float[])seats[cou];
                // posit[1] is the x of the matched text in page units, normally at least 1, so
                // _DoSeal treats the point as absolute with y counted from the top.
                bRet = _DoSeal(hashCode, esdata, reader, stamper, (int)posit[0], posit[1], posit[2],InkWidth,bDate);
                if (!bRet)
                    break;
            }
            // The stamper must close first to flush the update into ostream; only then are the
            // reader and stream released.
            stamper.Close();
            reader.Close();
            ostream.Close();
            // copyFile overwrites the original with the sealed copy; it throws instead of
            // returning false on failure.
            if(!copyFile(tempPDF, pdfFileName))
                bRet = false;
            deleteFile(tempPDF);

            return bRet;
        }
        /// <summary>
        /// Last position requested through DoSealWithKeyString, in the caller's units; _DoSeal
        /// copies it into each seal record.
        /// </summary>
        public float xPoint=0;
        public float yPoint=0;
        /// <summary>
        /// Seals the pages given by pageNo with the record in keyString. An empty or null hashCode
        /// means the digest is computed here. Returns false without writing when the record does
        /// not match the document.
        /// </summary>
        public Boolean DoSealWithKeyString(String pdfFileName, int pageNo, float xPosition, float yPosition, String keyString, String hashCode)
        {
            if (hashCode == null || hashCode.Equals(""))
            {
                hashCode = getHashCode(pdfFileName);
            }
            if (hashCode.Equals(""))
                return false;
            xPoint = xPosition;
            yPoint = yPosition;

            // The else belongs to the inner if, so nothing is written when the temp directory is
            // missing. An existing TestTxt.txt is opened for writing at offset 0, so the new line
            // overwrites its start instead of being appended.
            if (System.IO.Directory.Exists(Path.GetTempPath()))
            if (!System.IO.File.Exists(Path.Combine(Path.GetTempPath(), "TestTxt.txt")))
            {
                //Create a file to write to.

                System.IO.FileStream fs = new System.IO.FileStream(Path.Combine(Path.GetTempPath(), "TestTxt.txt"), System.IO.FileMode.Create,

            System.IO.FileAccess.Write);

                System.IO.StreamWriter m_streamWriter = new System.IO.StreamWriter(fs);

                m_streamWriter.WriteLine("xPoint+" + xPoint + ",yPoint+" + yPoint);

                m_streamWriter.Close();

                fs.Close();
            }
            else
            {
                System.IO.FileStream fs = new System.IO.FileStream(Path.Combine(Path.GetTempPath(), "TestTxt.txt"), System.IO.FileMode.Open,

            System.IO.FileAccess.Write);

                System.IO.StreamWriter m_streamWriter = new System.IO.StreamWriter(fs);

                m_streamWriter.WriteLine("xPoint+" + xPoint + ",yPoint+" + yPoint);

                m_streamWriter.Close();

                fs.Close();
            }
            UTCESData esdata = new UTCESData();
            // keyString is parsed into the record fields.
            esdata.SetEntryData(PRIDEVIOEnDe.s2b(keyString));
            // A record with a certificate and password but no signature (function 0) gets a fresh
            // signature over the current digest here.
            if (esdata.m_lSealFunction == 0 && esdata.m_sCertBody.Equals("") == false && esdata.m_sPrintPassword.Equals("") == false)
            {
                byte[] sealImage = getSealImage(esdata, InkWidth);
                UTCESData esdataResult = BuildSealDatFromPfx(PRIDEVIOEnDe.PRIDEVIODecryptToBytes(esdata.m_sCertBody), esdata.m_sPrintPassword, sealImage, hashCode,
                    "", "", "", "", "", "", 0, InkWidth);
                esdata.m_sDigest = esdataResult.m_sDigest;
                esdata.m_sCertBody = esdataResult.m_sCertBody;
                esdata.m_sVerifyMessageBody = esdataResult.m_sVerifyMessageBody;
                esdata.m_lSealFunction = esdataResult.m_lSealFunction;
                esdata.m_lSealXPosition = this.xPoint.ToString();
                esdata.m_lSealYPosition = this.yPoint.ToString();
            }
            // This check runs before the PDF is opened, so a mismatch leaves the file untouched.
            if (esdata.m_lEntityShow != (int)TorbeRio.PRIDEVIOSealType.UTCST_ObjectReference && !esdata.m_sDigest.Equals(hashCode))
                return false;
            PdfReader reader = new PdfReader(pdfFileName);
            String tempPDF = pdfFileName + ".tmp.pdf";
            Stream ostream = new FileStream(tempPDF, FileMode.OpenOrCreate);
            PdfStamper stamper = new PdfStamper(reader, ostream, '\0',true);
            int p_start, p_end;
            // Page 0 means every page. Any other value is sealed alone and resolved by _DoSeal. On
            // a 3-page file: 0 seals pages 1, 2 and 3, -1 seals page 3, and 5 fails.
            if (pageNo == 0)
            {
                p_start = 1;
                p_end = reader.NumberOfPages;
            }
            else
            {
                p_start = p_end = pageNo;
            }
            Boolean bRet = false;
            for (int i = p_start; i <= p_end; i++)
            {
                // The loop ends at the first failure. Earlier pages stay sealed because the
                // stamper is still closed and copied below.
                bRet = _DoSeal(hashCode, esdata, reader, stamper, i, xPosition, yPosition,InkWidth,false);
                if (!bRet)
                    break;
            }

            stamper.Close();
            reader.Close();
            ostream.Close();
            if(!copyFile(tempPDF, pdfFileName))
                bRet = false;
            deleteFile(tempPDF);
            return bRet;
        }
        /// <summary>
        /// The empty hash makes the main overload compute the digest itself.
        /// </summary>
        public Boolean DoSealWithKeyString(String pdfFileName, int pageNo, float xPosition, float yPosition, String keyString)
        {

            return DoSealWithKeyString(pdfFileName, pageNo, xPosition, yPosition, keyString, "");
        }
        /// <summary>
        /// The record file's bytes are converted to a string and sealed like a key string.
        /// </summary>
        public Boolean DoSeal(String pdfFileName, int pageNo, float xPosition, float yPosition, String sealInfoFile)
        {
            return DoSealWithKeyString(pdfFileName, pageNo, xPosition, yPosition, PRIDEVIOEnDe.b2s(PRIDEVIOEnDe.readfile(sealInfoFile)));
        }
        public Boolean DoSeal(String pdfFileName, int pageNo, float xPosition, float yPosition, UTCESData edata)
        {
            return DoSealWithKeyString(pdfFileName, pageNo, xPosition, yPosition, edata.GetSealEntity());
        }
        /// <summary>
        /// Uses the box centre as the seal position and its width as the ink width. Example: (100,
        /// 200) to (300, 260) gives InkWidth 200 and centre (200, 230). InkWidth keeps that value
        /// for later calls.
        /// </summary>
        public Boolean DoSign(String pdfFileName, int pageNo, float startPostionX, float startPostionY,
            float endPostionX, float endPostionY, String sealInfoFile)
        {
            InkWidth = (int)Math.Abs(startPostionX - endPostionX);
            return DoSealWithKeyString(pdfFileName, pageNo, (startPostionX + endPostionX) / 2, (startPostionY + endPostionY) / 2, PRIDEVIOEnDe.b2s(PRIDEVIOEnDe.readfile(sealInfoFile)));
        }

        /// <summary>
        /// Stamps one seal on one page and embeds its metadata. It only adds to stamper; the caller
        /// closes the stamper and replaces the file. Returns false without drawing on a digest
        /// mismatch, a bad page or a missing image.
        /// </summary>
        private Boolean _DoSeal(String hashCode, UTCESData edata, PdfReader reader, PdfStamper stamper, int pageNo,
            float xPosition, float yPosition,int inkwidth,bool bDate)
        {
            String logMessage = "_DoSeal " + IntPtr.Size + " " + hashCode;
            PRIDEVIOEnDe.log(logMessage, bLogFile, sLogFile, bLogConsole);
            // Repeated here because DoSealOnString and the server paths pass records straight to
            // this method.
            if (edata.m_lEntityShow != (int)TorbeRio.PRIDEVIOSealType.UTCST_ObjectReference && !edata.m_sDigest.Equals(hashCode))
                return false;
            // Page 0 and pages beyond the count are rejected; -1 becomes the last page.
            if (pageNo > reader.NumberOfPages || pageNo == 0)
                return false;
            if (pageNo == -1)
                pageNo = reader.NumberOfPages;
            // The seal body is used when present; otherwise the signature body is decrypted or
            // rendered from ink at inkwidth.
            byte[] sealImgData = getSealImage(edata,inkwidth);
            if (sealImgData == null)
                return false;
            logMessage = "_DoSeal getSealImage " + sealImgData[0] + sealImgData[1] + sealImgData[2];
            PRIDEVIOEnDe.log(logMessage, bLogFile, sLogFile, bLogConsole);
            // The record stores the image actually drawn and drops the signature body, so the
            // embedded record holds a picture even when it started as ink.
            edata.m_sSealBody = PRIDEVIOEnDe.PRIDEVIOEncryptBytes(sealImgData);
            edata.m_sSignatureBody = "";
            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(sealImgData);
            if (image == null)
                return false;

            // The mask is built from the same bytes, so near-white and transparent pixels of the
            // seal let the page show through.
            iTextSharp.text.Image image_mask = getMaskImage(sealImgData);

            // Over content draws above existing page content, and the 0.8 fill opacity applies to
            // what follows on this page.
            PdfContentByte overContent = stamper.GetOverContent(pageNo);
            PdfGState tempGState = new PdfGState();
            tempGState.FillOpacity = 0.8f;
            overContent.SetGState(tempGState);

            // The rotated size is used so positions follow the page as displayed.
            Rectangle rect = reader.GetPageSizeWithRotation(pageNo);
            // Values below 1 (0 included) other than -1 are fractions of page width and height,
            // with y from the top. The flip subtracts the scaled image height so the point becomes
            // the image's lower edge in PDF coordinates.
            if (xPosition < 1 && xPosition != -1)
            {
                xPosition = rect.Width * xPosition;
                yPosition = rect.Height * yPosition;
                yPosition = rect.Height - yPosition - (image.Height * sealScale);
            }
            else
            {
                // -1 places the seal 300 units left of the right edge; a y of -1 means 100 from
                // the bottom and is not flipped.
                if (xPosition == -1)
                    xPosition = rect.Width - 300;
                if (yPosition == -1)
                    yPosition = 100;
                else
                {
                    yPosition = rect.Height - yPosition - (image.Height * sealScale);
                }
            }
            // Shifting by half the scaled size puts the requested point at the seal centre. Page
            // 595×842, image 200×200 (150 scaled), point (300, 100): y = 842−100−150 = 592, then x
            // = 225 and y = 667. The centre lands at (300, 742), 100 below the top.
            xPosition -= (image.Width * sealScale) / 2;
            yPosition += (image.Height * sealScale) / 2;
            // Adds the page box origin so pages whose box does not start at 0,0 keep the same
            // placement.
            xPosition += rect.Left;
            yPosition += rect.Bottom;
            image.SetAbsolutePosition(xPosition, yPosition);

            // The drawn size is 0.75 of the image's pixel size; image.Width and Height remain the
            // unscaled values.
            image.ScaleAbsolute(image.Width * sealScale, image.Height * sealScale);
            logMessage = "_DoSeal SetAbsolutePosition " + xPosition + " " + yPosition + " " + image.Width + " " +
                image.Height + " " + sealScale;
            PRIDEVIOEnDe.log(logMessage, bLogFile, sLogFile, bLogConsole);

            // Prints the record's date centred under the seal, with its baseline 20 units below
            // the seal's lower edge.
            if (bDate)
            {
                String sDate = getSealDate(edata);
                if (!sDate.Equals(""))
                {
                    // A built-in CJK font is used without embedding, at size 16.
                    BaseFont bfChinese = BaseFont.CreateFont("STSong-Light", "UniGB-UCS2-H", BaseFont.NOT_EMBEDDED);

                    overContent.SetFontAndSize(bfChinese, 16);
                    overContent.BeginText();
                    overContent.MoveText(xPosition, yPosition - 20);
                    overContent.ShowTextAligned(PdfContentByte.ALIGN_CENTER, sDate, xPosition + (image.Width * sealScale) / 2, yPosition - 20, 0);
                    overContent.EndText();
                }
            }

            PdfWriter pdfWriter = stamper.Writer;
            // The mask must be marked as a mask before it can be used as the ImageMask of the seal
            // image.
            image_mask.MakeMask();
            // The mask is wrapped in a stream object so extra keys can be set on its dictionary;
            // these keys are what getSealsInfo later searches for.
            PdfImage stream = new PdfImage(image_mask, "", null);
            stream.Put(PdfName.TYPE, new PdfName("PRIDEVIO"));
            // The flag value is the sealing time. Any value other than PRIDEVIOInvalidFlag makes
            // getSealsInfo treat the stream as a seal.
            stream.Put(new PdfName(PRIDEVIOSealFlag), new PdfString(PRIDEVIOEnDe.time() + ""));
            stream.Put(new PdfName(PRIDEVIOSealPage), new PdfString(pageNo + ""));
            // These are the final lower-left coordinates after all adjustments, not the caller's
            // values.
            stream.Put(new PdfName(PRIDEVIOSealX), new PdfString(xPosition + ""));
            stream.Put(new PdfName(PRIDEVIOSealY), new PdfString(yPosition + ""));
            // Unscaled pixel sizes; getSealsInfo uses the height to turn sealY back into a
            // top-based value.
            stream.Put(new PdfName(PRIDEVIOSealImgW), new PdfString(image.Width + ""));
            stream.Put(new PdfName(PRIDEVIOSealImgH), new PdfString(image.Height + ""));
            // The digest the seal was bound to, kept beside the record for reading back.
            stream.Put(new PdfName(PRIDEVIOHashFlag), new PdfString(hashCode));
            stream.Put(new PdfName(PRIDEVIOIsSealFlag), new PdfBoolean(true));
            // Object-reference seals keep their type; every other seal is stored as type 0.
            if (edata.m_lEntityShow == (int)TorbeRio.PRIDEVIOSealType.UTCST_ObjectReference)
            {
                stream.Put(new PdfName(PRIDEVIOSealType), new PdfString((int)TorbeRio.PRIDEVIOSealType.UTCST_ObjectReference+""));
            }
            else
            {
                stream.Put(new PdfName(PRIDEVIOSealType), new PdfString(0 + ""));
            }
            // The caller's original position goes into the record, unlike the adjusted values in
            // the keys above.
            edata.m_lSealXPosition = xPoint.ToString();
            edata.m_lSealYPosition = yPoint.ToString();

            // The full serialised record is stored so verification can recover the certificate and
            // signature.
            stream.Put(new PdfName(PRIDEVIOSealInfo), new PdfString(edata.GetSealEntity()));

            System.IO.FileStream fss;

            System.IO.StreamWriter writer;
            // Same temp-file write as in DoSealWithKeyString, to TestTxt2.txt. The second line is
            // written only when the file already exists.
            if (System.IO.Directory.Exists(Path.GetTempPath()))
            if (!System.IO.File.Exists(Path.Combine(Path.GetTempPath(), "TestTxt2.txt")))
            {
                fss = new System.IO.FileStream(Path.Combine(Path.GetTempPath(), "TestTxt2.txt"), System.IO.FileMode.Create,

            System.IO.FileAccess.Write);

                writer = new System.IO.StreamWriter(fss);

                writer.WriteLine("xPoint+" + edata.m_lSealXPosition + ",yPoint+" + edata.m_lSealYPosition);

                writer.Close();

                fss.Close();
            }
            else
            {
                fss = new System.IO.FileStream(Path.Combine(Path.GetTempPath(), "TestTxt2.txt"), System.IO.FileMode.Open,

            System.IO.FileAccess.Write);

                writer = new System.IO.StreamWriter(fss);

                writer.WriteLine("xPoint+" + edata.m_lSealXPosition + ",yPoint+" + edata.m_lSealYPosition);

                writer.WriteLine("xPoint2+" + xPoint + ",yPoint2+" + yPoint);
                writer.Close();

                fss.Close();
            }

            // The stream is added as an indirect object, and setting DirectReference makes iText
            // use this object as the mask instead of writing its own copy. That is how the custom
            // keys end up in the file.
            PdfIndirectObject pdfRefImg = pdfWriter.AddToBody(stream);
            image_mask.DirectReference = pdfRefImg.IndirectReference;

            image.ImageMask = image_mask;

            // The image is drawn with its mask, completing the seal on this page.
            overContent.AddImage(image);
            logMessage = "_DoSeal AddImage ";
            PRIDEVIOEnDe.log(logMessage, bLogFile, sLogFile, bLogConsole);
            return true;
        }
        /// <summary>
        /// True only when at least one seal exists and every seal's signature verifies against the
        /// current digest. Seals marked invalid are checked as well, because isValid is not
        /// consulted.
        /// </summary>
        public Boolean VerifySeal(String pdfFileName)
        {
            PRIDEVIOSealInfo[] seals = getSealsInfo(pdfFileName);
            if (seals.Length == 0)
                return false;
            String hashCode = getHashCode(pdfFileName);

            for (int i = 0; i < seals.Length; i++)
            {
                if (!this.checkDatWithHash(seals[i].keyInfo, hashCode))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns one record per seal found, with m_bSealInvalidated set when its signature does
        /// not verify against the current digest, and its page number. Returns an empty array when
        /// there are no seals.
        /// </summary>
        public UTCESData[] VerifyResultToEsData(String pdfFile)
        {
            PRIDEVIOSealInfo[] seals = getSealsInfo(pdfFile);
            if (seals == null || seals.Length <= 0)
                return new UTCESData[0];

            UTCESData[] esdatas = new UTCESData[seals.Length];
            String hashCode = getHashCode(pdfFile);
            for (int i = 0; i < seals.Length; i++)
            {
                UTCESData esdata = new UTCESData();
                esdata.SetEntryData(PRIDEVIOEnDe.s2b(seals[i].keyInfo));
                // Verification is against the recomputed digest, so any change to hashed content
                // since sealing marks the seal as invalidated.
                if (this.checkDatWithHash(seals[i].keyInfo, hashCode))
                {
                    esdata.m_bSealInvalidated = false;
                }
                else
                {
                    esdata.m_bSealInvalidated = true;
                }
                esdata.m_lSealPageNo = seals[i].pageNo;
                esdatas[i] = esdata;
            }
            return esdatas;
        }
        /// <summary>
        /// Writes every seal record, one per line, to esdataFile and a digit string to
        /// sealResultFile. Three seals where only the second fails give "101".
        /// </summary>
        public void VerifyResultToFile(String pdfFile, String esdataFile, String sealResultFile)
        {
            deleteFile(esdataFile);
            deleteFile(sealResultFile);
            PRIDEVIOSealInfo[] seals = getSealsInfo(pdfFile);
            StringBuilder sb = new StringBuilder();
            String hashCode = getHashCode(pdfFile);
            for (int i = 0; i < seals.Length; i++)
            {
                // The record file is appended to, which is why both outputs are deleted at the
                // start.
                PRIDEVIOEnDe.writefile(esdataFile, PRIDEVIOEnDe.s2b(seals[i].keyInfo + Environment.NewLine), true);
                if (this.checkDatWithHash(seals[i].keyInfo, hashCode))
                {
                    sb.Append('1');
                }
                else
                    sb.Append('0');
            }
            PRIDEVIOEnDe.writefile(sealResultFile, PRIDEVIOEnDe.s2b(sb.ToString()));
        }

        /// <summary>
        /// Returns the size of the axis-aligned box around a width×height rectangle rotated by
        /// angle degrees, truncated to int. Example: 100×50 at 90 degrees gives 50×100.
        /// </summary>
        private System.Drawing.Rectangle GetRotateRectangle(int width, int height, float angle)
        {

            double radian = angle * Math.PI / 180.0;
            double cos = Math.Cos(radian);
            double sin = Math.Sin(radian);
            //只需要考虑到右上方的顶点，右下方的顶点，等到的结果是右上方顶点的最大值和右下方顶点的最大值
            int newWidth = (int)Math.Max(Math.Abs(width * cos - height * sin), Math.Abs(width * cos + height * sin));
            // Taking the larger of the two corner projections covers both signs of sin and cos.
            int newHeight = (int)Math.Max(Math.Abs(width * sin - height * cos), Math.Abs(width * sin + height * cos));
            return new System.Drawing.Rectangle(0, 0, newWidth, newHeight);
        }


        /// <summary>
        /// Watermark with fixed defaults: lines split on commas, a 20-point font, every page, half
        /// opacity, red text and border.
        /// </summary>
        public int DoAddTextCenter(String sourcepdf, String text, float roation)
        {
            return DoAddTextCenter(sourcepdf, text, ",", new System.Drawing.Font("黑体", 20), 0, 0.5f, Color.Red, Color.Red, roation);
        }
        /// <summary>
        /// Renders text as a bordered bitmap and places it centred on one page, or on all pages
        /// when pageno is 0. The source file is replaced. Returns 1 on success and 0 for an empty
        /// path, no text or a page beyond the count.
        /// </summary>
        public int DoAddTextCenter(String sourcepdf, String text, String split, System.Drawing.Font font,
            int pageno, float opacity, System.Drawing.Color color, System.Drawing.Color color2, float roation)
        {
            if (sourcepdf.Equals(""))
            {
                return 0;
            }
            // Negative page numbers are treated as 0, meaning every page.
            if (pageno < 0)
            {
                pageno = 0;
            }
            // Empty pieces are dropped, so text made only of separators yields no lines and
            // returns 0.
            String[] textary = text.Split(new String[] { split }, System.StringSplitOptions.RemoveEmptyEntries);
            if (textary.Length <= 0)
                return 0;

            // A 1000×1000 scratch bitmap is used only to measure strings before the real size is
            // known.
            int bitw = 1000, bith = 1000;
            System.Drawing.Bitmap bitm = new System.Drawing.Bitmap(bitw, bith);
            System.Drawing.Graphics graphics1 = System.Drawing.Graphics.FromImage(bitm);
            float maxWidth = 0;
            float maxHeight = 0;
            for (int i = 0; i < textary.Length; i++)
            {
                // Width is the widest line; height is taken from the last line, since every line
                // uses the same font.
                maxWidth = max(maxWidth, graphics1.MeasureString(textary[i], font).Width);
                maxHeight = graphics1.MeasureString(textary[i], font).Height;
            }

            float w = 2 * maxHeight / 7 + maxWidth;
            float h = maxHeight * textary.Length + (textary.Length + 1) * maxHeight / 7;
            // f2i rounds up so no measured pixel is cut off.
            bitm = new System.Drawing.Bitmap(f2i(w), f2i(h));

            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(Color.White);
            graphics1 = System.Drawing.Graphics.FromImage(bitm);
            // A white background is painted so the alpha pass below can make it transparent.
            graphics1.FillRectangle(brush, 0, 0, bitm.Width, bitm.Height);

            brush = new System.Drawing.SolidBrush(color);
            System.Drawing.StringFormat f = new System.Drawing.StringFormat();
            for (int i = 0; i < textary.Length; i++)
            {
                // Line i starts below i full lines and i+1 gaps, plus a ninth of a line of extra
                // offset.
                h = (i + 1) * maxHeight / 7 + i * maxHeight + maxHeight / 9;
                // Each line is centred horizontally on its own measured width.
                w = bitm.Width - graphics1.MeasureString(textary[i], font).Width;
                w = w / 2;
                graphics1.DrawString(textary[i], font, brush, w, h, f);
            }
            System.Drawing.Pen borderPen = new System.Drawing.Pen(color2);
            //画四条边矩形

            graphics1.DrawRectangle(borderPen, 0.5f, 0.5f, bitm.Width - 1, bitm.Height - 1);
            graphics1.Dispose();

            //txt完成
            int sizeX = bitm.Width;
            int sizeY = bitm.Height;

            // Near-white pixels (all channels above 230) and fully transparent black become
            // transparent. Every other pixel gets alpha 255·opacity: 0.5 gives 127.
            for (int y1 = 0; y1 < sizeY; y1++)
            {
                for (int x1 = 0; x1 < sizeX; x1++)
                {
                    color = bitm.GetPixel(x1, y1);
                    int r = color.R & 0xFF;
                    int g = color.G & 0xFF;
                    int b = color.B & 0xFF;
                    int alpha = color.A & 0xFF;
                    if ((r > 230 && g > 230 && b > 230) || (alpha == 0 && r == 0 && g == 0 && b == 0))
                    {
                        alpha = 0;
                    }
                    else
                    {
                        int mask = (int)(255 * opacity);
                        alpha = (byte)(mask);
                    }
                    bitm.SetPixel(x1, y1, System.Drawing.Color.FromArgb(alpha, r, g, b));
                }
            }


            // Returns 0 before writing anything when the page number is beyond the document.
            PdfReader pdfReader = new PdfReader(sourcepdf);
            int NumberOfPages = pdfReader.NumberOfPages;
            if (NumberOfPages <= 0 || NumberOfPages < pageno)
            {
                pdfReader.Close();
                return 0;
            }
            // Adds a backslash when the temp path lacks a trailing separator, so the file name can
            // be appended directly.
            String temppath = System.IO.Path.GetTempPath();
            if (
                (!temppath.EndsWith("\\")) &&
                (!temppath.EndsWith("/"))
                )
            {
                temppath = temppath + "\\";
            }
            String destpdf = "";
            System.Random myRandom = new Random();
            do
            {
                // Names are updf1.pdf to updf9999.pdf, retried until an unused one is found.
                destpdf = temppath + "updf" + myRandom.Next(1, 10000) + ".pdf";
            }
            while (System.IO.File.Exists(destpdf));
            System.IO.Stream outputStream = new System.IO.FileStream(destpdf, FileMode.Create,
                FileAccess.Write, FileShare.None);
            // Append mode keeps the original bytes and adds the watermark as an update.
            PdfStamper pdfStamper = new PdfStamper(pdfReader, outputStream, '\0', true);
            PdfGState gs1 = new PdfGState();

            gs1.FillOpacity = opacity;
            gs1.StrokeOpacity = opacity;
            int iStart = 1;
            // A nonzero page narrows the loop to that single page.
            if (pageno != 0)
            {
                iStart = pageno;
                NumberOfPages = pageno;
            }
            //Bitmap转换为iamge                
            System.IO.MemoryStream tmpBitmapMS = new System.IO.MemoryStream();
            // PNG keeps the alpha channel computed above, so the transparency survives into the
            // PDF image.
            bitm.Save(tmpBitmapMS, System.Drawing.Imaging.ImageFormat.Png);//bitmap保存到内存流中 
            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(tmpBitmapMS.GetBuffer());
            // Rotation is reduced modulo 360: 450 becomes 90, while negative values keep their
            // sign.
            roation %= 360;
            for (int i = iStart; i <= NumberOfPages; i++)
            {
                {
                    PdfContentByte overContent = pdfStamper.GetOverContent(i);
                    Rectangle rect = pdfReader.GetPageSizeWithRotation(i);
                    
                    image.RotationDegrees = roation;
                    // Centring uses the rotated bounding box. On a 595×842 page, a 148×68 image at
                    // 0 degrees sits at (223.5, 387).
                    System.Drawing.Rectangle rotdim = GetRotateRectangle((int)image.Width, (int)image.Height, roation);
                    image.SetAbsolutePosition((rect.Width-rotdim.Width)/2, (rect.Height-rotdim.Height)/2);

                    overContent.AddImage(image);
                }
            }

            pdfStamper.Close();
            pdfReader.Close();
            outputStream.Close();
            // On success the source is deleted and replaced by the stamped temp file.
            if (System.IO.File.Exists(destpdf))
            {
                System.IO.File.Delete(sourcepdf);
                System.IO.File.Copy(destpdf, sourcepdf);
                System.IO.File.Delete(destpdf);
                return 1;
            }

            return 0;
        }
        /// <summary>
        /// Writes red text lines, split on CRLF, into a bordered box (x, y, w, h) on one page of
        /// sourcepdf, saving the result to destpdf. Returns 0 for a bad box, a bad page or no text.
        /// </summary>
        private int DoAddText(String sourcepdf, String destpdf, int pageno, int x, int y, int w, int h, String text)
        {
            if (w <= 0 || h <= 0 || pageno <= 0)
                return 0;
            String[] textary = text.Split(
                         new String[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (textary.Length <= 0)
                return 0;
            BaseFont bfchinese = BaseFont.CreateFont("C:\\Windows\\Fonts\\simhei.ttf",
                    BaseFont.IDENTITY_H, false);
            // Starting font size uses four fifths of the box with integer division. h=100 with 2
            // lines gives 40; w=200 with a 10-character line gives 16; the smaller, 16, is kept.
            int fontsize = h * 4 / 5 / textary.Length;
            for (int i = 0; i < textary.Length; i++)
            {
                fontsize = min(fontsize, w * 4 / 5 / textary[i].Length);
            }
            iTextSharp.text.Font ffont = new iTextSharp.text.Font(
                        bfchinese, fontsize);
            int fwidth = 0;
            String fstr = "";
            for (int i = 0; i < textary.Length; i++)
            {
                if (fwidth < f2i(bfchinese.GetWidthPoint(textary[i], fontsize)))
                {
                    fstr = textary[i];
                }
            }
            if (!fstr.Equals(""))
            {
                // The size grows one step at a time while fstr fits in four fifths of the width
                // and all lines with fifth-size gaps fit in four fifths of the height. Then it
                // steps back one.
                while (true)
                {
                    iTextSharp.text.Font font = new iTextSharp.text.Font(bfchinese, ++fontsize);
                    if (!(f2i(bfchinese.GetWidthPoint(fstr, fontsize)) < w * 4 / 5 && fontsize * textary.Length + (textary.Length - 1) * fontsize / 5 < h * 4 / 5))
                        break;
                }
                fontsize--;
            }
            PdfReader pdfReader = new PdfReader(sourcepdf);
            Stream outputStream = new FileStream(destpdf, FileMode.Create,
                FileAccess.Write, FileShare.None);
            PdfStamper pdfStamper = new PdfStamper(pdfReader, outputStream, '\0', true);
            PdfContentByte overContent = pdfStamper.GetOverContent(pageno);
            // Half the unused height, so the block of lines is vertically centred in the box.
            float y2 = (h - textary.Length * fontsize
                                        - (textary.Length - 1) * fontsize / 5) / 2;

            PdfGState gs1 = new PdfGState();
            gs1.FillOpacity = 0.4f;
            gs1.StrokeOpacity = 0.4f;
            overContent.SetGState(gs1);
            overContent.BeginText();
            overContent.SetColorFill(iTextSharp.text.BaseColor.Red);
            overContent.SetColorStroke(iTextSharp.text.BaseColor.Red);
            overContent.SetFontAndSize(bfchinese, fontsize);

            for (int i = 0; i < textary.Length; i++)
            {
                // Lines are placed upward from the box bottom, 6/5 of the font size apart, so the
                // first line ends up highest. Each is indented a tenth of the box width.
                overContent.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT,
                    textary[i], x + w / 10, y + fontsize / 7 + y2
                     + 6 * fontsize * (textary.Length - i - 1) / 5, 0);
            }
            overContent.EndText();

            overContent.Rectangle(x, y, w, h);
            overContent.Stroke();
            pdfStamper.Close();
            pdfReader.Close();
            outputStream.Close();
            return 1;
        }
        /// <summary>
        /// Scale applied to the seal image's pixel size when drawing; _DoSeal's position maths uses
        /// the same factor.
        /// </summary>
        private static float sealScale = 0.75f;
        /// <summary>
        /// Finds pages positions of a search string by joining text chunks that share a baseline
        /// into one line, then estimating where the match starts within that line.
        /// </summary>
        private class MyTextRenderListener : IRenderListener
        {
            private System.util.RectangleJ textRectangle;
            private String retString;
            private String findString;
            private ArrayList foundStringList;
            private int StringPageNo;
            private int rotation;
            private Rectangle pageRectangle;
            public MyTextRenderListener(String fString, int PageNo, ArrayList outStringList,
                int rotation, Rectangle pageRectangle)
            {
                findString = fString;
                StringPageNo = PageNo;
                foundStringList = outStringList;
                this.rotation = rotation;
                this.pageRectangle = pageRectangle;
            }
            /// <summary>
            /// Resetting here means a match cannot span two text blocks.
            /// </summary>
            public void BeginTextBlock() { textRectangle = null; retString = null; }
            /// <summary>
            /// Checks the collected line for the search string; only the first occurrence per line
            /// is recorded. Page rotations other than 0 and 90 are ignored.
            /// </summary>
            public void EndTextBlock()
            {
                if (retString == null)
                    return;
                int findpos = retString.IndexOf(findString);
                float x = textRectangle.X;
                float y = textRectangle.Y;
                if (findpos >= 0)
                {
                    if (rotation == 0)
                    {
                        float w = textRectangle.Width;
                        // The start is interpolated by character index over the line width. A line
                        // at x=100, 200 wide, 20 characters long, matching at index 5 gives x =
                        // 150.
                        x = x + findpos * w / retString.Length;
                        float[] result = new float[3];
                        result[0] = StringPageNo;
                        result[1] = x;
                        // y is turned into a distance from the page top, the convention _DoSeal
                        // expects.
                        result[2] = pageRectangle.Height - y;
                        foundStringList.Add(result);
                    }
                    else if (rotation == 90)
                    {
                        float h = textRectangle.Height;

                        // On 90-degree pages the text runs along y, so the index is interpolated
                        // over height and the axes are swapped afterwards, without flipping.
                        y = y + findpos * h / retString.Length;
                        float[] result = new float[3];
                        result[0] = StringPageNo;
                        float temp = x;
                        x = y;
                        y = temp;
                        result[1] = x;
                        result[2] = y;
                        foundStringList.Add(result);
                    }
                }
            }
            private System.util.RectangleJ fStringTop;
            public void RenderImage(ImageRenderInfo renderInfo) { }
            /// <summary>
            /// Chunks on the same descent-line Y are merged into one line. A change in Y ends the
            /// current line and starts a new one.
            /// </summary>
            public void RenderText(TextRenderInfo renderInfo)
            {
                if (textRectangle == null)
                {
                    // The descent line's bounding rectangle gives the x extent and baseline of the
                    // chunk.
                    textRectangle = renderInfo.GetDescentLine().GetBoundingRectange();
                    retString = renderInfo.GetText();
                    return;
                }
                fStringTop = renderInfo.GetDescentLine().GetBoundingRectange();
                if (textRectangle.Y != fStringTop.Y)
                {
                    EndTextBlock();
                    textRectangle = fStringTop;
                    retString = renderInfo.GetText();
                    return;
                }
                // Grows the line's rectangle so its width covers every merged chunk, which the
                // interpolation in EndTextBlock depends on.
                textRectangle.Add(fStringTop);
                retString = retString + renderInfo.GetText();
            }
        }
        /// <summary>
        /// One seal box parsed from a position string, plus the user and password assigned to it.
        /// seal holds the record fetched from the server, and effect is true once that record is
        /// non-empty.
        /// </summary>
        private class RoleDetail
        {
            public int x1;
            public int y1;
            public int x2;
            public int y2;
            public bool effect;
            public string seal;
            public string user;
            public string userpwd;
        }
        private int min(int x, int y)
        {
            return x <= y ? x : y;
        }
        private int max(int x, int y)
        {
            return x <= y ? y : x;
        }
        /// <summary>
        /// Returns b when a is smaller, otherwise a.
        /// </summary>
        private float max(float a, float b)
        {
            return a - b < 0 ? b : a;
        }
        private int f2i(float i)
        {
            // For positive values this rounds up: 2.3 gives 3 and 4.0 stays 4.
            float s = i - (int)i;
            if (s == 0)
                return (int)i;
            return ((int)i) + 1;
        }
        public string test()
        {
            return "测试";
        }
        /// <summary>
        /// Checks an RSA signature over the given bytes with the public key of a DER certificate.
        /// Uses the signer BouncyCastle registers under the name "RSA", the same one
        /// BuildSealDatFromPfx signs with.
        /// </summary>
        private Boolean pkcsverify(byte[] cer, byte[] ver, byte[] hash)
        {
            X509CertificateParser certParser = new X509CertificateParser();
            Org.BouncyCastle.X509.X509Certificate cert =certParser.ReadCertificate(cer);
            
            Org.BouncyCastle.Crypto.AsymmetricKeyParameter certpubkey = cert.GetPublicKey();
            Org.BouncyCastle.Crypto.ISigner signer = SignerUtilities.GetSigner("RSA");
            signer.Init(false, certpubkey);
            // The bytes fed here are the hex digest text, matching what was signed.
            signer.BlockUpdate(hash, 0, hash.Length);
            return signer.VerifySignature(ver);
        }

        /// <summary>
        /// Returns the ascending offsets of flag in srcData within [startPosition, endPosition), or
        /// null when there is no match or the start lies past the data.
        /// </summary>
        private int[] getFlagPosition(byte[] srcData, byte[] flag, int startPosition, int endPosition)
        {
            // Results are gathered into a fixed buffer of 20000 entries before being copied out.
            int capacity = 20000;
            int[] found = new int[capacity];
            int[] result = null;
            int count = 0;
            int flaglength = flag.Length;
            int length = srcData.Length;
            Boolean bFound = false;
            if (startPosition >= length)
            {
                return result;
            }
            // The end is clamped to the data length.
            if (endPosition >= length)
                endPosition = length;
            for (int i = startPosition; i < length && i < endPosition; i++)
            {
                if (srcData[i] == flag[0])
                {
                    for (int j = 1; j < flaglength; j++)
                    {
                        bFound = true;
                        // A match must lie entirely before endPosition, so a flag straddling the
                        // bound is not reported.
                        if (((i + j) >= endPosition) || (srcData[i + j] != flag[j]))
                        {
                            bFound = false;
                            break;
                        }
                    }
                    if (bFound)
                    {
                        found[count] = i;
                        count++;
                        // Skips past each match, so matches never overlap: searching "aa" in "aaa"
                        // reports only offset 0.
                        i += (flaglength - 1);
                    }
                }
            }
            if (count > 0)
            {
                result = new int[count];
                for (int i = 0; i < count; i++)
                {
                    result[i] = found[i];
                }
            }
            return result;
        }
        /// <summary>
        /// Writes the decrypted seal image of a record file to a new temp file and returns its
        /// path; deleting it is left to the caller.
        /// </summary>
        private String getSealImage(String sealInfoFile)
        {
			UTCESData esdata = new UTCESData();
            esdata.ImportFile(sealInfoFile);
            byte[] imgbody = PRIDEVIOEnDe.PRIDEVIODecryptToBytes(esdata.m_sSealBody);
            String imgfilename = PRIDEVIOEnDe.createTempFile("dat");
            PRIDEVIOEnDe.writefile(imgfilename, imgbody);
            return imgfilename;
        }
        /// <summary>
        /// Image bytes for a record: the seal body when present, otherwise the signature body,
        /// otherwise null. A signature body that starts with one of three ink prefixes, compared
        /// case-insensitively, is rendered at inkwidth instead of being decrypted.
        /// </summary>
        private byte[] getSealImage(UTCESData esdata,int inkwidth)
        {
            if (!esdata.m_sSealBody.Equals(""))
                return PRIDEVIOEnDe.PRIDEVIODecryptToBytes(esdata.m_sSealBody);
            else if (!esdata.m_sSignatureBody.Equals(""))
            {
                string utcstr = esdata.m_sSignatureBody.Substring(0, 6);
                utcstr = utcstr.ToLower();
                if (utcstr.Equals("utcink") || utcstr.Equals("zycink") || utcstr.Equals("pridev"))
                {
                    PRIDEVIOInk ink = new PRIDEVIOInk();
                    ink.StreamIn(esdata.m_sSignatureBody);
                    return ink.draw(inkwidth);
                }
                else
                    return PRIDEVIOEnDe.PRIDEVIODecryptToBytes(esdata.m_sSignatureBody);
            }
            return null;
        }
        /// <summary>
        /// Builds an 8-bit one-channel mask the size of the image. Near-white pixels (all channels
        /// above 230) and fully transparent black become 0, which hides them; every other pixel
        /// becomes 255.
        /// </summary>
        private iTextSharp.text.Image getMaskImage(byte[] sealImgData)
        {
            Bitmap bitmap;
            bitmap = new Bitmap(new MemoryStream(sealImgData));
            int w = bitmap.Width;
            int h = bitmap.Height;
            byte[] imgbytes = new byte[w * h];
            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    Color color = bitmap.GetPixel(j, i);
                    int red = color.R & 0xFF;
                    int green = color.G & 0xFF;
                    int blue = color.B & 0xFF;
                    int alpha = color.A & 0xFF;
                    if ((red > 230 && green > 230 && blue > 230) || (alpha == 0 && red == 0 && green == 0 && blue == 0))
                    {
                        imgbytes[i * w + j] = 0x00;
                    }
                    else
                    {
                        imgbytes[i * w + j] = 0xFF;
                    }
                }
            }
            // Width, height, one component and eight bits per component, matching the byte layout
            // above of one byte per pixel, row by row.
            return iTextSharp.text.Image.GetInstance(w, h, 1, 8,imgbytes);
        }
        private iTextSharp.text.Image getMaskImage(String sealImgFile)
        {
            return getMaskImage(PRIDEVIOEnDe.readfile(sealImgFile));
        }
        /// <summary>
        /// Reads a record file and formats its date through the overload below.
        /// </summary>
        private String getSealDate(String sealInfoFile)
        {
			UTCESData esdata = new UTCESData();
            esdata.ImportFile(sealInfoFile);
            return getSealDate(esdata);
        }
        /// <summary>
        /// Formats the record's time as yyyy-MM-dd. Values with 10 or fewer digits are taken as
        /// seconds and changed to milliseconds, which also changes the record passed in.
        /// </summary>
        private String getSealDate(UTCESData esdata)
        {
            if (esdata.m_dtUserTime.ToString().Length <= 10)
                esdata.m_dtUserTime *= 1000;
            // There are 10000 ticks per millisecond; adding the epoch's ticks gives the date, with
            // no time-zone conversion.
            long ticksindb = esdata.m_dtUserTime * 10000;
            DateTime datetime1970 = new DateTime(1970, 1, 1, 0, 0, 0);// 协调世界时
            long ticks = ticksindb + datetime1970.Ticks;
            DateTime PdfTime = new DateTime(ticks);//世界时转换为普通时间年月日
            return PdfTime.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Overload with empty signer fields and the current time.
        /// </summary>
        public String BuildSealDatFromPfx(String pfxFile, String pfxPass, String sealImgFile, String hashCode)
        {
            return BuildSealDatFromPfx(pfxFile, pfxPass, sealImgFile, hashCode, "", "", "", "", "", "", 0, InkWidth);
        }
        /// <summary>
        /// Reads the PFX and image from disk and returns the record in its serialised string form,
        /// as used by DoSealWithKeyString.
        /// </summary>
        public String BuildSealDatFromPfx(String pfxFile, String pfxPass,
            String sealImgFile, String hashCode, String UserCompany, String UserDepartment,
            String UserName, String UserPosition, String Reason, String Location, long time, int inkWidth)
        {

            UTCESData result = BuildSealDatFromPfx(PRIDEVIOEnDe.readfile(pfxFile), pfxPass, PRIDEVIOEnDe.readfile(sealImgFile),
                hashCode, UserCompany, UserDepartment,
            UserName, UserPosition, Reason, Location, time,inkWidth);
            return result.GetSealEntity();
        }
        /// <summary>
        /// Signs hashCode with the first certificate key in a PKCS#12 blob and packs certificate,
        /// signature, seal image and signer fields into a new record. The record is marked as
        /// signed (function 1) and bound to hashCode as its digest.
        /// </summary>
        public UTCESData BuildSealDatFromPfx(byte[] pfxbytes, String pfxPass, 
            byte[] sealImgBytes, String hashCode,String UserCompany,String UserDepartment,
            String UserName, String UserPosition, String Reason, String Location, long time,int inkWidth)
        {
            
            UTCESData out1 = new UTCESData();
            out1.m_sVerifyMessageBody = "";
            MemoryStream byPfx = new MemoryStream(pfxbytes);
            // A wrong password or a damaged blob makes Load throw; nothing here catches it.
            Pkcs12Store store = new Pkcs12StoreBuilder().Build(); store.Load(byPfx, pfxPass.ToCharArray());
            String alias = null;
            // When several key entries exist, the last one in enumeration order is used.
            foreach (String a in store.Aliases)
            {
                if (store.IsKeyEntry(a))
                {
                    alias = a;
                }
            }
            Org.BouncyCastle.Crypto.AsymmetricKeyParameter privateKey = store.GetKey(alias).Key;
            Org.BouncyCastle.Pkcs.X509CertificateEntry[] certChain = store.GetCertificateChain(alias);
            // The end-entity certificate is the first element of the chain, and its DER form is
            // stored so verification can take its public key.
            Org.BouncyCastle.X509.X509Certificate cert = certChain[0].Certificate;
            Org.BouncyCastle.Crypto.ISigner signer = SignerUtilities.GetSigner("RSA");
            signer.Init(true, privateKey);
            // The signed input is the hex digest text converted to bytes, not the raw MD5 bytes;
            // checkDatWithHash verifies the same form.
            signer.BlockUpdate(PRIDEVIOEnDe.s2b(hashCode),0, PRIDEVIOEnDe.s2b(hashCode).Length);
            byte[] signature = signer.GenerateSignature();

            out1.m_sCertBody = PRIDEVIOEnDe.PRIDEVIOEncryptBytes(cert.GetEncoded());
            out1.m_sVerifyMessageBody = PRIDEVIOEnDe.PRIDEVIOEncryptBytes(signature);
            // With no image the seal body is left unset. The first six bytes are tested for the
            // same ink prefixes as getSealImage, and ink is rendered to an image at inkWidth
            // before storing.
            if (sealImgBytes != null)
            {
                byte[] forstr = new byte[6];
                System.Array.Copy(sealImgBytes, forstr, 6);
                String utcstr = PRIDEVIOEnDe.b2s(forstr);
                utcstr = utcstr.ToLower();
                if (utcstr == "zycink" || utcstr=="utcink" || utcstr == "pridev")
                {
                    PRIDEVIOInk ink = new PRIDEVIOInk();
                    ink.StreamIn(PRIDEVIOEnDe.b2s(sealImgBytes));
                    out1.m_sSealBody = PRIDEVIOEnDe.PRIDEVIOEncryptBytes(ink.draw(inkWidth));
                }
                else
                    out1.m_sSealBody = PRIDEVIOEnDe.PRIDEVIOEncryptBytes(sealImgBytes);

            }
            out1.m_lSealFunction = 1;
            out1.m_sVersion = "8.5.2.0002";
            // Zero or negative means now, as whole seconds since the epoch (ticks / 10000 / 1000).
            if (time <= 0)
                out1.m_dtUserTime = (DateTime.UtcNow.Ticks - (new DateTime(1970, 1, 1, 0, 0, 0)).Ticks) / 10000 / 1000;
            else
            {
                // More than 10 digits is taken as milliseconds: 1700000000123 becomes 1700000000.
                if (time.ToString().Length > 10)
                    time = time / 1000;
                out1.m_dtUserTime = time;
            }
            out1.m_sDigest = hashCode;
            out1.m_sUserName = UserName;
            out1.m_sUserCompany = UserCompany;
            out1.m_sUserDepartment = UserDepartment;
            out1.m_sUserPosition = UserPosition;
            out1.m_sReason = Reason;
            out1.m_sLocation = Location;
            // Entity show 1 is stored for every record built here.
            out1.m_lEntityShow = 1;
            // The first five reseal lines are cleared and the sixth holds the record's own log
            // string.
            out1.m_sResealLines[0]="";
            out1.m_sResealLines[1]="";
            out1.m_sResealLines[2] = "";
            out1.m_sResealLines[3] = "";
            out1.m_sResealLines[4] = "";
            out1.m_sResealLines[5] = out1.GetSealLog();
            return out1;
        }

        //文件操作
        public static string lastErrorString = "";

        /// <summary>
        /// Stores the message in the static field shared by all instances, and appends it to a
        /// newly created temp log file.
        /// </summary>
        public void SetLastErrorString(string errString)
        {
            lastErrorString = errString;
            String fileName = PRIDEVIOEnDe.createTempFile("utcseal", "log");
            PRIDEVIOEnDe.writefile(fileName, PRIDEVIOEnDe.s2b(errString), true);
        }
        public string GetLastErrorString()
        {
            return lastErrorString;
        }
        /// <summary>
        /// Overwrites newPath. Failures surface as exceptions, so the result is true whenever the
        /// method returns.
        /// </summary>
        public bool copyFile(string oldPath, string newPath)
        {
            System.IO.File.Copy(oldPath, newPath, true); ;
            return true;
        }
        /// <summary>
        /// File.Delete does nothing when the file does not exist, so callers can use this freely
        /// for cleanup.
        /// </summary>
        public bool deleteFile(string filePath)
        {
            System.IO.File.Delete(filePath);
            return true;
        }
        /// <summary>
        /// File.Move throws when newFileName already exists; DoAddAnnotation deletes the target
        /// first for that reason.
        /// </summary>
        public bool renameFile(string origFileName, string newFileName)
        {
            System.IO.File.Move(origFileName, newFileName);
            return true;
        }
        /// <summary>
        /// Unrotated page box width; the WithRotation variants below swap width and height on pages
        /// rotated by 90 or 270 degrees.
        /// </summary>
        public float getPageWidth(string filePath, int pageNo)
        {
            PdfReader reader = new PdfReader(filePath);
            float width = reader.GetPageSize(pageNo).Width;
            reader.Close();
            return width;
        }
        public float getPageHeight(string filePath, int pageNo)
        {
            PdfReader reader = new PdfReader(filePath);
            float height = reader.GetPageSize(pageNo).Height;
            reader.Close();
            return height;
        }
        public float getPageWidthWithRotation(string filePath, int pageNo)
        {
            PdfReader reader = new PdfReader(filePath);
            float width = reader.GetPageSizeWithRotation(pageNo).Width;
            reader.Close();
            return width;
        }
        public float getPageHeightWithRotation(string filePath, int pageNo)
        {
            PdfReader reader = new PdfReader(filePath);
            float height = reader.GetPageSizeWithRotation(pageNo).Height;
            reader.Close();
            return height;
        }
        private float calcFontSize(string cStr,BaseFont bf, float drawWidth)
        {

            float sizeSet = 16;
            float sizeCalc;

            sizeCalc = bf.GetWidthPoint(cStr, sizeSet);

            if (sizeCalc > drawWidth) {
                while (sizeCalc <= drawWidth) {
                    sizeCalc = bf.GetWidthPoint(cStr, sizeSet = sizeSet - 1);
                }
            }
            else {
                while (sizeCalc > drawWidth) {
                    sizeCalc = bf.GetWidthPoint(cStr, sizeSet = sizeSet + 1);
                }
                sizeSet = sizeSet + 1;
            }
            return sizeSet;
        }
        /// <summary>
        /// Reads every seal stored by _DoSeal back out of the file, highest object number first.
        /// Seals are marked invalid when they are object-reference seals or are named by an
        /// invalidObjID entry.
        /// </summary>
        private PRIDEVIOSealInfo[] getSealsInfo(String pdfFile)
        {
            // Invalid IDs come from a raw byte scan of the file, done before the parsed object
            // walk.
            ArrayList invalids = getInvalidFlag(pdfFile);
            int i,j;

            PRIDEVIOSealInfo[] seals = null;
            PdfReader reader = new PdfReader(pdfFile);

            PdfObject pdfObj = null;
            PdfStream pdfStream = null;
            PdfObject sealObj = null;

            ArrayList objList = new ArrayList();

            int num = reader.XrefSize;
            // The walk runs from the highest object number down, so this order is kept in the
            // returned array.
            for (i = num; i > 0; i--)
            {
                pdfObj = reader.GetPdfObject(i);
                if (pdfObj != null && pdfObj.IsStream())
                {
                    pdfStream = (PdfStream)pdfObj;
                    // Only streams carrying the flag key count, and not those whose flag value is
                    // PRIDEVIOInvalidFlag.
                    sealObj = pdfStream.Get(new PdfName(PRIDEVIOSealFlag));
                    if (sealObj != null)
                        if (!PRIDEVIOInvalidFlag.Equals(sealObj.ToString()))
                            objList.Add(i);
                }
            }
            
            int objAmount=objList.Count;
            int objID=-1;

            seals = new PRIDEVIOSealInfo[objAmount];
            // The required keys are parsed without checks, so a flagged stream missing one of them
            // throws here.
            for (i = 0; i < objAmount; i++)
            {
                objID=(int)objList[i];
                pdfStream = (PdfStream)reader.GetPdfObject(objID);
                
                seals[i] = new PRIDEVIOSealInfo();
                seals[i].objectID=objID;
                seals[i].pageNo = int.Parse(pdfStream.Get(new PdfName(PRIDEVIOSealPage)).ToString());
                seals[i].sealX = float.Parse(pdfStream.Get(new PdfName(PRIDEVIOSealX)).ToString());
                seals[i].sealY = float.Parse(pdfStream.Get(new PdfName(PRIDEVIOSealY)).ToString());
                seals[i].sealWidth = float.Parse(pdfStream.Get(new PdfName(PRIDEVIOSealImgW)).ToString()); ;
                seals[i].sealHeight = float.Parse(pdfStream.Get(new PdfName(PRIDEVIOSealImgH)).ToString());
                // Turns the stored lower-left y into a distance from the page top using the
                // unscaled image height.
                seals[i].sealY=reader.GetPageSize(seals[i].pageNo).Height - seals[i].sealY - seals[i].sealHeight;
                seals[i].isSeal = bool.Parse(pdfStream.GetAsBoolean(new PdfName(PRIDEVIOIsSealFlag)).ToString());
                seals[i].isValid = true;
                seals[i].hashCode = pdfStream.Get(new PdfName(PRIDEVIOHashFlag)).ToString();
                sealObj = pdfStream.Get(new PdfName(PRIDEVIOSealType));
                if (sealObj != null)
                    seals[i].sealType = int.Parse(sealObj.ToString());
                sealObj = pdfStream.Get(new PdfName(PRIDEVIOSealInfo));
                if (sealObj != null)
                    seals[i].keyInfo = sealObj.ToString();
                sealObj = pdfStream.Get(new PdfName(PRIDEVIOSealPosition));
                if (sealObj != null)
                    seals[i].sealPosition = int.Parse(sealObj.ToString());
                sealObj = pdfStream.Get(new PdfName(PRIDEVIOSealOffset));
                if (sealObj != null)
                    seals[i].sealOffset = int.Parse(sealObj.ToString());
                sealObj = pdfStream.Get(new PdfName(PRIDEVIOSealStartPage));
                if (sealObj != null)
                    seals[i].sealStartPage = int.Parse(sealObj.ToString());
                sealObj = pdfStream.Get(new PdfName(PRIDEVIOSealEndPage));
                if (sealObj != null)
                    seals[i].sealEndPage = int.Parse(sealObj.ToString());

                // Object-reference seals are always reported as not valid.
                if (seals[i].sealType == (int)TorbeRio.PRIDEVIOSealType.UTCST_ObjectReference)
                {
                    seals[i].isValid = false;
                }
            }
            // Every seal whose object number appears in the invalid list is marked not valid.
            if (invalids != null && invalids.Count > 0)
            {
                objAmount = invalids.Count;
                for (i = 0; i < objAmount; i++)
                {
                    objID = (int)invalids[i];
                    for (j = 0; j < seals.Length; j++)
                    {
                        if (seals[j].objectID == objID)
                        {
                            seals[j].isValid = false;
                        }
                    }
                }
            }
            reader.Close();
            return seals;
        }
        /// <summary>
        /// Returns the object numbers written after each invalidObjID occurrence in the raw file
        /// bytes, or null when there are none.
        /// </summary>
        private ArrayList getInvalidFlag(String pdfFile)
        {
            ArrayList list = new ArrayList();
            byte[] pdfbyte = PRIDEVIOEnDe.readfile(pdfFile);
            int[] found = getFlagPosition(pdfbyte, PRIDEVIOEnDe.s2b(PRIDEVIOInvalidObjId), 0, pdfbyte.Length);
            if (found == null || found.Length == 0)
                return null;
            for (int i = 0; i < found.Length; i++)
            {
                StringBuilder sb = new StringBuilder();
                // Collects only the digits up to the next '/' byte. For "invalidObjID (37)/Type"
                // the digits are "37", giving 37.
                for (int j = found[i] + PRIDEVIOInvalidObjId.Length; pdfbyte[j] != '/'; j++)
                {
                    if (pdfbyte[j] >= '0' && pdfbyte[j] <= '9')
                        sb.Append((char)(pdfbyte[j]));
                }
                list.Add(int.Parse(sb.ToString()));
            }
            return list;
        }
        /// <summary>
        /// Compares only the stored digest with hash, without checking any signature.
        /// </summary>
        private Boolean checkDatWithHashNoSec(String datString, String hash)
        {
            UTCESData esinfo = new UTCESData();
            esinfo.SetEntryData(PRIDEVIOEnDe.s2b(datString));
            if (!hash.Equals(esinfo.m_sDigest))
                return false;
            return true;
        }
        /// <summary>
        /// A seal passes only when its record has both a certificate and a signature, and the
        /// signature verifies against hash under that certificate's key.
        /// </summary>
        private Boolean checkDatWithHash(String datString, String hash)
        {
            Boolean b_check = true;
            if (b_check)
            {

                UTCESData esinfo = new UTCESData();
                esinfo.SetEntryData(PRIDEVIOEnDe.s2b(datString));
                if (esinfo.m_sVerifyMessageBody.Equals("") || esinfo.m_sCertBody.Equals(""))
                {
                    return false;
                }
                byte[] cert = PRIDEVIOEnDe.PRIDEVIODecryptToBytes(esinfo.m_sCertBody);
                byte[] ver = PRIDEVIOEnDe.PRIDEVIODecryptToBytes(esinfo.m_sVerifyMessageBody);
                // hash is the freshly computed digest, so the check fails when hashed content
                // changed after sealing.
                if (pkcsverify(cert, ver, PRIDEVIOEnDe.s2b(hash)) == false)
                    return false;
                return true;
            }
            else
            {
                return checkDatWithHashNoSec(datString, hash);
            }

        }
        /// <summary>
        /// Adds a yellow text-note annotation on pageNo at (pageX, pageY), with pageY measured from
        /// the top, and replaces the file. Any exception returns false.
        /// </summary>
        public bool DoAddAnnotation(String pdfFile, int pageNo, float pageX, float pageY, String title, String contents)
        {
            try
            {
                PdfReader reader = new PdfReader(pdfFile);
                String tempPDF = pdfFile + ".tmp.pdf";
                Stream ostream = new FileStream(tempPDF, FileMode.OpenOrCreate);
                PdfStamper stamper = new PdfStamper(reader, ostream, '\0',true);
                Rectangle rectangle = new Rectangle(0, 0, 10, 10);
                Rectangle rect = reader.GetPageSize(pageNo);
                // The 10-unit box is anchored at the top-based point, converted with the unrotated
                // page height.
                rectangle.Top = rect.Height - pageY;
                rectangle.Left = pageX;
                rectangle.Right = pageX + 10;
                rectangle.Bottom = ((rect.Height - pageY) + 10);
                PdfAnnotation PdfAnnot = PdfAnnotation.CreateText(stamper.Writer, rectangle, title,
                            contents, false, "Comment");
                PdfAnnot.Color = BaseColor.Yellow;
                stamper.AddAnnotation(PdfAnnot, pageNo);
                stamper.Close();
                reader.Close();
                ostream.Close();
                // The original is deleted first because File.Move refuses an existing target.
                if (!deleteFile(pdfFile))
                {
                    deleteFile(tempPDF);
                    return false;
                }
                if (!renameFile(tempPDF, pdfFile))
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Removes every seal from a .dwg, .doc/.docx or .xls/.xlsx file through the native routine
        /// for the current bitness. Returns its code, or the not-supported code for other
        /// extensions; PDFs are not handled here.
        /// </summary>
        public int DoSealDelByUser(string filepath, string user, string userpwd)
        {
            string extension = Path.GetExtension(filepath);
            extension = extension.ToLower();
            // An 8-byte IntPtr means a 64-bit process, which needs the 64-bit library.
            if (IntPtr.Size == 8)
            {
                if (extension.Equals(@".dwg"))
                {
                    return DoDelSealInAutoCADFile64(user, userpwd, filepath, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH, "");
                }
                else if (extension.Equals(@".doc") || extension.Equals(@".docx"))
                {
                    return DoDelSealInWordFileAll64(user, userpwd, filepath, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH, "");
                }
                else if (extension.Equals(@".xls") || extension.Equals(@".xlsx"))
                {
                    return DoDelSealInExcelFile64(user, userpwd, filepath, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH, "");
                }
                else
                {
                    return (int)PRIDEVIOSealerErrorCode.FWLX_res_not_support;
                }
            }
            else
            {
                if (extension.Equals(@".dwg"))
                {
                    return DoDelSealInAutoCADFile(user, userpwd, filepath, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH, "");
                }
                else if (extension.Equals(@".doc") || extension.Equals(@".docx"))
                {
                    return DoDelSealInWordFileAll(user, userpwd, filepath, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH, "");
                }
                else if (extension.Equals(@".xls") || extension.Equals(@".xlsx"))
                {
                    return DoDelSealInExcelFile(user, userpwd, filepath, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH, "");
                }
                else
                {
                    return (int)PRIDEVIOSealerErrorCode.FWLX_res_not_support;
                }
            }
        }
        /// <summary>
        /// Splits a result file on separator s and parses each non-empty piece into a record. A
        /// missing file gives an empty array.
        /// </summary>
        private UTCESData[] parse(string filepath, string s)
        {
            UTCESData[] ret = new UTCESData[0];
            byte[] data = PRIDEVIOEnDe.readfile(filepath);
            if (data == null)
            {
                return ret;
            }
            string filedata = PRIDEVIOEnDe.b2s(data);
            string[] ary = filedata.Split(new string[] { s }, System.StringSplitOptions.RemoveEmptyEntries);
            int resultcount = 0;
            foreach (string str in ary)
            {
                if (!str.Equals(""))
                    resultcount++;
            }
            ret = new UTCESData[resultcount];
            int i = 0;
            foreach (string str in ary)
            {
                if (!str.Equals(""))
                {
                    UTCESData esdata = new UTCESData();
                    esdata.SetEntryData(PRIDEVIOEnDe.s2b(str));
                    ret[i] = esdata;
                    i++;
                }
            }
            return ret;
        }
        /// <summary>
        /// Returns the seal records of a file with their check results. PDFs are checked in managed
        /// code; other supported types through a native routine that writes a result file. Returns
        /// null for unknown extensions or a nonzero native result.
        /// </summary>
        public UTCESData[] DoSealVerify(string filepath)
        {
            string extension = Path.GetExtension(filepath);
            extension = extension.ToLower();
            // Temp path for the native routine's output; it is deleted after parsing.
            String tempfile = PRIDEVIOEnDe.createTempFile("uv");

            int iret = -1;
            if (IntPtr.Size == 8)
            {
                if (extension.Equals(@".dwg"))
                {
                    iret = JudgeSealinCADFileEX2017080864(filepath, tempfile);
                }
                else if (extension.Equals(@".doc") || extension.Equals(@".docx"))
                {
                    iret = JudgeSealinWordFileEX2017080864(filepath, tempfile);
                }
                else if (extension.Equals(@".xls") || extension.Equals(@".xlsx"))
                {
                    iret = JudgeSealinExcelFileEX2017080864(filepath, tempfile);
                }
                else if (extension.Equals(@".pdf"))
                {
                    // PDFs never reach the native routines or the temp file.
                    return this.VerifyResultToEsData(filepath);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                if (extension.Equals(@".dwg"))
                {
                    iret = JudgeSealinCADFileEX20170808(filepath, tempfile);
                }
                else if (extension.Equals(@".doc") || extension.Equals(@".docx"))
                {
                    iret = JudgeSealinWordFileEX20170808(filepath, tempfile);
                }
                else if (extension.Equals(@".xls") || extension.Equals(@".xlsx"))
                {
                    iret = JudgeSealinExcelFileEX20170808(filepath, tempfile);
                }
                else if (extension.Equals(@".pdf"))
                {
                    return this.VerifyResultToEsData(filepath);
                }
                else
                {
                    return null;
                }
            }
            if (iret != 0)
            {
                return null;
            }
            // .dwg results are separated by a line-delimited marker, while the other types are
            // split on a record prefix.
            UTCESData[] ret = parse(tempfile, extension.Equals(@".dwg") ? "\r\n--SEALLIST--\r\n" : "UTCESDB:");
            deleteFile(tempfile);

            return ret;
        }
        /// <summary>
        /// Seals one file through the signing server inside the box (x1, y1)–(x2, y2). PDFs go to
        /// DoSealWithServerPDFByPos; .dwg, .doc/.docx and .xls/.xlsx go to the native routines.
        /// Returns their code, or not-supported for other types.
        /// </summary>
        public int DoSealWithServerByPos(string filepath, string ip, int port, string user, string userpwd,
            double x1, double y1, double x2, double y2,int lEntityshow, int lLockFile,int lPage)
        {

            // The server address is built from ip and port plus a fixed service path; every server
            // path in this class builds the same form.
            String serverUrl = "http://" + ip + ":" + (port) + @"/SignService/interface/common.do";
            string extension = Path.GetExtension(filepath);
            extension = extension.ToLower();


            if (IntPtr.Size == 8)
            {
                if (extension.Equals(@".dwg"))
                {
                    // For .dwg the native call receives lEntityshow as its show mode and lLockFile
                    // as its lock flag, along with a fixed role string.
                    return DoSealinAutoCADFilePosServerSecurity64((int)PRIDEVIOSealerFunction.PRIDEVIO_SEAL_FUNCTION_NET, filepath, "批签",
                        x1, y1, x2, y2, serverUrl, user, userpwd, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH,
                        lEntityshow, lLockFile, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_SHOW_OPEN, "", "");
                }
                else if (extension.Equals(@".pdf"))
                {
                    return this.DoSealWithServerPDFByPos(filepath, serverUrl, user, userpwd,
                        x1, y1, x2, y2, lEntityshow, lPage);
                }
                else if (extension.Equals(@".doc") || extension.Equals(@".docx"))
                {
                    return DoSealinWordFileEXPosSecurity64((int)PRIDEVIOSealerFunction.PRIDEVIO_SEAL_FUNCTION_NET, serverUrl, user, userpwd, filepath, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH, "批签",
                        lLockFile, lEntityshow, lPage, x1, y1, x2, y2, "", "");
                }
                else if (extension.Equals(@".xls") || extension.Equals(@".xlsx"))
                {
                    return DoSealinExcelFileEXPosSecurity64((int)PRIDEVIOSealerFunction.PRIDEVIO_SEAL_FUNCTION_NET, serverUrl, user, userpwd, filepath, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH, "批签",
                        lLockFile, lEntityshow, lPage, x1, y1, x2, y2, "", "");
                }
                else
                {
                    return (int)PRIDEVIOSealerErrorCode.FWLX_res_not_support;
                }
            }
            else
            {
                if (extension.Equals(@".dwg"))
                {
                    return DoSealinAutoCADFilePosServerSecurity((int)PRIDEVIOSealerFunction.PRIDEVIO_SEAL_FUNCTION_NET, filepath, "批签",
                        x1, y1, x2, y2, serverUrl, user, userpwd, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH,
                        lEntityshow, lLockFile, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_SHOW_OPEN, "", "");
                }
                else if (extension.Equals(@".pdf"))
                {
                    return this.DoSealWithServerPDFByPos(filepath, serverUrl, user, userpwd,
                        x1, y1, x2, y2, lEntityshow, lPage);
                }
                else if (extension.Equals(@".doc") || extension.Equals(@".docx"))
                {
                    return DoSealinWordFileEXPosSecurity((int)PRIDEVIOSealerFunction.PRIDEVIO_SEAL_FUNCTION_NET, serverUrl, user, userpwd, filepath, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH, "批签",
                        lLockFile, lEntityshow, lPage, x1, y1, x2, y2, "", "");
                }
                else if (extension.Equals(@".xls") || extension.Equals(@".xlsx"))
                {
                    return DoSealinExcelFileEXPosSecurity((int)PRIDEVIOSealerFunction.PRIDEVIO_SEAL_FUNCTION_NET, serverUrl, user, userpwd, filepath, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH, "批签",
                        lLockFile, lEntityshow, lPage, x1, y1, x2, y2, "", "");
                }
                else
                {
                    return (int)PRIDEVIOSealerErrorCode.FWLX_res_not_support;
                }
            }
        }
        /// <summary>
        /// Seals a file for several roles at once through the server: PDFs by position string,
        /// documents and spreadsheets through the batch native call. Returns not-supported for
        /// other types.
        /// </summary>
        public int DoSealWithServer(string filepath, string ip, int port, string posstring, string[] role,
            string[] user, string[] userpwd)
        {
            string extension = Path.GetExtension(filepath);
            extension = extension.ToLower();
            if (extension.Equals(@".pdf"))
            {
                return this.DoSealWithServerPDF(filepath, ip, port, posstring, role, user, userpwd);
            }
            else if (extension.Equals(@".doc") || extension.Equals(@".docx"))
            {
                return this.DoSealWithServerWord(filepath, ip, port, role, user, userpwd, true);
            }
            else if (extension.Equals(@".xls") || extension.Equals(@".xlsx"))
            {
                return this.DoSealWithServerWord(filepath, ip, port, role, user, userpwd, false);
            }
            else
            {
                return (int)PRIDEVIOSealerErrorCode.FWLX_res_not_support;
            }
        }
        /// <summary>
        /// Asks the server for one seal record bound to the current digest, then stamps it at the
        /// centre of the box on lPage. Returns the server call's code, or a failure code when the
        /// digest or stamping fails. The file changes only on success.
        /// </summary>
        public int DoSealWithServerPDFByPos(string pdffile, string serverurl, string user, string userpwd,
            double x1, double y1, double x2, double y2, int lEntityshow, int lPage)
        {
            string logMessage = "DoSealWithServerPDFByPos start " + IntPtr.Size;
            PRIDEVIOEnDe.log(logMessage, bLogFile, sLogFile, bLogConsole);
            string hashCode = getHashCode(pdffile);
            if (hashCode == null || hashCode.Equals(""))
            {
                return (int)PRIDEVIOSealerErrorCode.PRIDEVIO_TM_HASH_ERR;
            }
            logMessage = pdffile + " " + hashCode;
            PRIDEVIOEnDe.log(logMessage, bLogFile, sLogFile, bLogConsole);
            int iRet = -1;
            // The request record carries user, server address, display mode and digest, and is
            // marked for the PALLET function; it is exported to a temp file for the native call.
            UTCESData esdata = new UTCESData();
            esdata.m_sUserName = user;
            esdata.m_sServer = serverurl;
            esdata.m_lEntityShow = lEntityshow;
            esdata.m_sDigest = hashCode;
            esdata.m_lSealFunction = (int)PRIDEVIOSealerFunction.PRIDEVIO_SEAL_FUNCTION_PALLET;
            string datatemp = PRIDEVIOEnDe.createTempFile("dat");
            esdata.ExportFile(datatemp);

            if (IntPtr.Size == 8)
            {
                // The first argument is a fixed string. The temp file is the init data, "PDF"
                // selects the seal kind, and the user password fills all four password slots.
                iRet = DoGetinfoEX64("DO_PASSWORD_PLACEHOLDER", datatemp, "",
                        "PDF", userpwd, userpwd, userpwd, userpwd);
            }
            else
            {
                iRet = DoGetinfoEX("DO_PASSWORD_PLACEHOLDER", datatemp, "",
                        "PDF", userpwd, userpwd, userpwd, userpwd);
            }
            logMessage = "DoGetinfoEX " + datatemp + " " + iRet;
            PRIDEVIOEnDe.log(logMessage, bLogFile, sLogFile, bLogConsole);

            // On failure the temp record is removed and the native code is returned as is.
            if (iRet != (int)PRIDEVIOSealerErrorCode.PRIDEVIO_SUCCESS)
            {
                deleteFile(datatemp);
                return iRet;
            }
            PdfReader reader = new PdfReader(pdffile);
            String tempPDF = pdffile + ".tmp.pdf";
            Stream ostream = new FileStream(tempPDF, FileMode.OpenOrCreate);
            PdfStamper stamper = new PdfStamper(reader, ostream, '\0',true);
            Boolean bRet = false;
            UTCESData edata = new UTCESData();
            // The same temp file is read back and used as the seal record.
            edata.ImportFile(datatemp);
            // Box centre and width: x1=100 and x2=300 give centre x 200 and ink width 200. The y
            // centre is treated by _DoSeal as measured from the top.
            bRet = _DoSeal(hashCode, edata, reader, stamper, lPage, (float)(x1 + x2) / 2, (float)(y1 + y2) / 2,
                (int)Math.Abs(x1-x2),false);
            if (!bRet)
            {
                iRet = (int)PRIDEVIOSealerErrorCode.ESRF_sf_photo_del_fail;
            }
            stamper.Close();
            reader.Close();
            ostream.Close();
            // The sealed copy replaces the original only when stamping succeeded; the temp files
            // are removed either way.
            if (bRet)
            {
                copyFile(tempPDF, pdffile);
            }

            deleteFile(tempPDF);
            deleteFile(datatemp);
            logMessage = "DoSealWithServerPDFByPos end " + iRet;
            PRIDEVIOEnDe.log(logMessage, bLogFile, sLogFile, bLogConsole);
            return iRet;
        }
        /// <summary>
        /// Seals page 1 of a PDF once per role that has a box in posstring, fetching each role's
        /// record from the server first. If any fetch fails, its code is returned before the file
        /// is touched.
        /// </summary>
        public int DoSealWithServerPDF(string pdffile, string ip, int port, string posstring, string[] role,
            string[] user, string[] userpwd)
        {
            int iRet = -1;
            String pext = Path.GetExtension(pdffile);
            // role, user and userpwd are parallel arrays and must have the same length.
            if (role.Length != user.Length)
                return (int)PRIDEVIOSealerErrorCode.PRIDEVIO_TM_ESVALUE_ERR;
            if (role.Length != userpwd.Length)
                return (int)PRIDEVIOSealerErrorCode.PRIDEVIO_TM_ESVALUE_ERR;
            // Entries are separated by '|'. Each entry is a file name followed by '<'-separated
            // boxes of the form x1:y1:x2:y2:role.
            String[] infoarray = posstring.Split(
                    new String[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (infoarray.Length < 1)
                return (int)PRIDEVIOSealerErrorCode.PRIDEVIO_TM_ESVALUE_ERR;

            Dictionary<String, RoleDetail> pos = new Dictionary<string, RoleDetail>();
            foreach (String s in infoarray)
            {
                String[] file_info = s.Split(
                    new String[] { "<" }, System.StringSplitOptions.RemoveEmptyEntries);
                // With a single entry its boxes apply whatever the file name is; otherwise only
                // the entry whose name matches this PDF's file name is used.
                if ((infoarray.Length == 1) || Path.GetFileName(
                        file_info[0]).Equals(Path.GetFileName(pdffile)))
                {
                    foreach (String p in file_info)
                    {
                        String[] prole = p.Split(
                            new String[] { ":" }, System.StringSplitOptions.RemoveEmptyEntries);
                        // Parts with fewer than five ':' fields, such as the file name itself, are
                        // skipped. "a.pdf<10:20:110:120:lead" gives role "lead" the box
                        // (10,20)–(110,120).
                        if (prole.Length > 4)
                        {
                            RoleDetail detail = new RoleDetail();
                            detail.x1 = int.Parse(prole[0]);
                            detail.y1 = int.Parse(prole[1]);
                            detail.x2 = int.Parse(prole[2]);
                            detail.y2 = int.Parse(prole[3]);
                            // Dictionary.Add throws on a repeated role name, so each role may
                            // appear only once for this file.
                            pos.Add(prole[4], detail);
                        }
                    }
                }
            }
            if (pos.Count <= 0)
            {
                return (int)PRIDEVIOSealerErrorCode.PRIDEVIO_TM_ESVALUE_ERR;
            }
            String serverUrl = "http://" + ip + ":" + (port) + @"/SignService/interface/common.do";
            String hashCode = getHashCode(pdffile);
            if (hashCode.Equals(""))
            {
                return (int)PRIDEVIOSealerErrorCode.PRIDEVIO_TM_HASH_ERR;
            }
            // Roles without a box are skipped silently. Each remaining role gets its own request
            // record and temp file.
            for (int i = 0; i < role.Length; i++)
            {
                String irole = role[i];
                RoleDetail detail;
                pos.TryGetValue(irole, out detail);
                if (detail != null)
                {
                    detail.user = user[i];
                    detail.userpwd = userpwd[i];
                    UTCESData esdata = new UTCESData();
                    esdata.m_sUserName = detail.user;
                    esdata.m_sServer = serverUrl;
                    esdata.m_lEntityShow = (int)TorbeRio.PRIDEVIOSealType.UTCST_Page;
                    esdata.m_sDigest = hashCode;
                    esdata.m_lSealFunction = (int)PRIDEVIOSealerFunction.PRIDEVIO_SEAL_FUNCTION_PALLET;
                    String datatemp = PRIDEVIOEnDe.createTempFile("dat");
                    esdata.ExportFile(datatemp);
                    if (IntPtr.Size == 8)
                    {
                        iRet = DoGetinfoEX64("DO_PASSWORD_PLACEHOLDER", datatemp, "",
                                "PDF", detail.userpwd, detail.userpwd, detail.userpwd, detail.userpwd);
                    }
                    else
                    {
                        iRet = DoGetinfoEX("DO_PASSWORD_PLACEHOLDER", datatemp, "",
                            "PDF", detail.userpwd, detail.userpwd, detail.userpwd, detail.userpwd);
                    }
                    // On success the returned record text is kept for stamping; on failure the
                    // temp file is removed and the code returned.
                    if (iRet == (int)PRIDEVIOSealerErrorCode.PRIDEVIO_SUCCESS)
                    {
                        detail.seal = PRIDEVIOEnDe.b2s(PRIDEVIOEnDe.readfile(datatemp));
                        deleteFile(datatemp);
                    }
                    else
                    {
                        deleteFile(datatemp);
                        return iRet;
                    }
                    if (detail.seal != null && !detail.seal.Equals(""))
                        detail.effect = true;
                }
            }
            {
                // All fetched seals are stamped in one append-mode pass, so the file is rewritten
                // only once.
                PdfReader reader = new PdfReader(pdffile);
                String tempPDF = pdffile + ".tmp.pdf";
                Stream ostream = new FileStream(tempPDF, FileMode.OpenOrCreate);
                PdfStamper stamper = new PdfStamper(reader, ostream, '\0' ,true);

                Boolean bhasSeal = false;
                foreach (RoleDetail detail in pos.Values)
                {
                    if (detail.effect)
                    {
                        UTCESData esdata = new UTCESData();
                        esdata.SetEntryData(PRIDEVIOEnDe.s2b(detail.seal));
                        // Every seal goes on page 1 at the integer centre of its box, with ink
                        // width equal to the box width. (10,20)–(110,120) gives centre (60, 70)
                        // and width 100.
                        bhasSeal = _DoSeal(hashCode, esdata, reader, stamper, 1, (detail.x1 + detail.x2) / 2, 
                            (detail.y1 + detail.y2)/2, Math.Abs(detail.x1-detail.x2),false);
                        if (!bhasSeal)
                        {
                            iRet = (int)PRIDEVIOSealerErrorCode.ESRF_sf_photo_del_fail;
                            break;
                        }
                    }
                }
                stamper.Close();
                reader.Close();
                ostream.Close();
                // The file is replaced only when the last stamped seal succeeded. When no role
                // matched, nothing is written and the initial -1 is returned.
                if (bhasSeal)
                {
                    copyFile(tempPDF, pdffile);
                }
                deleteFile(tempPDF);
                return iRet;
            }
        }
        /// <summary>
        /// Seals a document (word true) or spreadsheet (word false) through the batch native call
        /// for all roles at once. The file is locked and page display mode is used.
        /// </summary>
        public int DoSealWithServerWord(string pdffile, string ip, int port, string[] role,
            string[] user, string[] userpwd, bool word)
        {
            String serverUrl = "http://" + ip + ":" + (port) + @"/SignService/interface/common.do";
            int iRet = -1;
            String luser = "";
            String lpwd = "";
            String lrole = "";
            // Lists are joined with commas; with more than one element a trailing comma remains,
            // so ["a","b"] becomes "a,b,". A single element gets no comma.
            foreach (String s in user)
            {
                luser += s;
                if (user.Length != 1)
                    luser += ",";
            }
            foreach (String s in userpwd)
            {
                lpwd += s;
                if (userpwd.Length != 1)
                    lpwd += ",";
            }
            foreach (String s in role)
            {
                lrole += s;
                if (role.Length != 1)
                    lrole += ",";
            }
            if (IntPtr.Size == 8)
            {
                if (word)
                    iRet = DoSealinWordFileEXSecurity64((int)PRIDEVIOSealerFunction.PRIDEVIO_SEAL_FUNCTION_NET, serverUrl,
                        luser, lpwd, pdffile, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH, lrole,
                        (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_LOCK_YES, (int)TorbeRio.PRIDEVIOSealType.UTCST_Page, "", "");
                else
                    iRet = DoSealinExcelFileEXSecurity64((int)PRIDEVIOSealerFunction.PRIDEVIO_SEAL_FUNCTION_NET, serverUrl,
                        luser, lpwd, pdffile, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH, lrole,
                        (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_LOCK_YES, (int)TorbeRio.PRIDEVIOSealType.UTCST_Page, "", "");
            }
            else
            {
                if (word)
                    iRet = DoSealinWordFileEXSecurity((int)PRIDEVIOSealerFunction.PRIDEVIO_SEAL_FUNCTION_NET, serverUrl,
                        luser, lpwd, pdffile, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH, lrole,
                        (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_LOCK_YES, (int)TorbeRio.PRIDEVIOSealType.UTCST_Page, "", "");
                else
                    iRet = DoSealinExcelFileEXSecurity((int)PRIDEVIOSealerFunction.PRIDEVIO_SEAL_FUNCTION_NET, serverUrl,
                        luser, lpwd, pdffile, (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_TYPE_BATCH, lrole,
                        (int)PRIDEVIOSealerLanguage.PRIDEVIO_SEAL_LOCK_YES, (int)TorbeRio.PRIDEVIOSealType.UTCST_Page, "", "");
            }
            return iRet;
        }
    }
}
