namespace BrasaRex.Views.DigitalLending.IFin
{
    /// <summary>
    /// Values of the new-customer e-signature flow, matching those the existing-customer pages
    /// use as plain numbers.
    /// </summary>
    public static class IFinConstants
    {
        public enum SAVEPOINT
        {
            E_SIGN_UNSIGN_FORM = 101,
            IFIN_CONFIRM_TERM = 102
        }

        public enum STEP
        {
            IFIN_STEP_S_CONFIRMATION = 4
        }

        /// <summary>
        /// Index from which the navigation stack is cleared when the next page is pushed.
        /// </summary>
        public enum TAB_INDEX
        {
            IFIN_TAB_INDEX = 0
        }

        public enum ESIGN_UNSUCCESS_PAGE_CODE
        {
            UNSUCCESS = 1
        }

        public static class ESIGNFLOW
        {
            public const ESignatureFlow ESIGN_NEW_FLOW = ESignatureFlow.NewCustomer;
        }
    }

    public enum IFinSavePoint
    {
        SCR_103 = 103
    }

    /// <summary>
    /// Save points of the iFin personal information steps.
    /// </summary>
    public enum DraftStepData_item
    {
        PersonalPage2_addressPage = 4
    }

    /// <summary>
    /// Save point reached when the customer has accepted the consent on the waiting page, after
    /// the NCB confirmation (10).
    /// </summary>
    public enum SaveDraftStatus
    {
        AcceptConsent = 11
    }

    /// <summary>
    /// Analytics flow and element ids of the iFin pages; the callers send their names.
    /// </summary>
    public enum ElementFile
    {
        ApplyIFin
    }

    public enum ElementApplyIFin
    {
        CustomerSendToResidentAddress,
        CustomerSendToWorkingAddress,
        BankForReceiveMoney
    }
}

namespace BrasaRex.Views.DigitalLending.IFin
{
    /// <summary>
    /// Save points of the new-customer e-signature draft, as the pages save them (ID card scan 2,
    /// ID card info 3, personal info 4 ... NCB capture 20-22; IConfirm 101/102 as in
    /// IFinConstants.SAVEPOINT). The resume switch of EnterMobilePhoneNoPage maps each back to its
    /// page. The loan-status and AIS values follow the last page value (23) in order.
    /// </summary>
    public enum IFinLatestSavePoints
    {
        ID_CARD_SCAN = 2,
        ID_CARD_INFO = 3,
        PERSONAL_INFO = 4,
        ADDRESS_INFO = 5,
        WORK_INFO = 6,
        FATCA_FIRST = 7,
        FATCA_SECOND = 8,
        ACCOUNT_INFO = 9,
        ESIGN_TERM = 10,
        ESIGN_TERM_NCB = 11,
        ESIGN_ND_1 = 12,
        ESIGN_ND_2 = 13,
        ESIGN_ND_3 = 14,
        ESIGN_ND_4 = 15,
        ESIGN_ND_5 = 16,
        ESIGN_STATUS = 17,
        ESIGN_STATUS_WAIT_ID_CARD = 18,
        ESIGN_WAIT_PROCESS_PAGE = 19,
        ESIGN_DOWNLOAD_CONTRACT_NCB = 20,
        ESIGN_CHECK_JOB_NCB = 21,
        ESIGN_CHECK_IS_JOB_SUCCESS_NCB = 22,
        DGL_LOAN_STATUS = 24,
        DGL_LOAN_STATUS_WAIT_BANK_APPROVE = 25,
        AIS_CTM = 26,
        AIS_CTM_WAIT_BANK_APPROVE = 27,
        IFIN_CONFIRM_LOAN_SERVICE = 101,
        IFIN_CONFIRM_LOAN_SERVICE_GUARANTOR = 102
    }
}

namespace BrasaRex.Views.DigitalLending.IFin
{
    /// <summary>
    /// Code values of the iFin lists; ProfessionType holds the job-category descriptions the
    /// loan calculator switches on.
    /// </summary>
    public static class IfinCode
    {
        public static class ProfessionType
        {
            public const string Individual = "Individual";
            public const string Juristic = "Juristic";
        }
    }
}

namespace BrasaRex.Views.DigitalLending.IFin
{
    /// <summary>
    /// Stack index passed to PushAndRemoveNavigationStack: pages from this index up are removed
    /// once the new page is on top.
    /// </summary>
    public static class PageCount
    {
        public const int EightPage = 8;
    }
}
