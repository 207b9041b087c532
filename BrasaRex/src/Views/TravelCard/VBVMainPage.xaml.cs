/*
 * A page for switching a card's VBV enrollment on or off and for opening its unlock screen. The
 * constructor fixes the enroll and active flags and binds a view model built from the enroll flag.
 * The toggle handler asks the user to confirm, calls PreEnroll, and on success pushes an OTP
 * confirmation page whose callback activity type depends on the enroll flag. A processing flag
 * drops toggle events that arrive while a change is already running.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TravelCard.VBV;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VBVMainPage : DisableDarkModePage
    {
        private VBVMainPageViewModel _vm;

        private readonly bool _vbvEnrollFlag;
        private readonly bool _vbvActiveFlag;

        /// <summary>
        /// Starts true so that Toggled events raised while InitializeComponent sets up the switch
        /// are ignored; the constructor clears it at its end.
        /// </summary>
        private bool _isProcessing = true;

        public VBVMainPage(bool vbvEnrollFlag, bool vbvActiveFlag)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            _vm = new VBVMainPageViewModel(vbvEnrollFlag);

            _vbvEnrollFlag = vbvEnrollFlag;
            _vbvActiveFlag = vbvActiveFlag;

            BindingContext = _vm;

            InitializeComponent();

            _isProcessing = false;
        }

        public async void OnToggled(object sender, ToggledEventArgs args)
        {
            if (_isProcessing)
            {
                return;
            }

            _isProcessing = true;

            // The prompt follows the enroll flag: enrolled shows the "off" confirmation, otherwise
            // the "on" one. Cancelling skips the request.
            if (await DisplayAlert(null, _vbvEnrollFlag ? TravelCardResources.vbv_off_confirm : TravelCardResources.vbv_on_confirm, TravelCardResources.card_apply_edit_address_confirm, TravelCardResources.card_apply_cancel))
            {
                FullWaitingSign.ShowWaitingSign(this);
                var res = await _vm.PreEnroll();
                // A null result falls through to the error dialog, the same as an error response.
                if (res != null && !res.IsError())
                {
                    EnrollVBVOTPCallback callback = new EnrollVBVOTPCallback(_vbvEnrollFlag ? ActivityType.ConfirmOTPVBVEnrollAPI : ActivityType.ConfirmOTPVBVEnroll);

                    ConfirmOTPNewPage otpNewPage = new ConfirmOTPNewPage(
                        StringResources.button_back,
                        titlePageHeader: StringResources.OTPPage_header_page,
                        otpReference: res.RefNo,
                        callback: callback
                    );
                    await NavigationUtils.PushPageWithoutTabBar(this, otpNewPage);
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(this, res);
                }

                FullWaitingSign.RemoveWaitingSign(this);
            }

            // Runs on every path past the guard, whether the user confirmed or cancelled and
            // whether the call succeeded. The short delay keeps the guard set while any Toggled
            // event raised by this call arrives.
            _vm.Toggle();
            await Task.Delay(50);
            _isProcessing = false;
        }

        public async void OnUnlockOTPTapped(object sender, EventArgs args)
        {

            // Not enrolled shows the not-enrolled alert, enrolled and active shows the other
            // alert, and enrolled but inactive opens the unlock page.
            if (!_vbvEnrollFlag)  
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, _vm.MsgAlertNotEnroll, _vm.Confirm);
            }
            else if (_vbvActiveFlag)  
            { 
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, _vm.MsgAlert, _vm.Confirm);
            }
            else
            {
                await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new VBVUnlockOTP(_vbvEnrollFlag, _vbvActiveFlag));
            }
        }
    }
}
