/*
 * Bundles one consent result, group, consent and remark under the inherited record total. The
 * constructor creates each part, so all four getters return objects until a setter assigns null;
 * the lists inside ConsentResult and ConsentGroup are not created and stay null. The single
 * ConsentGroup here is separate from ConsentResult.ConsentGroup, and nothing links them.
 */
namespace BrasaRex.DTO
{
    public class PDPAEntity: TotalRecords
    {
        public PDPAEntity()
        {
            this._consentResult = new MFAOConsentResultEntity();
            this._consentGroup = new MFAOConsentGroupEntity();
            this._consent = new MFAOConsentEntity();
            this._consentRemark = new MFAOConsentRemarkEntity();
        }

        MFAOConsentResultEntity _consentResult;
        public MFAOConsentResultEntity ConsentResult
        {
            get { return _consentResult; }
            set { _consentResult = value; }
        }

        MFAOConsentGroupEntity _consentGroup;
        public MFAOConsentGroupEntity ConsentGroup
        {
            get { return _consentGroup; }
            set { _consentGroup = value; }
        }

        MFAOConsentEntity _consent;
        public MFAOConsentEntity Consent
        {
            get { return _consent; }
            set { _consent = value; }
        }

        MFAOConsentRemarkEntity _consentRemark;
        public MFAOConsentRemarkEntity ConsentRemark
        {
            get { return _consentRemark; }
            set { _consentRemark = value; }
        }

    }
}
