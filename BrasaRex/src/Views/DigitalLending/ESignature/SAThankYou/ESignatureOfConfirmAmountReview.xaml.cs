/*
 * Displays a read-only review of a loan disbursement request: name, installment, interest, term,
 * account numbers and due date. When confirmed, it runs a chain of service calls and then opens an
 * OTP page. The constructor keeps the application entity, fills the bound row lists from the
 * request-disburse entity, and only then makes the page its own binding context. The confirm
 * handler runs four calls in a fixed order: service availability, log summary insert, OTP request
 * and pre-request disburse. A shared process flag makes the first failure, or an empty OTP
 * reference, skip every later step. Error dialogs and navigation are posted to the main thread.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using static BrasaRex.Views.Custom.SyrorelOTPBox;
using static BrasaRex.Views.DigitalLending.Custom.DglAppReview;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature.SAThankYou
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureOfConfirmAmountReview : ContentPage
    {
        /// <summary>
        /// Starts true, and the only other assignment in this class, in OnScrolled, also sets it to
        /// true.
        /// </summary>
        private bool isNextButtonEnabled = true;
        /// <summary>
        /// Set by the constructor and read in ConfirmButton_Clicked for TransactionId, DGLAppId and
        /// SMFRefID, and also handed to the OTP callback.
        /// </summary>
        private DGLApplicationEntity _application;

        /// <summary>
        /// The setter raises OnPropertyChanged with the caller's member name, so bindings to
        /// IsNextButtonEnabled refresh on every assignment.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get => isNextButtonEnabled;
            set
            {
                this.isNextButtonEnabled = value;
                OnPropertyChanged();
            }
        }

        private string txtFinalApprove;
        public string TxtFinalApprove 
        { 
            get => txtFinalApprove; 
            set
            {
                this.txtFinalApprove = value;
                OnPropertyChanged();
            } 
        }

        /// <summary>
        /// Each Info_ list holds the Subject/Detail rows for one section. Because these are plain
        /// lists, Clear and Add raise no notification; only replacing a whole list through its
        /// setter does. That is why CreateDataNew fills them before the binding context is
        /// assigned.
        /// </summary>
        private List<DataModel> infoName = new List<DataModel>();
        public List<DataModel> Info_Name
        {
            get => infoName;
            set
            {
                this.infoName = value;
                OnPropertyChanged();
            }
        }

        private List<DataModel> infoInstallment = new List<DataModel>();
        public List<DataModel> Info_Installment
        {
            get => infoInstallment;
            set
            {
                this.infoInstallment = value;
                OnPropertyChanged();
            }
        }

        private List<DataModel> infoInterest = new List<DataModel>();
        public List<DataModel> Info_Interest
        {
            get => infoInterest;
            set
            {
                this.infoInterest = value;
                OnPropertyChanged();
            }
        }

        private List<DataModel> infoTerm = new List<DataModel>();
        public List<DataModel> Info_Term
        {
            get => infoTerm;
            set
            {
                this.infoTerm = value;
                OnPropertyChanged();
            }
        }

        private List<DataModel> infoAccountNumber = new List<DataModel>();
        public List<DataModel> Info_AccountNumber
        {
            get => infoAccountNumber;
            set
            {
                this.infoAccountNumber = value;
                OnPropertyChanged();
            }
        }

        private List<DataModel> infoDebitAccountNumber = new List<DataModel>();
        public List<DataModel> Info_DebitAccountNumber
        {
            get => infoDebitAccountNumber;
            set
            {
                this.infoDebitAccountNumber = value;
                OnPropertyChanged();
            }
        }

        private List<DataModel> infoPayDueDate = new List<DataModel>();
        public List<DataModel> Info_PayDueDate
        {
            get => infoPayDueDate;
            set
            {
                this.infoPayDueDate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The order matters: store the application, load the XAML, fill the lists, then bind.
        /// Binding last lets the views read lists that are already populated.
        /// </summary>
        public ESignatureOfConfirmAmountReview(DGLApplicationEntity application, DGLRequestDisburseEntity requestDisburse)
        {
            try
            {
                _application = application;
                // This must run before CreateDataNew, because that method sets IsVisible on
                // LbTxtInstallment and LbTxtInterest, which exist only after the XAML is loaded.
                this.InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                CreateDataNew(requestDisburse);

                this.BindingContext = this;

            }
            catch (Exception ex)
            {
                // Any failure is only logged, so the page still opens with whatever rows were
                // filled before the exception.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Rebuilds every section from requestDisburse. Every member access is null-conditional, so
        /// a null request still yields one row per single-value section, with a null detail passed
        /// to Helper.ToNewLine.
        /// </summary>
        private void CreateDataNew(DGLRequestDisburseEntity requestDisburse)
        {
            Info_Name.Clear();
            Info_Name.Add(new DataModel
            {
                Subject = IFinResources.esig_confirm_amount_review_txt_name,
                Detail = Helper.ToNewLine(requestDisburse?.NAME)
            });

            // The final-approve text is trimmed before being stored, and the setter notifies its
            // binding.
            TxtFinalApprove = Helper.Trim(requestDisburse?.FINAL_APPROVE);


            // This is true only when InstallmentList has more than one item; a null list compares
            // as false. For example, a Count of 3 gives three rows labelled by each item's LABEL.
            // A Count of 1 gives one row with the resource label and item 0's VALUE. A Count of 0
            // or a null list gives the resource label with a null detail.
            var withList = requestDisburse?.InstallmentList?.Count > 1;
            Info_Installment.Clear();
            if (withList)
            {
                // The section label is made visible only in the multi-row case; nothing here hides
                // it, so otherwise it keeps its XAML state.
                LbTxtInstallment.IsVisible = true;
                foreach (var item in requestDisburse?.InstallmentList)
                {
                    Info_Installment.Add(new DataModel
                    {
                        Subject = Helper.ToNewLine(item.LABEL),
                        Detail = Helper.ToNewLine(item.VALUE),
                    });
                }
            }
            else
            {
                Info_Installment.Add(new DataModel
                {
                    Subject = IFinResources.esig_confirm_amount_review_txt_installment,
                    Detail = Helper.ToNewLine(requestDisburse?.InstallmentList?.Count > 0 ? requestDisburse.InstallmentList[0].VALUE : null)
                });
            }

            Info_Interest.Clear();
            // The interest layout follows the installment count, not InterestList's own count.
            // InterestList is iterated as-is, so it must be non-null whenever InstallmentList has
            // more than one item.
            if (withList)
            {
                LbTxtInterest.IsVisible = true;
                foreach (var item in requestDisburse?.InterestList)
                {
                    Info_Interest.Add(new DataModel
                    {
                        Subject = Helper.ToNewLine(item.LABEL),
                        Detail = Helper.ToNewLine(item.VALUE),
                    });
                }
            }
            else
            {
                Info_Interest.Add(new DataModel
                {
                    Subject = IFinResources.esig_confirm_amount_review_txt_interest,
                    Detail = Helper.ToNewLine(requestDisburse?.InterestList?.Count > 0 ? requestDisburse.InterestList[0].VALUE : null)
                });
            }

            Info_Term.Clear();
            Info_Term.Add(new DataModel
            {
                Subject = IFinResources.esig_confirm_amount_review_txt_term,
                Detail = Helper.ToNewLine(requestDisburse?.TERM)
            });

            Info_AccountNumber.Clear();
            Info_AccountNumber.Add(new DataModel
            {
                Subject = IFinResources.esig_confirm_amount_review_txt_account_number,
                Detail = Helper.ToNewLine(requestDisburse?.ACCOUNT_NUMBER)
            });

            Info_DebitAccountNumber.Clear();
            Info_DebitAccountNumber.Add(new DataModel
            {
                Subject = IFinResources.esig_confirm_amount_review_txt_debit_account_number,
                Detail = Helper.ToNewLine(requestDisburse?.DEBIT_ACCOUNT)
            });

            Info_PayDueDate.Clear();
            Info_PayDueDate.Add(new DataModel
            {
                Subject = IFinResources.esig_confirm_amount_review_txt_paydue_date,
                Detail = Helper.ToNewLine(requestDisburse?.PAYDUE_DATE)
            });
        }

        /// <summary>
        /// Each time the page appears, it sets the tracking title and posts a page-view tag.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                this.Title = "ConfirmLoanAmount";
                IFinHelper.TagPostPageView(this, null);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so the page can be left only through
        /// BackButton_Clicked or navigation from the confirm flow.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// This enables the next button once the viewport is within 21 units of the content's end.
        /// For example, with content 1000, view 800 and ScrollY 185, 1000 - 800 - 185 = 15, which
        /// is below 21, so the button is enabled.
        /// </summary>
        void OnScrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // If the sender is not a ScrollView, scv is null; the resulting exception is
                // caught and logged.
                var scv = sender as ScrollView;

                if (
                        (scv.ContentSize.Height
                        - scv.Height
                        - e.ScrollY)
                        < 21
                    )
                {
                    IsNextButtonEnabled = true;
                }

                // Resetting the binding context on every scroll event makes all bindings re-read
                // this page's properties.
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Each step runs only while process is still true. Every failing step sets it to false and
        /// shows its error on the main thread, so later calls are skipped.
        /// </summary>
        async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                IFinHelper.TagPostEvent("ClickSubmitIFinDocumentSigning", "confirm");

                string otpReferrenceNo = "";
                bool process = true;
                // The full-screen waiting sign stays up across all the awaited calls and is taken
                // down in the finally block.
                FullWaitingSign.ShowWaitingSign(this);

                /////
                // Function Call : DGLLoan_ServiceAvailable
                /////
                if (process)
                {
                    var availableResult = await PrinoMex.Current.Connection.DGLLoan_ServiceAvailable();
                    // When the service is unavailable, the waiting sign is removed before the
                    // alert shows; the finally block removes it again.
                    if (availableResult.IsError())
                    {
                        process = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            await IFinHelper.ShowServiceAvailableDisplayAlert(this, availableResult, false);
                        });
                    }
                }

                /////
                // Function Call : IFinESigInsertLogSummary
                /////
                if (process)
                {
                    // A fixed message code and the "Y" flag are sent together with the
                    // application's transaction id.
                    var MessageCodeInsertLogSummary = "EIFIN024";
                    var submitConsent = await PrinoMex.Current.Connection.IFinESigInsertLogSummary(_application.TransactionId, MessageCodeInsertLogSummary, "Y");
                    if (submitConsent.IsError())
                    {
                        process = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The IsUnsuccessPage flag decides between navigating to
                            // ESignatureNDIDUnsuccessPage through PushAndRemoveNavigationStack and
                            // showing an error alert on this page.
                            if (submitConsent.IsUnsuccessPage.Value)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(submitConsent, null), 1);
                            }
                            else
                            {
                                await IFinHelper.ShowErrorDisplayAlert(this, submitConsent, false);
                            }
                        });
                    }
                }




                /////
                // Function Call : IFinEnhancementGetOTP
                /////
                if (process)
                {
                    var result = await PrinoMex.Current.Connection.IFinEnhancementGetOTP();
                    if (result.IsError())
                    {
                        process = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        });
                    }
                    else
                    {
                        otpReferrenceNo = Helper.Trim(result.ResultValue);
                        // An empty trimmed reference stops the flow without showing any message,
                        // so no disbursement pre-request is sent.
                        process = !Helper.IsNoValue(otpReferrenceNo);
                    }

                }

                /////
                // Function Call : IFinApplicationSign_PreRequestDisburse
                /////
                if (process)
                {
                    var result = await PrinoMex.Current.Connection.IFinApplicationSign_PreRequestDisburse(_application.DGLAppId);
                    if (result.IsError())
                    {
                        process = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        });
                    }
                    else
                    {
                        // The OTP page receives the reference returned by the OTP step and a
                        // MyOTPCallback built from the application and its SMFRefID. The remaining
                        // arguments are passed positionally as written.
                        var otpPage
                            = new ConfirmOTPNewPage(
                                    IFinResources.ifin_app_sign_back2lang
                                    , StringResources.OTPPage_header_page_thaionly
                                    , otpReferrenceNo
                                    , new MyOTPCallback(_application, _application.SMFRefID)
                                    , OTPFlow.Normal
                                    , null
                                    , null
                                    , true
                                    , false
                                    , false
                                );

                        // The push is posted to the main thread, so this handler can reach its
                        // finally block before the navigation actually runs.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithTabBar(this, otpPage);
                        });


                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // This runs on every path, including exceptions and early stops, so the waiting
                // sign is always removed when the handler ends.
                FullWaitingSign.RemoveWaitingSign(this);
            }

        }

    }
}
