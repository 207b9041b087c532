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
