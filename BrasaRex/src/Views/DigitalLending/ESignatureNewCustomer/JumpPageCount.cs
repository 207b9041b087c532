namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    /// <summary>
    /// Index from which the navigation stack is cleared when the review page moves on, as the
    /// existing-customer review page passes them.
    /// </summary>
    public static class JumpPageCount
    {
        public const int JumpToPreApplicationPage = 0;
        public const int JumpToAppReviewPage = 1;
    }
}
