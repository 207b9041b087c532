/*
 * Shows the Facebook Pay terms and conditions page and records the user's acceptance.
 * InitializeAsync reads a subtype and a TransFacebookPayEntity from the navigation dictionary and
 * starts LoadData without awaiting it. LoadData fetches the content record, builds TermUrl from
 * the server base and the language-specific path, and keeps the returned version in TCVersion.
 * Scrolling to the bottom sets IsAgreeEnabled. Agree sends TCVersion to the server, then goes to
 * PIN login or to new-device Facebook login depending on whether the entity has a CustID, while
 * Disagree clears Facebook state and closes the app.
 */
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Requests;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Helper;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.FacebookPay;
using BrasaRex.Views.Login;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.FacebookPay
{
    public class FBPayTermAndConditionsViewModel : ViewModelBase
    {

        /// <summary>
        /// Keys of the navigation dictionary that InitializeAsync reads; the waiting page builds
        /// its dictionary with these same constants.
        /// </summary>
        public class FBPayTermAndConditionParam
        {
            public const string SUBTYPE = "subtype";
            public const string ENTITY = "entity";
        }

        private SubTypeTermandConditions _subType;
        private TransFacebookPayEntity _entity;
        private ICommand _scrollToBottomCommand;
        private bool _isAgreeEnabled;
        private string _termUrl;
        private string _tcVersion;
        /// <summary>
        /// Server base plus service path, read once when the view model is created; LoadData
        /// prefixes every content path with it.
        /// </summary>
        private string full_path = $"{PrinoMex.Current.Connection.ServerUrl}{PrinoMex.Current.Connection.ServicePath}";
        /// <summary>
        /// Set while NextExecute is making its server call, so a second tap is ignored until it is
        /// cleared.
        /// </summary>
        private bool _isProcessed;

        public ICommand ScrollToBottomCommand
        {
            get
            {
                _scrollToBottomCommand =  new Command(ScrollToBottomExecute);
                return _scrollToBottomCommand;
            }
        }

        public bool IsAgreeEnabled
        {
            get
            {
                return _isAgreeEnabled;
            }
            set
            {
                _isAgreeEnabled = value;
                // NextCommand is raised as well, so bindings query the agree button's command
                // again whenever this flag changes.
                RaisePropertyChanged(() => NextCommand);
                RaisePropertyChanged(() => IsAgreeEnabled);
            }
        }
        public string TermUrl
        {
            get
            {
                return _termUrl;
            }
            set
            {
                _termUrl = value;
                RaisePropertyChanged(() => TermUrl);
            }
        }

        public string TCVersion
        {
            get
            {
                return _tcVersion;
            }
            set
            {
                _tcVersion = value;
                RaisePropertyChanged(() => TCVersion);
            }
        }

        public FBPayTermAndConditionsViewModel() : base()
        {
            PreviousButtonTitle = StringResources.button_disagree;
            NextButtonTitle = StringResources.button_agree;
        }

        /// <summary>
        /// Runs as async void from InitializeAsync, so the caller does not wait for it and any
        /// exception ends in the empty catch; IsBusy is cleared in finally on every path. It waits
        /// two seconds before requesting the content.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                IsBusy = true;
                await Task.Delay(2000);
                // Sends the enum's underlying integer as text, not its member name.
                string subType = ((int)_subType).ToString();
                WebContentEntity response = await connection.GetContentTermAndCond(subType, PrinoMex.Current.Language);
                string path = "";
                if (response != null && !response.IsError())
                {
                    // Any language other than "th" gets the English path.
                    path = PrinoMex.Current.Language == "th" ? response.KMAHTMLPathTH : response.KMAHTMLPathEN;

                    if (!string.IsNullOrEmpty(path) && !string.IsNullOrWhiteSpace(path))
                    {
                        // Example: "~/tc/page%20en.html" loses the leading "~" and has "%20"
                        // turned into a space, giving "/tc/page en.html".
                        path = path.GetValueOrDefault("").StartsWith("~") ? path.Substring(1) : path;

                        path = path.GetValueOrDefault("").Replace("%20", " ");

                        // TCVersion is set only when a path came back; it is the version that
                        // NextExecute later sends with the acceptance.
                        TCVersion = response.Version;
                    }

                    // This runs even when the path is empty, so TermUrl then points at the base
                    // URL itself plus the version query.
                    path = full_path + path;

                    // The timestamp is joined with "&" when the path already has a query string
                    // and with "?" otherwise. Because it changes on every load, the URL never
                    // matches an earlier one. The fixed en-AU culture keeps the 14-digit stamp on
                    // the Gregorian calendar whatever the device culture is.
                    if (path.Contains("?"))
                    {
                        path += $"&version={DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"))}";
                    }
                    else
                    {
                        path += $"?version={DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"))}";
                    }
                    TermUrl = path;
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert(null, response.ErrorMessage, StringResources.button_ok);
                }
                IsBusy = false;
            }
            catch(Exception)
            {
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override Task InitializeAsync(object navigationData)
        {
            Dictionary<string, object> param = navigationData as Dictionary<string, object>;
            // Without a dictionary, no content is loaded and the fields keep their defaults.
            if (param != null)
            {
                // Both keys must be present, because the dictionary indexer throws on a missing
                // key; the subtype is unboxed by a cast, while the entity becomes null if it has
                // another type.
                _subType = (SubTypeTermandConditions)param[FBPayTermAndConditionParam.SUBTYPE];
                _entity = param[FBPayTermAndConditionParam.ENTITY] as TransFacebookPayEntity;
                LoadData();
            }
            return base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Enables Agree once the view reports that the content has been scrolled to its end.
        /// </summary>
        private void ScrollToBottomExecute()
        {
            try
            {
                IsAgreeEnabled = true;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Both branches send the same acceptance with TCVersion from LoadData and differ only in
        /// where the user goes next. With a CustID the user goes to the PIN page in LoginPIN flow,
        /// where closing that page closes the app. Without one the user goes to new-device Facebook
        /// login. Any exception clears the guard and shows an error dialog.
        /// </summary>
        public override async void NextExecute()
        {
            try
            {
                if (!_isProcessed)
                {
                    _isProcessed = true;
                    
                    if (!_entity.CustID.IsNullOrEmpty())
                    {
                        var res1 = await connection.AcceptTempAndCond(SyrorelIdentity.Current.CustIdMd5, TCVersion, ActivityType.FacebookPay);
                        if (!res1.IsError())
                        {
                            var pinParam = new PINViewParam() { PINFlow = SyrorelOTPBox.OTPFlow.LoginPIN };
                            pinParam.ClosePage += (sender, e) =>
                            {
                                PrinoMex.Current.CloseApp();
                            };
                            await NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(pinParam, false, false, ViewModelCallbackHelper.LoginPINAndPreBillCallback);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, res1);
                        }
                    }
                    else
                    {
                        var res1 = await connection.AcceptTempAndCond(SyrorelIdentity.Current.CustIdMd5, TCVersion, ActivityType.FacebookPay);
                        if (!res1.IsError())
                        {
                            await LoginHelper.GoToLoginFacekbookNewDevice();
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, res1);
                        }
                    }
                    // The guard is cleared after navigation or an error dialog, so the button
                    // works again if the user comes back to this page.
                    _isProcessed = false;
                }
            }
            catch (Exception ex)
            {
                _isProcessed = false;
                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, ex);
            }
        }

        /// <summary>
        /// Runs the base previous action first, then clears Facebook state and closes the app with
        /// the reason "user_cancel".
        /// </summary>
        public override void PreviousExecute()
        {
            base.PreviousExecute();
            PrinoMex.Current.FBClearAndCloseApp("user_cancel");
        }

        /// <summary>
        /// Next is never blocked by this check; only _isProcessed stops repeated taps.
        /// </summary>
        public override bool CanNextExecute()
        {
            return true;
        }
    }
}
