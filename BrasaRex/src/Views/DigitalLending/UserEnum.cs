namespace BrasaRex.Views.DigitalLending
{
    /// <summary>
    /// Channel whose product list DigitalLending_ListAllProduct returns: the draft list looks in the
    /// mobile list first and falls back to the web list.
    /// </summary>
    public static class UserEnum
    {
        public const int Mobile = 1;
        public const int Web = 2;
    }

    /// <summary>
    /// Channel on which the customer's KYC company record was registered (KycCompanyEntity.ApplyType);
    /// 2 (web) picks the _New credit card detail page, as DigitalLendingOfRegisterPage tests.
    /// </summary>
    public enum UserRegisterTypeEnum
    {
        OnMobile = 1,
        OnWeb = 2
    }
}
