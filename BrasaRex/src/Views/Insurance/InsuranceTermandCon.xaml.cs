using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Plugin.Permissions.Abstractions;
using SkiaSharp;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#if __IOS__
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using AVFoundation;
using MediaPlayer;
#endif


namespace BrasaRex.Views.Insurance
{
	class InsuranceTermandConCallback : TermandConditionsNotShowAgainPageCallBack
	{

		private bool agreed = false, disagreed = false;


		public InsuranceTermandConCallback()
		{
		}

		public override async void AgreeButtonClick(TermandConditionsNotShowAgainPage page)
		{
			if (agreed)
				return;
			agreed = true;
			FullWaitingSign.ShowWaitingSign(page);
			
			var cli = PrinoMex.Current.Connection;
			var response = await cli.GetOtpInsurance();
			if (response.IsError())
            {
				await ErrorUtils.ShowErrorDialog(page, response);
				agreed = false;
            }
			else
			{
				var otpCallBack = new MyOTPCALLBACK();
#pragma warning disable CS0618 // Type or member is obsolete
				var otpPage = new ConfirmOTPNewPage("",
					InsuranceResources.Ins_OTP_Title, response.ResultValue,
					otpCallBack, SyrorelOTPBox.OTPFlow.Normal);
#pragma warning restore CS0618 // Type or member is obsolete
				Device.BeginInvokeOnMainThread(async () =>
				{
					await page.Navigation.PushAsync(otpPage);
					agreed = false;
				});
			}

			FullWaitingSign.RemoveWaitingSign(page);
			
		}

		public override async void DisagreeButtonClick(TermandConditionsNotShowAgainPage page)
		{
			if (disagreed)
				return;
			disagreed = true;
			FullWaitingSign.ShowWaitingSign(page);
			if (BrasaRex.Views.Insurance.TermandConditionsNotShowAgainPage.IsCheckBox)
            {

				var cli = PrinoMex.Current.Connection;
				var notshow = await cli.NotShowAgainTermAndConInsurance();
			}
			NavigationUtils.GoToMyAccountsPage();
			FullWaitingSign.RemoveWaitingSign(page);
		}

		public override void CloseButtonClick(TermandConditionsNotShowAgainPage page)
		{
			NavigationUtils.GoToMyAccountsPage();
		}

		public override void OnCheckBoxNotShowAgainClicked(TermandConditionsNotShowAgainPage page)
		{
		}

		private class MyOTPCALLBACK : ConfirmOTPCallbackNew
        {

			public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
			{
				FullWaitingSign.ShowWaitingSign(page);

				var cli = PrinoMex.Current.Connection;
				var otpchecked = await cli.ConfirmOtpInsurance(otpPasword);
				
				Device.BeginInvokeOnMainThread(async () =>
				{
					if (otpchecked.IsError())
					{
						await page.DisplayAlert("", otpchecked.ErrorMessage, StringResources.button_ok);
						page.ClearOTP();
					}
					else
					{
						NavigationUtils.GoToMyAccountsPage();
					}
				});

				FullWaitingSign.RemoveWaitingSign(page);
				return true;
			}

			public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {

				page.Navigation.PopAsync();
            }
		}
	}
}
