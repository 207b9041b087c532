/*
 * Shows the first credit card register detail step, where the user picks gender and marital status
 * and enters English first and last name, email, whether bills come by email, and a mobile number.
 * The page is its own binding context, and radio buttons are drawn through ImageSource properties
 * that raise change notifications. Each tap handler swaps those images and writes the choice into
 * RegisterDetailModel.Current.CreditCardPage1 at once. Each time the page appears, Loading posts
 * SetLayoutInitial to the main thread, which restores earlier choices by calling the same tap
 * handlers with null arguments and falls back to ConfirmProfileData for gender and names.
 * SetRegisterModel copies the four text entries back into the model.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Models;
using BrasaRex.Views.DigitalLending.CreditCard;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.Services;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRegisterDetailPage1_New : ContentPage
    {
        /// <summary>
        /// Backing field for IsIndicatorRunning; Loading sets it true and then false on the main
        /// thread.
        /// </summary>
        private bool _isIndicatorRunning = false;
        /// <summary>
        /// In every radio pair on this page, the Ovel image marks an unselected option and the tick
        /// image the selected one.
        /// </summary>
        private const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
        private const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";
        private const string PathCheck = "BrasaRex.Images.DigitalLending.path53.png";
        private const string PathRectangle = "BrasaRex.Images.DigitalLending.rectangle.png";
        /// <summary>
        /// Backing fields for the bound images; the constructor fills all six before
        /// InitializeComponent, so bindings never start on a null source.
        /// </summary>
        private ImageSource _imgyes0 = null;
        private ImageSource _imgno0 = null;
        private ImageSource _check = null;
        private ImageSource _imgMale = null;
        private ImageSource _imgFemale = null;
        private ImageSource _rectangle = null;
        /// <summary>
        /// Raises OnPropertyChanged on every set, so XAML bound to this page (BindingContext is
        /// this) sees the change.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        /// <summary>
        /// imgYes0 and imgNo0 form the marital status pair: LabelUpper0_Tapped puts the tick on
        /// imgYes0 for single, and LabelLower0_Tapped puts it on imgNo0 for married.
        /// </summary>
        public ImageSource imgYes0
        {
            get { return _imgyes0; }
            set
            {
                _imgyes0 = value;
                OnPropertyChanged("imgYes0");
            }
        }
        public ImageSource imgNo0
        {
            get { return _imgno0; }
            set
            {
                _imgno0 = value;
                OnPropertyChanged("imgNo0");
            }
        }
        /// <summary>
        /// check and rectangle are set once in the constructor, and no other code in this class
        /// changes them.
        /// </summary>
        public ImageSource check
        {
            get { return _check; }
            set
            {
                _check = value;
                OnPropertyChanged("check");
            }
        }
        /// <summary>
        /// imgMale and imgFemale form the gender pair, switched by GenderMale_Tapped and
        /// GenderFemale_Tapped.
        /// </summary>
        public ImageSource imgMale
        {
            get { return _imgMale; }
            set
            {
                _imgMale = value;
                OnPropertyChanged("imgMale");
            }
        }
        public ImageSource imgFemale
        {
            get { return _imgFemale; }
            set
            {
                _imgFemale = value;
                OnPropertyChanged("imgFemale");
            }

        }
        public ImageSource rectangle
        {
            get { return _rectangle; }
            set
            {
                _rectangle = value;
                OnPropertyChanged("rectangle");
            }

        }

        /// <summary>
        /// Computed once in the constructor; it only decides which label texts are shown.
        /// </summary>
        private bool thaiOnly;

        public DigitalLendingOfCreditCardRegisterDetailPage1_New()
        {
            // Thai-only labels apply only to a credit card application whose product company code
            // is "ZENVARO". A null Product yields false rather than throwing.
            this.thaiOnly = RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard
                && RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO";

            // All four radio images start unselected; SetLayoutInitial later ticks whatever choice
            // the model holds.
            imgYes0 = ImageSource.FromResource(PathImgOvel);
            imgNo0 = ImageSource.FromResource(PathImgOvel);
            imgMale = ImageSource.FromResource(PathImgOvel);
            imgFemale = ImageSource.FromResource(PathImgOvel);
            check = ImageSource.FromResource(PathCheck);
            rectangle = ImageSource.FromResource(PathRectangle);
            // The named labels and entries exist only after InitializeComponent, so the Thai-only
            // texts below must be set after this call.
            InitializeComponent();

            // When thaiOnly is false, the texts defined in XAML stay as they are.
            if (this.thaiOnly)
            {
                BackNavigationBar.Text = DigitalLendingCreditCardResources.back_thaionly;
                TitleLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_main_title_thaionly;
                SubTitleLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_subtitle_thaionly;
                lblFname.Text = DigitalLendingCreditCardResources.registerdetail_page5_name_en_thaionly;
                lblLname.Text = DigitalLendingCreditCardResources.registerdetail_page5_surname_en_thaionly;
                StatusGenderLabel.Text = DigitalLendingCreditCardResources.confirmprofile_gender_thaionly;
                StatusGenderMaleLabel.Text = DigitalLendingCreditCardResources.registerdetail_page5_gender_male_thaionly;
                StatusGenderFemaleLabel.Text = DigitalLendingCreditCardResources.registerdetail_page5_gender_female_thaionly;
                StatusCoupleLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_status_couple_thaionly;
                StatusSingleLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_status_single_thaionly;
                StatusMarriedLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_status_married_thaionly;
                EmailLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_email_thaionly;
                ReceiveEmailLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_need_receive_bill_from_email_thaionly;
                MobileLabel.Text = DigitalLendingCreditCardResources.registerdetail_page1_mobile_phone_number_thaionly;
                NextButton.Text = DigitalLendingCreditCardResources.next_thaionly;
            }

            // The system navigation bar is hidden; BackNavigationBar and BackButton_Clicked handle
            // going back instead.
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
        }

        /// <summary>
        /// Stores gender code "1". SetLayoutInitial calls this with null sender and args, which is
        /// fine because neither is read. Both line colors are reset to PinkishGrayColor. As async
        /// void it cannot be awaited, so any failure is logged and shown in an error dialog right
        /// here.
        /// </summary>
        private async void GenderMale_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgMale = ImageSource.FromResource(PathImgtick);
                imgFemale = ImageSource.FromResource(PathImgOvel);
                RegisterDetailModel.Current.CreditCardPage1.Gender = "1";
                RadioMaleButtonLineColor.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
                RadioFemaleButtonLineColor.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Mirror of GenderMale_Tapped, storing gender code "2" and moving the tick to imgFemale.
        /// </summary>
        private async void GenderFemale_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgFemale = ImageSource.FromResource(PathImgtick);
                imgMale = ImageSource.FromResource(PathImgOvel);
                RegisterDetailModel.Current.CreditCardPage1.Gender = "2";
                RadioMaleButtonLineColor.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
                RadioFemaleButtonLineColor.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Runs on every appearance, so fields are reloaded from the model each time the page comes
        /// back. Task.Run is not awaited, which means this catch only covers base.OnAppearing and
        /// scheduling; Loading handles its own errors.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        
        /// <summary>
        /// Runs on a thread pool thread, so every UI change is posted with
        /// Device.BeginInvokeOnMainThread. That call only queues work and does not wait, so the
        /// finally block that removes the waiting sign may run before SetLayoutInitial does.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });
                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetLayoutInitial();
                    IsIndicatorRunning = false;
                    // Sets the binding context to this again after the layout has been restored.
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

        /// <summary>
        /// Copies only the four text entries into the model. Gender, marital status and the
        /// email-bill flag are already written by their tap handlers when the user picks them.
        /// </summary>
        private void SetRegisterModel()
        {
            try
            {
                RegisterDetailModel.Current.CreditCardPage1.MobliePhoneNumber = EntryPhoneNumber.Text;
                RegisterDetailModel.Current.CreditCardPage1.Email = EntryEmail.Text;
                RegisterDetailModel.Current.CreditCardPage1.FnameENG = this.EntryFname.Text;
                RegisterDetailModel.Current.CreditCardPage1.LnameENG = this.EntryLname.Text;

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Marital status restore: if neither flag is set, or only StatusSingle is set, single is
        /// selected, so single is the default. If only StatusMarried is set, married is selected.
        /// If both are true, no handler runs and the images keep their current state, which is both
        /// unselected on first appearance.
        /// </summary>
        private void SetLayoutInitial()
        {
            try
            {
                if (RegisterDetailModel.Current.CreditCardPage1.StatusMarried ||
                    RegisterDetailModel.Current.CreditCardPage1.StatusSingle)
                {
                    if (!RegisterDetailModel.Current.CreditCardPage1.StatusMarried &&
                        RegisterDetailModel.Current.CreditCardPage1.StatusSingle)
                    {
                        LabelUpper0_Tapped(null, null);
                    }
                    else if (RegisterDetailModel.Current.CreditCardPage1.StatusMarried &&
                        !RegisterDetailModel.Current.CreditCardPage1.StatusSingle)
                    {
                        LabelLower0_Tapped(null, null);
                    }
                }
                else
                {
                    LabelUpper0_Tapped(null, null);
                }
                // A stored gender takes precedence. If it is null or empty,
                // ConfirmProfileData.Extra_Gender.DglLovId is used with the same codes. Any code
                // other than "1" or "2" leaves both gender images unchanged.
                if (!string.IsNullOrEmpty(RegisterDetailModel.Current.CreditCardPage1.Gender))
                {
                    if (RegisterDetailModel.Current.CreditCardPage1.Gender == "1")
                    {
                        GenderMale_Tapped(null, null);
                    }
                    else if (RegisterDetailModel.Current.CreditCardPage1.Gender == "2")
                    {
                        GenderFemale_Tapped(null, null);
                    }
                }
                else if (RegisterDetailModel.Current.ConfirmProfileData != null 
                    && RegisterDetailModel.Current.ConfirmProfileData.Extra_Gender != null)
                {
                    if(RegisterDetailModel.Current.ConfirmProfileData.Extra_Gender.DglLovId == "1")
                    {
                        GenderMale_Tapped(null, null);
                    }
                    else if (RegisterDetailModel.Current.ConfirmProfileData.Extra_Gender.DglLovId == "2")
                    {
                        GenderFemale_Tapped(null, null);
                    }
                }
                EntryEmail.Text = RegisterDetailModel.Current.CreditCardPage1.Email;
                EntryFname.Text = RegisterDetailModel.Current.ConfirmProfileData != null ? ExtentionStaticClass.GetValueOrDefault(RegisterDetailModel.Current.ConfirmProfileData.Extra_FirstNameEn, "") : "";
                EntryLname.Text = RegisterDetailModel.Current.ConfirmProfileData != null ? ExtentionStaticClass.GetValueOrDefault(RegisterDetailModel.Current.ConfirmProfileData.Extra_LastNameEn, "") : "";
                // Checkbox_Setter also writes the value back to the model, so this restore leaves
                // NeedInvoiceFromEmail unchanged.
                Checkbox_Setter(RegisterDetailModel.Current.CreditCardPage1.NeedInvoiceFromEmail);
                // The stored number is shown through SelectOptionModel.FixReplaceDisplay rather
                // than raw.
                EntryPhoneNumber.Text = SelectOptionModel.FixReplaceDisplay(RegisterDetailModel.Current.CreditCardPage1.MobliePhoneNumber);
                if (RegisterDetailModel.Current.CreditCardPage1.FnameENG != null)
                {
                    EntryFname.Text = RegisterDetailModel.Current.CreditCardPage1.FnameENG;
                }
                if (RegisterDetailModel.Current.CreditCardPage1.LnameENG != null)
                {
                    EntryLname.Text = RegisterDetailModel.Current.CreditCardPage1.LnameENG;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// The visibility of Checkboxtoggle is the checkbox state itself: a tap flips it and stores
        /// the new state as NeedInvoiceFromEmail.
        /// </summary>
        private async void Checkbox_Tapped(object sender, EventArgs e)
        {
            try
            {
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
        /// Sets the checkbox to an explicit state instead of toggling it; used when the layout is
        /// restored.
        /// </summary>
        private async void Checkbox_Setter(bool value)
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

        /// <summary>
        /// Selects single. StatusSingle and StatusMarried are always written together and opposite,
        /// which keeps exactly one set after any tap; SetLayoutInitial relies on that when it
        /// restores the choice.
        /// </summary>
        private async void LabelUpper0_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgYes0 = ImageSource.FromResource(PathImgtick);
                imgNo0 = ImageSource.FromResource(PathImgOvel);
                RegisterDetailModel.Current.CreditCardPage1.StatusSingle = true;
                RegisterDetailModel.Current.CreditCardPage1.StatusMarried = false;
                RadioButtonLineColor0.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
                RadioButtonLineColor1.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Selects married: the tick moves to imgNo0, StatusMarried becomes true and StatusSingle
        /// false.
        /// </summary>
        private async void LabelLower0_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgYes0 = ImageSource.FromResource(PathImgOvel);
                imgNo0 = ImageSource.FromResource(PathImgtick);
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

        /// <summary>
        /// Pops this page through NavigationUtils.PopPage.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }
    }
}
