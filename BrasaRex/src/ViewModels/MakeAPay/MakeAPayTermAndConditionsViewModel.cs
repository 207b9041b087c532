/*
 * Shows the make-a-pay terms and conditions, then records acceptance and sends the user on to
 * login. InitializeAsync keeps the subtype and transaction entity from the navigation dictionary
 * and starts LoadData without awaiting it. LoadData fetches the content entry, turns its
 * language-specific path into TermUrl and keeps its Version in TCVersion. ScrollToBottomCommand
 * sets IsAgreeEnabled, and NextExecute sends TCVersion to AcceptMAPTempAndCond before routing to
 * the PIN page or new-device login. PreviousExecute closes the make-a-pay app with "user_cancel".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Helper;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.MakeAPay;
using BrasaRex.Views.Custom;
using  BrasaRex.Views.Common;

namespace BrasaRex.ViewModels.MakeAPay
{
    public class MakeAPayTermAndConditionsViewModel : ViewModelBase
    {
        #region Var
        private SubTypeTermandConditions _subType;
        private TransMakeAPayEntity _entity;

        private ICommand _scrollToBottomCommand;

        private bool _isAgreeEnabled = false;
        /// <summary>
        /// Each read builds a new Command bound to ScrollToBottomExecute.
        /// </summary>
        public ICommand ScrollToBottomCommand
        {
            get
            {
                _scrollToBottomCommand = new Xamarin.Forms.Command(ScrollToBottomExecute);
                return _scrollToBottomCommand;
            }
        }
        /// <summary>
        /// Setting this also raises a NextCommand change, so anything bound to the Next command
        /// re-reads it. CanNextExecute does not consult this value.
        /// </summary>
        public bool IsAgreeEnabled
        {
            get
            {
                return _isAgreeEnabled;
            }
            set
            {
                _isAgreeEnabled = value;
                OnPropertyChanged("NextCommand");
                OnPropertyChanged("IsAgreeEnabled");
            }
        }
        public string TermUrl
        {
            get { return _termUrl; }
            set
            {
                _termUrl = value;
                OnPropertyChanged("TermUrl");
            }
        }
        /// <summary>
        /// Set only when the chosen HTML path is non-blank. It is the version string that
        /// NextExecute sends with the acceptance.
        /// </summary>
        public string TCVersion
        {
            get { return _tcVersion; }
            set
            {
                _tcVersion = value;
                OnPropertyChanged("TCVersion");
            }
        }
        private string _termUrl;
        private string _tcVersion;
        private string _makeAPay_TermAndConditions_Title;
        public string MakeAPay_TermAndConditions_Title
        {
            get { return _makeAPay_TermAndConditions_Title; }
            set
            {
                _makeAPay_TermAndConditions_Title = value;
                OnPropertyChanged("MakeAPay_TermAndConditions_Title");
            }
        }
        /// <summary>
        /// Evaluated once, when the view model is built, from the connection's ServerUrl and
        /// ServicePath. Later changes to either are not picked up.
        /// </summary>
        string full_path = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;
        /// <summary>
        /// Guards NextExecute against a second acceptance while one is running. It is reset after
        /// each pass and on exception.
        /// </summary>
        private bool _isProcessed;
        #endregion
        public MakeAPayTermAndConditionsViewModel() : base(null)
        {
            MakeAPay_TermAndConditions_Title = MakeAPayResources.MakeAPay_TermAndConditions_Title;
            PreviousButtonTitle = MakeAPayResources.button_disagree;
            NextButtonTitle = MakeAPayResources.button_agree;
        }
        /// <summary>
        /// Waits two seconds, then asks for the content for the last user, the make-a-pay token and
        /// the language. Example: the path "~/tc/a%20b.html" loses its leading tilde and becomes
        /// "/tc/a b.html". It is then appended to full_path and, having no '?', gains "?version="
        /// plus a 14-digit ddMMyyyyHHmmss stamp of the current time, which differs on each load.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                IsBusy = true;
                await Task.Delay(1000 * 2);
                var subTypeString = _subType.GetHashCode().ToString();
                var webContentEntity = await this.connection.GetMAPContentTermAndCond(SyrorelIdentity.Current.LastUser,
                                                                                    PrinoMex.Current.MakeAPayTokenId,
                                                                                   PrinoMex.Current.Language);

                if (webContentEntity != null && !webContentEntity.IsError())
                {
                    // Language "th" picks the TH path; any other language picks the EN path.
                    var filename = PrinoMex.Current.Language == "th" ? webContentEntity.KMAHTMLPathTH : webContentEntity.KMAHTMLPathEN;
                    if (!string.IsNullOrWhiteSpace(filename))
                    {
                        filename = filename.StartsWith("~", StringComparison.Ordinal) ? filename.Substring(1) : filename;
                        filename = filename.Replace("%20", " ");
                        this.TCVersion = webContentEntity.Version;
                    }
                    filename = full_path + filename;
                    filename += filename.Contains("?") ? "&" : "?";
                    // The en-AU culture fixes the calendar and digits of the stamp regardless of
                    // device settings.
                    string time = DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                    filename = filename + "version=" + time;
                    this.TermUrl = filename;


                }
                else
                {
                    // Reached when webContentEntity is null too; the alert is then shown without a
                    // message.
                    await Application.Current.MainPage.DisplayAlert(null, webContentEntity?.ErrorMessage, StringResources.button_ok);
                }

                
                
            }
            catch (Exception ex)
            {
                // Any exception, including one from the fetch, shows an error dialog; finally
                // always clears IsBusy.
                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Both the "subtype" and "entity" keys must be present, since the dictionary indexer
        /// throws for a missing key. A value of the wrong type leaves the matching field unchanged.
        /// LoadData is not awaited, so this returns before the content arrives, and a
        /// non-dictionary argument skips loading entirely.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            var dicParams = navigationData as Dictionary<string, object>;
            if (dicParams != null)
            {
                SubTypeTermandConditions subType;
                var objSubType = dicParams["subtype"];
                if (objSubType is SubTypeTermandConditions)
                {
                    subType = (SubTypeTermandConditions)objSubType;
                    _subType = subType;
                }
                var entity = dicParams["entity"] as TransMakeAPayEntity;
                if (entity != null)
                {
                    _entity = entity;
                }
                LoadData();
            }
            return base.InitializeAsync(navigationData);
        }
        private void ScrollToBottomExecute()
        {
            IsAgreeEnabled = true;
        }
        /// <summary>
        /// A non-error acceptance routes on LastUser. A non-empty value opens the PIN login page,
        /// whose ClosePage closes the app; an empty value goes to the make-a-pay new-device login.
        /// An error reply shows its dialog instead.
        /// </summary>
        public async override void NextExecute()
        {
            try
            {
                if (!_isProcessed)
                {
                    _isProcessed = true;
                    var acceptResult = await this.connection.AcceptMAPTempAndCond(SyrorelIdentity.Current.LastUser, PrinoMex.Current.MakeAPayTokenId, TCVersion);


                    if (!acceptResult.IsError())
                    {
                        if (!SyrorelIdentity.Current.LastUser.IsNullOrEmpty())
                        {
                            var pinParam = new PINViewParam
                            {
                                PINFlow = Views.Custom.SyrorelOTPBox.OTPFlow.LoginPIN
                            };

                            pinParam.ClosePage += (sender, e) =>
                            {
                                PrinoMex.Current.CloseApp();
                            };

                            await NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(pinParam, false, false, MakeAPayViewModelCallbackHelper.MakeAPayLoginPINAndPreBillCallback);
                        }
                        else
                        {
                            await Views.Login.LoginHelper.GoToLoginMakeAPayNewDevice();
                        }
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, acceptResult);
                    }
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
        /// Runs the base handling first, then passes "user_cancel" to MakeAPayClearAndCloseApp.
        /// </summary>
        public override void PreviousExecute()
        {
            base.PreviousExecute();
            PrinoMex.Current.MakeAPayClearAndCloseApp("user_cancel");
        }
        /// <summary>
        /// Next is always enabled, regardless of IsAgreeEnabled.
        /// </summary>
        public override bool CanNextExecute()
        {
            return true;
        }
    }
}
