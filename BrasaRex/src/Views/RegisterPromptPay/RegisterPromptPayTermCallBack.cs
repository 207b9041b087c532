/*
 * Routes terms-page button clicks during PromptPay registration: agreeing opens account selection
 * with the stored check result and the page's terms version, while disagreeing or closing pops the
 * page.
 */
using System;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Views.TermandConditions;

namespace BrasaRex.Views.RegisterPromptPay
{
	public class RegisterPromptPayTermCallBack : TermandConditionsPageCallBack
	{
		/// <summary>
		/// Stays null when the parameterless constructor is used, and is then passed on as null.
		/// </summary>
		private DTO.ResultEntity _checkAnyIdResult;

		public RegisterPromptPayTermCallBack()
		{ }

		public RegisterPromptPayTermCallBack(DTO.ResultEntity RegisterCheckResult)
		{
			this._checkAnyIdResult = RegisterCheckResult;
		}

		public override async void AgreeButtonClick(TermandConditionsPage page)
		{

			var selectpage = new SelectAccountPage(_checkAnyIdResult, page.TCVersion);
			await NavigationUtils.PushPageWithoutTabBar(page, selectpage);

			// Removes the terms page after the push so going back skips it; this is skipped unless
			// the main page is a NavigationPage.
			if (Xamarin.Forms.Application.Current.MainPage is Xamarin.Forms.NavigationPage nav)
				nav.Navigation.RemovePage(page);
		}

		public override async void DisagreeButtonClick(TermandConditionsPage page)
		{
			await NavigationUtils.PopPage(page);
		}

		public override async void CloseButtonClick(TermandConditionsPage page)
		{
			await NavigationUtils.PopPage(page);
		}
	}
}
