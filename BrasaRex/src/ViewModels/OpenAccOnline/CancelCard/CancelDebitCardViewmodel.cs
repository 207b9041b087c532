/*
 * Supplies the fixed texts and card image for a debit card cancellation screen. The constructor
 * fills every bindable property once from resource strings. Each setter raises OnPropertyChanged
 * with its property's name, so bound views pick up the values.
 */
using BrasaRex.DTO;
using BrasaRex.ViewModels.Base;
using BrasaRex.Resources;
using BrasaRex.Services;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.OpenAccOnline.CancelCard
{
    public class CancelDebitCardViewmodel : ViewModelBase
    {
        string cardNumberMasked;
        string cardNumber;
        /// <summary>
        /// The name passed to OnPropertyChanged must match the property name exactly, or bindings
        /// to the property are not refreshed.
        /// </summary>
        public string LblTitle { get { return _title; } set { this._title = value; OnPropertyChanged("LblTitle"); } }
        string _title;

        public ImageSource CardImage { get { return _cardImage; } set { this._cardImage = value; OnPropertyChanged("CardImage"); } }
        ImageSource _cardImage;

        public string LblConfirm { get { return _confirmDescription; } set { this._confirmDescription = value; OnPropertyChanged("LblConfirm"); } }
        string _confirmDescription;

        public string LblDetail { get { return _detail; } set { this._detail = value; OnPropertyChanged("LblDetail"); } }
        string _detail;

        public string BtnConfirm { get { return _confirm; } set { this._confirm = value; OnPropertyChanged("BtnConfirm"); } }
        string _confirm;

        public string BtnCancel { get { return _cancel; } set { this._cancel = value; OnPropertyChanged("BtnCancel"); } }
        string _cancel;

        AccountEntity _fromAccount;

        public CancelDebitCardViewmodel(string cardNo) : base(null)
        {
            // Only the value returned by AccountUtils.GetTypeMaskAccount is kept. It becomes the
            // format argument of card_cancel_detail, so the cardNo passed in never reaches a label
            // itself.
            cardNumber = AccountUtils.GetTypeMaskAccount(cardNo);
            this.CardImage = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.DSaving_Card_Cancel.png");
            this.LblTitle = ZENDEREXResources.card_apply_detail_header;
            this.LblConfirm = ZENDEREXResources.card_cancel_description;
            this.LblDetail = string.Format(ZENDEREXResources.card_cancel_detail,cardNumber);
            this.BtnConfirm = ZENDEREXResources.card_cancel_confirm;
            this.BtnCancel = ZENDEREXResources.card_apply_cancel;
        }
    }
}
