/*
 * Builds a failure screen for the e-signature lending flow and sets its title, message, image and
 * buttons from the error code of a result entity. The constructor keeps any title passed in and
 * the result's own message, then loads the XAML, hides the navigation bar and switches on the
 * uppercased code. Most cases fill in a resource message only when the result gave none, then call
 * a per-code method. That method sets the title, image and Done text, and may add a second button
 * or start a background task. The task either deletes the draft (first on the server, then
 * locally) or sends a drop lead to telesales and then deletes the draft. Both click handlers
 * branch again on the same stored code to choose where to go next. Draft ids and applicant data
 * come from the shared IFinModel and IFinSaveDraftModel singletons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.DialogMessage;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ESignatureNDIDUnsuccessPage : ContentPage
    {

        /// <summary>
        /// Uppercased copy of the result's error code. It is set once in the constructor and read
        /// by both click handlers, so both use the same code the layout was built from.
        /// </summary>
        private string errorCode;

        /// <summary>
        /// The result entity the page was built for; only its ErrorMessage and ErrorCode are read.
        /// </summary>
        private BaseEntity _result;
        /// <summary>
        /// Raises a change notification so any label bound to it updates when a per-code method
        /// replaces the message after the page has loaded.
        /// </summary>
        public string ResultMessage
        {
            set { resultMessage = value; OnPropertyChanged("ResultMessage"); }
            get { return resultMessage; }
        }
        /// <summary>
        /// Stays null unless the caller passes a title or the chosen per-code method assigns one;
        /// it raises change notifications like ResultMessage.
        /// </summary>
        public string ResultTitle
        {
            set { resultTitle = value; OnPropertyChanged("ResultTitle"); }
            get
            {
                return resultTitle;
            }
        }
        /// <summary>
        /// Created with the page but shown only when AddCancelButton styles it, wires its handler
        /// and places it in the second grid column.
        /// </summary>
        Button cancelButton = new Button();
        private string resultTitle;
        private string resultMessage;

        /// <summary>
        /// The result and its ErrorCode are dereferenced right away, so neither may be null. An
        /// empty or missing titleText leaves the title to the per-code method.
        /// </summary>
        public ESignatureNDIDUnsuccessPage(BaseEntity result,
            string titleText = null)
        {
            _result = result;

            // A caller title survives only for codes whose method does not set ResultTitle. For
            // example, M0672 keeps it, but M0560 replaces it with the age-condition title.
            if (!string.IsNullOrEmpty(titleText))
            {
                ResultTitle = titleText;
            }
            // The server message takes priority; each case below falls back to its own resource
            // text only when this left ResultMessage empty.
            if (!string.IsNullOrEmpty(_result.ErrorMessage))
            {
                ResultMessage = _result.ErrorMessage;
            }

            // Uppercasing lets lower- or mixed-case codes match the uppercase case labels: "m0560"
            // becomes "M0560".
            errorCode = _result.ErrorCode.ToUpper();

            // Must run before the switch, because the per-code methods write to DoneButton,
            // FlowCompleted and ButtonGrid, which the XAML creates.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            switch (errorCode)
            {
                // M0377 and NDID_TIMEOUT_EXCEED share the same fallback message and handler. The
                // Done style set here is set again by AddCancelButton inside that handler.
                case "M0377":
                    DoneButton.SetDynamicResource(Button.StyleProperty, "Style-Button-Secondary");
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m0377;
                    }
                    ErrorCodeM0377();
                    break;
                case "NDID_TIMEOUT_EXCEED":
                    DoneButton.SetDynamicResource(Button.StyleProperty, "Style-Button-Secondary");
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m0377;
                    }
                    ErrorCodeM0377();
                    break;
                // From here on, cases that do not set DoneButton's style keep the XAML default
                // until their handler says otherwise.
                case "M0560":
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m0560;
                    }
                    ErrorCodeM0560();
                    break;
                case "M0562":
                    DoneButton.SetDynamicResource(Button.StyleProperty, "Style-Button-Secondary");
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m0562;
                    }
                    ErrorCodeM0562();
                    break;
                case "M0567":
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m0567;
                    }
                    ErrorCodeM0567();
                    break;
                case "M0568":
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m0568;
                    }
                    ErrorCodeM0568();
                    break;
                case "M0507":
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m0507;
                    }
                    ErrorCodeM0507();
                    break;
                case "M0597":
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m0597;
                    }
                    ErrorCodeM0597();
                    break;
                case "M0598":
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m0598;
                    }
                    ErrorCodeM0598();
                    break;
                case "M0602":
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m0602;
                    }
                    ErrorCodeM0602();
                    break;
                case "M0790":
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m0790;
                    }
                    ErrorCodeM0790();
                    break;
                case "M9987":
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m9987;
                    }
                    ErrorCodeM9987();
                    break;
                // M0620 falls back to the M9987 message text, while its handler shows the M0602
                // title.
                case "M0620":
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m9987;
                    }
                    ErrorCodeM0620();
                    break;
                case "M0630":
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m0630;
                    }
                    ErrorCodeM0630();
                    break;
                // Unlike the other cases, this overwrites the result's message unconditionally
                // with the income message from system config; ErrorIncomeSE then sets it again.
                case "ERRORINCOMESE":
                    ResultMessage = IFinSaveDraftModel.Instance.SystemConfig.MessageErrorIncomeTh;
                    ErrorIncomeSE();
                    break;
                // The cases from here to M0699 give no fallback message, so the page shows the
                // result's own message or nothing.
                case "M0674":
                    ErrorCodeM0674();
                    break;
                case "M0675":
                    ErrorCodeM0675();
                    break;
                case "M0676":
                    ErrorCodeM0676();
                    break;
                case "M0677":
                    ErrorCodeM0677();
                    break;
                case "M0679":
                    ErrorCodeM0679();
                    break;
                case "M0681":
                    ErrorCodeM0681();
                    break;
                case "M0791":
                    ErrorCodeM0791();
                    break;
                case "FATCAYES":
                    ErrorCodeFATCAYES();
                    break;
                case "M0672":
                    ErrorCodeM0672();
                    break;
                case "M0695":
                    ErrorCodeM0695();
                    break;
                case "M0697":
                    ErrorCodeM0697();
                    break;
                // Combined codes are matched as whole strings, so "M9987_M0620_M0602" is not
                // treated as any of its parts.
                case "M9987_M0620_M0602":
                    ErrorCodeM9987_M0620_M0602();
                    break;
                case "M0620_M0602":
                    ErrorCodeM0620_M0602();
                    break;
                case "M0698":
                    ErrorCodeM0698();
                    break;
                case "M0699":
                    ErrorCodeM0699();
                    break;
                // M0746 reuses the M0567 message text as its fallback.
                case "M0746":
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.esig_errorcode_m0567;
                    }
                    ErrorCodeM0746();
                    break;
                // The fallback message for this code comes from a calculation resource rather than
                // an esig_errorcode entry.
                case "ERRORCODEAUCUSTOMER":
                    DoneButton.SetDynamicResource(Button.StyleProperty, "Style-Button-Secondary");
                    if (string.IsNullOrEmpty(ResultMessage))
                    {
                        ResultMessage = IFinResources.ifin_calculation2_success2;
                    }
                    ErrorCodeAUCustomer();
                    break;
                case "OTPLOCK":
                    ErrorCodeOTPLock();
                    break;
                case "M0003":
                    ErrorCodeM0003();
                    break;
                case "M0759":
                    ErrorCodeM0759();
                    break;
                case "M0760":
                    ErrorCodeM0760();
                    break;
                case "M0788":
                    ErrorCodeM0788();
                    break;
                // "0000" leaves the page with only what the constructor set: no image, no Done
                // text, no extra button.
                case "0000": break;
                // Any code not listed gets the generic image and a home label, with the result's
                // message kept as is.
                default:
                    DefaultErrorCode();
                    break;
            }
        }

        /// <summary>
        /// Adds a second button labelled with the register cancel text. CancelButton_Clicked sends
        /// M0377 straight to the overview or login page; NDID_TIMEOUT_EXCEED reaches the same end
        /// through its final fallback.
        /// </summary>
        private void ErrorCodeM0377()
        {
            ResultTitle = NDIDResources.unsuccess_title;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.alertFailed.png");
            DoneButton.Text = NDIDResources.existingapplication_button_start_over;
            string cancelText = RegisterResources.CANCEL;
            AddCancelButton(cancelText);
        }
        private void ErrorCodeM0560()
        {
            ResultTitle = IFinResources.esig_agesdonotmeetcondition;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.displayBigUnSusscess.png");
            DoneButton.Text = IFinResources.homebutton;
        }
        /// <summary>
        /// Adds the second button with its default callback label. Pressing it for M0562 saves a
        /// drop lead and opens the staff contact page.
        /// </summary>
        private void ErrorCodeM0562()
        {
            ResultTitle = IFinResources.esig_missingdataovertime;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.alertFailed.png");
            DoneButton.Text = IFinResources.homebutton;
            AddCancelButton();
        }
        /// <summary>
        /// The draft deletion is fire-and-forget on a pool thread, so the page shows without
        /// waiting. DeleteDraft catches and logs its own errors.
        /// </summary>
        private void ErrorCodeM0567()
        {
            ResultTitle = IFinResources.esig_qualificationsdonotmeetcondition;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.displayBigUnSusscess.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await DeleteDraft(); });
        }
        private void ErrorCodeM0746()
        {
            // Posts the analytics tag before building the same layout and draft deletion as M0567.
            IFinHelper.TagPostEvent("FailSBFDCondition", "FAIL");
            ResultTitle = IFinResources.esig_qualificationsdonotmeetcondition;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.displayBigUnSusscess.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await DeleteDraft(); });
        }
        /// <summary>
        /// The only handler that uses the nationality-specific home label for the Done button.
        /// </summary>
        private void ErrorCodeM0568()
        {
            ResultTitle = IFinResources.esig_nationalityisnotpass;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.displayBigUnSusscess.png");
            DoneButton.Text = IFinResources.nationallityhomebutton;
        }
        private void ErrorCodeM0507()
        {
            ResultTitle = IFinResources.esig_systemerror_title_m0507;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.displayBigTidDis.png");
            DoneButton.Text = IFinResources.homebutton;
        }
        /// <summary>
        /// Sends the drop lead in the background with isDeleteDraft true. That call also deletes
        /// the draft and, on an unsuccess-page error, replaces this page with a new one.
        /// </summary>
        private void ErrorCodeM0597()
        {
            ResultTitle = IFinResources.esig_title_errorcode_m0597;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.alertFailed.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }
        private void ErrorCodeM0598()
        {
            ResultTitle = IFinResources.esig_title_errorcode_m0598;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }
        private void ErrorCodeM0602()
        {
            ResultTitle = IFinResources.esig_title_errorcode_m0602;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }
        private void ErrorCodeM0790()
        {
            ResultTitle = IFinResources.esig_title_errorcode_m0790;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }
        private void ErrorCodeM9987()
        {
            ResultTitle = IFinResources.esig_title_errorcode_m9987;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.displayBigUnSusscess.png");
            DoneButton.Text = IFinResources.homebutton;
        }
        /// <summary>
        /// Shows the M0602 title but deletes the draft instead of sending a drop lead as M0602
        /// does.
        /// </summary>
        private void ErrorCodeM0620()
        {
            ResultTitle = IFinResources.esig_title_errorcode_m0602;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.alertFailed.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await DeleteDraft(); });
        }
        private void ErrorCodeM0630()
        {
            ResultTitle = IFinResources.esig_title_errorcode_m0630;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.displayBigTidDis.png");
            DoneButton.Text = IFinResources.homebutton;
        }
        /// <summary>
        /// Overwrites any server message with the M0788 resource and leaves the title as the caller
        /// gave it.
        /// </summary>
        private void ErrorCodeM0788()
        {
            ResultMessage = IFinResources.esig_message_errorcode_m0788;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.alertFailed.png");
            DoneButton.Text = IFinResources.homebutton;
        }
        /// <summary>
        /// Both title and message come from system config on the save-draft singleton, so a
        /// caller-supplied title is replaced here.
        /// </summary>
        private void ErrorIncomeSE()
        {
            ResultTitle = IFinSaveDraftModel.Instance.SystemConfig.TitleErrorIncomeTh;
            ResultMessage = IFinSaveDraftModel.Instance.SystemConfig.MessageErrorIncomeTh;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.alertFailed.png");
            DoneButton.Text = IFinResources.homebutton;
        }
        /// <summary>
        /// Sets no title, so the page shows the caller's title or none. The drop lead and draft
        /// deletion run in the background.
        /// </summary>
        private void ErrorCodeM9987_M0620_M0602()
        {
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }
        private void ErrorCodeM0620_M0602()
        {
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }
        private void ErrorCodeM0698()
        {
            ResultTitle = IFinResources.system_temporarily_closed;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
        }
        private void ErrorCodeM0699()
        {
            ResultTitle = IFinResources.system_temporarily_closed;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
        }
        /// <summary>
        /// Overrides both title and message regardless of what the result carried, then posts the
        /// OTP-lock analytics event.
        /// </summary>
        private void ErrorCodeOTPLock()
        {
            ResultTitle = IFinResources.esig_title_errorcode_otplock;
            ResultMessage = IFinResources.esig_msg_errorcode_otplock;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;

            IFinHelper.TagPostEvent("iFinSuccessError", "IFinOTPLock");
        }
        /// <summary>
        /// Fallback layout for unknown codes: generic image and home label, with title and message
        /// left untouched.
        /// </summary>
        private void DefaultErrorCode()
        {
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
        }
        /// <summary>
        /// The second button is labelled unlock and, in CancelButton_Clicked, opens the OTP unlock
        /// menu. Page-view and event analytics are posted as the page is built.
        /// </summary>
        private void ErrorCodeM0003()
        {
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            string cancelText = IFinResources.ifinunlock;
            AddCancelButton(cancelText);

            PrinoMex.Current.PostPageView("iFinSuccessError", "ConfirmPIN");
            PrinoMex.Current.PostEvent("ConfirmPIN", "iFinSuccessError", "IFinPINLock");
        }
        private void ErrorCodeM0759()
        {
            // Looks up a list of values under "M0759", keyed by whether the flow is new-customer,
            // and shows its first entry as the title. A null or empty list falls back to the fixed
            // literal title.
            List<string> lovName = IFinHelper.GetListLovName("M0759", IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer);
            ResultTitle = lovName != null && lovName.Count() > 0 ? lovName[0] : "ระบบทำรายการไม่สำเร็จ";
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }

        /// <summary>
        /// Same lookup and fallback as M0759, keyed by "M0760".
        /// </summary>
        private void ErrorCodeM0760()
        {
            List<string> lovName = IFinHelper.GetListLovName("M0760", IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer);
            ResultTitle = lovName != null && lovName.Count() > 0 ? lovName[0] : "ระบบทำรายการไม่สำเร็จ";
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }

        /// <summary>
        /// Uses two independent try blocks, so a failed remote delete still clears local data.
        /// Errors are only logged and the method returns true on every path that completes.
        /// </summary>
        private async Task<bool> DeleteDraft()
        {
            try
            {
                // The remote delete goes to the new-customer or iFin endpoint according to the
                // flow. Both take the shared DraftId and LatestSavePoint.
                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    await PrinoMex.Current.Connection.NewESignatureDeleteDraft(
                           IFinModel.Instance.DraftId,
                           IFinModel.Instance.LatestSavePoint);
                    
                }
                else {
                    await PrinoMex.Current.Connection.IFinDeleteDraft(
                        IFinModel.Instance.DraftId,
                        IFinModel.Instance.LatestSavePoint);
                }
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }

            //Local Draft
            try
            {

                // Clears the in-memory e-signature data first, then removes every stored draft.
                IFinSaveDraftModel.Instance.ClearESignatureData();
                IFinHelper.DeleteAllDraft();
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
            return true;
        }

        /// <summary>
        /// Turns the single Done button into a pair. It adds a star-width column, puts cancelButton
        /// in column 1, row 0, styles it primary and makes Done secondary. Each call adds another
        /// column and another Clicked subscription, but the constructor reaches at most one caller
        /// per page.
        /// </summary>
        private void AddCancelButton(string cancelText = null)
        {
            cancelButton.SetDynamicResource(Button.StyleProperty, "Style-Button-Primary");
            DoneButton.SetDynamicResource(Button.StyleProperty, "Style-Button-Secondary");
            ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // Only null selects the default callback label; an empty string is used as given.
            if (cancelText == null)
            {
                cancelButton.Text = IFinResources.ifin_calculation2_callback;
            }
            else
            {
                cancelButton.Text = cancelText;
            }
            cancelButton.Clicked += CancelButton_Clicked;
            ButtonGrid.Children.Add(cancelButton, 1, 0);
        }

        /// <summary>
        /// Drop lead plus draft deletion in the background, with no title of its own.
        /// </summary>
        private void ErrorCodeM0672()
        {
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }

        /// <summary>
        /// Deletes the draft only; no drop lead is sent for M0674.
        /// </summary>
        private void ErrorCodeM0674()
        {
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.displayBigTidDis.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await DeleteDraft(); });
        }

        private void ErrorCodeM0675()
        {
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }

        private void ErrorCodeM0676()
        {
            ResultTitle = IFinResources.error_title_msg_kyc_notpass;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }

        /// <summary>
        /// M0677 and M0679 share this layout and draft-only deletion.
        /// </summary>
        private void ErrorCodeM0677()
        {
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await DeleteDraft(); });
        }

        private void ErrorCodeM0679()
        {
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await DeleteDraft(); });
        }

        private void ErrorCodeM0681()
        {
            // Uses the same fixed literal title as the M0759 and M0760 fallback.
            ResultTitle = "ระบบทำรายการไม่สำเร็จ";
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }

        private void ErrorCodeM0791()
        {
            ResultTitle = "ระบบทำรายการไม่สำเร็จ";
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }

        /// <summary>
        /// Deletes the draft without sending a drop lead and keeps the result's message.
        /// </summary>
        private void ErrorCodeFATCAYES()
        {
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.Common.displayBigUnSusscess.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await DeleteDraft(); });
        }

        private void ErrorCodeM0695()
        {
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }

        private void ErrorCodeM0697()
        {
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            Task.Run(async () => { await SendDropLeadToTelesale(true); });
        }

        /// <summary>
        /// Adds the second button with the callback label. Pressing it saves a drop lead and opens
        /// the staff contact page.
        /// </summary>
        private void ErrorCodeAUCustomer()
        {
            ResultTitle = IFinResources.ifinsuccesspage_applyunsuccess_title;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
            DoneButton.Text = IFinResources.homebutton;
            AddCancelButton();
        }

        /// <summary>
        /// Reads the draft id and applicant fields from the singletons and sends them to the
        /// telesales endpoint for the current flow. Then it optionally deletes the draft and
        /// reports whether the call succeeded. Exceptions from the connection calls are not caught
        /// here.
        /// </summary>
        public async Task<bool> SendDropLeadToTelesale(bool isDeleteDraft)
        {
            var draftId = IFinModel.Instance.DraftId;
            var th_First_Name = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name;
            var th_Last_Name = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name;
            var id_No = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
            var phone = IFinSaveDraftModel.Instance?.ESignSaveAllDataModel?.Phone;
            var email = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email;
            // The sub-scenario sent is the requested income converted to a string by
            // Helper.ObjToStr.
            string subScenario = Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income);
            var jobCategory = String.Empty;
            // Individual maps to "individual" and Juristic to "juristic"; any other category value
            // sends an empty string.
            switch (IFinSaveDraftModel.Instance.EsigJobCategory)
            {
                case ESignatureJobCategory.Individual: jobCategory = "individual"; break;
                case ESignatureJobCategory.Juristic: jobCategory = "juristic"; break;
            }

            var resultDropLead = new ResultEntity();
            if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
            {
                var result = await PrinoMex.Current.Connection.NewESignatureDropLeadToTelesale(
                draftId,
                th_First_Name,
                th_Last_Name,
                id_No,
                phone,
                email,
                jobCategory,
                subScenario);
                resultDropLead = result;
            }
            else
            {
                var result = await PrinoMex.Current.Connection.IFinESigDropLeadToTelesale(draftId, th_First_Name, th_Last_Name, id_No, phone, email, jobCategory, subScenario);
                resultDropLead = result;
            }
            
            

            // The draft is deleted before the result is checked, so it is cleared even when the
            // drop lead failed.
            if (isDeleteDraft)
            {
                await DeleteDraft();
            }

            // On error this returns false at once. Navigation is queued on the UI thread, because
            // callers run this from Task.Run and page navigation must happen on the main thread.
            if (resultDropLead.IsError())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (resultDropLead.IsUnsuccessPage == true)
                    {
                        // Opens a new unsuccess page built from the drop-lead result, so that
                        // result's own error code chooses the next layout.
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultDropLead), 1);
                    }
                });
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves a drop lead of type DOPA_ABNORMAL for the current flow while a waiting sign covers
        /// the page, and optionally deletes the draft. It returns true only when the save reports
        /// no error.
        /// </summary>
        public async Task<bool> SendDropLeadPersonalLoan(bool isDeleteDraft)
        {

            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                var saveDropLeadResult = new ResultEntity();
                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    var result = await PrinoMex.Current.Connection.NewESignatureSaveDropLead(
                        IFinModel.Instance.DraftId,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone_Other,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email,
                        Helper.ObjToStr(IFinDropLeadType.DOPA_ABNORMAL));
                    saveDropLeadResult = result;
                }
                else
                {
                    var result = await PrinoMex.Current.Connection.IFinSaveDropLead(
                        IFinModel.Instance.DraftId,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone_Other,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email,
                        Helper.ObjToStr(IFinDropLeadType.DOPA_ABNORMAL));
                    saveDropLeadResult = result;
                }



                // As in SendDropLeadToTelesale, the draft is deleted whether or not the save
                // succeeded.
                if (isDeleteDraft)
                {
                    await DeleteDraft();
                }

                if (saveDropLeadResult.IsError())
                {
                    // Only results flagged IsUnsuccessPage lead to the generic IFinSuccessPage in
                    // unsuccess mode; other errors just return false.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (saveDropLeadResult.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new IFinSuccessPage(
                            IFinSuccessPage.Mode.Unsuccess,
                            saveDropLeadResult.ErrorMessage,
                            IFinResources.errorsystem,
                            false,
                            true,
                            IFinResources.ifin_alertcancel), 1);
                        }
                    });
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
                return false;

            }
            finally
            {
                // Removes the waiting sign on every exit path, including the early false return.
                FullWaitingSign.RemoveWaitingSign(this);
            }

        }

        /// <summary>
        /// Decides where Done leads. An empty code, M0003, or any listed code goes to the overview
        /// or login page. Otherwise a missing profile or blank CustomerID does the same, and a
        /// signed-in customer gets a fresh main page. For example, "M0567" is not listed, so a
        /// signed-in user goes to the main page.
        /// </summary>
        private async void Done_Clicked(object sender, EventArgs eventArgs)
        {
            if (string.IsNullOrEmpty(errorCode)) { NavigationUtils.GoToOverviewPageOrLoginPage(); return; }

            if ("M0003".Equals(errorCode, StringComparison.OrdinalIgnoreCase)) { NavigationUtils.GoToOverviewPageOrLoginPage(); return; }

            // Entries are compared ignoring case, so "ErrorCodeAUCustomer" matches the stored
            // "ERRORCODEAUCUSTOMER".
            List<string> taskLists = new List<string>() { "NDID_TIMEOUT_EXCEED", "M0562", "M9987", "M0597", "M0598", "M0620", "M0790",
            "M0387","M0481","M0560","M0507","M0602","M0630","ERRORINCOMESE","M0672","M0674","M0675","M0676","M0677","M0679","M0681",
            "M0791","FATCAYES","M0695","M0697","ErrorCodeM9987_M0620_M0602", "ErrorCodeM0620_M0602","M0698","M0699","ErrorCodeAUCustomer",
            "M0759", "M0760"};
            // The loop does not stop early; it ORs every comparison, so the flag ends true if any
            // entry matches.
            var findListTask = false;
            foreach (var itemErrorLists in taskLists)
            {
                var result = itemErrorLists.Equals(errorCode, StringComparison.OrdinalIgnoreCase);
                findListTask = findListTask || result;
            }

            if (findListTask) { NavigationUtils.GoToOverviewPageOrLoginPage(); return; }


            if (PrinoMex.Current.CustomerProfile == null) { NavigationUtils.GoToOverviewPageOrLoginPage(); return; }

            // IsNullOrWhiteSpace also covers null and empty, so an ID of only spaces counts as no
            // customer.
            if (string.IsNullOrEmpty(PrinoMex.Current.CustomerProfile.CustomerID) || string.IsNullOrWhiteSpace(PrinoMex.Current.CustomerProfile.CustomerID))
            {
                NavigationUtils.GoToOverviewPageOrLoginPage();
                return;
            }
            else {
                // Replaces the navigation stack with a new main page, so the user cannot come back
                // to this error page.
                await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage());
            }

        }

        /// <summary>
        /// Runs only for codes whose handler called AddCancelButton: M0377, NDID_TIMEOUT_EXCEED,
        /// M0562, M0003 and ERRORCODEAUCUSTOMER. NDID_TIMEOUT_EXCEED matches none of the checks
        /// below and reaches the final call.
        /// </summary>
        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            if ("M0003".Equals(errorCode, StringComparison.OrdinalIgnoreCase))
            {
                await this.PushPageWithoutTabBar(new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UnlockOTPMenuCallBack(3, true)));
                return;
            }

            if ("M0377".Equals(errorCode, StringComparison.OrdinalIgnoreCase)) { NavigationUtils.GoToOverviewPageOrLoginPage(); return; }

            if ("M0562".Equals(errorCode, StringComparison.OrdinalIgnoreCase))
            {
                // SendDropLeadPersonalLoan shows and removes its own waiting sign, so a second one
                // is shown for the push. Its result is ignored, and the staff contact page opens
                // even if the save failed.
                await SendDropLeadPersonalLoan(true);
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PushPageWithoutTabBar(this, new StaffContactEndPage());
                FullWaitingSign.RemoveWaitingSign(this);
                return;
            }
            // Matches the stored uppercase "ERRORCODEAUCUSTOMER" because the comparison ignores
            // case. It follows the same save-then-push path as M0562.
            if ("ErrorCodeAUCustomer".Equals(errorCode, StringComparison.OrdinalIgnoreCase))
            {
                await SendDropLeadPersonalLoan(true);
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PushPageWithoutTabBar(this, new StaffContactEndPage());
                FullWaitingSign.RemoveWaitingSign(this);
                return;
            }

            NavigationUtils.GoToOverviewPageOrLoginPage();

        }


        /// <summary>
        /// Returning true consumes the hardware back button, so the user can leave only through the
        /// page's buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }



        protected override void OnAppearing()
        {
        }

    }

}
