/*
 * Shows an insurance detail carousel above a custom tab bar, on a page with no navigation bar. The
 * constructor adds the carousel, optionally sliding it in, reserves extra bottom space on some
 * devices, builds the tab list and highlights index 1. Initialize fills _tabBarItems and the grid,
 * which both SetSelectedTab overloads read, so it has to run first. A tap goes through
 * SetSelectedTab(TabBarItem), which may push a fresh MainPage preset to the tapped tab and then
 * marks only that item active.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Overview;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.test
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceDetailKSEPage : ContentPage
    {
		private List<TabBarItem> _tabBarItems;

		public InsuranceDetailKSEPage(List<InsuranceEntity> insuranceList, InsuranceEntity selectedInsurance)
		{
			NavigationPage.SetHasNavigationBar(this, false);
			PolicyDetailEntity policyDetailEntity = new PolicyDetailEntity();
			InitializeComponent();
			// The carousel gets the full list plus the selected entry, with a new, empty policy
			// detail object.
			InsuranceDetailCarouselView insuranceDetailCarouselView = new InsuranceDetailCarouselView(insuranceList, selectedInsurance, policyDetailEntity);
			if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
			{
				// When animations are on, the carousel starts shifted right by the page's Width
				// and slides to zero over 150 ms.
				insuranceDetailCarouselView.TranslationX = base.Width;
				ContentLayout.Children.Add(insuranceDetailCarouselView, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.SizeProportional);
				insuranceDetailCarouselView.TranslateTo(0.0, 0.0, 150u, Easing.SinIn);
			}
			else
			{
				ContentLayout.Children.Add(insuranceDetailCarouselView, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.SizeProportional);
			}
			insuranceDetailCarouselView.OnAppearing();
			InsuranceDetailPage.isksePage = false;
			if (DeviceInfo.Current.DeviceModelHardwareString.Contains("iPhone X"))
			{
				// The bar height becomes 52 + 26 = 78, and the content's bottom margin matches it
				// so the content stays clear of the bar.
				int num = 26;
				AbsoluteLayout.SetLayoutBounds(TabBarGrid, new Rectangle(0.0, 1.0, 1.0, 52 + num));
				ContentLayout.Margin = new Thickness(0.0, 0.0, 0.0, 52 + num);
			}
			List<TabBarItem> list = new List<TabBarItem>();
			list.Add(new TabBarItem
			{
				Tag = "overview",
				Text = OverviewResources.tabbar_overview,
				InactiveImage = "newtab_overview.png",
				ActiveImage = "newtab_overview_active.png"
			});
			list.Add(new TabBarItem
			{
				Tag = "myacc",
				Text = OverviewResources.tabbar_my_accounts,
				InactiveImage = "newtab_myacc.png",
				ActiveImage = "newtab_myacc_active.png"
			});
			// With the exclusive tab there are five tabs, otherwise four; index 1 is myacc either
			// way.
			if (PrinoMex.Current.IsKSE)
			{
				list.Add(new TabBarItem
				{
					Tag = "exclusive",
					Text = OverviewResources.tabbar_exclusive,
					InactiveImage = "newtab_exclusive.png",
					ActiveImage = "newtab_exclusive_active.png"
				});
			}
			list.Add(new TabBarItem
			{
				Tag = "noti",
				Text = OverviewResources.tabbar_notifications,
				InactiveImage = "newtab_noti.png",
				ActiveImage = "newtab_noti_active.png"
			});
			list.Add(new TabBarItem
			{
				Tag = "settings",
				Text = OverviewResources.tabbar_more,
				InactiveImage = "newtab_settings.png",
				ActiveImage = "newtab_settings_active.png"
			});
			Initialize(list);
			// Index 1 is myacc, which matches no push branch, so this call only highlights it.
			SetSelectedTab(1);
		}

		private void Initialize(List<TabBarItem> items)
		{
			// Resetting both the list and the grid lets repeated calls rebuild the tabs rather
			// than duplicate them.
			_tabBarItems = new List<TabBarItem>();
			TabBarGrid.Children.Clear();
			ColumnDefinitionCollection columnDefinitionCollection = new ColumnDefinitionCollection();
			foreach (TabBarItem item in items)
			{
				// One star column per item gives every tab an equal width.
				columnDefinitionCollection.Add(new ColumnDefinition
				{
					Width = GridLength.Star
				});
				_tabBarItems.Add(item);
			}
			TabBarGrid.ColumnDefinitions = columnDefinitionCollection;
			// One recognizer serves every tab; the tapped view arrives as the sender.
			TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += TabBarItem_Tapped;
			foreach (TabBarItem item2 in items)
			{
				// Children.Count is the next free column, so tabs fill left to right in list
				// order.
				TabBarGrid.Children.Add(item2, TabBarGrid.Children.Count, 0);
				item2.GestureRecognizers.Add(tapGestureRecognizer);
			}
		}

		private void TabBarItem_Tapped(object sender, EventArgs e)
		{
			if (sender is TabBarItem tabBarItem)
			{
				SetSelectedTab(tabBarItem);
			}
		}

		private TabBarItem GetTabBarItemByTag(string tag)
		{
			foreach (TabBarItem tabBarItem in _tabBarItems)
			{
				if (tabBarItem.Tag == tag)
				{
					return tabBarItem;
				}
			}
			return null;
		}

		public void SetSelectedTab(int tabIndex)
		{
			if (tabIndex >= 0 && tabIndex < _tabBarItems.Count)
			{
				TabBarItem selectedItem = _tabBarItems[tabIndex];
				SetSelectedTab(selectedItem);
			}
		}

		private async void SetSelectedTab(TabBarItem selectedItem)
		{
			if (_tabBarItems.IndexOf(selectedItem) >= 0)
			{
				// A new MainPage is built on every accepted call, though only overview, exclusive,
				// noti and settings push it.
				MainPage mainPage = new MainPage();
				if (selectedItem.Tag == "overview")
				{
					mainPage.SetSelectedTab("overview");
					await Navigation.PushAsync(mainPage);
				}
				else if (selectedItem.Tag == "exclusive")
				{
					mainPage.SetSelectedTab("exclusive");
					await Navigation.PushAsync(mainPage);
				}
				else if (selectedItem.Tag == "noti")
				{
					mainPage.SetSelectedTab("noti");
					await Navigation.PushAsync(mainPage);
				}
				else if (selectedItem.Tag == "settings")
				{
					mainPage.SetSelectedTab("settings");
					await Navigation.PushAsync(mainPage);
				}
				// Runs after any push completes, and only the selected item ends active.
				for (int i = 0; i < _tabBarItems.Count; i++)
				{
					TabBarItem tabBarItem = _tabBarItems[i];
					bool isActive = tabBarItem == selectedItem;
					tabBarItem.IsActive = isActive;
				}
			}
		}
    }
}
