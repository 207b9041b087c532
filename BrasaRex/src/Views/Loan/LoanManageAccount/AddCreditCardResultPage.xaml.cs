/*
 * Shows the result of adding a credit card. The constructor picks an image and title from the
 * result entity, lets a caller-supplied title take precedence, then binds the page to itself so
 * the XAML reads these properties. The button moves on to the account management page.
 */
using Newtonsoft.Json;
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCreditCardResultPage : ContentPage
    {
        public string TxtTitle { get; set; }
        public string TxtMessage { get; set; }
        public ImageSource Image { get; set; }
        public string TxtButton { get; set; } = MFAOResources.btnFinish;
        ImageSource SuccessImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png");
        ImageSource UnsuccessImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");
        public AddCreditCardResultPage(DTO.ResultEntity resultEntity, string txtTitle = null, string txtMessage = null)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // A null result leaves Image and TxtTitle unset unless a title is passed in.
            if (resultEntity != null)
            {
                if (resultEntity.Result)
                {
                    Image = SuccessImage;
                    TxtTitle = BrasaRex.Resources.NewLoanResources.add_success_creditcard;
                }
                else
                {
                    Image = UnsuccessImage;
                    TxtTitle = BrasaRex.Resources.NewLoanResources.add_unsuccess_creditcard;
                }
            }
            // Replaces only the title. The image chosen from the result stays.
            if (txtTitle != null)
            {
                TxtTitle = txtTitle;
            }
            // Comes last because these auto-properties raise no change notifications, so later
            // assignments would not reach the view.
            BindingContext = this;
        }

        void button_Clicked(object sender, System.EventArgs e)
        {
            // Runs the awaited navigation on the UI thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await NavigationUtils.PushAndRemoveNavigationStack(this, new ManageAccountPage(), 1);
            });
        }
    }
}
