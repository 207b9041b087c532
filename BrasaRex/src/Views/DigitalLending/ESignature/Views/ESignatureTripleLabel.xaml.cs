/*
 * Renders one step of a status flow as a row, driven by an ActionModel. Assigning Model runs
 * OnModelChanged, which copies the icon, header, formatted time, status text, link visibility and
 * background shade into change-notifying properties. Tapping the row branches on the model's
 * Status flags. The document-request branch checks the application data, sets shared draft and
 * feedback singletons, calls the PIN check service and pushes either a PIN confirmation page or
 * the photo document list. The confirm-amount branch pushes the amount review page. A waiting sign
 * on Model.PageX is shown when the tap starts and removed in finally.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature.Views;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureTripleLabel : StackLayout
    {
        /// <summary>
        /// Model is a bindable property, so OnModelChanged runs each time a binding or code assigns
        /// a new value. The default value is null.
        /// </summary>
        public static readonly BindableProperty ModelProperty = BindableProperty.Create("Model", typeof(ESignatureStatusImage.ActionModel), typeof(ESignatureTripleLabel), null, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(OnModelChanged));
        public ESignatureStatusImage.ActionModel Model
        {
            get { return (ESignatureStatusImage.ActionModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }
        /// <summary>
        /// Rebuilds every display property from the new model in one pass, so the row never mixes
        /// values from an old model and a new one.
        /// </summary>
        private static void OnModelChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as ESignatureTripleLabel;

            control.Model = (ESignatureStatusImage.ActionModel)newvalue;

            control.IconSource = control.Model.IconSource;
            control.HeaderDisplay = control.Model.Action;
            // When no action time is present this is an empty string. Otherwise it is the
            // formatted date followed by a fixed suffix.
            control.DateTimeDisplay = control.Model.ActionTime == null ? "" : ExtentionStaticClass.ToDateTimeStringFormatThaiOnly(control.Model.ActionTime.Value) + " น.";
            control.StatusDisplay = control.Model.ActionCurrentStatus;
            // The link shows only on the current step, when Status is present and at least one
            // button flag is set. For example, IsCurrentStep true with a Status whose flags are
            // both false hides the link, and so does IsCurrentStep false with both flags true.
            control.IsVisibleLink = (control.Model.IsCurrentStep && control.Model.Status != null && (control.Model.Status.IsButtonVisibleOfRequireDoc || control.Model.Status.IsButtonVisibleOfConfirmAmount));
            // Only the current step gets the shaded background; every other step is white.
            control.BackgroundColorX = (control.Model.IsCurrentStep ? Color.FromHex("#f3f3f3") : Color.White);

        }

        /// <summary>
        /// These are plain properties with backing fields. Each setter raises OnPropertyChanged so
        /// that any binding on the property refreshes.
        /// </summary>
        Color _backgroundColorX;
        public Color BackgroundColorX
        {
            get
            {
                return _backgroundColorX;
            }
            set
            {
                _backgroundColorX = value;
                OnPropertyChanged(nameof(BackgroundColorX));
            }
        }
        ImageSource _iconSource;
        public ImageSource IconSource
        {
            get
            {
                return _iconSource;
            }
            set
            {
                _iconSource = value;
                OnPropertyChanged(nameof(IconSource));
            }
        }
        string _headerDisplay;
        public string HeaderDisplay
        {
            get
            {
                return _headerDisplay;
            }
            set
            {
                _headerDisplay = value;
                OnPropertyChanged(nameof(HeaderDisplay));
            }
        }
        string _dateTimeDisplay;
        public string DateTimeDisplay
        {
            get
            {
                return _dateTimeDisplay;
            }
            set
            {
                _dateTimeDisplay = value;
                OnPropertyChanged(nameof(DateTimeDisplay));
            }
        }
        string _statusDisplay;
        public string StatusDisplay
        {
            get
            {
                return _statusDisplay;
            }
            set
            {
                _statusDisplay = value;
                OnPropertyChanged(nameof(StatusDisplay));
            }
        }
        bool _isVisibleLink;
        public bool IsVisibleLink
        {
            get
            {
                return _isVisibleLink;
            }
            set
            {
                _isVisibleLink = value;
                OnPropertyChanged(nameof(IsVisibleLink));
            }
        }
        /// <summary>
        /// Loads the compiled XAML for this control.
        /// </summary>
        public ESignatureTripleLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is an async void event handler, so exceptions cannot reach a caller. The try/catch
        /// here is the only place they are handled.
        /// </summary>
        private async void OnTripleLabelNext_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The waiting sign is shown before the first await, so it covers all the
                // validation and service calls that follow.
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(Model.PageX);
                // When both flags are true, the document-request branch wins because it is checked
                // first.
                if (Model.Status.IsButtonVisibleOfRequireDoc)
                {
                    BrasaRex.Views.DigitalLending.IFin.IFinHelper.TagPostEvent("ClickIFinApplicationStatusFlow", "REQUESTDOCUMENT");
                    // Without a document request id the flow stops after the alert, and finally
                    // removes the waiting sign.
                    if (string.IsNullOrEmpty(Model.DglApplication.SMFDocReqId))
                    {
                        await Model.PageX.DisplayAlert("", IFinResources.appstatuspage_status_errer_message_dont_have_docrequest_id, StringResources.error_button_ok);
                        return; // Not done until have document request id.
                    }
                    // This one check covers a missing list, a missing inner collection and an
                    // empty collection.
                    if (Model.DglApplication.DocumentList == null || Model.DglApplication.DocumentList.Document == null || Model.DglApplication.DocumentList.Document.Count == 0)
                    {
                        await Model.PageX.DisplayAlert("", IFinResources.appstatuspage_status_errer_message_dont_have + " " + IFinResources.appstatuspage_document_list_message + " " + IFinResources.appstatuspage_status_errer_message_wrong, StringResources.error_button_ok);
                        return;
                    }

                    // These shared singletons are set before any navigation, so the pages pushed
                    // later can read the route and reference number.
                    BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.appRoute = BrasaRex.Views.DigitalLending.IFin.IFinRoute.SubmitApp;
                    BrasaRex.Views.DigitalLending.IFin.IFinFeedBackModel.FeedBackModel.fenlarexRefNo = Model.DglApplication.FenlarexRefNo;

                    // The current page is captured before the service await, so the error dialogs
                    // and navigation below target the page that was showing when the row was
                    // tapped.
                    var currentPage = NavigationUtils.GetCurrentPage();
                    var transId = BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID;
                    var result = await PrinoMex.Current.Connection.ESignatureCheckCustomerLoginPIN(transId);
                    if (result.IsError())
                    {
                        // The error UI is queued on the main thread. The page choice depends on
                        // IsUnsuccessPage.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new ESignatureNDIDUnsuccessPage(result, "สมัครบริการไม่สำเร็จ"));
                                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(currentPage, result);
                                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                            }
                        });
                        return;
                    }

                    // A result value of "2" routes through PIN confirmation. The callback gets a
                    // new instance of the same page type that the else branch pushes directly.
                    if(result.ResultValue == "2")
                    {
                        ESignatureApplyLoanConfirmPinCallback callback = new ESignatureApplyLoanConfirmPinCallback(new TakePhoto.ESignatureTakePhotoDocList(false, false));
                        string header = StringResources.OTPBox_LoginPin;
                        string resendHeader = "";
                        SyrorelOTPBox.OTPFlow OTPFlow = SyrorelOTPBox.OTPFlow.PIN;
                        var otpPage = new ConfirmOTPNewPage(StringResources.button_back, header, resendHeader, callback, OTPFlow);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithTabBar(currentPage, otpPage);
                        });
                    }
                    else
                    {
                        // Any other result value skips the PIN step and pushes the document list
                        // onto Model.PageX.
                        await NavigationUtils.PushPageWithoutTabBar(Model.PageX, new TakePhoto.ESignatureTakePhotoDocList(false, false));
                    }
                }
                else if (Model.Status.IsButtonVisibleOfConfirmAmount)
                {
                    BrasaRex.Views.DigitalLending.IFin.IFinHelper.TagPostEvent("ClickIFinApplicationStatusFlow", "APPROVED");
                    await this.PushPageWithoutTabBar(new SAThankYou.ESignatureOfConfirmAmountReview(Model.DglApplication, Model.DglRequestDisburse));
                }
            }
            catch (Exception ex)
            {
                // On an exception the waiting sign is removed, the error is logged, and an error
                // dialog is shown on Model.PageX.
                FullWaitingSign.RemoveWaitingSign(Model.PageX); 
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(Model.PageX, ex);
            }
            finally
            {
                // This runs on every exit, including the early returns, so the waiting sign shown
                // at the start does not stay on Model.PageX.
                FullWaitingSign.RemoveWaitingSign(Model.PageX);
            }
        }
    }
}
