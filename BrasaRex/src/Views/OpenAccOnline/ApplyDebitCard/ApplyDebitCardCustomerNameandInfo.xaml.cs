using BrasaRex.ViewModels.OpenAccOnline.ApplyDebitCard;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
    /// <summary>
    /// Debit-card application step where the customer picks the name printed on the card and
    /// checks the delivery address. All state and commands live in
    /// JHWCustomerNameAndInfoViewModel. (Written for this build: the page had no source; its
    /// XAML is the travel-card CustomerNameandInfo page, whose view model has the same members.)
    /// </summary>
    public partial class ApplyDebitCardCustomerNameandInfo : ContentPage
    {
        public ApplyDebitCardCustomerNameandInfo(JHWCustomerNameAndInfoViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
        }
    }
}
