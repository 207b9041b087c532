namespace BrasaRex.Views.MFAO
{
    /// <summary>
    /// How a locked OTP is unlocked (MFAOPDPAHelper): by OTP for every CASA account, or through
    /// the ZENVARO or the BELNERIO flow.
    /// </summary>
    public enum UnlockOTPStatus
    {
        AllCasaByOTP,
        Zenvaro,
        Belnerio
    }
}
