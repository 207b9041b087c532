/*
 * Supplies the fixed texts and card image for a card replacement screen. All values come from
 * resources and are set once in the constructor, and each setter raises OnPropertyChanged under
 * its property's name.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccOnline.New;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.OpenAccOnline.ReplaceDsavingCard
{
    public class ReplaceDSavingCardViewModel : ViewModelBase
    {
        string cardNumber;
        public string LblTitle { get { return _title; } set { this._title = value; OnPropertyChanged("LblTitle"); } }
        string _title;

        public ImageSource CardImage { get { return _cardImage; } set { this._cardImage = value; OnPropertyChanged("CardImage"); } }
        ImageSource _cardImage;

        /// <summary>
        /// LblHeader is stored in _confirmDescription, so both names must be kept in step if either
        /// is renamed.
        /// </summary>
        public string LblHeader { get { return _confirmDescription; } set { this._confirmDescription = value; OnPropertyChanged("LblHeader"); } }
        string _confirmDescription;

        public string LblDetail { get { return _detail; } set { this._detail = value; OnPropertyChanged("LblDetail"); } }
        string _detail;

        public string BtnConfirm { get { return _confirm; } set { this._confirm = value; OnPropertyChanged("BtnConfirm"); } }
        string _confirm;

        public string BtnCancel { get { return _cancel; } set { this._cancel = value; OnPropertyChanged("BtnCancel"); } }
        string _cancel;

        decimal balance;

        bool _buttonEnable;

        public ReplaceDSavingCardViewModel() : base(null)
        {
            balance = 0;
            // The string is an embedded resource id, so renaming or moving the image file means
            // changing this id too.
            this.CardImage = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.DSaving_Card.png");
            this.LblTitle = ZENDEREXResources.card_replace_title;
            this.LblHeader = ZENDEREXResources.card_replace_header;
            this.LblDetail = ZENDEREXResources.card_replace_detail;
            // The confirm button reuses the card_cancel_confirm text, the same resource the debit
            // card cancellation screen shows.
            this.BtnConfirm = ZENDEREXResources.card_cancel_confirm;
            this.BtnCancel = ZENDEREXResources.card_apply_cancel;
        }
    }
}
