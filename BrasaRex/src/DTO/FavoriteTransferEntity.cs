namespace BrasaRex.DTO
{
    /// <summary>
    /// One saved transfer payee. FavType tells the kind of entry apart (own bank, other bank,
    /// PromptPay, e-wallet ...); AccType is the account type number, null when the payee has none.
    /// </summary>
    public class FavoriteTransferEntity : BaseEntity
    {
        public int? AccID { get; set; }
        public int? FavType { get; set; }
        public int? AccType { get; set; }
        public string BankCode { get; set; }
        public string BankNameTH { get; set; }
        public string BankNameEN { get; set; }
        public string AccNo { get; set; }
        public string AccName { get; set; }
        public string AccNickName { get; set; }
        public string AccDetail { get; set; }
        public string ImgPath { get; set; }
        public string ToSMS { get; set; }
        public string ToEmail { get; set; }

        /// <summary>
        /// The Thai bank name for "th", the English one for any other language.
        /// </summary>
        public string GetBankName(string language)
        {
            return language == "th" ? BankNameTH : BankNameEN;
        }
    }
}
