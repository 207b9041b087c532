/*
 * Shows the DirectPay terms and conditions and records the user's acceptance. InitializeAsync
 * starts LoadData without awaiting it. LoadData fetches the terms document path for the current
 * language and builds TermUrl from the server URL with a timestamp query parameter. It also stores
 * TCVersion. NextExecute then sends that version with the DirectPay token to accept the terms, and
 * on success opens account registration. Disagree closes the app. NextExecute does nothing until
 * TermUrl is set, so it depends on LoadData having finished successfully.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views;
using BrasaRex.Views.DirectPay;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.DirectPay
{
    public class DirectPayTermAndConditionsViewModel : ViewModels.Base.ViewModelBase
    {
        private SubTypeTermandConditions _subType;
        private TransMakeAPayEntity _entity;
        private bool _isProcessed;

        private ICommand _scrollToBottomCommand;
        public ICommand ScrollToBottomCommand
        {
            get
            {
                // A new Command is created on every read of the property, so the backing field
                // only keeps the last one.
                _scrollToBottomCommand = new Command(ScrollToBottomExecute);
                return _scrollToBottomCommand;
            }
        }
        
        private bool _isAgreeEnabled = false;

        public bool IsAgreeEnabled
        {
            get
            {
                return this._isAgreeEnabled;
            }

            set
            {
                this._isAgreeEnabled = value;
                // Raises a NextCommand change so the Agree button re-checks CanNextExecute.
                OnPropertyChanged(nameof(this.NextCommand));
                OnPropertyChanged(nameof(this.IsAgreeEnabled));
                
            }
        }
        
        private string _termUrl;

        public string TermUrl
        {
            get
            {
                return this._termUrl;
            }

            set
            {
                this._termUrl = value;
                OnPropertyChanged(nameof(this.TermUrl));
            }
        }
        
        private string _tcVersion;

        public string TCVersion
        {
            get
            {
                return _tcVersion;
            }

            set
            {
                _tcVersion = value;
                OnPropertyChanged(nameof(TCVersion));
            }
        }
        
        private string _directPay_TermAndConditions_Title;
        
        public string DirectPay_TermAndConditions_Title
        {
            get
            {
                return this._directPay_TermAndConditions_Title;
            }

            set
            {
                this._directPay_TermAndConditions_Title = value;
                OnPropertyChanged(nameof(this.DirectPay_TermAndConditions_Title));
            }
        }

        public DirectPayTermAndConditionsViewModel() : base(null)
        {
            this.DirectPay_TermAndConditions_Title = MakeAPayResources.MakeAPay_TermAndConditions_Title;
            this.PreviousButtonTitle = MakeAPayResources.direct_button_disagree;
            this.NextButtonTitle = MakeAPayResources.button_agree;
        }

        /// <summary>
        /// Computed when the field initializer runs, during construction, so Connection must
        /// already exist then.
        /// </summary>
        private string full_path = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;
        /// <summary>
        /// Async void and started without await, so callers cannot tell when it ends; the catch
        /// block swallows any exception, leaving TermUrl unset.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                this.IsBusy = true;
                // Waits two seconds before requesting the terms, with IsBusy already true.
                await Task.Delay(2000);

                var result = await connection.GetTermsAndConditionsDirectPay(PrinoMex.Current.custID, PrinoMex.Current.DirectPayTokenId, PrinoMex.Current.Language);
                var web_url = string.Empty;
                if (result != null && !result.IsError())
                {
                    // Only "th" selects the Thai document; every other language gets the English
                    // one.
                    web_url = PrinoMex.Current.Language == "th" ? result.KMAHTMLPathTH : result.KMAHTMLPathEN;
                    if (!string.IsNullOrWhiteSpace(web_url))
                    {
                        // A path such as "~/docs/tc.html" becomes "/docs/tc.html", then "%20"
                        // sequences become spaces. TCVersion is set only when a path is present.
                        web_url = web_url.StartsWith("~", StringComparison.Ordinal) ? web_url.Substring(1) : web_url;
                        web_url = web_url.Replace("%20", " ");
                        this.TCVersion = result.Version;
                    }
                    
                    // Runs even when the path is blank, giving full_path alone. A path that
                    // already has "?" gets "&version=", otherwise "?version=".
                    web_url = full_path + web_url;
                    web_url += web_url.Contains("?") ? "&" : "?";
                    // The stamp is day, month, four-digit year, then 24-hour time, with no
                    // separators. The fixed culture keeps this format the same whatever the device
                    // culture.
                    string timestamp = DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                    web_url = web_url + "version=" + timestamp;

                    TermUrl = web_url;
                }
                else
                {
                    // The else branch is also taken when result is null; the alert is then shown
                    // without a server message.
                    await Application.Current.MainPage.DisplayAlert(null, result?.ErrorMessage,
                        StringResources.button_ok);
                }
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                IsBusy = false;   
            }
        }
        
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is Dictionary<string, object> data)
            {
                // The indexer throws if the dictionary lacks the subtype key.
                if (data[DirectPayParam.SUBTYPE] is SubTypeTermandConditions type)
                {
                    _subType = type;
                }
                
                // Runs only for dictionary navigation data, and InitializeAsync returns before the
                // terms are loaded.
                LoadData();
            }
            
            return base.InitializeAsync(navigationData);
        }

        private void ScrollToBottomExecute()
        {
            IsAgreeEnabled = true;
        }

        public override async void NextExecute()
        {
            try
            {
                // The flag stops repeated taps from sending a second acceptance while one is in
                // progress. A null TermUrl means the terms never loaded.
                if (_isProcessed == false && TermUrl != null)
                {
                    _isProcessed = true;
                    var tcEntity = await connection.AcceptDRPTempAndCond(PrinoMex.Current.DirectPayTokenId, TCVersion);
                    if (!tcEntity.IsError())
                    {
                        await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new DirectPayRegisterAccount());
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, tcEntity);
                    }
                    // Cleared after either outcome, so the user can try again after an error
                    // dialog.
                    _isProcessed = false;
                }
            }
            catch (Exception exception)
            {
                // Also cleared on an exception so the button is not locked for good.
                _isProcessed = false;
                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, exception);
            }
        }

        public override void PreviousExecute()
        {
            base.PreviousExecute();
            // Disagreeing ends the app instead of going back.
            PrinoMex.Current.CloseApp();
        }

        public override bool CanNextExecute()
        {
            // Always true, so the Agree command stays enabled whatever IsAgreeEnabled holds.
            return true;
        }
    }
}
