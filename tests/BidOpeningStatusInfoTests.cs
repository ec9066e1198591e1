/*
 * Checks the status predicates of BidOpeningStatusInfo by building instances with only the fields
 * under test set, including near-miss codes that must be rejected. Codes are compared exactly as
 * strings, and several predicates accept a match on any one of two or three fields.
 */
using WELRITEC.BidOpeningService.Model;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The status rules of BidOpeningStatusInfo.
    /// </summary>
    public class BidOpeningStatusInfoTests
    {
        [Fact]
        public void StartSignAndOverRulesMatchOnlyTheirExactCodes()
        {
            // All four predicates hold for this set of exact codes.
            BidOpeningStatusInfo info = new BidOpeningStatusInfo { OpenMeetingStatus = "01", SignStatus = "01", BidOpeningStatus = "05" };
            Assert.True(info.BidOpeningIsStart());
            Assert.True(info.OpenMeetingBooleanStatus);
            Assert.True(info.BidOpeningSignComplete());
            Assert.True(info.BidOpeningIsOver());

            // "1" in place of "01" fails, so codes are compared as strings, not parsed as numbers.
            info = new BidOpeningStatusInfo { OpenMeetingStatus = "1", SignStatus = "00", BidOpeningStatus = "01" };
            Assert.False(info.BidOpeningIsStart());
            Assert.False(info.OpenMeetingBooleanStatus);
            Assert.False(info.BidOpeningSignComplete());
            Assert.False(info.BidOpeningIsOver());
        }

        [Fact]
        public void UnstartedAndDecryptingReadTheirFields()
        {
            // Both "00" and "01" count as not yet decrypting; "02" does not.
            Assert.True(new BidOpeningStatusInfo { BidOpeningStatus = "00" }.BidOpeningUnstartDecrypt());
            Assert.True(new BidOpeningStatusInfo { BidOpeningStatus = "01" }.BidOpeningUnstartDecrypt());
            Assert.False(new BidOpeningStatusInfo { BidOpeningStatus = "02" }.BidOpeningUnstartDecrypt());

            // Either field can show decrypting: a supplier status of "00" or an overall status of
            // "02".
            Assert.True(new BidOpeningStatusInfo { SupplierbidOpeningStatus = "00" }.BidOpeningDecrypting());
            Assert.True(new BidOpeningStatusInfo { BidOpeningStatus = "02" }.BidOpeningDecrypting());
            Assert.False(new BidOpeningStatusInfo { SupplierbidOpeningStatus = "01", BidOpeningStatus = "01" }.BidOpeningDecrypting());
        }

        [Fact]
        public void DecryptCompleteAndFailureRules()
        {
            // Any one of three codes marks completion: supplier status "01", overall status "03"
            // or decryption status "01".
            Assert.True(new BidOpeningStatusInfo { SupplierbidOpeningStatus = "01" }.BidOpeningDecryptComplete());
            Assert.True(new BidOpeningStatusInfo { BidOpeningStatus = "03" }.BidOpeningDecryptComplete());
            Assert.True(new BidOpeningStatusInfo { DecryptionStatus = "01" }.BidOpeningDecryptComplete());
            // A failed decryption code together with an in-progress overall status is not
            // completion.
            Assert.False(new BidOpeningStatusInfo { DecryptionStatus = "02", BidOpeningStatus = "02" }.BidOpeningDecryptComplete());

            // Decryption codes "02" and "03" both count as failure.
            Assert.True(new BidOpeningStatusInfo { DecryptionStatus = "02" }.BidOpeningIsDecryptFail());
            Assert.True(new BidOpeningStatusInfo { DecryptionStatus = "03" }.BidOpeningIsDecryptFail());
            // A decryption status of "01" is not a failure, even alongside an overall status of
            // "03".
            Assert.False(new BidOpeningStatusInfo { DecryptionStatus = "01", BidOpeningStatus = "03" }.BidOpeningIsDecryptFail());
        }

        [Fact]
        public void ConfirmCompleteForAnyCodeButEmptyAndZero()
        {
            // An instance with no ConfirmResultType set and the code "00" are both unconfirmed;
            // any other code, such as "01", counts as confirmed.
            Assert.False(new BidOpeningStatusInfo().BidOpeningConfirmComplete());
            Assert.False(new BidOpeningStatusInfo { ConfirmResultType = "00" }.BidOpeningConfirmComplete());
            Assert.True(new BidOpeningStatusInfo { ConfirmResultType = "01" }.BidOpeningConfirmComplete());
        }
    }
}
