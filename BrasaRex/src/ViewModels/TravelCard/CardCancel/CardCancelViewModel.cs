/*
 * Supplies the text and image for a card-cancellation confirmation screen. The constructor masks
 * the given card number with AccountUtils, then sets each label from TravelCardResources and puts
 * the masked number into the detail text. Every property raises a change notification under its
 * own name, so values set later also refresh bound views.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.Services;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TravelCard.CardCancel
{
    public class CardCancelViewModel : Base.ViewModelBase
    {
        /// <summary>
        /// cardNo is shown only in masked form, and the raw number is not kept.
        /// </summary>
        public CardCancelViewModel(string cardNo) : base(null)
        {
            cardNumber = AccountUtils.GetTypeMaskAccount(cardNo);
            CardImage = ImageSource.FromResource("BrasaRex.Images.TravelCard.travel_card_cancel.png");
            LblTitle = TravelCardResources.card_apply_detail_header;
            LblConfirm = TravelCardResources.card_cancel_description;
            // The masked number fills the placeholder in the card_cancel_detail format string.
            LblDetail = string.Format(TravelCardResources.card_cancel_detail, cardNumber);
            BtnConfirm = TravelCardResources.card_cancel_confirm;
            BtnCancel = TravelCardResources.card_apply_cancel;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this null is replaced by the
        /// masked number rather than overwriting it.
        /// </summary>
        private string cardNumber = null;

        private string _title;
        private ImageSource _cardImage;
        private string _confirmDescription;
        private string _detail;
        private string _confirm;
        private string _cancel;

        private decimal balance = 0;

        public string LblTitle
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("LblTitle"); }
        }
        public ImageSource CardImage
        {
            get { return _cardImage; }
            set { _cardImage = value; OnPropertyChanged("CardImage"); }
        }
        public string LblConfirm
        {
            get { return _confirmDescription; }
            set { _confirmDescription = value; OnPropertyChanged("LblConfirm"); }
        }
        public string LblDetail
        {
            get { return _detail; }
            set { _detail = value; OnPropertyChanged("LblDetail"); }
        }
        public string BtnConfirm
        {
            get { return _confirm; }
            set { _confirm = value; OnPropertyChanged("BtnConfirm"); }
        }
        public string BtnCancel
        {
            get { return _cancel; }
            set { _cancel = value; OnPropertyChanged("BtnCancel"); }
        }
        

        private bool _buttonEnable;
        private BuyInquiryResponse _response;
        private AccountEntity _fromAccount;
        private DateTime _timeout;
    }
}
