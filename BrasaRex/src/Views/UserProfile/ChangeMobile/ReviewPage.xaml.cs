/*
 * Shows a new mobile number and country code for review, then on Next confirms the change with the
 * server, using the unauthenticated or authenticated call depending on the flow. The response
 * decides the next step: an error dialog, a ticket page when a reference number comes back,
 * ChangeMobileHelper for error code M0293, or an OTP confirmation page. Both the OTP page and the
 * helper receive a callback built from the flow, register type and messaging tag held by this
 * page. The page is its own binding context, so the two Data_ properties feed the XAML.
 */
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using System;
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.UserProfile.ChangeMobile
{
    public partial class ReviewPage : ContentPage
    {
        #region Data
        string _dataMobileCountryCode;
        string _dataMobileNo;

        public string Data_NewMobileCountryCodeName
        {
            get => _dataMobileCountryCode;
            set
            {
                _dataMobileCountryCode = value;
                // Raises change notification so labels bound to this property refresh when it is
                // reassigned after construction.
                OnPropertyChanged(nameof(Data_NewMobileCountryCodeName));
            }
        }
        public string Data_NewMobileNumber
        {
            get => _dataMobileNo;
            set
            {
                _dataMobileNo = value;
                OnPropertyChanged(nameof(Data_NewMobileNumber));
            }
        }
        #endregion

        /// <summary>
        /// Chains with the ExistingMobile flow and no register type, then replaces the displayed
        /// values from custInfo; the country code text comes from NickName. With a null custInfo
        /// both properties stay null.
        /// </summary>
        public ReviewPage(CustInfoEntity custInfo) : this(null, null, EditMobilePage.ChangeMobileFlow.ExistingMobile, null)
        {
            if (custInfo != null)
            {
                Data_NewMobileNumber = custInfo.MobileNumber;
                Data_NewMobileCountryCodeName = custInfo.NickName;
            }

        }
        /// <summary>
        /// Captured once when the page is created and reused by every confirm call.
        /// </summary>
        private readonly SyrorelConnection connection = PrinoMex.Current.Connection;

        private readonly EditMobilePage.ChangeMobileFlow flow;
        private readonly RegisterType? registerType;
        private readonly string changeMobileOnSubmitMessagingTag;
        public ReviewPage(string mobileNo, string mobileCountryCodeFull, EditMobilePage.ChangeMobileFlow flow, RegisterType? registerType, string changeMobileOnSubmitMessagingTag = null)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // Set before the properties are assigned below, so their change notifications reach
            // the bindings.
            BindingContext = this;
            this.flow = flow;
            this.registerType = registerType;
            this.changeMobileOnSubmitMessagingTag = changeMobileOnSubmitMessagingTag;

            Data_NewMobileNumber = mobileNo;
            Data_NewMobileCountryCodeName = mobileCountryCodeFull;
        }
        public void BackButton_Clicked(object sender, EventArgs e)
        {
            ExtentionStaticClass.PopPage(this);
        }
        /// <summary>
        /// Because this is an async void handler, the catch keeps failures inside the page; the
        /// waiting sign is removed on both the success and failure paths.
        /// </summary>
        public async void Next_OnClicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                await ProcessConfirmChangeMobile();
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                // The cast picks the OTPEntity overload for a null argument, giving a generic
                // error dialog.
                this.SafeShowErrorDialog((OTPEntity)null);
            }

        }
        private async Task ProcessConfirmChangeMobile()
        {
            OTPEntity respone = null;
            // Only Unauthen uses the unauthenticated call; every other flow, ExistingMobile
            // included, uses the authenticated one.
            if (flow == EditMobilePage.ChangeMobileFlow.Unauthen)
            {
                respone = await connection.ConfirmChangeMobileNo();
            }
            else
            {
                respone = await connection.ConfirmChangeMobileNoAuthen();
            }

            if (respone == null)
            {
                this.SafeShowErrorDialog(respone);
            }
            else
            {
                if (respone.IsError())
                {
                    if (respone.ErrorCode == "M0293")
                    {
                        var refNo = respone.RefNo;
                        var refNoType = respone.RefNoType;
                        // A non-blank refNo with a refNoType other than 4 opens the ticket page;
                        // otherwise the helper gets the full response and refNo.
                        if (!ExtentionStaticClass.IsNullOrWhiteSpace(refNo) && refNoType != 4)
                        {
                            await NavigationUtils.GoToTicketPage(this, refNo, refNoType);
                        }
                        else
                        {
                            await ChangeMobileHelper.HandleOtpLockedChangeMobile(this, true, flow, registerType.Value, respone, GetEmailCallbackSuccess(), refNo);
                        }
                    }
                    else
                    {
                        this.SafeShowErrorDialog(respone);
                    }

                }
                else
                {
                    // On success a returned reference number routes to the ticket page instead of
                    // the OTP step.
                    if (!string.IsNullOrWhiteSpace(respone.RefNo))
                    {
                        await NavigationUtils.GoToTicketPage(this, respone.RefNo, respone.RefNoType);
                    }
                    else
                    {
                        // The OTP page uses the OTP reference and mobile number from the server
                        // response, not this page's own fields.
                        ConfirmOTPNewPage confirmOTPPage = new ConfirmOTPNewPage(StringResources.button_back,
                                                                                 StringResources.OTPPage_header_page,
                                                                                 respone.OTPRefNo,
                                                                                 GetEmailCallbackSuccess(),
                                                                                 SyrorelOTPBox.OTPFlow.Normal,
                                                                                 mobileNo: respone.MobileNo
                        );
                        await this.SafePushAsync(confirmOTPPage);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new callback on each call, carrying this page's flow, register type and
        /// messaging tag.
        /// </summary>
        private ConfirmOTPCallbackNew GetEmailCallbackSuccess()
        {
            return new ChangeMobileOTPCallback(flow, registerType, changeMobileOnSubmitMessagingTag);
        }
    }
}
