/*
 * Carries shouldDisplayTC as a string, not a bool, so callers must compare text.
 */
namespace BrasaRex.DTO
{
    public class TermsCondsInsuranceEntity : BaseEntity
    {
        public string shouldDisplayTC { get; set; }
    }
}
