/*
 * Builds an IBidOpeningService by reflection, creating BidOpeningService by full name from the
 * executing assembly.
 */
using System.Reflection;

namespace WELRITEC.BidOpeningService
{
    public class BidOpeningServiceFactory
    {
        public static IBidOpeningService GetBidOpeningService()
        {
            return (IBidOpeningService)Assembly.GetExecutingAssembly().CreateInstance("WELRITEC.BidOpeningService.BidOpeningService");
        }
    }
}
