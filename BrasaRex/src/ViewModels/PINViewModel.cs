/*
 * Backs a PIN entry page. InitializeAsync reads a PINViewParam, stores its flow and a masked
 * mobile number, and applies header settings for the normal and login flows. When input is
 * finished, the view model passes itself to ViewModelCallback on the main thread. Going back
 * either calls the parameter's ClosePage handler or pops the navigation stack. KeyDigit holds the
 * entered digits, and ClearData resets them together with the busy flag.
 */
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.ViewModels.Transfer;
using static BrasaRex.Views.Custom.SyrorelOTPBox;
using BrasaRex.Resources;
using BrasaRex.SAL;
using System;
using System.ArrayExtention;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrasaRex.ViewModels
{
    public class PINViewModel : ViewModelBase
    {

        #region Properties
        /// <summary>
        /// The domestic format takes the shown digits only; the international one below also takes
        /// the country code as its second argument.
        /// </summary>
        string formatMobile = StringResources.OTPBox_mobile_no_format;
        string _keyDigit = "";
        string formatMobileInter = StringResources.OTPBox_mobile_no_inter_format;
        public string KeyDigit
        {
            get => _keyDigit;
            set
            {
                _keyDigit = value;
                RaisePropertyChanged(() => KeyDigit);
            }
        }

        OTPFlow _pinFlow;
        public OTPFlow PINFlow
        {
            get => _pinFlow;
            set
            {
                _pinFlow = value;
                RaisePropertyChanged(() => PINFlow);
            }
        }
        ICommand _inputFinishedCommand;
        public ICommand InputFinishedCommand
        {
            get
            {
                _inputFinishedCommand = new Command(InputFinishedExecute);
                return _inputFinishedCommand;
            }
        }

        string _mobileNo;
        /// <summary>
        /// The getter returns AccountUtils' display form, so the reads in InitializeAsync work on
        /// that form, not on the raw value that was set.
        /// </summary>
        public string MobileNo
        {
            get
            {
                return AccountUtils.GetDisplayMobileNo(_mobileNo);
            }
            set
            {
                _mobileNo = value;
                RaisePropertyChanged(() => MobileNo);
            }
        }
        #endregion

        #region Constructer
        public PINViewModel() : base()
        {
        }

        #endregion

        #region Method
        public override System.Threading.Tasks.Task InitializeAsync(object navigationData)
        {
            if (navigationData != null)
            {
                PINViewParam param = navigationData as PINViewParam;
                if (param != null)
                {
                    PINFlow = param.PINFlow;
                    MobileNo = param.MobileNo;
                    // A missing country code defaults to "66", and a null profile also takes the
                    // domestic branch; any other code uses the international format.
                    if (PrinoMex.Current.CustomerProfile != null && PrinoMex.Current.CustomerProfile.MobileCountryCode.GetValueOrDefault("66") != "66")
                    {
                        // Keeps the last four characters, for example "0812345678" gives "5678";
                        // shorter values are passed whole.
                        if (MobileNo.Length >= 4)
                        {
                            MobileNo = string.Format(formatMobileInter, MobileNo.Substring(MobileNo.Length - 4, 4), PrinoMex.Current.CustomerProfile.MobileCountryCode);
                        }
                        else
                        {
                            MobileNo = string.Format(formatMobileInter, MobileNo, PrinoMex.Current.CustomerProfile.MobileCountryCode);
                        }
                    }
                    else
                    {
                        if (MobileNo.Length >= 4)
                        {
                            MobileNo = string.Format(formatMobile, MobileNo.Substring(MobileNo.Length - 4, 4));
                        }
                        else
                        {
                            MobileNo = string.Format(formatMobile, MobileNo);
                        }
                    }
                    // Stored so that PreviousExecute can find the ClosePage handler.
                    this.Parameters = param;
                }
                // Runs for any non-null navigationData, even one that is not a PINViewParam, using
                // whatever PINFlow already holds.
                PrepareData();
            }
            return base.InitializeAsync(navigationData);
        }

        void PrepareData()
        {
            // Normal and LoginOTP share a non-modal page with a back title; every other flow keeps
            // the base defaults.
            switch (PINFlow)
            {
                case OTPFlow.Normal:
                case OTPFlow.LoginOTP:
                    {
                        IsModalPage = false;
                        BackTitle = StringResources.button_back;
                        PageHeader = StringResources.OTPPage_header_page;
                    }
                    break;
                default:
                    {
                    }
                    break;
            }
        }
        public void ClearData()
        {
            IsBusy = false;
            KeyDigit = "";
        }

        private void InputFinishedExecute()
        {
            // Task.Run followed by BeginInvokeOnMainThread lets the command return first, and the
            // callback then runs later on the main thread; a null callback does nothing.
            System.Threading.Tasks.Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    ViewModelCallback?.Invoke(this);
                });
            });
        }

        /// <summary>
        /// The base step runs first; when Parameters is not a PINViewParam, nothing more happens
        /// here.
        /// </summary>
        public override void PreviousExecute()
        {
            base.PreviousExecute();
            PINViewParam param = this.Parameters as PINViewParam;
            if (param != null)
            {
                if (param.ClosePage != null)
                {
                    param.ClosePage(this, new EventArgs());
                }
                else
                {
                    Application.Current.MainPage.Navigation.PopAsync();
                }
            }
        }
        #endregion
    }
}
