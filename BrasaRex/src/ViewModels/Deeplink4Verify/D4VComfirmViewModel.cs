/*
 * Runs the confirmation screen for a deep-link verify request. InitializeAsync reads a D4VEntity
 * from the navigation dictionary and sets the title, the subtitle with the partner's display name,
 * and the button labels. Accepting shows a waiting sign, then either opens the PIN page in
 * LoginPIN mode, whose result goes to D4VViewModelCallbackHelper, or starts the new-device login.
 * Cancelling, or closing the PIN page, calls D4VCloseApp with "unsuccess".
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.D4V;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Helper;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Deeplink4Verify
{
    public class D4VComfirmViewModel : Base.ViewModelBase
    {
        private string _d4v_confirm_title;
        public string D4V_Confirm_Title
        {
            get
            {
                return this._d4v_confirm_title;
            }

            set
            {
                this._d4v_confirm_title = value;
                OnPropertyChanged(nameof(this.D4V_Confirm_Title));
            }
        }
        
        private string _d4v_confirm_subtitle;
        public string D4V_Confirm_SubTitle
        {
            get
            {
                return this._d4v_confirm_subtitle;
            }

            set
            {
                this._d4v_confirm_subtitle = value;
                OnPropertyChanged(nameof(this.D4V_Confirm_SubTitle));
            }
        }

        private bool _isShowBackButton;
        public bool IsShowBackButton
        {
            get
            {
                return this._isShowBackButton;
            }

            set
            {
                this._isShowBackButton = value;
                OnPropertyChanged(nameof(this.IsShowBackButton));
            }
        }

        public D4VComfirmViewModel() : base(null)
        {
        }

        public override Task InitializeAsync(object navigationData)
        {
            // If navigationData is not a dictionary, or "entity" is not a D4VEntity, the labels
            // stay unset. A dictionary without the "entity" key makes the indexer throw.
            if (navigationData is System.Collections.Generic.Dictionary<string, object> dic)
            {
                var entity = dic["entity"] as D4VEntity;
                if (entity != null)
                {
                    // Hides the back button, which matches BackToPreviousExecute below doing
                    // nothing.
                    this.IsShowBackButton = false;
                    this.PreviousButtonTitle = Deeplink4VerifyResources.D4V_Confirm_Cancle;
                    this.NextButtonTitle = Deeplink4VerifyResources.D4V_Confirm_Accept;
                    this.D4V_Confirm_Title = Deeplink4VerifyResources.D4V_Confirm_Title;
                    // The partner name is put into the subtitle's {PartnerName} placeholder.
                    this.D4V_Confirm_SubTitle = Deeplink4VerifyResources.D4V_Confirm_SubTitle.Replace("{PartnerName}", entity.BillerNameDisplay);
                }
            }
            
            // Base initialization runs on every path, after the labels are set.
            return base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Back is swallowed; the screen is left only through accept or cancel.
        /// </summary>
        public override Task BackToPreviousExecute()
        {
            return Task.FromResult(true);
        }

        public override void PreviousExecute()
        {
            base.PreviousExecute();
            // Cancelling reports "unsuccess" to the partner as the app closes.
            PrinoMex.Current.D4VCloseApp("unsuccess");
        }

        public override async void NextExecute()
        {
            // The waiting sign goes up before the busy check. It comes down after the navigation
            // call returns, or in the catch block.
            FullWaitingSign.ShowWaitingSign(this.Page);
            base.NextExecute();
            try
            {
                // IsBusy guards against a double tap starting two sign-ins.
                if (!IsBusy)
                {
                    IsBusy = true;
                    // When CustIdMd5 has a value, sign-in goes through the PIN page. Otherwise
                    // GotoLoginD4VNewDevice runs.
                    if (!SyrorelIdentity.Current.CustIdMd5.IsNullOrEmpty())
                    {
                        var param = new PINViewParam
                        {
                            PINFlow = SyrorelOTPBox.OTPFlow.LoginPIN
                        };

                        // If the PIN page raises ClosePage, the flow ends with the same
                        // "unsuccess" close as the cancel button.
                        param.ClosePage += delegate
                        {
                            PrinoMex.Current.D4VCloseApp("unsuccess");
                        };

                        // D4VLoginPINCallback is passed as the callback, so handling of the
                        // entered PIN happens there rather than in this method.
                        await NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(param, callback: D4VViewModelCallbackHelper.D4VLoginPINCallback);
                    }
                    else
                    {
                        await LoginHelper.GotoLoginD4VNewDevice();
                    }
                    // Reset after navigation starts; if an exception is thrown the catch block
                    // removes the waiting sign.
                    IsBusy = false;
                    FullWaitingSign.RemoveWaitingSign(this.Page);
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                FullWaitingSign.RemoveWaitingSign(this.Page);
                // Errors from either sign-in path are shown on the main page, after the busy flag
                // and the waiting sign are cleared.
                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, e);
            }
        }
    }
}
