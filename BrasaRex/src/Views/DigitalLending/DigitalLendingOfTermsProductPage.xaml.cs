/*
 * Builds a terms-consent page for a digital lending application, picking the title, message and
 * button labels from resource strings by the current application's type and product company. It
 * then fills the name, citizen ID and company placeholders in the message from the shared
 * RegisterDetailModel.Current state. The text is exposed through TxtTitle and TxtDetail, which the
 * XAML reads once BindingContext is set to the page itself. Disagree pops the page, and Agree
 * pushes DigitalLendingOfConfirmProfilePage behind a waiting sign. Any failure while building the
 * text is logged and disables the Agree button when it exists.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfTermsProductPage : ContentPage
    {
        #region Binding Properties

        /// <summary>
        /// Backing fields for the bound properties; the setters raise PropertyChanged so a bound
        /// label refreshes if the text changes after binding.
        /// </summary>
        string _txtTitle;
        string _txtDetail;

        public string TxtTitle
        {
            get
            {
                return _txtTitle;
            }
            set
            {
                _txtTitle = value;
                OnPropertyChanged(nameof(TxtTitle));
            }
        }

        public string TxtDetail
        {
            get
            {
                return this._txtDetail;
            }
            set
            {
                this._txtDetail = value;
                OnPropertyChanged("TxtDetail");
            }
        }

        #endregion
        public DigitalLendingOfTermsProductPage(DGLProductCompanyEntity applyCompanyEntity, DGLProductCompanyEntity crossCompanyModel)
        {
            try
            {
                InitializeComponent();

                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

                // Thai-only wording applies only to credit card applications whose product company
                // code is "ZENVARO"; every other case keeps the standard or credit card
                // resources.
                var checkTHO = false;
                if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                {
                    if (RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO")
                    {
                        checkTHO = true;
                    }
                }

                TxtTitle = DigitalLendingResources.terms_title_product_of_cross_company;
                DisagreeButton.Text = DigitalLendingResources.terms_button_disagree;
                AgreeButton.Text = DigitalLendingResources.terms_button_agree;
                var txtMsg = DigitalLendingResources.terms_msg_product_of_cross_company;

                // For credit cards every label is overwritten, so the default assignments above
                // only survive for other apply types; checkTHO then chooses between the Thai-only
                // and the regular credit card variant of each string.
                if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                {
                    TxtTitle = checkTHO ? DigitalLendingCreditCardResources.terms_title_product_of_cross_company_credit_thaionly : DigitalLendingCreditCardResources.terms_title_product_of_cross_company_credit;
                    DisagreeButton.Text = checkTHO ? DigitalLendingCreditCardResources.terms_button_disagree_thaionly : DigitalLendingCreditCardResources.terms_button_disagree;
                    AgreeButton.Text = checkTHO ? DigitalLendingCreditCardResources.terms_button_agree_thaionly : DigitalLendingCreditCardResources.terms_button_agree;
                    txtMsg = checkTHO ? DigitalLendingCreditCardResources.terms_msg_product_of_cross_company_credit_thaionly : DigitalLendingCreditCardResources.terms_msg_product_of_cross_company_credit;
                }

                // The ?. guards a null ConfirmProfileData and a null DataNationality; in those cases
                // the comparisons fail and the placeholders are filled with empty text.
                if (RegisterDetailModel.Current.ConfirmProfileData?.DataNationality?.ToUpper() == "TH"
                    || RegisterDetailModel.Current.ConfirmProfileData?.DataNationality?.ToUpper() == "THAI"
                    || RegisterDetailModel.Current.ConfirmProfileData?.DataNationality?.ToUpper() == "THAILAND")
                {
                    // DataNameTh is read without ?. because reaching this branch means
                    // DataNationality matched, so ConfirmProfileData is not null.
                    txtMsg = txtMsg.Replace("${NAME}", RegisterDetailModel.Current.ConfirmProfileData.DataNameTh);
                }
                else
                {
                    txtMsg = txtMsg.Replace("${NAME}", RegisterDetailModel.Current.ConfirmProfileData?.FullNameDisplay);
                }
                txtMsg = txtMsg.Replace("${CITIZENID}", RegisterDetailModel.Current.ConfirmProfileData?.DataIdNumber);
                // applyCompanyEntity is not null-checked; a null here throws into the catch, so
                // TxtDetail and BindingContext are never set while the title and button texts
                // already are.
                txtMsg = txtMsg.Replace("${COMPANY1}", applyCompanyEntity.CompanyName);

                TxtDetail = txtMsg;
                // Assigned last, so the XAML bindings to TxtTitle and TxtDetail pick up the final
                // strings when they attach.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // The null check covers a failure inside InitializeComponent, before the named
                // buttons exist.
                if (AgreeButton != null)
                {
                    AgreeButton.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// As an async void event handler nothing awaits it, so exceptions from the pop are caught
        /// and logged here.
        /// </summary>
        public async void BtnDisagree_Clicked(object sender, EventArgs e)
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

        public async void BtnAgree_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The waiting sign covers the page construction and push so the user sees activity
                // meanwhile.
                FullWaitingSign.ShowWaitingSign(this);
                var page = new DigitalLendingOfConfirmProfilePage();
                await NavigationUtils.PushPageWithoutTabBar(this, page);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // Runs in finally, so the waiting sign is removed whether the push succeeds or
                // throws.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}
