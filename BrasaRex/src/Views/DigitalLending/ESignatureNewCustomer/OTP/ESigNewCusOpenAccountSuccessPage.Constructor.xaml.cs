/*
 * Gives the success page a parameterless constructor that only loads its XAML-declared layout
 * through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.OTP
{
    public partial class ESigNewCusOpenAccountSuccessPage : ContentPage
    {
        public ESigNewCusOpenAccountSuccessPage()
        {
            InitializeComponent();
        }
    }
}
