using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.FacebookPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FBPreviewTransferPage : ContentPage
    {
        public FBPreviewTransferPage()
        {
            InitializeComponent();
            InitAccountList();
            // Squares the icon and pointer by copying the width into the height; the widths must
            // already be set, from the XAML, before this runs.
            NoteIconImage.HeightRequest = NoteIconImage.WidthRequest;
            Pointer.HeightRequest = Pointer.WidthRequest;
            // Centers the wrapper with a fixed size 20 larger than the icon, e.g. a 30-wide icon
            // gives a 50x50 wrapper, leaving a 10 margin per side.
            AbsoluteLayout.SetLayoutBounds(NoteIconImageWrapper, new Rectangle(0.5, 0.5, NoteIconImage.WidthRequest + 20, NoteIconImage.HeightRequest + 20));
        }

        void InitAccountList()
        {
            // Every row in the account list is an AccountSelectionRowViewCell.
            accountListView.ItemTemplate = new DataTemplate(() =>
            {
                return new AccountSelectionRowViewCell();
            });
        }
    }
}
