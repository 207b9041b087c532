/*
 * Loads a customer's privileges in one background request the first time the page appears, keeps
 * the parts in fields, then on the main thread shows the sections the menu enables and fills them
 * with tappable cards. All airport cards share one tap handler that routes by the card's content
 * type. The other sections get their own tap commands that push detail pages. Any failure in
 * loading or layout pushes a red final screen, guarded by _exceptionFlag so only one is pushed.
 */
using System;
using System.Threading.Tasks;
using BrasaRex;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.KSE.Feature.Component;
using BrasaRex.Views.RENVILIA.Feature.Model;
using BrasaRex.Views.KSE.Feature.Privileges;
using BrasaRex.Views.KSE.Feature.Privileges.Quarterly;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;

namespace BrasaRex.Views.KSE.Feature
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PrivilegePage : ContentPage
	{
		/// <summary>
		/// One recognizer attached to every airport card, so ContentTapped tells the cards apart by
		/// sender.
		/// </summary>
		private TapGestureRecognizer tgr;
		private string _anpRedeemDetails;
		
		/// <summary>
		/// Set when an error screen is queued; cleared in OnAppearing and SetLayoutInitial so a
		/// later failure can show it again.
		/// </summary>
		private bool _exceptionFlag = false;
		private List<PrivilegeBanner> _airportItems { get; set; }
		private RENVILIAContentModel _flight { get; set; }
		private RENVILIAPrivilegeMenu _privilegeMenu { get; set; }
		private RenviliaAllCustomerPrivilegeTierDetails _allDetail { get; set; }
		private RENVILIAPrivilegeMenuNew _privilegeMenuNew { get; set; }
		private RenviliaAllCustomerDetailNew _allDetailNew { get; set; }
		private RENVILIAQuaterly _quaterly { get; set; }
		/// <summary>
		/// Data is fetched only on the first OnAppearing; coming back from a pushed page keeps the
		/// layout already built.
		/// </summary>
		private bool _isFirstLoad = true;

		#region InitPage

		public PrivilegePage()
		{
			NavigationPage.SetHasNavigationBar(this,false);
			InitializeComponent();
			this.BindingContext = this;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			
			_exceptionFlag = false;
			
			if (!_isFirstLoad) return;
			_isFirstLoad = false;
			// Runs the load off the UI thread without awaiting it, so Loading handles its own
			// exceptions.
			Task.Run(Loading);
		}

		private async Task Loading()
		{
			try
			{
				// Removed in the finally block, so the sign clears on success and on failure
				// alike.
				FullWaitingSign.ShowWaitingSign(this);
				
				_allDetailNew = await PrinoMex.Current.Connection.GetAllCustomerPrivilegeNew();
				
				// An Id of 0 is treated as missing data and sent to the catch, so the error screen
				// shows instead of an empty page; a null response or customerInfo ends there too.
				if (_allDetailNew.customerInfo.Id == 0)
				{
					throw new Exception("Error: customerInformation id == 0");
				}
				
				RENVILIACustomerInformation.Current.CustomerDetail = _allDetailNew.customerInfo;

				_flight = _allDetailNew.flightPrivilege;
				_airportItems = _allDetailNew.airportList;
				_privilegeMenuNew = _allDetailNew.privilegeMenu;
				_quaterly = _allDetailNew.quaterlyInfo;
				
				// Layout changes touch UI elements, so they are queued to the main thread.
				Device.BeginInvokeOnMainThread(async () =>
				{
					SetLayoutInitial();
				});
			}
			catch (Exception)
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					if (_exceptionFlag) return;
					
					_exceptionFlag = true;
					await this.PushPageWithoutTabBar(new KSEFinalScreen(Mode.RED, KSEResources.kse_privilegePage_privilege, KSEResources.kse_finalpage_information_not_ready_header, KSEResources.kse_error_message, KSEResources.kse_done));
				});
			}
			finally
			{
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}
		
		private void SetLayoutInitial()
		{
			try
			{
				// Only a value of exactly 1 sets a section visible; any other value leaves
				// IsVisible unchanged.
				if (_privilegeMenuNew.FlightUpgrade == 1)
				{
					StackFlightUpgrade.IsVisible = true;
				}
			
				if (_privilegeMenuNew.AirportLounge == 1)
				{
					StackAirportLounge.IsVisible = true;
				}
			
				if (_privilegeMenuNew.Quaterly == 1)
				{
					StackQuarterly.IsVisible = true;
				}
			
				//Init
				_exceptionFlag = false;
				
				//Airport
				Airport.Children.Clear();
				tgr = new TapGestureRecognizer();
				tgr.Tapped += ContentTapped;
				foreach (var detail in _airportItems)
				{
					var privilegeCardView = new PrivilegeCardView(3, PrivilegeCardViewMode.PRIVILEGE_PAGE, detail);
					privilegeCardView.GestureRecognizers.Add(tgr);
					Airport.Children.Add(privilegeCardView);
				}
				
				var tapGestureRecognizer = new TapGestureRecognizer
				{
					Command = new Command(async () =>
					{
						await this.PushPageWithoutTabBar(new MonthlyPrivilegePage());
					}),
					NumberOfTapsRequired = 1
				};
				Monthly.GestureRecognizers.Add(tapGestureRecognizer);
			
				Quarterly.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(async() =>
					{
						// The URL and token are read from _quaterly when the tap happens.
						await this.PushPageWithoutTabBar(new QuarterlyWebviewPage(_quaterly.Data.WebViewURL, _quaterly.Data.Token));
					}),
					NumberOfTapsRequired = 1
				});

				// The quarterly card is replaced only when Data is present; otherwise the existing
				// children stay.
				if (_quaterly.Data != null)
				{
					Quarterly.Children.Clear();
					Quarterly.Children.Add(new PrivilegeCardView(3, PrivilegeCardViewMode.QUATERLY_PAGE, new PrivilegeBanner
					{
						ImageUrl = _quaterly.Data.ImageURL
					})
					{
						HorizontalOptions = LayoutOptions.FillAndExpand
					});
				}
				
				AirportViewAll.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(async () =>
					{
						PrinoMex.Current.SendAnalyticsEvent("KSE", "ClickKSEAirportLoungeAllDeal",
							"KSEAirportLoungeList");
						PrinoMex.Current.SendFbAnalyticsEvent("KSE", "ClickKSEAirportLoungeAllDeal",
							"KSEAirportLoungeList");
						await this.PushPageWithoutTabBar(new AirportLoungePage());
					}),
					NumberOfTapsRequired = 1
				});
			
			
				Flight.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(async() =>
					{
						PrinoMex.Current.SendAnalyticsEvent("KSE","ClickKSEFlightUpgrade", "KSEFlightUpgradeDetail");
						PrinoMex.Current.SendFbAnalyticsEvent("KSE", "ClickKSEFlightUpgrade", "KSEFlightUpgradeDetail");
						await this.PushPageWithoutTabBar(new FlightDetailPage());
					
					}),
					NumberOfTapsRequired = 1
				});

				Flight.Children.Clear();
				Flight.Children.Add(new PrivilegeCardView(3, PrivilegeCardViewMode.PRIVILEGE_PAGE, new PrivilegeBanner
				{
					Name = PrinoMex.Current.Language.Equals("en") ? _flight.English.DetailSubject : _flight.Thai.DetailSubject,
					ImageUrl = _flight.English.Banner
				})
				{
					HorizontalOptions = LayoutOptions.FillAndExpand
				});
			}
			catch (Exception e)
			{
				// Layout failures lead to the same error screen as load failures, and share the
				// flag that prevents a second push.
				Device.BeginInvokeOnMainThread(async () =>
				{
					if (_exceptionFlag) return;
					
					_exceptionFlag = true;
					await this.PushPageWithoutTabBar(new KSEFinalScreen(Mode.RED, KSEResources.kse_privilegePage_privilege, KSEResources.kse_finalpage_information_not_ready_header, KSEResources.kse_error_message, KSEResources.kse_done));
				});
			}
		}
		
		/// <summary>
		/// Routes by ContentType. 1 opens the monthly page. 3 with sub content opens the lounge
		/// list for ContentId, and 3 without it opens that airport's detail. 4 opens flight detail.
		/// Any other value does nothing.
		/// </summary>
		private async void ContentTapped(object sender, EventArgs eventArgs)
		{
			// Taps from anything other than a PrivilegeCardView are ignored.
			if (!(sender is PrivilegeCardView cardView)) return;

			switch (cardView.ContentType)
			{
				case 1:
					await this.PushPageWithoutTabBar(new MonthlyPrivilegePage());
					break;
				// This case must stay before the plain case 3, which would otherwise catch every
				// type-3 card.
				case 3 when cardView.HasSubContent:
					PrinoMex.Current.SendAnalyticsEvent("KSEAirportLoungeList", "ClickKSEAirportLoungeAllDeal", "KSE");
					PrinoMex.Current.SendFbAnalyticsEvent("KSEAirportLoungeList", "ClickKSEAirportLoungeAllDeal", "KSE");
					await this.PushPageWithoutTabBar(new AirportLoungePage(cardView.ContentId));
					break;
				case 3:
					PrinoMex.Current.SendAnalyticsEvent("KSEAirportLoungeDetail", "ClickKSEFlightUpgradeBanner", "KSE");
					PrinoMex.Current.SendFbAnalyticsEvent("KSEAirportLoungeDetail", "ClickKSEFlightUpgradeBanner", "KSE");
					await this.PushPageWithoutTabBar(new AirportDetailPage(cardView.ContentId));
					break;
				case 4:
					await this.PushPageWithoutTabBar(new FlightDetailPage());
					break;
			}
		}
		
		#endregion

		/// <summary>
		/// Pops the page itself and returns true so the platform's default back handling does not
		/// also run.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			this.PopPage();
			return true;
		}
	}
}
