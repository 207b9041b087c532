/*
 * Holds a saved SWIFT transfer favourite and a list wrapper that adds the TotalRecords members.
 * The favourite records the source account and customer, favourite type, currency and transfer
 * purpose, plus the beneficiary's name, account, country, bank, address and codes. It also keeps
 * channel, status and display data. No member carries a JSON attribute, so Json.NET uses each C#
 * name as the key.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BrasaRex.DTO.TransferSwift
{
    public class FavoriteTransferSwiftEntity : BaseEntity
    {
        public Int32? AccID { get; set; }
        public String CustID { get; set; }
        public Int32? FavType { get; set; }
        public String Currency { get; set; }
        public Int32? TransferObjective { get; set; }
        public String TransferObjectiveOther { get; set; }
        public String ToName { get; set; }
        public String ToAcc { get; set; }
        public String CountryCode { get; set; }
        public String OtherCountry { get; set; }
        public String ToBank { get; set; }
        public String BankAddress { get; set; }
        public String InterBankCode { get; set; }
        public Int32? Channel { get; set; }
        public Int32? Status { get; set; }
        public String IbanCode { get; set; }
        public String AccNickName { get; set; }
        public String DisplayName { get; set; }
        public String LocalFilePath { get; set; }
        /// <summary>
        /// Set for display only; nothing in this class loads it from LocalFilePath.
        /// </summary>
        public ImageSource FavImage { get; set; }

        public String Prefix { get; set; }
        public string Country { get; set; }
        public string PurposeOrderID { get; set; }
    }

    public class FavoriteTransferSwiftList : TotalRecords
    {
        /// <summary>
        /// Initialized inline, so a new wrapper holds an empty list instead of null.
        /// </summary>
        public System.Collections.Generic.List<FavoriteTransferSwiftEntity> FavoriteTransferSwift { get; set; } = new System.Collections.Generic.List<FavoriteTransferSwiftEntity>();
    }
}
