/*
 * Shows a customer's profile for confirmation during a digital lending application and lets the
 * user agree or disagree with it. All its data lives in the shared RegisterDetailModel.Current.
 * The constructor reads the profile and the language flags from it, OnAppearing reloads a list of
 * values into it in the background, and the Agree handler later reads that list to map the
 * customer's title. Agree stays disabled until the checkbox is ticked. Agreeing opens a document
 * request page chosen by apply type, and disagreeing opens an error page that carries a product
 * name and a call-centre contact.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.CreditCard;
using Plugin.Permissions.Abstractions;
using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfConfirmProfilePage : ContentPage
    {
        private ImageSource _profileImg;
        private bool _isIndicatorRunning;
        /// <summary>
        /// The setter raises a change notification, so bindings to the profile image update
        /// whenever it is reassigned.
        /// </summary>
        public ImageSource ProfileImg
        {
            set
            {
                _profileImg = value;
                OnPropertyChanged("ProfileImg");
            }
            get { return _profileImg; }
        }

        /// <summary>
        /// This is a plain auto-property with no change notification, so the checkbox image and the
        /// Agree button are updated directly through UpdateAgreeButton rather than through
        /// bindings.
        /// </summary>
        public bool IsCheckBox { get; set; }
        public bool IsIndicatorRunning
        {
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
            get { return _isIndicatorRunning; }
        }
        public ConfirmProfileDataModel Model { get; set; }
        /// <summary>
        /// Set once in the constructor, after InitializeComponent. It picks the _thaionly variant
        /// of every resource string on this page.
        /// </summary>
        private bool thaiOnly;

        public DigitalLendingOfConfirmProfilePage()
        {
            try
            {
                Model = RegisterDetailModel.Current.ConfirmProfileData;
                ProfileImg = PrinoMex.Current.CustomerImageProfile;
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                thaiOnly = RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly;
                // Any apply type other than Loan, such as CreditCard, replaces the page wording
                // with credit-card text. For Loan the text from the XAML stays as it is.
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.ApplyType != DigitalLendingType.Loan)
                {
                    SetCreditCard();
                }
                // IsCheckBox is still false here, so the page opens with the empty checkbox image
                // and Agree disabled.
                UpdateAgreeButton(IsCheckBox);
                BindingContext = this;
                //Kyc
                var isKyc = RegisterDetailModel.Current.CustomerProfile.KycCustomer != null;
                // For KYC customers the English-name and gender rows are hidden. This runs after
                // SetCreditCard, so the NameTH text set here replaces the text SetCreditCard
                // assigned.
                if (RegisterDetailModel.Current != null && isKyc)
                {
                    NameEngRow.IsVisible = false;
                    GenderRow.IsVisible = false;

                    NameTH.Text = (thaiOnly) ? DigitalLendingResources.confirm_profile_name_th_nolang_thaionly : DigitalLendingResources.confirm_profile_name_th_nolang;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Every label gets either its _thaionly resource or its default resource, depending on
        /// thaiOnly.
        /// </summary>
        private void SetCreditCard()
        {
            BtnBack.Text = thaiOnly ? DigitalLendingCreditCardResources.back_thaionly : DigitalLendingCreditCardResources.back;
            TitleLabel.Text = (thaiOnly) ? DigitalLendingCreditCardResources.confirmprofile_title_thaionly : DigitalLendingCreditCardResources.confirmprofile_title;
            NameTH.Text = (thaiOnly) ? DigitalLendingCreditCardResources.confirmprofile_name_th_thaionly : DigitalLendingCreditCardResources.confirmprofile_name_th;
            NameEN.Text = (thaiOnly) ? DigitalLendingCreditCardResources.confirmprofile_name_en_thaionly : DigitalLendingCreditCardResources.confirmprofile_name_en;
            DOB.Text = (thaiOnly) ? DigitalLendingCreditCardResources.confirmprofile_dob_thaionly : DigitalLendingCreditCardResources.confirmprofile_dob;
            CitizenID.Text = (thaiOnly) ? DigitalLendingCreditCardResources.confirmprofile_citizenid_thaionly : DigitalLendingCreditCardResources.confirmprofile_citizenid;
            Gender.Text = (thaiOnly) ? DigitalLendingCreditCardResources.confirmprofile_gender_thaionly : DigitalLendingCreditCardResources.confirmprofile_gender;
            Nationality.Text = (thaiOnly) ? DigitalLendingCreditCardResources.confirmprofile_nationality_thaionly : DigitalLendingCreditCardResources.confirmprofile_nationality;
            LbCheckBox.Text = (thaiOnly) ? DigitalLendingCreditCardResources.confirmprofile_submitcheck_thaionly : DigitalLendingCreditCardResources.confirmprofile_submitcheck;
            AgreeButton.Text = (thaiOnly) ? DigitalLendingCreditCardResources.agree_thaionly : DigitalLendingCreditCardResources.agree;
            DisagreeButton.Text = (thaiOnly) ? DigitalLendingCreditCardResources.disagree_thaionly : DigitalLendingCreditCardResources.disagree;
        }

        /// <summary>
        /// Runs on a thread-pool thread because OnAppearing starts it through Task.Run, so every
        /// indicator and control change is marshalled with BeginInvokeOnMainThread. If the call
        /// fails, the indicator is cleared and ResponseDataLovList keeps whatever value it had
        /// before.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });

                var reg = RegisterDetailModel.Current;
                // The values are requested for the current apply type, cast to its integer value.
                // The result is stored on the shared model, where AgreeButton_Clicked uses it to
                // map the title name.
                reg.ResponseDataLovList = await PrinoMex.Current.Connection.DigitalLending_ListOfValue((int)RegisterDetailModel.Current.ApplyType);

                Device.BeginInvokeOnMainThread(() =>
                {
                    UpdateAgreeButton(IsCheckBox);
                    BindingContext = this;
                    IsIndicatorRunning = false;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = false;
                });
            }
        }

        /// <summary>
        /// Runs each time the page appears, including on return from pages pushed from here. So the
        /// page view is posted and the list of values is reloaded each time. The task is not
        /// awaited; Loading catches its own exceptions.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                PrinoMex.Current.PostPageView("iFinKYC", "ApplyIFin");

                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Flips the flag and passes the new value on, so the checkbox image and the Agree button's
        /// enabled state always change together.
        /// </summary>
        void OnCheckBoxClicked(object sender, System.EventArgs e)
        {
            try
            {
                IsCheckBox = !IsCheckBox;
                UpdateAgreeButton(IsCheckBox);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The image follows the IsCheckBox property while the enabled state follows the argument.
        /// Every caller passes IsCheckBox, so the two stay consistent.
        /// </summary>
        void UpdateAgreeButton(bool isActive)
        {
            try
            {
                BtnCheckBox.Source = IsCheckBox
                   ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png")
                   : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");

                AgreeButton.IsEnabled = isActive;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The analytics event is posted before the try, so it is recorded even when navigation
        /// fails. The finally block removes the waiting sign on both success and failure. An apply
        /// type that is neither CreditCard nor Loan only shows and removes the sign.
        /// </summary>
        private async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "ClickMelsatoIFinPersonalDataNext", "Y");
            try
            {
                FullWaitingSign.ShowWaitingSign(this);                
                if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                {
                    var page = new BrasaRex.Views.DigitalLending.CreditCard.DigitalLendingOfCreditCardRequestDocumentPage();
                    await NavigationUtils.PushPageWithoutTabBar(this, page);
                }
                else if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.Loan)
                {
                    string TitleNameStr;
                    // The title comes from the KYC record when there is one, and otherwise from
                    // the Thai prefix in CustInfoBus.
                    if(RegisterDetailModel.Current.CustomerProfile.KycCustomer != null)
                    {
                        TitleNameStr = RegisterDetailModel.Current.CustomerProfile.KycCustomer.TitleName;
                    }
                    else
                    {
                        TitleNameStr = RegisterDetailModel.Current.CustomerProfile.CustInfoBus.PrefixTH;
                    }

                    // Looks the title up in the TITLE_NAME category of the list that Loading
                    // fetched. When there is no match, TitleNameOption is set to null. When there
                    // is a match, both Key and Value are set to the lookup id.
                    var title = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "TITLE_NAME", TitleNameStr);
                    RegisterDetailModel.Current.Page1.TitleNameOption = title == null ? null : new SelectOptionModel() { Key = title.DglLovId, Value = title.DglLovId, NameTh = title.NameTh, NameEn = title.NameEn };
                    // The phone number is taken from the OTP mobile number, passed through
                    // FixReplaceDisplay.
                    RegisterDetailModel.Current.Page1.PhoneNumber = SelectOptionModel.FixReplaceDisplay(RegisterDetailModel.Current.CustomerProfile.CustInfoBus.MobileNoOTP);
                    RegisterDetailModel.Current.Page1.Email = RegisterDetailModel.Current.CustomerProfile.CustInfoBus.Email;

                    var page = new DigitalLendingOfRequestDocumentPage();
                    await NavigationUtils.PushPageWithoutTabBar(this, page);
                }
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

        private async void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "ClickMelsatoIFinPersonalDataNoCorrect", "Y");
            try
            {
                FullWaitingSign.ShowWaitingSign(this);                
                
                var isKyc = RegisterDetailModel.Current.CustomerProfile.KycCustomer != null;

                var displayName = "";
                var contact = "";
                // The company entity is the only source here for displayName and contact. Without
                // it, both stay empty strings and the error page receives them empty.
                if (RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity != null)
                {
                    displayName = RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.DisplayName;

                    DGLProductEntity product = null;
                    if (RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Products != null && RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Products.Product.Count > 0)
                    {
                        // The product is chosen in three steps: the company product whose id
                        // matches the current product, otherwise the first company product,
                        // otherwise the current product itself. For example, with company products
                        // [A, B] and a current id of B, B is chosen; with a current id of C, A is
                        // chosen; with no company products, RegisterDetailModel.Current.Product is
                        // used.
                        product = RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Products.Product.FirstOrDefault(o => o.ProductId == RegisterDetailModel.Current.Product.ProductId);
                        product = product ?? RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Products.Product[0];
                    }
                    product = product ?? RegisterDetailModel.Current.Product;
                    // This always replaces the DisplayName assigned from the company entity a few
                    // lines above.
                    displayName = product.NameDisplay;

                    if (RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Account != null)
                    {
                        contact = RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Account.CallCenterContact;
                    }

                    // Falls back to the KccAccount contact when the company account gave no usable
                    // value, as judged by Helper.IsNoValue.
                    if (Helper.IsNoValue(contact) && RegisterDetailModel.Current.CustomerProfile.KccAccount != null)
                    {
                        contact = RegisterDetailModel.Current.CustomerProfile.KccAccount.CallCenterContact;
                    }
                }
                // The cancel type depends only on whether the customer has a KYC record, not on
                // ApplyType. KYC customers get the credit-card cancel type and all others get the
                // loan cancel type.
                if (isKyc)
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardInvalidDataCancel, displayName, contact));
                }
                else
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanInvalidDataCancel, displayName, contact));
                }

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
    }
}
