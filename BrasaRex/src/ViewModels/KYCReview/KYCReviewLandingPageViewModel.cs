/*
 * Fetches KYC personal information through the base connection and exposes either the result or
 * the failed response.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.KYCReview;
using BrasaRex.ViewModels.Base;
using System.Threading.Tasks;

namespace BrasaRex.ViewModels.KYCReview
{
    public class KYCReviewLandingPageViewModel : ViewModelBase
    {
        public KYCReviewPersonalInfo Info { get; private set; }
        public BaseEntity Error { get; private set; }

        public KYCReviewLandingPageViewModel() : base(null) { }

        public async Task<bool> GetPersonalInfo()
        {
            // Both are cleared first, so a failure never leaves data from an earlier call. A null
            // response returns false and leaves Error null.
            Info = null; // Reset
            Error = null; // Reset

            var info = await connection.GetKYCPersonalInfo();
            if (info != null && !info.IsError())
            {
                Info = info;
                return true;
            }
            else
            {
                Error = info;
                return false;
            }
        }
    }
}
