/*
 * Shows a recommended fund's headline, detail text and image in Thai or English, then sends the
 * user onward from the Next button. The constructor stores the content and account list before the
 * page is built and bound. The number of accounts picks the next step: several lead to an account
 * picker, one opens the fund detail page in the buy flow, and none raises an alert.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.MutualFund;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund.RecommendFund
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MutualFundRecommendDetail : ContentPage
	{
		/// <summary>
		/// The constructor replaces both defaults with its arguments.
		/// </summary>
		ContentEntity _contentEntity = new ContentEntity();
		AccountList _mfAccEntity = new AccountList();
		public MutualFundRecommendDetail(ContentEntity contentEntity, AccountList MFAcc)
		{
			NavigationPage.SetHasNavigationBar(this, false);
			_contentEntity = contentEntity;
			_mfAccEntity = MFAcc;
			// Runs before BindData because BindData writes into the page's controls.
			InitializeComponent();
			BindData();
		}

		public void BindData()
		{
			try
			{
				if(_contentEntity != null)
				{
					// Any language other than "th" falls back to the English fields.
					lblFundCode.Text = PrinoMex.Current.Language == "th" ? _contentEntity.HeadlineThai : _contentEntity.HeadlineEnglish;
				    lblFundDetail.Text = PrinoMex.Current.Language == "th" ? _contentEntity.DetailThai : _contentEntity.DetailEnglish;
					imgFund.Source = PrinoMex.Current.Language == "th" ? _contentEntity.ImageThaiPath : _contentEntity.ImageEnglishPath;
				}
			}
			catch (Exception)
			{ }
		}
		public async void BackButton_Clicked(System.Object sender, System.EventArgs e)
		{
			await Navigation.PopAsync();
		}

		public async void ButtonNext_Clicked(System.Object sender, System.EventArgs eventArgs)
		{
			// With two accounts the picker gets only the product code; with one, Account[0].AccNo
			// goes straight into the buy flow.
			if(_mfAccEntity.Account.Count > 0)
			{
				if(_mfAccEntity.Account.Count > 1)
				{
					await Navigation.PushAsync(new MutualFundSelectAccountPage(_contentEntity.ProductCode));
				}
				else
				{
					await Navigation.PushAsync(new MutualFundDetail(_contentEntity.ProductCode, _mfAccEntity.Account[0].AccNo, DTO.MFFlowType.Buy));
				}
			}
			else
			{
				// The overview page opens only when the alert returns true.
				if (await CustomActionAlert.DisplayAlerts(null, MutualFundResources.MutualFund_Recommend_No_Account, RegisterResources.OK))
				{
					NavigationUtils.GoToOverviewPage();
				}
			}
		}
	}
}
