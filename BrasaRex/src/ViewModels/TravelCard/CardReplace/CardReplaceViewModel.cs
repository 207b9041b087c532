/*
 * Supplies fixed text and an image for a card-replacement screen. The constructor sets every label
 * once from TravelCardResources and takes the image from an embedded resource. The confirm and
 * cancel button texts reuse the same resource strings as the cancellation screen. Each property
 * raises its own change notification.
 */
using BrasaRex.Resources;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TravelCard.CardReplace
{
    public class CardReplaceViewModel : Base.ViewModelBase
    {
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
        /// <summary>
        /// LblHeader reads and writes _confirmDescription, because no field is named for the
        /// header.
        /// </summary>
        public string LblHeader
        {
            get { return _confirmDescription; }
            set { _confirmDescription = value; OnPropertyChanged("LblHeader"); }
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

        public CardReplaceViewModel() : base(null)
        {

            // FromResource loads an embedded resource by its full manifest name, so this string
            // must match the image's assembly path exactly.
            CardImage = ImageSource.FromResource("BrasaRex.Images.TravelCard.travel_card_no_shadow.png");
            LblTitle = TravelCardResources.card_replace_title;
            LblHeader = TravelCardResources.card_replace_header;
            LblDetail = TravelCardResources.card_replace_detail;
            BtnConfirm = TravelCardResources.card_cancel_confirm;
            BtnCancel = TravelCardResources.card_apply_cancel;

        }

    }
}
