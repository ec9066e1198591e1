/*
 * Covers the envelope helpers and the CA configuration lookups. BidEnvelopHelper and
 * BidGuaranteeEnvelopHelper keep the envelope opened by OpenBidEnvelop between calls, so a test
 * must open it, add file records, and save to the returned path before reading it back. A record
 * added under a file name already present replaces the earlier one. The configuration test takes
 * the shipped CA.config as reference for every lookup, and each instance works in its own
 * temporary directory, removed on Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CA.Helper;
using CA.Helper.Model;
using Comm.Library.XML;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Bid envelopes and CA.config lookups.
    /// </summary>
    public class CAHelperTests : IDisposable
    {
        private readonly string _dir = RalviLinCATests.TempDir();

        public void Dispose()
        {
            // Recursive, so the saved envelope files are removed with the folder.
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void BidEnvelopWithKeyAndCertificateRecordsReadsBack()
        {
            string file;
            // An empty directory makes opening fail before any record can be added.
            Assert.False(BidEnvelopHelper.OpenBidEnvelop("", "P1", "B1", "1", "c", "e", "s", out file, true));
            // The longer overload also stores signing values and the service certificate, read
            // back below as SignVal and ServiceCertId.
            Assert.True(BidEnvelopHelper.OpenBidEnvelop(_dir, "P1", "B1", "1", "cert", "enc", "sign", "ori", "val", out file, true, "org", "svcType", "svcId"));
            Assert.True(BidEnvelopHelper.AddEncryptFileInfoToBidEnvelop("f1", "zip", "key1", "kmd5", "emd5", "omd5", "esig", "osig"));
            // The same file name f1 again replaces the record instead of adding one, so key2 and
            // "x" are read back.
            Assert.True(BidEnvelopHelper.AddEncryptFileInfoToBidEnvelop("f1", "zip", "key2", "x", "x", "x", "x", "x"));
            List<EncCertInfo> certs = new List<EncCertInfo> { new EncCertInfo { CertID = "c1", EncryptKey = "k1" }, new EncCertInfo { CertID = "c2", EncryptKey = "k2" } };
            // The certificate-list overload stores one key per certificate in place of a single
            // key.
            Assert.True(BidEnvelopHelper.AddEncryptFileInfoToBidEnvelop("f2", "pdf", certs, "kmd5", "emd5", "omd5", "esig", "osig"));
            // Replaces f2 the same way, so the record keeps emd5b and stays second, after f1.
            Assert.True(BidEnvelopHelper.AddEncryptFileInfoToBidEnvelop("f2", "pdf", certs, "kmd5", "emd5b", "omd5", "esig", "osig"));
            // Nothing reaches disk until SaveBidEnvelop writes the open envelope to the path
            // returned by OpenBidEnvelop.
            BidEnvelopHelper.SaveBidEnvelop(file);

            BidEnvelop read = BidEnvelopHelper.GetBidEvelopFromFile(file);
            Assert.Equal("P1", read.PrjCode);
            Assert.Equal("svcId", read.ServiceCertId);
            Assert.Equal("val", read.SignVal);
            Assert.Equal(2, read.EncryptFileInfoList.Count);
            Assert.Equal("key2", read.EncryptFileInfoList[0].EncryptKey);
            Assert.Equal("x", read.EncryptFileInfoList[0].EncFileMd5);
            Assert.Equal("k2", read.EncryptFileInfoList[1].EncCertInfoList[1].EncryptKey);
            Assert.Equal("emd5b", read.EncryptFileInfoList[1].EncFileMd5);
            // Serialising to a string and parsing it back preserves the pack code.
            Assert.Equal("B1", BidEnvelopHelper.GetBidEvelopObject(BidEnvelopHelper.GetBidEvelopStr(read)).PackCode);

            // Reopening without newOpenBidEnvelop keeps the records and replaces the header.
            Assert.True(BidEnvelopHelper.OpenBidEnvelop(_dir, "P2", "B2", "1", "c", "e", "s", out file, false));
            BidEnvelopHelper.SaveBidEnvelop(file);
            read = BidEnvelopHelper.GetBidEvelopFromFile(file);
            Assert.Equal("P2", read.PrjCode);
            Assert.Equal(2, read.EncryptFileInfoList.Count);
        }

        [Fact]
        public void GuaranteeEnvelopIsKeptApartFromTheBidEnvelop()
        {
            string file;
            // The guarantee helper has its own open envelope, so its records do not mix with those
            // of BidEnvelopHelper.
            Assert.True(BidGuaranteeEnvelopHelper.OpenBidEnvelop(_dir, "G1", "B1", "1", "cert", "enc", "sign", out file, true));
            Assert.True(BidGuaranteeEnvelopHelper.AddEncryptFileInfoToBidEnvelop("g", "zip", "key", "k", "e", "o", "es", "os"));
            Assert.True(BidGuaranteeEnvelopHelper.AddEncryptFileInfoToBidEnvelop("g", "zip", "key2", "k2", "e2", "o2", "es2", "os2"));
            BidGuaranteeEnvelopHelper.SaveBidEnvelop(file);
            // The saved file carries the helper's fixed BidGuaranteeEnvelopFileName inside the
            // given directory.
            Assert.Equal(BidGuaranteeEnvelopHelper.BidGuaranteeEnvelopFileName, Path.GetFileName(file));
            BidEnvelop read = BidGuaranteeEnvelopHelper.GetBidEvelopFromFile(file);
            Assert.Equal("G1", read.PrjCode);
            // Single, because the second add under "g" replaced the first.
            EncryptFileInfo entry = Assert.Single(read.EncryptFileInfoList);
            Assert.Equal("key2", entry.EncryptKey);
            Assert.Equal("e2", entry.EncFileMd5);
        }

        [Fact]
        public void CAConfigFindsEachTypeByIdAndByName()
        {
            CAConfig config = CAConfig.CAConfigManager();
            // The configuration is read from CA.config in the CA library folder.
            Assert.Equal(Path.Combine(CA.Interface.CommFunctions.GetCALibPath(), "CA.config"), config.GetCAConfigFile());
            // The shipped file, read with root element caList, is the reference for every lookup
            // below.
            List<CATypeInfo> shipped = XmlSerializerHelper.DeserializerFromFile<List<CATypeInfo>>(config.GetCAConfigFile(), "caList");
            foreach (CATypeInfo type in shipped)
            {
                Assert.Equal(type.Name, config.GetCATypeByID(type.Id).Name);
                Assert.Equal(type.Id, config.GetCATypeByName(type.Name).Id);
                // CAHelper.GetCATypeName must resolve the same name from the id.
                Assert.Equal(type.Name, CAHelper.GetCATypeName(type.Id));
            }
            // Unknown ids and names yield null, including through FrmSelCAType.GetCA.
            Assert.Null(config.GetCATypeByID("no-such-id"));
            Assert.Null(config.GetCATypeByName("no-such-name"));
            Assert.Null(FrmSelCAType.GetCA("no-such-id"));
        }
    }
}
