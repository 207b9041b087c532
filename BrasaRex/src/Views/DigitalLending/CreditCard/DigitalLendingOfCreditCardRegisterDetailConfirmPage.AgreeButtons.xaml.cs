/*
 * Handles the consent checkboxes and the agree and disagree buttons of the credit card confirm
 * page. Toggling checkboxes 5 or 6 redraws their image and rechecks whether Agree may be enabled.
 * Agree copies the checkbox states into the shared RegisterDetailModel.Current, fetches NCB data,
 * stores its reference and terms, then opens the NCB page.
 */
using BrasaRex.Custom;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.SMSOTP;
using BrasaRex.Views.CallCredit;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.StepProgress;
using BrasaRex.Views.TalkingData;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRegisterDetailConfirmPage : ContentPage
	{
		public void UpdateAgreeButton5()
		{
			// The ticked or unticked image is chosen from IsCheckBox5 alone.
			BtnCheckBox5.Source = IsCheckBox5 ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png") : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
			checkacceptAgreeButton();
		}

		public void UpdateAgreeButton6()
		{
			BtnCheckBox6.Source = IsCheckBox6 ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png") : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
			checkacceptAgreeButton();
		}

		private void checkacceptAgreeButton()
		{
			// Only checkbox 2 decides whether Agree is enabled; checkboxes 5 and 6 just trigger
			// this recheck.
			AgreeButton.IsEnabled = IsCheckBox2;

			// When Helper.IsFixTestMyDeviceGUID is set and an NCB reference is already stored,
			// Agree is enabled even with checkbox 2 unticked.
			if (Helper.IsFixTestMyDeviceGUID && !Helper.IsNoValue(RegisterDetailModel.Current.NCBRefNo))
			{
				AgreeButton.IsEnabled = true;
			}
		}

		private void DisagreeButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				DigitalLendingPage.GoToOverviewPage(this);
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		public async void AgreeButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				#region Start Fetch NCB
				// The waiting sign is removed in the finally block, whether the fetch succeeds,
				// returns an error or throws.
				FullWaitingSign.ShowWaitingSign(this);

				RegisterDetailModel.Current.IsCreditCardAcceptTermOfTcFlg = IsCheckBox2;
				RegisterDetailModel.Current.IsCreditCardAcceptTermOfConsentCreditScoringFlg = IsCheckBox3;
				// Checkbox 4 is copied only for products with IsTescoFlag; otherwise the model
				// keeps its earlier value.
				if (RegisterDetailModel.Current.Product.IsTescoFlag)
				{
					RegisterDetailModel.Current.IsCreditCardAcceptTermOfConsentCrossSellFlg = IsCheckBox4;
				}
				RegisterDetailModel.Current.IsCreditCardAcceptTermOfConsentCRCFlg = IsCheckBox5;

				var entity = await PrinoMex.Current.Connection.DigitalLending_GetNCBAYCAPData();
				// On an error result a dialog is shown, the NCB fields stay unchanged and the page
				// stays open.
				if (entity.IsError())
				{
					await ErrorUtils.ShowErrorDialog(this, entity);
				}
				else
				{
					RegisterDetailModel.Current.NCBRefNo = Helper.Trim(entity.NCBRunningID);
					RegisterDetailModel.Current.NCBTerms = Helper.Trim(entity.NCBTerms);

					await Navigation.PushAsync(new DigitalLendingOfCreditCardRegisterDetailConfirmNCBPage(this));
				}
				#endregion End Fetch NCB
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

        private bool IsCCFixedRequirement()
        {
			// Company code and card org are matched ignoring case, but the card logo must match
			// exactly, so "zenvaro", "501", "005" returns true, while "ZENVARO", "501", "006"
			// returns false.
			return ("ZENVARO".Equals(RegisterDetailModel.Current.Product.CompanyCode, StringComparison.OrdinalIgnoreCase)
							  && "501".Equals(RegisterDetailModel.Current.Product.CardOrg, StringComparison.OrdinalIgnoreCase)
							  && new[] { "005", }
							  .Contains(RegisterDetailModel.Current.Product.CardLogo)
							 )
							 ||
							 ("RALVORIA".Equals(RegisterDetailModel.Current.Product.CompanyCode, StringComparison.OrdinalIgnoreCase)
							  && "201".Equals(RegisterDetailModel.Current.Product.CardOrg, StringComparison.OrdinalIgnoreCase)
							  && new[] { "008", "006", "010", "007", }
							  .Contains(RegisterDetailModel.Current.Product.CardLogo)
							 );
		}
    }
}
