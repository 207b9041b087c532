using FENLAREX.SYROREL.DTO.DebentureCustInfo;
using FENLAREX.SYROREL.Logaccess.Service;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.SAL.Communication;
using BrasaRex.SAL.Log;
using BrasaRex.Views.Other;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureRegistrationSuitResultPage : ContentPage
    {
        private string riskDate;

        public string RiskDate
        {
            get
            {
                return riskDate;
            }
            set
            {
                riskDate = value;
                OnPropertyChanged("RiskDate");
            }
        }

        private string accNoDisplay;

        public string AccNoDisplay
        {
            get
            {
                return accNoDisplay;
            }
            set
            {
                accNoDisplay = value;
                OnPropertyChanged("AccNoDisplay");
            }
        }
        private string riskScore;

        public string RiskScore
        {
            get
            {
                return riskScore;
            }
            set
            {
                riskScore = value;
                OnPropertyChanged("RiskScore");
            }
        }
        private string depositsStortTerm;

        public string DepositsStortTerm
        {
            get
            {
                return depositsStortTerm;
            }
            set
            {
                depositsStortTerm = value;
                OnPropertyChanged("DepositsStortTerm");
            }
        }
        private string government;

        public string Government
        {
            get
            {
                return government;
            }
            set
            {
                government = value;
                OnPropertyChanged("Government");
            }
        }
        private string privateSectorBonds;

        public string PrivateSectorBonds
        {
            get
            {
                return privateSectorBonds;
            }
            set
            {
                privateSectorBonds = value;
                OnPropertyChanged("PrivateSectorBonds");
            }
        }
        private string equity;

        public string Equity
        {
            get
            {
                return equity;
            }
            set
            {
                equity = value;
                OnPropertyChanged("Equity");
            }
        }
        private string alternative;

        public string Alternative
        {
            get
            {
                return alternative;
            }
            set
            {
                alternative = value;
                OnPropertyChanged("Alternative");
            }
        }
        private string accHolderName;

        public string AccHolderName
        {
            get
            {
                return accHolderName;
            }
            set
            {
                accHolderName = value;
                OnPropertyChanged("AccHolderName");
            }
        }
        private string riskType;

        public string RiskType
        {
            get
            {
                return riskType;
            }
            set
            {
                riskType = value;
                OnPropertyChanged("RiskType");
            }
        }
        private string fundDescription;

        public string FundDescription
        {
            get
            {
                return fundDescription;
            }
            set
            {
                fundDescription = value;
                OnPropertyChanged("FundDescription");
            }
        }

        /// <summary>
        /// True until the first load has run on the main thread.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;

        public RiskEntity riskInq;
        public TransactionEntity transaction = new TransactionEntity();
        readonly RiskProfileEntity saveSuitResult;
        readonly DebentureCustInfoEntity saveCustInfoResult;
        /// <summary>
        /// Set once in the constructor; it decides both the button layout and the action each
        /// button takes.
        /// </summary>
        readonly bool isOldRiskResult;
        public DebentureRegistrationSuitResultPage(RiskProfileEntity saveSuitResult, DebentureCustInfoEntity custInfoEntity, bool isOldRiskResult)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.saveSuitResult = saveSuitResult;

            this.isOldRiskResult = isOldRiskResult;
            saveCustInfoResult = custInfoEntity;

            // An old result shows two buttons, keep-new and confirm-old, while a fresh result
            // shows only NEXT; the primary button's handler branches on the same flag.
            if (isOldRiskResult)
            {
                ConfigTwoButtonPage(DebentureSuitResources.risk_new, DebentureSuitResources.risk_old);
            }
            else
            {
                ConfigOneButtonPage(StringResources.button_NEXT);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // OnAppearing runs again each time the page comes back into view; the flag keeps
                // the form from being reloaded and rebound on every return.
                if (IsFirstLoad)
                {
                    Loading();
                }

            }
            catch (Exception)
            {

            }
        }

        void Loading()
        {
            try
            {
                // The load is posted to the main thread because it sets bound properties and the
                // BindingContext.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    // The flag is cleared only once the queued load has run, so a second
                    // OnAppearing before then posts another load.
                    IsFirstLoad = false;

                    // The binding context is set after the fields are filled, so the XAML reads
                    // the values in a single pass instead of one change at a time.
                    BindingContext = this;
                });

            }
            catch (Exception)
            {

            }
        }

        private void MainLoadForm()
        {
            try
            {
                // With no result the page binds but every field stays null.
                if (saveSuitResult != null)
                {
                    AccHolderName = saveSuitResult.custName;
                    RiskScore = saveSuitResult.score;

                    DepositsStortTerm = saveSuitResult.depositsStortTermDebtsInstruments;

                    Government = saveSuitResult.governmentBondsEXC1Year;

                    PrivateSectorBonds = saveSuitResult.privateSectorBonds;

                    Equity = saveSuitResult.equity;

                    Alternative = saveSuitResult.alternativeInvestment;

                    // Any language other than "th" falls back to the English texts.
                    if (PrinoMex.Current.Language == "th")
                    {
                        FundDescription = saveSuitResult.typeOfInstrumentTH;
                        // The instrument text arrives with "<br/>" line breaks; they are turned
                        // into platform newlines because the label shows plain text. A null
                        // instrument text throws here and the catch leaves the remaining fields
                        // unset.
                        FundDescription = FundDescription.Replace("<br/>", Environment.NewLine);
                        RiskType = saveSuitResult.investorTypeTH;
                    }
                    else
                    {
                        RiskType = saveSuitResult.investorTypeEN;
                        FundDescription = saveSuitResult.typeOfInstrumentEN;
                        FundDescription = FundDescription.Replace("<br/>", Environment.NewLine);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the user can only leave through the
        /// page's buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async void btnSecondary_Clicked(object sender, EventArgs e)
        {
            try
            {
                //check login
                if (isOldRiskResult)
                {
                    if (PrinoMex.Current.IsLoggedIn == false)
                    {
                        ExceptionHandler.OnException(ErrorType.SessionTimeout);
                        return;
                    }
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Returns to the root without confirming anything, so the earlier assessment
                    // is not saved from this button.
                    await NotifyCompleteEntity.PopAllPage(Navigation, true);
                });
            }
            catch (HttpRequestException)
            {
                ExceptionHandler.OnException(ErrorType.ServiceConnectionFail);
            }
            catch (Exception)
            {
                // The error popup closes all popups when dismissed, so the user is left on this
                // page.
                ExceptionHandler.OnException(ErrorType.None, (tmpErrorType) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PopAllPopupAsync();
                    });
                }, PopupNotifyEntity.ShowOk(new System.Collections.Generic.List<PopupContentEntity>()
                {
                    new PopupContentEntity()
                    {
                        Title = "Error",
                        Content = "ไม่สามารถบันทึกการตอบแบบสอบถามได้ในขณะนี้ กรุณาลอง ใหม่อีกครั้งในภายหลัง",
                        ButtonList = new System.Collections.Generic.List<PopupButtonEntity>()
                        {
                            new PopupButtonEntity()
                            {
                                PopupButtonStyle = PopupButtonStyleEnum.PrimaryButton,
                                Text = StringResources.button_ok
                            }
                        }
                    }
                }));
            }
        }
        private async void btnPrimary_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (isOldRiskResult)
                {
                    if (PrinoMex.Current.IsLoggedIn == false)
                    {
                        ExceptionHandler.OnException(ErrorType.SessionTimeout);
                        return;
                    }

                    int step = 1;
                    // The token read is wrapped so that a failure there still lets the
                    // confirmation go ahead with an empty identifier.
                    string _uuid = string.Empty;
                    try
                    {
                        _uuid = App.PushNotificationToken;
                    }
                    catch (Exception)
                    {
                        _uuid = string.Empty;
                    }

                    await LogManager.WriteLogAsync(LogType.Services, this.Title, "ConfirmRiskSave", App.PushNotificationToken, TypeParameter.PushNotificationToken);

                    // Confirms the earlier assessment by its reference ID for the "debenture"
                    // context; the call is synchronous and blocks until the service replies.
                    var respResult = DebentureCustInfoRequestService.ConfirmRiskSave(PrinoMex.Current.UserName, riskInq.RefID, "", _uuid, "debenture");

                    await LogManager.WriteLogAsync(LogType.Services, this.Title, "ConfirmRiskSave", respResult.ToJson(), TypeParameter.Response);
                    await LogHelper.LogAccess(this.Title, "ConfirmRiskSave", string.Format(StringResources.log_SaveSuitability, StringResources.button_confirm_risk), $"RefID {riskInq.RefID}");

                    // This branch is reached only after both log writes have already used the
                    // response.
                    if (respResult == null)
                    {
                        ExceptionHandler.OnNotifyException(StringResources.msg_error_cannot_access, StringResources.msg_error_plese_try_again);
                        return;
                    }
                    else
                    {
                        // When the service check fails, the server's status message is shown
                        // beneath the generic error.
                        if (respResult.CheckServiceSuccessWithRefreshIndicator)
                        {
                            // A response can pass the service check and still carry a non-SUCCESS
                            // status; that case gets the generic cannot-access notice, not the
                            // server's message.
                            if (respResult.status.status.ToStringDB() == "SUCCESS")
                            {
                                if (saveSuitResult != null)
                                {
                                    if (PrinoMex.Current.Language == "th")
                                    {
                                        saveSuitResult.investorTypeTH = riskType.Replace("Investor Type ", "");
                                    }
                                    else
                                    {
                                        // Only the field for the current language is overwritten;
                                        // the other language's investor type on the entity keeps
                                        // its earlier value.
                                        saveSuitResult.investorTypeEN = riskType.Replace("ประเภทนักลงทุน ", "");
                                    }

                                    // The local copy is updated only after the service reports
                                    // SUCCESS, so a failed confirmation leaves the stored profile
                                    // unchanged.
                                    LocalService.Task_Mutual.Update(saveSuitResult);
                                }


                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // Customers flagged for FATCA get the FATCA popup instead of
                                    // the success notice, and this page is not popped.
                                    if (PrinoMex.Current.CheckCustomerFATCA)
                                    {
                                        await Navigation.PushPopupAsync(FatcaPopup.Instance);
                                    }
                                    else
                                    {
                                        await NotifyCompleteEntity.PopAllPage(Navigation, new PopupNotifyEntity()
                                        {
                                            PopupContents = new List<PopupContentEntity>()
                                            {
                                                new PopupContentEntity()
                                                {
                                                    // The timestamp is the device's local time at
                                                    // confirmation, for example "05/03/2024 14:30", not
                                                    // a time returned by the service.
                                                    Title = StringResources.msg_success,
                                                    Content = $"{DebentureSuitResources.risk_complete}{Environment.NewLine}{DebentureSuitResources.suitability_saved}{Environment.NewLine}{Environment.NewLine}{DebentureSuitResources.riskProfile_save_date} {DateTime.Now.ToString("dd/MM/yyyy HH:mm")}",
                                                    Alignment = TextAlignment.Center
                                                }
                                            },
                                            IsNotifyMessage = true,
                                            NotifyInSecond = 5,

                                        });
                                    }
                                });
                            }
                            else
                            {
                                ExceptionHandler.OnNotifyException(StringResources.msg_error_cannot_access);
                            }
                        }
                        else
                        {
                            ExceptionHandler.OnNotifyException(StringResources.msg_error_cannot_access, respResult.statusmessage.ToString());
                        }
                    }
                }
                else
                {
                    // Open popups are closed before the summary page is pushed, so none is left
                    // above the new page.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PopAllPopupAsync();
                        // The customer info passed to the constructor and the page's own
                        // transaction object are carried forward to the summary step.
                        await Navigation.PushAsync(new DebentureRegistrationSummaryPage(saveCustInfoResult, transaction));
                    });
                }
            }
            catch (HttpRequestException)
            {
                ExceptionHandler.OnException(ErrorType.ServiceConnectionFail);
            }
            catch (Exception)
            {
                ExceptionHandler.OnNotifyException(StringResources.msg_error, StringResources.msg_error_plese_try_again);
            }
        }

        /// <summary>
        /// The primary button moves to the second column with a span of one, leaving the first
        /// column for the secondary button.
        /// </summary>
        void ConfigTwoButtonPage(string buttonSecondaryText, string buttonPrimaryText)
        {
            btnSecondary.Text = buttonSecondaryText;
            btnSecondary.IsVisible = true;

            Grid.SetColumn(btnPrimary, 1);
            Grid.SetColumnSpan(btnPrimary, 1);

            btnPrimary.Text = buttonPrimaryText;
        }

        /// <summary>
        /// The secondary button is hidden and the primary button spans both columns of the grid.
        /// </summary>
        void ConfigOneButtonPage(string buttonPrimaryText)
        {
            btnSecondary.IsVisible = false;
            Grid.SetColumn(btnPrimary, 0);
            Grid.SetColumnSpan(btnPrimary, 2);

            btnPrimary.Text = buttonPrimaryText;
        }
    }
}
