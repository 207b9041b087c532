namespace BrasaRex.Models.FBPay
{
    /// <summary>
    /// Codes of the Facebook Pay flow.
    /// </summary>
    public static class Types
    {
        /// <summary>
        /// Values of ConfirmFlow in a confirm response: -1 the payment runs with no further
        /// verification (NFC), 1 it is confirmed with the PIN and an SMS.
        /// </summary>
        public enum OTPFlow
        {
            FacebookPayNFC = -1,
            PINAndSMS = 1
        }
    }
}
