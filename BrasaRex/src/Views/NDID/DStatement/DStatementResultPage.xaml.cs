/*
 * Shows the result of a statement request: the constructor picks a success or failure title and
 * image from the entity's error state, then binds the page to itself. The Done button resets the
 * language, replaces the navigation stack with the main page and clears the IDP data.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Models.Entities;
using BrasaRex.Models.Responses;
using BrasaRex.Resources;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.DStatement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DStatementResultPage : ContentPage
    {
        private BaseEntity _result;
        /// <summary>
        /// Plain auto-properties with no change notification, so they must all be set before the
        /// BindingContext is assigned.
        /// </summary>
        public ImageSource Image { get; set; }
        public string TxtTitle { get; set; }
        public string TxtMessage { get; set; }

        public DStatementResultPage(BaseEntity result)
        {
            _result = result;

            InitializeComponent();
            if (_result.IsError())
            {
                TxtTitle = NDIDResources.idp_dstatement_unsuccess_title;
                Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");
            }
            else
            {
                TxtTitle = NDIDResources.idp_dstatement_success_title;
                Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png");
            }
            // Resets a static counter shared with that radio button type.
            Custom.SyrorelLimitRadioButton.CountSelect = 0;
            // The message comes from ErrorMessage on success too.
            TxtMessage = result.ErrorMessage;

            NavigationPage.SetHasNavigationBar(this, false);
            // Assigned last so bindings read the values already set.
            BindingContext = this;
        }

        void Done_Clicked(System.Object sender, System.EventArgs eventArgs)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                NDIDUtils.ResetLanguage(this);
                await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage());
                // Runs only after the new main page has been pushed.
                Views.NDID.IDP.IDPUtils.ClearIDPData();
            });
            
        }
    }
}
