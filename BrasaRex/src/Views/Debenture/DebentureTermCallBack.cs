/*
 * Reacts to the buttons of a debenture terms-and-conditions page. Agree logs an event, then on a
 * background task accepts the page's terms version and loads the address list into the shared
 * registration model behind a waiting sign. Success opens the registration form and drops the
 * terms page; failure shows an error dialog. Disagree logs an event and pops the page; close only
 * pops it.
 */
using FENLAREX.SYROREL.DTO.DebentureCustInfo;
using BrasaRex.DTO.DopaValidate;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.TermandConditions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Debenture
{
    public class DebentureTermCallBack : TermandConditionsPageCallBack
    {
        public DebentureTermCallBack() { }



        public override void AgreeButtonClick(TermandConditionsPage page)
        {
			PrinoMex.Current.PostEvent("ApplyDebenture", "ClickApplyDebentureTermAndConditionAccept", "Y");
			Task.Run(async () =>
			{
				FullWaitingSign.ShowWaitingSign(page);
				DebentureCustInfoEntity debCust = await PrinoMex.Current.Connection.AccpetTermAndCondDebenture(page.TCVersion);
                RegisterDetailModel.Current.ResponseDataAddressList = await PrinoMex.Current.Connection.ListAddressValue();
				FullWaitingSign.RemoveWaitingSign(page);
				if (!debCust.IsError())
				{

					// Navigation is sent to the main thread because this code runs inside
					// Task.Run.
					Device.BeginInvokeOnMainThread(async () =>
					{

                        await page.PushPageWithoutTabBar(new DebentureRegisterFormPage(debCust));
                        // When the root is a NavigationPage, the terms page is removed after the
                        // form is pushed, so Back on the form skips it.
                        if (Application.Current.MainPage is NavigationPage navPages)
                        {
                            navPages.Navigation.RemovePage(page);
                        }
                    });



				}
				else
				{
					Device.BeginInvokeOnMainThread(async () =>
					{
						await ErrorUtils.ShowErrorDialog(page, debCust);
					});

				}
			});
			
		}

		public override async void DisagreeButtonClick(TermandConditionsPage page)
        {
			PrinoMex.Current.PostEvent("ApplyDebenture", "ClickApplyDebentureTermAndConditionReject", "Y");
			await NavigationUtils.PopPage(page);
        }

        public override async void CloseButtonClick(TermandConditionsPage page)
        {
            await NavigationUtils.PopPage(page);
        }
    }
}
