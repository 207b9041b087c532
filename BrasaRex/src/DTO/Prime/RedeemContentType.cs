namespace BrasaRex.DTO.Prime
{
    /// <summary>
    /// Kinds of coupon a confirmed redemption returns (ConfirmDetail.ContentType, a raw int): an
    /// image coupon or a text code. The sample redemptions compare the request's ContentType with
    /// these numbers.
    /// </summary>
    public static class RedeemContentType
    {
        public const int Image = 1;
        public const int Text = 2;
    }
}
