/*
 * Full-screen page that hosts an AccountDetailCarouselView built from the given account list and
 * starting account. The constructor hides the navigation bar and sets MutualFundOverview.MainWay.
 * On iOS the carousel is placed inside a clipping AbsoluteLayout; on other platforms it is the
 * page content directly. OnAppearing forwards to the carousel so it can show its coachmarks and
 * re-notify the selected account.
 */
using System.Collections.Generic;
using System.Linq;
using ModernHttpClient;
using Newtonsoft.Json;
using BrasaRex.Common;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.ServiceClient;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using BrasaRex.SAL.Serverless.Common;
using BrasaRex.SAL.Serverless.DataRequests.Parameters;
using BrasaRex.Views.Controls;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.Transfer;
using BrasaRex.Views.Transfer.SelectAccount;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.MutualFund;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace BrasaRex.Views.Overview
{
    public class AccountDetailCarouselPage : ContentPage
    {
        private AccountDetailCarouselView _carouselView;
        /// <summary>
        /// Returns the carousel's list, which is the filtered copy rather than the list passed to
        /// the constructor, and is null when null was passed.
        /// </summary>
        public List<AccountEntity> _accounts
        {
            get
            {
                return _carouselView.Accounts;
            }
        }


        public AccountDetailCarouselPage(List<AccountEntity> accounts, AccountEntity selectedAccount)
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            MutualFundOverview.MainWay = true;

            _carouselView = new AccountDetailCarouselView(accounts, selectedAccount);

            if (Device.RuntimePlatform == Device.iOS)
            {
                AbsoluteLayout absLayout = new AbsoluteLayout()
                {
                    IsClippedToBounds = true,
                    Padding = new Thickness(-1, -1, 0, 0) // for 1px horizontal and vertial unexpected gap 
                };

                // Proportional bounds 0,0,1,1 with AbsoluteLayoutFlags.All stretch the carousel
                // over the whole layout, which the negative padding then shifts up and left by one
                // unit.
                AbsoluteLayout.SetLayoutBounds(_carouselView, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(_carouselView, AbsoluteLayoutFlags.All);
                absLayout.Children.Add(_carouselView);
                Content = absLayout;
            }
            else
            {
                Content = _carouselView;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _carouselView.OnAppearing();
        }
    }
}
