/*
 * Runs the terms-and-conditions step of the debit card application. The callback records a page
 * view when it is created, unless the replace-card flow is active. On agree it records acceptance
 * with the server, fetches PDPA consent data, and then routes to the name-and-info page, a consent
 * page or an error page. Disagree returns to the overview and close pops back; the summary page
 * itself only loads its XAML.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.OpenAccOnline.New;
using BrasaRex.ViewModels.OpenAccOnline;
using BrasaRex.ViewModels.OpenAccOnline.ApplyDebitCard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
	public partial class ApplyDebitCardSummaryPage : ContentPage
	{
		public ApplyDebitCardSummaryPage()
		{
			InitializeComponent();
		}
	}
	public class ApplyDebitCardTermCallBack : TermandConditionsPageCallBack
	{
		/// <summary>
		/// Its OldCardNumber separates a new-account application (empty) from a card replacement,
		/// and it is handed on to the name-and-info page and the consent callback.
		/// </summary>
		JHWValidateCustomerInfoEntity validateCustomerInfoEntity;

		public ApplyDebitCardTermCallBack(JHWValidateCustomerInfoEntity validateCustomerInfoEntity)
		{
			if(!PrinoMex.Current.IsReplaceDCardFlow)
			{
				Track();
			}
			this.validateCustomerInfoEntity = validateCustomerInfoEntity;
		}
		public override async void AgreeButtonClick(TermandConditionsPage page)
		{
			SyrorelConnection connection = PrinoMex.Current.Connection;
            FullWaitingSign.ShowWaitingSign(page);

			// A null or empty OldCardNumber records account-opening acceptance; any card number
			// records replace-debit-card acceptance instead.
			ResultEntity acceptResult = await connection.AcceptTempAndCond(connection.CustomerID,
														page.TCVersion,
														validateCustomerInfoEntity.OldCardNumber.IsNullOrEmpty() ?
																		ActivityType.AcceptTheAccOpenTAndC :
																		ActivityType.AcceptReplaceDebitCardTermAndC);

			if (acceptResult.IsError())
			{
				await ErrorUtils.ShowErrorDialog(page, acceptResult);
			}
            else
            {
                // Consent is queried only after acceptance succeeds; a null result skips all
                // navigation and leaves the user on this page.
                var result = await PrinoMex.Current.Connection.GetPDPAConsentDCard(validateCustomerInfoEntity.OldCardNumber);
                if(result != null)
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                    // A replacement (old card present) always goes to name-and-info whatever the
                    // consent result; a new customer goes there only on a refused consent with
                    // code C003.
                    if ((result.ConsentResult == false && result.ErrorCode == "C003")
                        || !validateCustomerInfoEntity.OldCardNumber.IsNullOrEmpty())
                    {
                        var nameAndInfoPage = new JHWCustomerNameAndInfoViewModel(validateCustomerInfoEntity);
                        await NavigationUtils.PushPageWithoutTabBar(page, new ApplyDebitCardCustomerNameandInfo(nameAndInfoPage));
                    }
                    else if (result.ConsentResult == true && result.ConsentGroup != null && result.ConsentGroup.Count > 0)
                    {
                        // Reached only when consent succeeded and at least one consent group came
                        // back.
                        var consentCallback = new ApplyDebitCardPDPAConsentCallback(validateCustomerInfoEntity);
                        await NavigationUtils.PushPageWithoutTabBar(page, new JHWPDPAConsentPage(result, consentCallback));
                    }
                    else
                    {
                        // Any other outcome, for example a refusal with a code other than C003,
                        // clears the stack and shows an error page whose button leads to the
                        // overview.
                        var message = result != null ? result.ErrorMessage : StringResources.error_message_unexpected + " (X12)";
                        var imageBackGround = JHWResources.card_apply_alert_failed_image;
                        var buttonText = JHWResources.card_apply_retry;
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new ApplyDebitCardErrorPage(new JHWErrorPageViewModel(message,null,JHWResources.transaction_failed, buttonText, imageBackGround, NextPage.ToOverview)));
                    }                    
                }
            }
            // Repeats the removal so the sign also clears after an error dialog or a null consent
            // result.
            FullWaitingSign.RemoveWaitingSign(page);
        }
        void Track()
        {
            // A flow value other than these two posts no page view.
            if (PrinoMex.Current.JHWFlow == (int)BrasaRex.DTO.OpenAccOnline.JHWFlowEnum.ExistingCustomer)
            {
                PrinoMex.Current.PostPageViewJadhai("JHDebitTnC", "JHApplyDebit_ExistCust");
            }
            else if (PrinoMex.Current.JHWFlow == (int)BrasaRex.DTO.OpenAccOnline.JHWFlowEnum.NewCustomer)
            {
                PrinoMex.Current.PostPageViewJadhai("JHDebitTnC", "JHApplyDebit_NewCust");
            }
        }
        public override async void DisagreeButtonClick(TermandConditionsPage page)
        {
            // The language is reset before leaving, and no refusal is sent to the server.
            JHWUtils.ResetLanguage();
            NavigationUtils.GoToOverviewPage();
        }

        public override async void CloseButtonClick(TermandConditionsPage page)
        {
            await NavigationUtils.PopPage(page);
        }
    }
}
