/*
 * Collects the first page of a credit-card application's register details (marital status, email,
 * whether bills come by email, and mobile number) into the shared
 * RegisterDetailModel.Current.CreditCardPage1, then saves a server draft and moves to the next
 * page. Each time the page appears, Loading queues SetLayoutInitial on the main thread, which
 * restores the radio buttons, checkbox and entries from the model. The tap handlers write the
 * model at once, but the email and phone entries are copied into it only by SetRegisterModel,
 * inside NextButton_Clicked, after validation passes. The thaiOnly flag is fixed in the
 * constructor and switches the labels and alert texts to their _thaionly resources.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfCreditCardRegisterDetailPage1 : ContentPage
    {
        private bool _isIndicatorRunning;
        /// <summary>
        /// Raises PropertyChanged on every set so a XAML binding to it refreshes; Loading sets it
        /// only from the main thread.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        /// <summary>
        /// Embedded resource names for ImageSource.FromResource. PathImgOvel is the unselected
        /// radio image and PathImgtick the selected one; the tap handlers swap between these two.
        /// </summary>
        const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
        const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";
        const string PathCheck = "BrasaRex.Images.DigitalLending.path53.png";
        const string PathRectangle = "BrasaRex.Images.DigitalLending.rectangle.png";

        private ImageSource _imgyes0;
        /// <summary>
        /// Image for the upper radio option, which the code treats as single. The setter raises
        /// PropertyChanged, so assigning a new ImageSource in a tap handler redraws the bound
        /// image.
        /// </summary>
        public ImageSource imgYes0
        {
            get { return _imgyes0; }
            set
            {
                _imgyes0 = value;
                OnPropertyChanged(nameof(imgYes0));
            }
        }
        private ImageSource _imgno0;
        /// <summary>
        /// Image for the lower radio option, which the code treats as married.
        /// </summary>
        public ImageSource imgNo0
        {
            get { return _imgno0; }
            set
            {
                _imgno0 = value;
                OnPropertyChanged(nameof(imgNo0));
            }
        }

        private ImageSource _check;
        /// <summary>
        /// Set once in the constructor and not changed anywhere on this page.
        /// </summary>
        public ImageSource check
        {
            get { return _check; }
            set
            {
                _check = value;
                OnPropertyChanged(nameof(check));
            }
        }
        private ImageSource _rectangle;
        public ImageSource rectangle
        {
            get { return _rectangle; }
            set
            {
                _rectangle = value;
                OnPropertyChanged(nameof(rectangle));
            }
        }



        /// <summary>
        /// Computed once per page instance. A later change to the model's product or apply type
        /// does not update it.
        /// </summary>
        private bool thaiOnly;

        public DigitalLendingOfCreditCardRegisterDetailPage1()
        {
            // A null Product gives a null CompanyCode, so the comparison is false and thaiOnly
            // stays false.
            thaiOnly = RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard &&
                       RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO";

            try
            {
                // Both radio images start as the unselected circle; SetLayoutInitial later marks
                // one of them.
                imgYes0 = ImageSource.FromResource(PathImgOvel);
                imgNo0 = ImageSource.FromResource(PathImgOvel);
                check = ImageSource.FromResource(PathCheck);
                rectangle = ImageSource.FromResource(PathRectangle);
                InitializeComponent();

                // Must run after InitializeComponent, because the named labels and buttons only
                // exist once the XAML is loaded.
                if (thaiOnly)
                {
                    BackNavigationBar.Text = DigitalLendingCreditCardResources.back_thaionly;

                    TitleLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_main_title_thaionly;
                    SubTitleLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_subtitle_thaionly;
                    StatusCoupleLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_status_couple_thaionly;
                    StatusSingleLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_status_single_thaionly;
                    StatusMarriedLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_status_married_thaionly;
                    EmailLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_email_thaionly;
                    ReceiveEmailLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_need_receive_bill_from_email_thaionly;
                    MobileLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_mobile_phone_number_thaionly;
                    NextButton.Text = DigitalLendingCreditCardResources.next_thaionly;
                }

                NavigationPage.SetHasNavigationBar(this, false);
                // The XAML bindings resolve against this page's own properties, such as imgYes0
                // and IsIndicatorRunning.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                // An exception is only logged. The page can then show partly set up, for example
                // with the non-Thai texts even when thaiOnly is true.
                Helper.DebugError(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Not awaited, so OnAppearing returns at once and Loading runs on a thread-pool
                // thread. That is why its UI work is posted with BeginInvokeOnMainThread. It runs
                // on every appearance, including a return from page 2, so the fields are refilled
                // from the model each time.
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });
                
                // Called from the background thread that Task.Run started.
                FullWaitingSign.ShowWaitingSign(this);

                // BeginInvokeOnMainThread only queues the lambda. Loading does not wait for it, so
                // the finally block can remove the waiting sign before SetLayoutInitial has run.
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetLayoutInitial();

                    IsIndicatorRunning = false;
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void SetRegisterModel()
        {
            try
            {
                // The phone is stored exactly as the entry shows it. The email is passed through
                // Helper.Trim first.
                RegisterDetailModel.Current.CreditCardPage1.MobliePhoneNumber = EntryPhoneNumber.Text;
                RegisterDetailModel.Current.CreditCardPage1.Email = Helper.Trim(EntryEmail.Text);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void SetLayoutInitial()
        {
            try
            {
                // The stored flags are traced as follows. Single only selects the upper option,
                // married only selects the lower one, and neither set defaults to upper, which
                // also writes StatusSingle = true into the model. If both flags are true, neither
                // branch runs and both images stay as circles.
                if (RegisterDetailModel.Current.CreditCardPage1.StatusMarried || RegisterDetailModel.Current.CreditCardPage1.StatusSingle)
                {
                    if (RegisterDetailModel.Current.CreditCardPage1.StatusMarried == false && RegisterDetailModel.Current.CreditCardPage1.StatusSingle == true)
                    {
                        // The handlers never read sender or e, so null is passed for both.
                        LabelUpper0_Tapped(null, null);
                    }
                    else if (RegisterDetailModel.Current.CreditCardPage1.StatusMarried == true && RegisterDetailModel.Current.CreditCardPage1.StatusSingle == false)
                    {
                        LabelLower0_Tapped(null, null);
                    }
                }
                else
                {
                    LabelUpper0_Tapped(null, null);
                }

                EntryEmail.Text = RegisterDetailModel.Current.CreditCardPage1.Email;
                // Checkbox_Setter writes the same value back into the model, so
                // NeedInvoiceFromEmail is unchanged by restoring it.
                Checkbox_Setter(RegisterDetailModel.Current.CreditCardPage1.NeedInvoiceFromEmail);
                // The stored number is shown through SelectOptionModel.FixReplaceDisplay.
                // SetRegisterModel later stores the entry text as displayed.
                EntryPhoneNumber.Text = SelectOptionModel.FixReplaceDisplay(RegisterDetailModel.Current.CreditCardPage1.MobliePhoneNumber);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        private async void Checkbox_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The visibility of Checkboxtoggle is the checkbox state itself. Toggling it and
                // copying it into the model keeps the two equal.
                Checkboxtoggle.IsVisible = !Checkboxtoggle.IsVisible;

                RegisterDetailModel.Current.CreditCardPage1.NeedInvoiceFromEmail = Checkboxtoggle.IsVisible;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// An async void method, so SetLayoutInitial cannot await the error dialog this may show.
        /// </summary>
        private async void Checkbox_Setter(Boolean value)
        {
            try
            {
                Checkboxtoggle.IsVisible = value;

                RegisterDetailModel.Current.CreditCardPage1.NeedInvoiceFromEmail = value;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async void LabelUpper0_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgYes0 = ImageSource.FromResource(PathImgtick);
                imgNo0 = ImageSource.FromResource(PathImgOvel);
                // The two status flags are always written as a pair, keeping them mutually
                // exclusive after any tap.
                RegisterDetailModel.Current.CreditCardPage1.StatusSingle = true;
                RegisterDetailModel.Current.CreditCardPage1.StatusMarried = false;
                // Resets the underlines that NextButton_Clicked turns red. A missing
                // PinkishGrayColor key or a failed cast throws, and the exception lands in the
                // catch below.
                RadioButtonLineColor0.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
                RadioButtonLineColor1.Color = (Color)Application.Current.Resources["PinkishGrayColor"];

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }

        }

        private async void LabelLower0_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgYes0 = ImageSource.FromResource(PathImgOvel);
                imgNo0 = ImageSource.FromResource(PathImgtick);
                // The mirror of LabelUpper0_Tapped: it selects the lower image and sets married
                // instead of single.
                RegisterDetailModel.Current.CreditCardPage1.StatusSingle = false;
                RegisterDetailModel.Current.CreditCardPage1.StatusMarried = true;
                RadioButtonLineColor0.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
                RadioButtonLineColor1.Color = (Color)Application.Current.Resources["PinkishGrayColor"];

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            // No try/catch here, unlike the other handlers.
            await NavigationUtils.PopPage(this);
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The checks run in a fixed order: status, email present, email format, then
                // phone. The first one that fails marks its underline or shows its alert, then
                // returns, so only one alert appears per tap.
                if (!RegisterDetailModel.Current.CreditCardPage1.StatusMarried && !RegisterDetailModel.Current.CreditCardPage1.StatusSingle)
                {
                    RadioButtonLineColor0.Color = Color.Red;
                    RadioButtonLineColor1.Color = Color.Red;

                    if (thaiOnly)
                    {
                        // The alert text is a generic prefix, a space, then the field's label
                        // resource, so the message names the missing field.
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " +
                                               DigitalLendingCreditCardResources.registerdetail_page1_status_couple_thaionly,
                            DigitalLendingCreditCardResources.accept_thaionly);
                    }
                    else
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " +
                                               DigitalLendingCreditCardResources.registerdetail_page1_status_couple,
                            DigitalLendingCreditCardResources.accept);
                    }

                    return;
                }

                // An empty email leaves EmailLineColor red until SetToDefault or a later path
                // resets it.
                if (!Helper.ValidateNotNull(EntryEmail))
                {
                    EmailLineColor.Color = Color.Red;

                    if (thaiOnly)
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " +
                                               DigitalLendingCreditCardResources.registerdetail_page1_email_thaionly,
                            DigitalLendingCreditCardResources.accept_thaionly);
                    }
                    else
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " +
                                               DigitalLendingCreditCardResources.registerdetail_page1_email,
                            DigitalLendingCreditCardResources.accept);
                    }

                    return;
                }

                // Format check, reached only when the email is present. Its alert appends a
                // closing resource after the field name.
                if (!Helper.ValidateEmailZENVARO(EntryEmail))
                {
                    EmailLineColor.Color = Color.Red;

                    if (thaiOnly)
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " +
                                               DigitalLendingCreditCardResources.registerdetail_page1_email_thaionly + " " +
                                               DigitalLendingCreditCardResources.validate_message_textbox_end_thaionly,
                            DigitalLendingCreditCardResources.accept_thaionly);
                    }
                    else
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " +
                                               DigitalLendingCreditCardResources.registerdetail_page1_email + " " +
                                               DigitalLendingCreditCardResources.validate_message_textbox_end,
                            DigitalLendingCreditCardResources.accept);
                    }

                    return;
                }

                // The waiting sign is shown only from here on. Each early return below removes it,
                // except the M0361 draft-error path, which leaves it to navigation.
                FullWaitingSign.ShowWaitingSign(this);

                // Error codes that start with "X" get the generic error dialog built from the
                // result. Any other error, or a non-error result, falls through to the Result
                // check below.
                var resultCheckPhoneNumber = await Helper.CheckmobilenumberThai(EntryPhoneNumber);
                if (resultCheckPhoneNumber.IsError() &&
                    resultCheckPhoneNumber.ErrorCode.StartsWith("X"))
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, resultCheckPhoneNumber);
                    return;
                }

                // A false Result is shown as an invalid-number alert. Unlike the status and email
                // checks, it does not colour any underline.
                if (!resultCheckPhoneNumber.Result)
                {
                    FullWaitingSign.RemoveWaitingSign(this);

                    if (thaiOnly)
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " +
                                               DigitalLendingCreditCardResources.registerdetail_page1_mobile_phone_number_thaionly + " " +
                                               DigitalLendingCreditCardResources.validate_message_textbox_end_thaionly,
                            DigitalLendingCreditCardResources.accept_thaionly);
                    }
                    else
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " +
                                               DigitalLendingCreditCardResources.registerdetail_page1_mobile_phone_number + " " +
                                               DigitalLendingCreditCardResources.validate_message_textbox_end,
                            DigitalLendingCreditCardResources.accept);
                    }

                    return;
                }

                // The entries reach the shared model only at this point, after every check has
                // passed.
                SetRegisterModel();
                // Save point 4 is sent with the draft request. The M0361 path below lowers it to 3
                // before the local save.
                RegisterDetailModel.Current.LatestSavePoint = 4;
                // The arguments are the apply type as an int, the product id, the save point, the
                // current draft id (possibly empty on a first save), null, 1 and null.
                ResultEntity resultDraft =
                    await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage(
                        (int)RegisterDetailModel.Current.ApplyType,
                        RegisterDetailModel.Current.Product.ProductId,
                        RegisterDetailModel.Current.LatestSavePoint,
                        RegisterDetailModel.Current.DraftId,
                        null, 1, null);
                if (resultDraft.IsError())
                {
                    if (resultDraft.ErrorCode == "M0361")
                    {
                        RegisterDetailModel.Current.LatestSavePoint = 3;
                        // On M0361 the draft is still saved locally at save point 3. The user is
                        // then shown a not-completed message and sent to the request-document
                        // page, with 2 passed to the navigation helper.
                        RegisterDetailModel.Current.DraftFileModel =
                            RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);

                        await DisplayAlert(null,
                            thaiOnly ? DigitalLendingCreditCardResources.register_document_not_completed_thaionly : DigitalLendingCreditCardResources.register_document_not_completed,
                            thaiOnly ? DigitalLendingCreditCardResources.accept_thaionly : DigitalLendingCreditCardResources.accept);
                        await NavigationUtils.PushAndRemoveNavigationStack(this,
                            new DigitalLendingOfCreditCardRequestDocumentPage(), 2);
                        return;
                    }

                    // Any other draft error removes the waiting sign and shows the server result
                    // in the error dialog.
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, resultDraft);
                    return;
                }

                // ResultValue is read as "draftId|file" after trimming. For example, "ABC|xyz"
                // gives draftId "ABC" and fileBase64 "xyz". "ABC" alone gives draftId "ABC" and
                // fileBase64 "", because the Length checks cover the missing second part.
                string[] splitValue = Helper.Trim(resultDraft.ResultValue).Split('|');
                string draftId = splitValue != null && splitValue.Length >= 1
                    ? Helper.Trim(splitValue[0])
                    : "";
                string fileBase64 = splitValue != null && splitValue.Length >= 2
                    ? Helper.Trim(splitValue[1])
                    : "";

                // An existing draft id is kept; the id returned by the server is used only when
                // none was stored yet.
                if (Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
                {
                    RegisterDetailModel.Current.DraftId = draftId;
                }

                // Runs after DraftId is set, so the locally saved draft contains the id the server
                // assigned.
                RegisterDetailModel.Current.DraftFileModel =
                    RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);

                await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfCreditCardRegisterDetailPage2());

                // The sign is removed only after the push to page 2 has been awaited.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                // An exception is only logged here, with no dialog.
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// A public handler with the event-handler signature. It returns the email underline from
        /// red to the theme gray, posting the change to the main thread so it can be called from
        /// any thread.
        /// </summary>
        public void SetToDefault(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => 
            {
                EmailLineColor.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
            });
        }
    }
}
