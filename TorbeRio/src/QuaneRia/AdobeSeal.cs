/*
 * Places visible digital-signature seals on PDF files with iTextSharp, then removes or inspects
 * them. To sign, a certificate is loaded (from a PFX file, or from the user's store when its key
 * sits on a hardware device) and a one-certificate chain is built. An image box is placed at a
 * position computed from the page size, and the document is signed with SHA-256 as detached CMS,
 * replacing the source file. Removal takes two steps on one instance: RemoveSealDetails clears a
 * signature only when it is the newest and sets the deleteseal flag, and RemoveSealFild then drops
 * the field. Every write goes to a temporary file beside the source, which RestoreFile renames
 * over the source or, in the overloads taking a PdfReader, ChangeFile copies into it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Asn1.X509;
using System.Security;
using System.Security.AccessControl;


namespace QuaneRia
{
    /// <summary>
    /// The deleteseal flag is its only state, so one instance carries the link between
    /// RemoveSealDetails and RemoveSealFild. Methods returning a string give "200" on success,
    /// "300" or "301" for a refused step, or the exception's message, source and stack trace joined
    /// by "||".
    /// </summary>
    public class AdobeSeal
    {
        //删除了印章框标记，用来保证RemoveSealFild方法只能调用一次
        private string deleteseal = "0";

        /// <summary>
        /// 获取SecureString
        /// </summary>
        /// <param name="PinCode"></param>
        /// <returns></returns>
        private SecureString GetSecurePin(string PinCode)
        {
            // Copies the PIN one character at a time into a SecureString, the type CspParameters
            // takes as a key container password. A null PinCode throws on ToCharArray.
            SecureString pin = new SecureString();
            foreach (char c in PinCode.ToCharArray())
            {
                pin.AppendChar(c);
            }
            return pin;
        }

        /// <summary>
        /// 获取KEY证书
        /// </summary>
        /// <returns></returns>
        public System.Security.Cryptography.X509Certificates.X509Certificate2 GetKeyCert(string PinCode, string dnname)
        {
            //打开本地证书
            X509Store store = new X509Store(StoreLocation.CurrentUser);
            // A store built from a location alone is the user's personal store. It is opened
            // read-only because nothing is added.
            store.Open(OpenFlags.ReadOnly);

            X509Certificate2 cert = null;
            foreach (X509Certificate2 item in store.Certificates)
            {
                // Matching is by substring of the subject name, so dnname "CN=A" also matches a
                // subject "CN=AB, O=X". The break below makes the first hardware-backed match win.
                if (item.HasPrivateKey && item.SubjectName.Name.IndexOf(dnname) != -1)
                {
                    // The key is read as a CAPI RSA provider so its container info (hardware flag,
                    // provider name and container name) can be used below.
                    System.Security.Cryptography.RSACryptoServiceProvider rsa = (System.Security.Cryptography.RSACryptoServiceProvider)item.PrivateKey;
                    if (rsa != null)
                    {

                        // Software keys are passed over. cert stays null unless some matching
                        // certificate's key lives on a hardware device.
                        if (rsa.CspKeyContainerInfo.HardwareDevice)
                        {
                            //如果是存储在加密卡上的私钥
                            cert = item;
                            SecureString pin = GetSecurePin(PinCode);
                            // Rebuilds parameters naming the same provider and container as the
                            // found key, now with the PIN as the container password.
                            CspParameters csp = new CspParameters(1, rsa.CspKeyContainerInfo.ProviderName, rsa.CspKeyContainerInfo.KeyContainerName, new CryptoKeySecurity(), pin);
                            //传入的第2个参数是不变的意义不明，传入要调用的HSM厂家vender提供的CSP的Provider的name
                            //传入的第3个参数是你输入的key container的name
                            //传入的第5个参数是 key container 的 pin
                            //调用构造函数去访问HSM key对象
                            try
                            {
                                // Building the provider opens the container with the PIN. The
                                // object is not used afterwards, and a failure here is ignored, so
                                // cert is returned either way.
                                System.Security.Cryptography.RSACryptoServiceProvider Key = new System.Security.Cryptography.RSACryptoServiceProvider(csp);
                            }
                            catch (Exception)
                            {
                            }


                            break;
                        }
                    }

                }

            }
            // Null when no certificate with a hardware-held private key matched dnname.
            return cert;
        }

        /// <summary>
        /// 签印章方法
        /// </summary>
        /// <param name="sourcefile">源文件地址</param>
        /// <param name="imgpath">电子签章图程序片地址</param>
        /// <param name="page">盖章的页码</param>
        /// <param name="x">盖章横坐标</param>
        /// <param name="y">盖章纵坐标</param>
        public void SignWithPFXCert(string sourcefile, string PfxFileName, string PfxPassword, string imgpath, int page, float x, float y)
        {
            // Loads the PFX with its password. The resulting certificate carries the private key
            // that X509Certificate2Signature signs with.
            X509Certificate2 pfx = new X509Certificate2(PfxFileName, PfxPassword);
            string source = sourcefile;
            //用于控制生成文件的参数  
            string dest = sourcefile + "-Signed.pdf";
            // The chain holds only the signer's certificate, converted from its DER bytes into the
            // BouncyCastle type that MakeSignature takes.
            Org.BouncyCastle.X509.X509CertificateParser cp = new Org.BouncyCastle.X509.X509CertificateParser();
            Org.BouncyCastle.X509.X509Certificate[] chain = new Org.BouncyCastle.X509.X509Certificate[]
    {
     cp.ReadCertificate(pfx.RawData)
    };
            IExternalSignature externalSignature
                         = new X509Certificate2Signature(pfx, "SHA-256");

            PdfReader reader = new PdfReader(source);
            FileStream os = new FileStream(dest, FileMode.Create);
            // With append true the output is an incremental update, so the source's bytes, earlier
            // signatures included, stay as they were. '\0' keeps the PDF version, and a null temp
            // file keeps pending output in memory.
            PdfStamper stamper = PdfStamper.CreateSignature(reader, os, '\0', null, true);
            PdfSignatureAppearance appearance = stamper.SignatureAppearance;
            // Reason and location go into the signature dictionary with the same fixed values on
            // every seal.
            appearance.Reason = "braderexsafeseal";
            appearance.Location = "braderex";
            // The description text is emptied below, so the seal is drawn as the image alone.
            appearance.Render = PdfSignatureAppearance.SignatureRender.Description;
            //为客户的印章  
            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(Path.GetFullPath(imgpath));
            // Width, height and origin are taken from the page the seal goes on.
            Rectangle r = reader.GetPageSize(page);
            float rw = r.Width;
            float rh = r.Height;

            //计算坐标
            if (x < 1 && x != -1)
            {
                // Fraction mode applies to any x below 1 other than -1, so 0 and negatives count.
                // Here y is always a share of height measured down from the top, -1 included.
                // Example on a 595x842 page with a 100x100 image, x=0.5, y=0.2: x=297.5, y=168.4,
                // then y=842-168.4-100=573.6.
                x = rw * x;
                y = rh * y;
                //以左下角为坐标点
                y = rh - y - image.Height;
            }
            else
            {
                // Point mode: x of -1 means 300 points in from the right edge, e.g. 295 on a
                // 595-wide page. y of -1 means 100 above the bottom. Any other y is a distance
                // down from the top, turned into a bottom-up value.
                if (x == -1)
                {
                    x = rw - 300;
                }

                if (y == -1)
                {
                    y = 100;
                }
                else
                {
                    y = rh - y - image.Height;
                }
            }
            // x is treated as the seal's horizontal centre, so half the image width gives the left
            // edge, and y is raised by half the image height. Continuing the example: x=247.5,
            // y=623.6, so the box spans 247.5 to 347.5 across and 623.6 to 723.6 up.
            x = x - image.Width / 2;
            y = y + image.Height / 2;
            // Adding the page box's left and bottom moves the result into page coordinates for
            // pages whose box does not start at 0,0.
            x = x + r.Left;
            y = y + r.Bottom;

            //盖章的区域  
            appearance.SetVisibleSignature(new Rectangle(x, y, x + image.Width, y + image.Height), page, appearance.GetNewSigName());
            // The image fills the seal box; with no description text and no Acrobat 5 layers only
            // the image is drawn.
            appearance.Image = image;
            appearance.Layer2Text = "";
            appearance.Acro6Layers = true;
            //arguments: signing appearance, external signature, certificates, CRL list (null), OCSP client (null), TSA client (null), estimate size of the resulting PKCS7 object, signing standard (CMS or CAdES)  
            iTextSharp.text.pdf.security.MakeSignature.SignDetached(appearance, externalSignature, chain, null, null, null, 0, CryptoStandard.Cms);
            // The served SignDetached leaves the output stream open.
            os.Close();

            // RestoreFile deletes the source and renames the -Signed.pdf output to its name.
            // Exceptions are not caught here and reach the caller, unlike in the SignWithCert
            // overloads.
            RestoreFile(source, dest);
        }


        /// <summary>
        /// 签印章方法
        /// </summary>
        /// <param name="sourcefile">源文件地址</param>
        /// <param name="imgpath">电子签章图程序片地址</param>
        /// <param name="page">盖章的页码</param>
        /// <param name="x">盖章横坐标</param>
        /// <param name="y">盖章纵坐标</param>
        public string SignWithCert(string sourcefile, X509Certificate2 cert, string imgpath, int page, float x, float y)
        {
            // Stays "200" unless an exception occurs; then it becomes the exception text.
            string rs = "200";
            // Declared outside try so the catch can close whichever of them was opened before a
            // failure.
            PdfReader reader = null;
            FileStream os = null;
            try
            {
                string source = sourcefile;
                //用于控制生成文件的参数  
                string dest = sourcefile + ".tmp";
                Org.BouncyCastle.X509.X509CertificateParser cp = new Org.BouncyCastle.X509.X509CertificateParser();
                // Same one-certificate chain as SignWithPFXCert, built from this certificate's raw
                // bytes.
                Org.BouncyCastle.X509.X509Certificate[] chain = new Org.BouncyCastle.X509.X509Certificate[]
    {
     cp.ReadCertificate(cert.RawData)
    };

                IExternalSignature externalSignature
                             = new X509Certificate2Signature(cert, "SHA-256");

                reader = new PdfReader(source);
                // The output goes to sourcefile.tmp, overwritten if present, and takes the
                // source's place only after SignDetached returns.
                os = new FileStream(dest, FileMode.Create);
                PdfStamper stamper = PdfStamper.CreateSignature(reader, os, '\0', null, true);
                PdfSignatureAppearance appearance = stamper.SignatureAppearance;
                appearance.Reason = "braderexsafeseal";
                appearance.Location = "braderex";
                // Description rendering with the description text emptied below leaves the image
                // as the only visible part.
                appearance.Render = PdfSignatureAppearance.SignatureRender.Description;
                //为客户的印章  
                iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(Path.GetFullPath(imgpath));
                Rectangle r = reader.GetPageSize(page);
                float rw = r.Width;
                float rh = r.Height;
                //计算坐标
                if (x < 1 && x != -1)
                {
                    x = rw * x;
                    y = rh * y;
                    //以左下角为坐标点
                    y = rh - y - image.Height;
                }
                else
                {
                    if (x == -1)
                    {
                        x = rw - 300;
                    }

                    if (y == -1)
                    {
                        y = 100;
                    }
                    else
                    {
                        y = rh - y - image.Height;
                    }
                }
                x = x - image.Width / 2;
                y = y + image.Height / 2;
                x = x + r.Left;
                y = y + r.Bottom;
                //盖章的区域  
                appearance.SetVisibleSignature(new Rectangle(x, y, x + image.Width, y + image.Height), page, appearance.GetNewSigName());
                appearance.Image = image;
                appearance.Layer2Text = "";
                appearance.Acro6Layers = true;
                //签名
                iTextSharp.text.pdf.security.MakeSignature.SignDetached(appearance, externalSignature, chain, null, null, null, 0, CryptoStandard.Cms);
                // The served SignDetached leaves the output stream open.
                os.Close();

                // Deletes the source and renames .tmp to its name. On failure the catch closes the
                // streams and the .tmp file stays beside the source.
                RestoreFile(source, dest);
            }
            catch (Exception e)
            {
                rs = e.Message + "||" + e.Source + "||" + e.StackTrace;
                os?.Close();
                reader?.Close();
            }
            return rs;
        }

        /// <summary>
        /// 签印章方法----解决内存溢出问题
        /// </summary>
        /// <param name="sourcefile">源文件地址</param>
        /// <param name="imgpath">电子签章图程序片地址</param>
        /// <param name="page">盖章的页码</param>
        /// <param name="x">盖章横坐标</param>
        /// <param name="y">盖章纵坐标</param>
        public string SignWithCert(PdfReader pdfReader, string sourcefile, X509Certificate2 cert, string imgpath, int page, float x, float y)
        {
            // Takes a reader the caller already opened on sourcefile and never closes it. The
            // signed output is copied into the source by ChangeFile instead of being renamed over
            // it.
            string rs = "200";
            try
            {

                //用于控制生成文件的参数  
                string dest = sourcefile + ".tmp";
                Org.BouncyCastle.X509.X509CertificateParser cp = new Org.BouncyCastle.X509.X509CertificateParser();
                Org.BouncyCastle.X509.X509Certificate[] chain = new Org.BouncyCastle.X509.X509Certificate[]
    {
     cp.ReadCertificate(cert.RawData)
    };

                IExternalSignature externalSignature
                             = new X509Certificate2Signature(cert, "SHA-256");

                // Opened with FileShare.ReadWrite, the same mode ChangeFile uses, so the handles
                // in this exchange do not lock one another out.
                FileStream os = new FileStream(dest, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                PdfStamper stamper = PdfStamper.CreateSignature(pdfReader, os, '\0', null, true);
                PdfSignatureAppearance appearance = stamper.SignatureAppearance;
                appearance.Reason = "braderexsafeseal";
                appearance.Location = "braderex";
                appearance.Render = PdfSignatureAppearance.SignatureRender.Description;
                //为客户的印章  
                iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(Path.GetFullPath(imgpath));
                // Page size comes from the caller's reader, so page must exist in the document
                // that reader holds.
                Rectangle r = pdfReader.GetPageSize(page);
                float rw = r.Width;
                float rh = r.Height;
                //计算坐标
                if (x < 1 && x != -1)
                {
                    x = rw * x;
                    y = rh * y;
                    //以左下角为坐标点
                    y = rh - y - image.Height;
                }
                else
                {
                    if (x == -1)
                    {
                        x = rw - 300;
                    }

                    if (y == -1)
                    {
                        y = 100;
                    }
                    else
                    {
                        y = rh - y - image.Height;
                    }
                }
                x = x - image.Width / 2;
                y = y + image.Height / 2;
                x = x + r.Left;
                y = y + r.Bottom;
                //盖章的区域  
                appearance.SetVisibleSignature(new Rectangle(x, y, x + image.Width, y + image.Height), page, appearance.GetNewSigName());
                appearance.Image = image;
                appearance.Layer2Text = "";
                appearance.Acro6Layers = true;
                //签名
                iTextSharp.text.pdf.security.MakeSignature.SignDetached(appearance, externalSignature, chain, null, null, null, 0, CryptoStandard.Cms);
                // The served SignDetached leaves the output stream open.
                os.Close();

                // Copies the signed bytes into sourcefile opened in place, then deletes the .tmp
                // file. The source is written over, not deleted and renamed.
                ChangeFile(dest, sourcefile);
            }
            catch (Exception e)
            {
                rs = e.Message + "||" + e.Source + "||" + e.StackTrace;
            }
            return rs;
        }

        /// <summary>
        /// 直接加载文件 不处理密码
        /// </summary>
        /// <param name="sourcefile"></param>
        /// <param name="cert"></param>
        /// <param name="imgdata"></param>
        /// <param name="page"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public string SignWithCert(string sourcefile, X509Certificate2 cert, byte[] imgdata, int page, float x, float y)
        {
            string rs = "200";
            PdfReader reader = null;
            FileStream os = null;
            try
            {
                string source = sourcefile;
                //用于控制生成文件的参数  
                string dest = sourcefile + ".tmp";
                Org.BouncyCastle.X509.X509CertificateParser cp = new Org.BouncyCastle.X509.X509CertificateParser();
                Org.BouncyCastle.X509.X509Certificate[] chain = new Org.BouncyCastle.X509.X509Certificate[]
    {
     cp.ReadCertificate(cert.RawData)
    };

                IExternalSignature externalSignature
                             = new X509Certificate2Signature(cert, "SHA-256");

                // Opened with no password argument. The image is decoded from imgdata in memory,
                // so no path is resolved; placement and signing match the path-based overload.
                reader = new PdfReader(source);
                os = new FileStream(dest, FileMode.Create);
                PdfStamper stamper = PdfStamper.CreateSignature(reader, os, '\0', null, true);
                PdfSignatureAppearance appearance = stamper.SignatureAppearance;
                appearance.Reason = "braderexsafeseal";
                appearance.Location = "braderex";
                appearance.Render = PdfSignatureAppearance.SignatureRender.Description;
                //为客户的印章  
                iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(imgdata);
                Rectangle r = reader.GetPageSize(page);
                float rw = r.Width;
                float rh = r.Height;

                //计算坐标
                if (x < 1 && x != -1)
                {
                    x = rw * x;
                    y = rh * y;
                    //以左下角为坐标点
                    y = rh - y - image.Height;
                }
                else
                {
                    if (x == -1)
                    {
                        x = rw - 300;
                    }

                    if (y == -1)
                    {
                        y = 100;
                    }
                    else
                    {
                        y = rh - y - image.Height;
                    }
                }
                x = x - image.Width / 2;
                y = y + image.Height / 2;
                x = x + r.Left;
                y = y + r.Bottom;

                //盖章的区域  
                appearance.SetVisibleSignature(new Rectangle(x, y, x + image.Width, y + image.Height), page, appearance.GetNewSigName());
                appearance.Image = image;
                appearance.Layer2Text = "";
                appearance.Acro6Layers = true;
                //arguments: signing appearance, external signature, certificates, CRL list (null), OCSP client (null), TSA client (null), estimate size of the resulting PKCS7 object (0), signing standard (CMS or CAdES)  
                iTextSharp.text.pdf.security.MakeSignature.SignDetached(appearance, externalSignature, chain, null, null, null, 0, CryptoStandard.Cms);
                // The served SignDetached leaves the output stream open.
                os.Close();

                // As in the path overload: the source is deleted and the .tmp file takes its name.
                RestoreFile(source, dest);
            }
            catch (Exception e)
            {
                rs = e.Message + "||" + e.Source + "||" + e.StackTrace;
                os?.Close();
                reader?.Close();
            }
            return rs;
        }

        /// <summary>
        /// 删除印章
        /// </summary>
        /// <param name="filepath">源文件地址</param>
        /// <param name="sealname">印章的名字</param>
        public string RemoveSealDetails(string filepath, string sealname)
        {
            // Returns "200" when the signature was cleared, "301" when ClearSignatureField
            // refused, "300" when the seal is not the most recently signed, or exception text.
            string rs = "200";
            string filetmp = filepath + ".tmp";
            PdfReader reader = null;
            FileStream os = null;
            try
            {
                reader = new PdfReader(filepath);
                os = new FileStream(filetmp, FileMode.Create);
                // Append mode records the clearing as an incremental update, leaving other
                // signatures' signed bytes in place.
                PdfStamper stamper = new PdfStamper(reader, os, '\0', true);
                AcroFields fld = stamper.AcroFields;
                //得到所有的印章名
                List<String> names = new List<String>(fld.GetSignatureNames());

                //验证印章的时间找出最后盖的时间
                DateTime lastQDate = new DateTime();
                // count marks the first name. The first date is taken as is, and later dates
                // replace it only when strictly later, giving the newest SignDate over all
                // signatures.
                int count = 0;
                foreach (string name in names)
                {
                    // VerifySignature parses each signature's PKCS#7 data, from which SignDate is
                    // read.
                    PdfPkcs7 pkcs7 = fld.VerifySignature(name);

                    DateTime signDate = pkcs7.SignDate;
                    if (count == 0)
                    {
                        lastQDate = signDate;
                        count += 1;
                        continue;
                    }
                    else if (signDate.CompareTo(lastQDate) > 0)
                    {
                        lastQDate = signDate;
                    }
                }

                // A sealname that does not resolve to a signature ends in the catch with exception
                // text.
                PdfPkcs7 sealPkcs7 = fld.VerifySignature(sealname);
                DateTime sealSignDate = sealPkcs7.SignDate;
                // Only a seal dated exactly at the newest date is cleared, so two signatures
                // sharing that date would both qualify. Example: of two signatures, naming the
                // earlier one gives "300".
                if (sealSignDate.CompareTo(lastQDate) == 0)
                {
                    //删除印章信息
                    if (fld.ClearSignatureField(sealname))
                    {
                        rs = "200";
                        deleteseal = "1";
                    }
                    else
                    {
                        rs = "301";
                    }
                    // The stamper closes first so the update is written to the .tmp stream before
                    // the reader and stream close and the .tmp file replaces the original.
                    stamper.Close();
                    reader.Close();
                    os.Close();
                    RestoreFile(filepath, filetmp);

                }
                else
                {
                    stamper.Close();
                    reader.Close();
                    os.Close();
                    // On refusal the unchanged .tmp copy is deleted and the original stays as it
                    // was.
                    rs = "300";
                    //调用删除签章文件的接口
                    File.Delete(filetmp);
                }

            }

            catch (Exception e)
            {
                rs = e.Message + "||" + e.Source + "||" + e.StackTrace;
                os?.Close();
                reader?.Close();
                // Closing the stream before deleting lets the .tmp file be removed.
                File.Delete(filetmp);
            }
            return rs;
        }

        /// <summary>
        /// 删除印章，带有反射器参数
        /// </summary>
        /// <param name="filepath">源文件地址</param>
        /// <param name="sealname">印章的名字</param>
        public string RemoveSealDetails(PdfReader pdfReader, string filepath, string sealname)
        {
            // Uses the caller's reader for the stamper and closes it on every path. The
            // newest-seal test comes from CheckSealNameIsLast, which opens filepath with its own
            // reader and compares numeric name suffixes, not sign dates.
            string rs = "200";
            string filetmp = filepath + ".tmp";
            try
            {
                Console.WriteLine("开始调用删除印章信息接口");
                Console.WriteLine("开始创建tmp文件FS");
                FileStream os = new FileStream(filetmp, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                Console.WriteLine("开始创建PdfStamper");
                PdfStamper stamper = new PdfStamper(pdfReader, os, '\0', true);
                AcroFields fld = stamper.AcroFields;

                //验证印章的时间找出最后盖的时间
                bool isLast = CheckSealNameIsLast(filepath, sealname);
                // A false result, including one caused by a parse failure inside
                // CheckSealNameIsLast, leads to "300".
                if (isLast)
                {
                    //删除印章信息
                    if (fld.ClearSignatureField(sealname))
                    {
                        rs = "200";
                        deleteseal = "1";
                    }
                    else
                    {
                        rs = "301";
                    }
                    stamper.Close();
                    pdfReader.Close();
                    os.Close();
                    Console.WriteLine("开始转移数据");
                    // The cleared copy is written into the original file's bytes, and the .tmp
                    // file is deleted.
                    ChangeFile(filetmp, filepath);
                }
                else
                {
                    stamper.Close();
                    pdfReader.Close();
                    os.Close();
                    rs = "300";
                }

            }

            catch (Exception e)
            {
                // The caller's reader is closed on the failure path too, so it cannot be reused
                // after any call.
                pdfReader.Close();
                rs = e.Message + "||" + e.Source + "||" + e.StackTrace;
            }
            return rs;
        }

        /// <summary>
        /// 删除印章签名域
        /// </summary>
        /// <param name="filepath">源文件地址</param>
        /// <param name="sealname">印章的名字</param>
        public string RemoveSealFild(string filepath, string sealname)
        {
            // Runs only after a RemoveSealDetails call on this instance has cleared a signature;
            // otherwise returns "301" and leaves the file alone. "301" also comes back when
            // RemoveField returns false.
            string rs = "200";
            if (deleteseal.Equals("1"))
            {
                string filetmp = filepath + ".tmp";
                PdfReader reader = null;
                FileStream os = null;
                try
                {
                    reader = new PdfReader(filepath);
                    os = new FileStream(filetmp, FileMode.Create);
                    // RemoveField drops the field and its widget, so the seal box leaves the page.
                    // Append mode keeps this as an incremental update.
                    PdfStamper stamper = new PdfStamper(reader, os, '\0', true);
                    AcroFields fld = stamper.AcroFields;
                    //删除印章框
                    if (fld.RemoveField(sealname))
                    {
                        rs = "200";
                    }
                    else
                    {
                        rs = "301";
                    }
                    stamper.Close();
                    reader.Close();

                    // Deletes filepath and renames the .tmp file to it.
                    RestoreFile(filepath, filetmp);

                }
                catch (Exception e)
                {
                    rs = e.Message + "||" + e.Source + "||" + e.StackTrace;
                    os?.Close();
                    reader?.Close();
                    File.Delete(filetmp);
                }
            }
            else
            {
                rs = "301";
            }
            return rs;
        }

        /// <summary>
        /// 调用RemoveSealFild方法传入PdfReader，避免使用两次反射器造成流空缺
        /// </summary>
        /// <param name="pdfReader"></param>
        /// <param name="filepath"></param>
        /// <param name="sealname"></param>
        /// <returns></returns>
        public string RemoveSealFild(PdfReader pdfReader, string filepath, string sealname)
        {
            // Writes to a .ftmp name, distinct from the .tmp name used by the removal overloads.
            // The caller's reader is closed on every path, including when deleteseal is not set.
            string rs = "200";
            try
            {
                if (deleteseal.Equals("1"))
                {
                    string filetmp = filepath + ".ftmp";
                    Console.WriteLine("开始调用删除签章框接口");
                    Console.WriteLine("开始创建tmp文件FS");
                    FileStream os = new FileStream(filetmp, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                    Console.WriteLine("开始创建PdfStamper");
                    PdfStamper stamper = new PdfStamper(pdfReader, os, '\0', true);
                    Console.WriteLine("创建PdfStamper完成");
                    AcroFields fld = stamper.AcroFields;
                    //删除印章框
                    if (fld.RemoveField(sealname))
                    {
                        rs = "200";
                    }
                    else
                    {
                        rs = "301";
                    }
                    stamper.Close();
                    pdfReader.Close();
                    os.Close();
                    Console.WriteLine("SealSharp---开始覆盖文件");
                    // Copies the .ftmp bytes into filepath and deletes the .ftmp file.
                    ChangeFile(filetmp, filepath);
                }
                else
                {
                    pdfReader.Close();
                    rs = "301";
                }
            }
            catch (Exception e)
            {
                pdfReader.Close();
                rs = e.Message + "||" + e.Source + "||" + e.StackTrace;
            }
            return rs;
        }

        /// <summary>
        /// 获取所有的印章名
        /// </summary>
        /// <param name="filepath">文件的PDF路径</param>
        /// <returns>印章的id</returns>
        public List<String> GetAllSealNames(string filepath)
        {
            // Returns the names of fields holding a signature, an empty list when there are none,
            // or null on any exception such as an unreadable file.
            try
            {
                PdfReader reader = new PdfReader(filepath);
                AcroFields fld = reader.AcroFields;
                //得到所有的印章名
                List<String> names = new List<String>(fld.GetSignatureNames());
                reader.Close();
                return names;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取签名域的位置信息
        /// </summary>
        /// <param name="filepath">文件的PDF路径</param>
        /// <returns></returns>
        public IList<Dictionary<string, float>> GetSealPosition(string filepath, string sealname)
        {
            // Builds one dictionary per widget of sealname, holding the page number, page width
            // and height, and the widget's left, bottom, width and height in page units. A null
            // position array gives an empty list, and any exception gives null.
            try
            {
                PdfReader reader = new PdfReader(filepath);
                AcroFields fld = reader.AcroFields;
                IList<FieldPosition> list = FieldPosition.Of(fld.GetFieldPositions(sealname));
                IList<Dictionary<string, float>> rl = new List<Dictionary<string, float>>();
                foreach (FieldPosition ff in list)
                {
                    Dictionary<string, float> dic = new Dictionary<string, float>();
                    Rectangle r = reader.GetPageSize(ff.page);
                    float pageWidth = r.Width;
                    float pageHeight = r.Height;
                    float left = ff.position.Left;
                    float bottom = ff.position.Bottom;
                    float width = ff.position.Width;
                    float height = ff.position.Height;
                    // The page number is stored as a float because all values share the
                    // dictionary's float type.
                    dic.Add("page", ff.page);
                    dic.Add("pageWidth", pageWidth);
                    dic.Add("pageHeight", pageHeight);
                    dic.Add("left", left);
                    dic.Add("bottom", bottom);
                    dic.Add("imageWidth", width);
                    dic.Add("imageHeight", height);
                    rl.Add(dic);
                }
                reader.Close();
                return rl;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 根据盖章章的位置获取盖章的印章name集合
        /// </summary>
        /// <param name="filepath">文件的PDF路径</param>
        /// <param name="page">页码</param>
        /// <param name="selectleft">X位置比例坐标</param>
        /// <param name="selectbottom">Y位置比例坐标</param>
        /// <returns>点击盖章出的印章名字</returns>
        public List<String> GetSealNamesBySealPosition(string filepath, int page, float selectleft, float selectbottom)
        {
            // On failure this returns the list gathered so far, empty or partial, not null.
            List<String> rl = new List<string>();
            PdfReader reader = null;
            try
            {
                reader = new PdfReader(filepath);
                AcroFields fld = reader.AcroFields;
                //得到所有的印章名
                List<String> names = new List<String>(fld.GetSignatureNames());
                foreach (String name in names)
                {

                    IList<FieldPosition> list = FieldPosition.Of(fld.GetFieldPositions(name));
                    foreach (FieldPosition ff in list)
                    {
                        if (ff.page == page)
                        {
                            Rectangle r = reader.GetPageSize(ff.page);
                            float pageWidth = r.Width;
                            float pageHeight = r.Height;
                            float left = ff.position.Left;
                            float bottom = ff.position.Bottom;
                            float width = ff.position.Width;
                            float height = ff.position.Height;

                            // Widget edges become fractions of page size measured from the
                            // bottom-left. So selectbottom counts up from the bottom, unlike the y
                            // fraction used when signing. Example on 595x842 with a 100x100 box at
                            // 247.5,623.6: ll 0.416, lr 0.584, bl 0.741, br 0.859, and a point at
                            // 0.5,0.8 matches.
                            float ll = left / pageWidth;
                            float bl = bottom / pageHeight;
                            float lr = (left + width) / pageWidth;
                            float br = (bottom + height) / pageHeight;
                            // Edges are inclusive, and a name is added once per widget containing
                            // the point, so two hitting widgets list it twice.
                            if (selectleft >= ll && selectleft <= lr && selectbottom >= bl && selectbottom <= br)
                            {
                                rl.Add(name);
                            }
                        }
                    }

                }
                reader.Close();
                return rl;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.Source);
                Console.WriteLine(e.StackTrace);
                if (reader != null)
                {
                    reader.Close();
                }

                return rl;
            }
        }

        /// <summary>
        /// 根据印章的Id判断印章是不是最后盖的
        /// </summary>
        /// <param name="filepath">文件的PDF路径</param>
        /// <param name="sealname">印章的名字</param>
        /// <returns>是否为最后盖的印章</returns>
        public bool CheckSealNameIsLast(string filepath, string sealname)
        {
            // Decides by the number after the first nine characters of each name, e.g.
            // "Signature3" gives 3 (the form GetNewSigName produces), not by sign time.
            bool rb = false;
            PdfReader reader = null;
            try
            {
                reader = new PdfReader(filepath);
                AcroFields fld = reader.AcroFields;
                //得到当前印章的id
                int sealNo = int.Parse(sealname.Substring(9));
                // maxNo starts at 1. With Signature1, Signature2, Signature3 and sealname
                // Signature2, the loop reaches 3 and the result is false. A name shorter than nine
                // characters or without a numeric tail throws, and the catch returns false.
                int maxNo = 1;
                //得到所有的印章名
                List<String> names = new List<String>(fld.GetSignatureNames());
                //判断印章是不是最后的印章
                foreach (String name in names)
                {

                    int num = int.Parse(name.Substring(9));
                    if (maxNo < num)
                    {
                        maxNo = num;
                    }
                }
                if (maxNo == sealNo)
                {
                    rb = true;
                }
                reader.Close();
                return rb;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.Source);
                Console.WriteLine(e.StackTrace);
                if (reader != null)
                {
                    reader.Close();
                }

                return rb;
            }

        }

        /// <summary>
        /// 获取印章的数量
        /// </summary>
        /// <param name="filepath">文件的PDF路径</param>
        /// <returns>印章的数量</returns>
        private int GetSealNum(string filepath)
        {
            // Counts signatures by running a stamper into a throwaway .numtmp file beside the PDF,
            // which is deleted afterwards. Exceptions reach the caller.
            string filetmp = filepath + ".numtmp";
            PdfReader reader = new PdfReader(filepath);
            FileStream os = new FileStream(filetmp, FileMode.Create);
            PdfStamper stamper = new PdfStamper(reader, os, '\0');
            AcroFields fld = stamper.AcroFields;
            //得到所有的印章名
            List<String> names = new List<String>(fld.GetSignatureNames());
            stamper.Close();
            reader.Close();
            os.Close();
            File.Delete(filetmp);
            return names.Count;

        }

        /// <summary>
        /// Copies origFileName's bytes into newFileName from offset 0, then deletes origFileName.
        /// The target is opened with FileMode.Open, so it must already exist. The whole source is
        /// read into one buffer sized to its length.
        /// </summary>
        private void ChangeFile(string origFileName, string newFileName)
        {
            Console.WriteLine("转移--开始创建tmp文件FS");
            FileStream sourceStream = new FileStream(origFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            Console.WriteLine("转移--开始创建原文件FS");
            FileStream targetStream = new FileStream(newFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            byte[] buff = new byte[sourceStream.Length];
            Console.WriteLine("转移--原文件大小---" + sourceStream.Length);
            Console.WriteLine("转移--开始读取tmp文件");
            sourceStream.Read(buff, 0, buff.Length);
            Console.WriteLine("转移--读取tmp文件完成");
            Console.WriteLine("转移--开始写入原文件");
            targetStream.Write(buff, 0, buff.Length);
            Console.WriteLine("转移--写入原文件完成");
            sourceStream.Close();
            targetStream.Close();
            File.Delete(origFileName);
        }

        /// <summary>
        /// Delete comes first because File.Move fails when the destination exists. Errors throw, so
        /// the return value is always true.
        /// </summary>
        private bool RestoreFile(string origFileName, string newFileName)
        {
            File.Delete(origFileName);
            File.Move(newFileName, origFileName);
            return true;
        }

        /// <summary>
        /// 是否签章不可改写
        /// </summary>
        /// <param name="filepath">文件的PDF路径</param>
        /// <param name="sealname">印章框的名字</param>
        /// <returns>返回步署数据是否被修改</returns>
        public PdfPkcs7 SealDetailsAndVerify(string filepath, string sealname)
        {
            // Returns the parsed PKCS#7 of sealname for the caller to check, e.g. with its Verify
            // method. Returns null when filepath is null, the file has no form fields, or any step
            // throws. The finally block closes the reader once it was opened.
            if (filepath != null)
            {
                PdfReader reader = null;
                try
                {
                    reader = new PdfReader(filepath);
                    AcroFields fld = reader.AcroFields;
                    if (fld != null)
                    {
                        PdfPkcs7 pkcs7 = fld.VerifySignature(sealname);
                        if (pkcs7 != null)
                        {
                            return pkcs7;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }

                }
                catch (Exception)
                {
                    return null;
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }

            }
            else
            {

                return null;
            }

        }

        /// <summary>
        /// One widget of a field: its page and its box, read from the served
        /// AcroFields.GetFieldPositions array (page, llx, lly, urx, ury for each widget).
        /// </summary>
        private class FieldPosition
        {
            /// <summary>
            /// Page number as listed in the position array, used with PdfReader.GetPageSize.
            /// </summary>
            public int page;
            /// <summary>
            /// Widget box in page units: lower-left x and y, upper-right x and y.
            /// </summary>
            public Rectangle position;

            /// <summary>
            /// Reads five floats per widget and skips a null array or a trailing group shorter than
            /// five. For example, 10 floats give two entries, and 12 still give two.
            /// </summary>
            public static IList<FieldPosition> Of(float[] p)
            {
                List<FieldPosition> list = new List<FieldPosition>();
                for (int k = 0; p != null && k + 4 < p.Length; k += 5)
                {
                    list.Add(new FieldPosition { page = (int)p[k], position = new Rectangle(p[k + 1], p[k + 2], p[k + 3], p[k + 4]) });
                }
                return list;
            }
        }
    }
}
