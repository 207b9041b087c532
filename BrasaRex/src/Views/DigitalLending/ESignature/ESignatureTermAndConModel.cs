/*
 * Carries ten independent boolean flags, one per terms item, for the e-signature view, alongside
 * members inherited from BaseEntity.
 */
using BrasaRex.DTO;
namespace BrasaRex.Views.DigitalLending.ESignature
{
    public class ESignatureTermAndConModel: BaseEntity
    {
        /// <summary>
        /// Each flag defaults to false until set; nothing here checks or combines them.
        /// </summary>
        public bool ApplyPloanTerm { get; set; }
        public bool InterestAndFeeTerm { get; set; }
        public bool EsignatureTerm { get; set; }
        public bool CreditScoringTerm { get; set; }
        public bool JadHaiWowTerm { get; set; }
        public bool AutoDebitTerm { get; set; }
        public bool CrossSellingTerm { get; set; }
        public bool NCBTerm { get; set; }
        public bool NDIDTerm { get; set; }
        public bool SYRORELTerm { get; set; }
    }
}
