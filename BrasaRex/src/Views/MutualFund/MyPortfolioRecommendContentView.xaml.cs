/*
 * Shows how a customer's mutual-fund holdings compare with a recommended model portfolio, as a
 * Xamarin.Forms view built partly in code. The constructor stores data the caller has already
 * loaded, and AfterInitialForms builds the unit-holder dropdown header. When the host tab appears,
 * OnAppearing starts Loading, which on the main thread runs ReloadData to fill the dropdown and
 * BindingData to refetch data for a chosen unit holder. BindingData then calls MyFundListLoadForm,
 * which renders rows for the current grouping and passes chart query strings to BindingGraph for
 * the two web views. The fields _graph, _graphRecommend, _mfList, _mfListRecommend and
 * _currentState carry data between these steps, so switching grouping re-renders from them without
 * fetching.
 */
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Net.Http;
using Microsoft.CSharp.RuntimeBinder;

namespace BrasaRex.Views.MutualFund
{
	public partial class MyPortfolioRecommendContentView : ContentView, MutualFundNewMyPortfolio.OnTabBarItemAppearing
    {
		#region On Tab
		
		/// <summary>
		/// Dropdown header controls, created in AfterInitialForms rather than in XAML, so they are
		/// null until that method has run.
		/// </summary>
		AbsoluteLayout unitHolderEntryLayout;
		Custom.SyrorelEntryLineColor UnitHoderEntry;
		Label UnitHolderLabel;
		Label selectedUnitHolderLabel;
		ListView UnitHoderListView;

		/// <summary>
		/// Set only in the finished callbacks of the expand and collapse animations, so a tap
		/// during the 250 ms animation still sees the previous value.
		/// </summary>
		bool UnitHoderListExpanded;

		/// <summary>
		/// Null until the user picks a list row or ReloadData matches PreSelectedUnitHolder;
		/// BindingData fetches fresh data only when this is set, and btnNext_Clicked falls back to
		/// the first account when it is null.
		/// </summary>
		public AccountEntity SelectedUnitHolder { get; set; }

		AccountList allUnitHolderList;
		/// <summary>
		/// When not null, ReloadData selects the account whose AccNo equals this value and then
		/// clears it, so a preselection applies only once.
		/// </summary>
		string PreSelectedUnitHolder;

		/// <summary>
		/// Bindable properties raise PropertyChanged by name, which reaches the XAML bindings once
		/// Loading sets BindingContext to this view.
		/// </summary>
		Color _btnColor;
		public Color btnColor
		{
			get { return _btnColor; }
			set
			{
				_btnColor = value;
				OnPropertyChanged("btnColor");
			}
		}

		Color _colorbd;
		public Color colorbd
		{
			get { return _colorbd; }
			set
			{
				_colorbd = value;
				OnPropertyChanged("colorbd");
			}
		}

		string _txtDateNow;
		public string txtDateNow
		{
			get { return _txtDateNow; }
			set
			{
				_txtDateNow = value;
				OnPropertyChanged("txtDateNow");
			}
		}

		#endregion

		/// <summary>
		/// These defaults are replaced by the constructor arguments, so any of them becomes null if
		/// the caller passes null.
		/// </summary>
		MutualFundCutomerList _mfList = new MutualFundCutomerList();
		AccountList _accountFund = new AccountList();
		RoboFundList _mfListRecommend = new RoboFundList();
		AccountEntity _selectedFromMyAcc = new AccountEntity();
		GraphEntity _graph = new GraphEntity();
		RoboCustomerEntity _graphRecommend = new RoboCustomerEntity();
		/// <summary>
		/// Cultures used only to format today's date in BindingData when the server gives no graph
		/// date; the Thai one is chosen when the app language is "th".
		/// </summary>
		IFormatProvider theCultureInfo = new CultureInfo("en-AU", true);
		IFormatProvider theCultureInfoTH = new CultureInfo("th", true);
		/// <summary>
		/// Selects the row grouping that MyFundListLoadForm renders; AfterInitialForms sets it to
		/// GroupAsset and SwitchGroupFunds_Tapped flips it.
		/// </summary>
		public StateGroup _currentState;
		public StateGroup _newState;
		public enum StateGroup
		{
			GroupFund = 0,
			GroupAsset = 1
		}

		/// <summary>
		/// The arguments are stored before InitializeComponent and AfterInitialForms because
		/// AfterInitialForms reads _accountFund and _selectedFromMyAcc to choose how the header
		/// looks.
		/// </summary>
		public MyPortfolioRecommendContentView(GraphEntity graph, RoboCustomerEntity graphRecommend, MutualFundCutomerList mfList, RoboFundList mfListRecommend, AccountList accountFund, AccountEntity selectedAcc)
		{
			_graph = graph;
			_graphRecommend = graphRecommend;
			_mfList = mfList;
			_mfListRecommend = mfListRecommend;
			_accountFund = accountFund;
			_selectedFromMyAcc = selectedAcc;
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			AfterInitialForms();
		}

		/// <summary>
		/// Posts all of its work to the main thread. ReloadData and BindingData queue further
		/// background and main-thread work of their own, so removing the waiting sign here does not
		/// wait for their data. MyFundListLoadForm removes the sign again when it finishes
		/// rendering.
		/// </summary>
		private async Task Loading()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
					ReloadData();
					BindingData();
					// Setting the binding context to the view itself lets XAML bind directly to
					// btnColor, colorbd and txtDateNow.
					BindingContext = this;
					FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
				});
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Builds the unit-holder header (icon image, title label, selected-account label,
		/// tap-target entry) plus a hidden list of accounts below it. It then adds both to
		/// ContentLayout.
		/// </summary>
		private async void AfterInitialForms()
		{
			unitHolderEntryLayout = new AbsoluteLayout
			{
				Margin = new Thickness(0, 8, 0, 0),
				BackgroundColor = Color.White,
				HeightRequest = 60,
				AutomationId = "ddl_unitholder_mutualfund",
			};

			selectedUnitHolderLabel = new CustomLabel
			{
				FontSize = 16,
				FontFamily = "DalviroCondensed",
				Margin = new Thickness(75, 0, 0, 0),
				IsEllipsize = true,
				AutomationId = "lbl_unitholder_mutualfund"
			};

			// With zero or one account there is nothing to choose, so the entry shows no icon. The
			// label shows the masked number of the single account, or stays empty when there are
			// none.
			if (_accountFund != null && _accountFund.Account.Count <= 1)
			{
                UnitHoderEntry = new SyrorelEntryLineColor
				{
					IsEnableEntry = false,
					IsVisibleIcon = false,
					IsVisibleLine = false,
					HeightRequestEntry = 60,
					Margin = new Thickness(75, 0, 0, 0),
					IconImageAutomationId = "ddl_unitholder_mutualfund"
				};
				selectedUnitHolderLabel.Text = _accountFund.Account.Count == 1 ? AccountUtils.GetTypeMaskAccount(_accountFund.Account[0].AccNo) : string.Empty;
			}
			else if (_selectedFromMyAcc != null && !_selectedFromMyAcc.AccNo.IsNullOrEmpty())
			{
				UnitHoderEntry = new SyrorelEntryLineColor
				{
					IsEnableEntry = false,
					IsVisibleIcon = true,
					IsVisibleLine = false,
					HeightRequestEntry = 60,
					IconImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.big_utility_back.png"),
					Margin = new Thickness(75, 0, 0, 0),
					LabelAutomationId = "lbl_allunitholder_mutualfund"
				};
				selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(_selectedFromMyAcc.AccNo);
			}
			else
			{
				UnitHoderEntry = new SyrorelEntryLineColor
				{
					IsEnableEntry = false,
					IsVisibleIcon = true,
					IsVisibleLine = false,
					HeightRequestEntry = 60,
					IconImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.big_utility_back.png"),
					Margin = new Thickness(75, 0, 0, 0),
					LabelAutomationId = "lbl_allunitholder_mutualfund"
				};
				selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(_accountFund.Account[0].AccNo);
			}

			// One recognizer is shared by the entry, the image and both labels, so a tap anywhere
			// on the header toggles the list.
			var toggleExpansion = new TapGestureRecognizer();
			toggleExpansion.Tapped += UnitHolderEntry_Tapped;
			UnitHoderEntry.GestureRecognizers.Add(toggleExpansion);

			// SizeProportional with width and height 1 makes the entry fill the header. The image
			// sits at absolute position 10,14 with size 57x29, which is why the labels carry a
			// left margin of 75.
			unitHolderEntryLayout.Children.Add(UnitHoderEntry, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
			var img_mfaccount_mutualfund = new Image { AutomationId = "img_mfaccount_mutualfund" };
			var img_mfacc = img_mfaccount_mutualfund;
			var mfaccountSmall = GetSmallAccountImage();
			img_mfacc.Source = mfaccountSmall;
			img_mfacc.GestureRecognizers.Add(toggleExpansion);
			unitHolderEntryLayout.Children.Add(img_mfacc, new Rectangle(10, 14, 57, 29));

			UnitHolderLabel = new Label
			{
				FontSize = 12,
				FontFamily = "Thongterm-Bold",
				TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
				Margin = new Thickness(75, 0, 0, 0),
				Text = MutualFundResources.label_unit_holder,
				IsVisible = true,
				AutomationId = "lbl_unitholdertitle_mutualfund"
			};
			UnitHolderLabel.GestureRecognizers.Add(toggleExpansion);
			unitHolderEntryLayout.Children.Add(UnitHolderLabel, new Rectangle(0, 10, 1, 20), AbsoluteLayoutFlags.WidthProportional);
			selectedUnitHolderLabel.GestureRecognizers.Add(toggleExpansion);
			unitHolderEntryLayout.Children.Add(selectedUnitHolderLabel, new Rectangle(0, 26, 1, 27), AbsoluteLayoutFlags.WidthProportional);

			// Starts hidden because UnitHoderListExpanded is false at this point. A height of 180
			// with 60-point rows shows three accounts at a time.
			UnitHoderListView = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				IsVisible = UnitHoderListExpanded,
				HeightRequest = 180,
				RowHeight = 60,
				BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"],
				SeparatorVisibility = SeparatorVisibility.None,
				ItemTemplate = new DataTemplate(() => new UnitHolderSelectionRowViewCell()),
			};
			// Resetting SelectedItem to null near the end raises ItemSelected again. The null
			// check turns that second event into a no-op. Otherwise the handler stores the pick,
			// refetches through BindingData, shows its masked number and collapses the list.
			UnitHoderListView.ItemSelected += (sender, e) =>
			{
				if (UnitHoderListView.SelectedItem != null)
				{
					FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
					SelectedUnitHolder = UnitHoderListView.SelectedItem as AccountEntity;
					OnPropertyChanged("SelectedUnitHolder");
					BindingData();
					UnitHoderEntry.Text = "";
					CheckIsVisible("UnitHolderLable", true);
					String displayMyPort = AccountUtils.GetTypeMaskAccount(SelectedUnitHolder.AccNo);
					selectedUnitHolderLabel.Text = displayMyPort;
					UnitHoderListView.SelectedItem = null;
					CollapseUnitHolderList();

				}
			};

			var stackLayout = new StackLayout
			{
				Spacing = 0,
			};

			stackLayout.Children.Add(unitHolderEntryLayout);
			stackLayout.Children.Add(UnitHoderListView);
			ContentLayout.Children.Add(stackLayout, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

			// Asset grouping is the default view the first time MyFundListLoadForm runs.
			Device.BeginInvokeOnMainThread(() =>
			{
				_currentState = StateGroup.GroupAsset;
			});
		}


		/// <summary>
		/// Rebuilds MainStackLayout from scratch: a divider, a four-column header (fund name at 2*
		/// and three value columns at 1* each), then one row per fund or asset class for the
		/// current grouping. It finishes by refreshing the charts.
		/// </summary>
		private void MyFundListLoadForm()
		{
			try
			{
				List<MyPortRecommendEntity> model = new List<MyPortRecommendEntity>();
				MainStackLayout.Children.Clear();
				var recGrid = new Grid
				{
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(27)},
					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					},
					ColumnSpacing = 8,
					RowSpacing = 0,
					BackgroundColor = Color.FromHex("#fafafa"),
					Margin = new Thickness(22, 0, 20, 0)
				};

				var recGridBorder = new BoxView
				{
					HeightRequest = 1,
					Color = Color.FromHex("#eeeeee"),
					Margin = new Thickness(0, 0, 0, 0)
				};
				MainStackLayout.Children.Add(recGridBorder);

				var lblFundTitle = new CustomLabel
				{
					Text = MutualFundResources.My_Port_Rec_My_Funds,
					IsEllipsize = true,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					AutomationId = "lbl_fundheader_mutualfund"
				};
				lblFundTitle.SetDynamicResource(StyleProperty, "Style-Label-PendingWithdrawConSent");

				recGrid.Children.Add(lblFundTitle, 0, 0);

				var lblMyPort = new CustomLabel
				{
					Text = MutualFundResources.My_Port_Rec_My_Port,
					IsEllipsize = true,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					AutomationId = "lbl_myportheader_mutualfund"
				};
				lblMyPort.SetDynamicResource(StyleProperty, "Style-Label-PendingWithdrawConSent");
				recGrid.Children.Add(lblMyPort, 1, 0);

				var lblModelPort = new CustomLabel
				{
					Text = MutualFundResources.My_Port_Rec_Model_Port,
					IsEllipsize = true,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					AutomationId = "lbl_modelportheader_mutualfund"
				};
				lblModelPort.SetDynamicResource(StyleProperty, "Style-Label-PendingWithdrawConSent");
				recGrid.Children.Add(lblModelPort, 2, 0);

				var lblBuySell = new CustomLabel
				{
					Text = MutualFundResources.My_Port_Rec_BuySell,
					IsEllipsize = true,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					AutomationId = "lbl_buysellheader_mutualfund"
				};
				lblBuySell.SetDynamicResource(StyleProperty, "Style-Label-PendingWithdrawConSent");
				recGrid.Children.Add(lblBuySell, 3, 0);

				MainStackLayout.Children.Add(recGrid);
				// Rows are rendered only when there is either a holdings pie or a recommendation;
				// otherwise only the header row remains.
				if (_graph.PieGraph != null || _graphRecommend.Investor != null)
				{
					if (_currentState == StateGroup.GroupFund)
					{
						lblNameGroup.Text = MutualFundResources.My_Port_Rec_Group_fund;
						if (_graphRecommend.Investor != null)
						{
							// Fund grouping produces one entity per recommended fund, in the order
							// the recommendation lists them.
							foreach (var _model in _mfListRecommend.RoboFundRecommends)
							{
								var entity = new MyPortRecommendEntity();
								entity.FundCode = _model.FundCode;
								// The held value is the PortfolioVal of the first held fund with
								// the same code, or zero when the customer does not hold it.
								entity.MyportValue = _mfList.Fund.Where(x => x.FundCode == _model.FundCode).Any() ? _mfList.Fund.Where(x => x.FundCode == _model.FundCode).FirstOrDefault().PortfolioVal : decimal.Zero;
								entity.ModelValue = _model.RecMinSub != null ? (decimal)_model.RecMinSub : decimal.Zero;
								// Percentage change from held to model value. For example, held
								// 200 and model 250 gives (250 - 200) / 200 * 100 = 25. A fund not
								// held at all gets 100.
								entity.BuySellValue = entity.MyportValue != decimal.Zero ? ((entity.ModelValue - entity.MyportValue) / entity.MyportValue) * 100 : 100;
								// Maps the asset-class code to its icon. A code outside these six
								// leaves AssetClassImage and AssetClassType unset.
								if (_model.assetClass == "MM")
								{
									entity.AssetClassImage = ImageSource.FromResource("BrasaRex.Images.Common.fill1.png");
									entity.AssetClassType = "MM";
								}
								else if (_model.assetClass == "FI")
								{
									entity.AssetClassImage = ImageSource.FromResource("BrasaRex.Images.Common.fill2.png");
									entity.AssetClassType = "FI";
								}
								else if (_model.assetClass == "MIX")
								{
									entity.AssetClassImage = ImageSource.FromResource("BrasaRex.Images.Common.fill3.png");
									entity.AssetClassType = "MIX";
								}
								else if (_model.assetClass == "EQ")
								{
									entity.AssetClassImage = ImageSource.FromResource("BrasaRex.Images.Common.fill4.png");
									entity.AssetClassType = "EQ";
								}
								else if (_model.assetClass == "AI")
								{
									entity.AssetClassImage = ImageSource.FromResource("BrasaRex.Images.Common.fill5.png");
									entity.AssetClassType = "AI";
								}
								else if (_model.assetClass == "OTH")
								{
									entity.AssetClassImage = ImageSource.FromResource("BrasaRex.Images.Common.fill7.png");
									entity.AssetClassType = "OTH";
								}
								model.Add(entity);
							}

							// Only funds with a non-zero model value get a row, each followed by
							// an indented divider.
							foreach (MyPortRecommendEntity datamode in model)
							{
								if (datamode.ModelValue != decimal.Zero)
								{
									var recGridBorder2 = new BoxView
									{
										HeightRequest = 1,
										Color = Color.FromHex("#eeeeee"),
										Margin = new Thickness(20, 15, 0, 0)
									};
									var detail = new MyPortFolioRecommendRow(datamode, "groupFund");
									MainStackLayout.Children.Add(detail);
									MainStackLayout.Children.Add(recGridBorder2);
								}
							}
							// -1 returns the layout to automatic height. model.Count counts every
							// entity built, including ones not drawn because their model value is
							// zero.
							MainStackLayout.HeightRequest = -1;
							if (model.Count == 1)
							{
								MainStackLayout.HeightRequest = 301;
							}
						}
						else
						{
							// With no recommendation, the header row is cleared too and a message
							// is shown. The title says there is no data when the holdings pie has
							// no URL, and says there is no recommendation otherwise.
							MainStackLayout.Children.Clear();
							var emptyBorder = new BoxView
							{
								HeightRequest = 1,
								Color = Color.FromHex("#eeeeee"),
								Margin = new Thickness(0, 0, 0, 0)
							};
							MainStackLayout.Children.Add(emptyBorder);

							var emptyGrid = new Grid
							{
								RowDefinitions =
								{
									new RowDefinition { Height = new GridLength(100) },
								},
								ColumnDefinitions =
								{
									new ColumnDefinition { Width = new GridLength(2, GridUnitType.Auto) },
								},
								ColumnSpacing = 8,
								RowSpacing = 0,
								BackgroundColor = Color.FromHex("#fafafa"),
								Margin = new Thickness(49, 90, 49, 0)
							};

							var lblMyTitle = new Label
							{
								Text = _graph.PieGraph.UrlPieGraph == null ? MutualFundResources.My_Port_No_Data_header : MutualFundResources.My_Port_Rec_No_recommend_header,
								HorizontalTextAlignment = TextAlignment.Center,
								VerticalTextAlignment = TextAlignment.Center,
								FontSize = 14,
								FontFamily = "DalviroCondensedBold",
								TextColor = Color.FromHex("#999999"),
							};
							emptyGrid.Children.Add(lblMyTitle, 0, 0);

							var lblMyDetail = new Label
							{
								Text = _graph.PieGraph.UrlPieGraph == null ? "" : MutualFundResources.My_Port_Rec_No_recommend_detail,
								HorizontalTextAlignment = TextAlignment.Center,
								VerticalTextAlignment = TextAlignment.Center,
								FontSize = 14,
								FontFamily = "DalviroCondensed",
								TextColor = Color.FromHex("#999999"),
							};
							emptyGrid.Children.Add(lblMyDetail, 0, 1);

							MainStackLayout.Children.Add(emptyGrid);
							MainStackLayout.HeightRequest = 301;
						}
					}
					else
					{
						// Asset grouping always builds the same six classes (cash equivalent,
						// fixed income, multi-asset, equity, alternative, other) before filtering
						// out empty ones.
						lblNameGroup.Text = MutualFundResources.My_Port_Rec_Group_Asset;
						if (_graph.PieGraph?.UrlPieGraph != null || _graphRecommend.Investor != null)
						{
							// The held figure comes from the matching holdings pie field. The
							// model figure sums FundLevelPercentage over recommended funds of that
							// class; int.Parse throws on a non-integer string, and the outer catch
							// then stops rendering.
							var _modelCashAS = new MyPortRecommendEntity
							{
								AssetClassImage = ImageSource.FromResource("BrasaRex.Images.Common.fill1.png"),
								AssetClassName = MutualFundResources.Cash_eq_NW,
								MyPortAssetClassValue = _graph.PieGraph?.Cash_equivalent != null ? (decimal)_graph.PieGraph.Cash_equivalent : decimal.Zero,
								ModelAssetClassValue = _graphRecommend.Investor != null ? _graphRecommend.Investor.FundRecommendList.RoboFundRecommends.Where(x => x.assetClass == "MM").Sum(val => int.Parse(val.FundLevelPercentage)) : 0
							};
							// Difference in percentage points. For example, model 30 and held 45
							// gives -15. A class with no model share gets 0, whatever is held.
							_modelCashAS.BuySellValue = _modelCashAS.ModelAssetClassValue == decimal.Zero ? decimal.Zero : _modelCashAS.ModelAssetClassValue - _modelCashAS.MyPortAssetClassValue;
							model.Add(_modelCashAS);
							var _modelFixIn = new MyPortRecommendEntity
							{
								AssetClassImage = ImageSource.FromResource("BrasaRex.Images.Common.fill2.png"),
								AssetClassName = MutualFundResources.Fixed_income_NW,
								MyPortAssetClassValue = _graph.PieGraph?.FixedIncome != null ? (decimal)_graph.PieGraph.FixedIncome : decimal.Zero,
								ModelAssetClassValue = _graphRecommend.Investor != null ? _graphRecommend.Investor.FundRecommendList.RoboFundRecommends.Where(x => x.assetClass == "FI").Sum(val => int.Parse(val.FundLevelPercentage)) : 0
							};
							_modelFixIn.BuySellValue = _modelFixIn.ModelAssetClassValue == decimal.Zero ? decimal.Zero : _modelFixIn.ModelAssetClassValue - _modelFixIn.MyPortAssetClassValue;
							model.Add(_modelFixIn);
							var _modelMul = new MyPortRecommendEntity
							{
								AssetClassImage = ImageSource.FromResource("BrasaRex.Images.Common.fill3.png"),
								AssetClassName = MutualFundResources.Multi_asset_NW,
								MyPortAssetClassValue = _graph.PieGraph?.Multi_asset != null ? (decimal)_graph.PieGraph.Multi_asset : decimal.Zero,
								ModelAssetClassValue = _graphRecommend.Investor != null ? _graphRecommend.Investor.FundRecommendList.RoboFundRecommends.Where(x => x.assetClass == "MIX").Sum(val => int.Parse(val.FundLevelPercentage)) : 0
							};
							_modelMul.BuySellValue = _modelMul.ModelAssetClassValue == decimal.Zero ? decimal.Zero : _modelMul.ModelAssetClassValue - _modelMul.MyPortAssetClassValue;
							model.Add(_modelMul);
							var _modelEq = new MyPortRecommendEntity
							{
								AssetClassImage = ImageSource.FromResource("BrasaRex.Images.Common.fill4.png"),
								AssetClassName = MutualFundResources.Equity_NW,
								MyPortAssetClassValue = _graph.PieGraph?.Equity != null ? (decimal)_graph.PieGraph.Equity : decimal.Zero,
								ModelAssetClassValue = _graphRecommend.Investor != null ? _graphRecommend.Investor.FundRecommendList.RoboFundRecommends.Where(x => x.assetClass == "EQ").Sum(val => int.Parse(val.FundLevelPercentage)) : 0
							};
							_modelEq.BuySellValue = _modelEq.ModelAssetClassValue == decimal.Zero ? decimal.Zero : _modelEq.ModelAssetClassValue - _modelEq.MyPortAssetClassValue;
							model.Add(_modelEq);
							var _modelAl = new MyPortRecommendEntity
							{
								AssetClassImage = ImageSource.FromResource("BrasaRex.Images.Common.fill5.png"),
								AssetClassName = MutualFundResources.Alternative_NW,
								MyPortAssetClassValue = _graph.PieGraph?.Alternative != null ? (decimal)_graph.PieGraph.Alternative : decimal.Zero,
								ModelAssetClassValue = _graphRecommend.Investor != null ? _graphRecommend.Investor.FundRecommendList.RoboFundRecommends.Where(x => x.assetClass == "AI").Sum(val => int.Parse(val.FundLevelPercentage)) : 0
							};
							_modelAl.BuySellValue = _modelAl.ModelAssetClassValue == decimal.Zero ? decimal.Zero : _modelAl.ModelAssetClassValue - _modelAl.MyPortAssetClassValue;
							model.Add(_modelAl);
							var _modelOther = new MyPortRecommendEntity
							{
								AssetClassImage = ImageSource.FromResource("BrasaRex.Images.Common.fill7.png"),
								AssetClassName = MutualFundResources.Other_NW,
								MyPortAssetClassValue = _graph.PieGraph?.Other != null ? (decimal)_graph.PieGraph.Other : decimal.Zero,
								ModelAssetClassValue = _graphRecommend.Investor != null ? _graphRecommend.Investor.FundRecommendList.RoboFundRecommends.Where(x => x.assetClass == "OTH").Sum(val => int.Parse(val.FundLevelPercentage)) : 0
							};
							_modelOther.BuySellValue = _modelOther.ModelAssetClassValue == decimal.Zero ? decimal.Zero : _modelOther.ModelAssetClassValue - _modelOther.MyPortAssetClassValue;
							model.Add(_modelOther);
							// Builds the recommendation chart query from the six model shares in
							// fixed order (cash, FI, MIX, EQ, AI, OTH), joined with "|". Shares of
							// 20, 30, 0, 40, 10 and 0 give "?token=20|30|0|40|10|0", the same
							// format SendQueryString produces.
							_urlGrapRecommend = "?token=" + _modelCashAS.ModelAssetClassValue.ToString() + "|" + _modelFixIn.ModelAssetClassValue.ToString() + "|" + _modelMul.ModelAssetClassValue.ToString() + "|" + _modelEq.ModelAssetClassValue.ToString() + "|" + _modelAl.ModelAssetClassValue.ToString() + "|" + _modelOther.ModelAssetClassValue.ToString();

                            // Drops classes that are zero on both sides, so the check inside the
                            // loop below passes for every remaining entry.
                            model.RemoveAll(assetNull => assetNull.ModelAssetClassValue == decimal.Zero && assetNull.MyPortAssetClassValue == decimal.Zero);

							foreach (var datamode in model)
							{
								if (datamode.ModelAssetClassValue != decimal.Zero || datamode.MyPortAssetClassValue != decimal.Zero)
								{
									var recGridBorder2 = new BoxView
									{
										HeightRequest = 1,
										Color = Color.FromHex("#eeeeee"),
										Margin = new Thickness(20, 15, 0, 0)
									};
									var detail = new MyPortFolioRecommendRow(datamode, "groupAssetClass");
									MainStackLayout.Children.Add(detail);
									MainStackLayout.Children.Add(recGridBorder2);
								}
							}
							MainStackLayout.HeightRequest = -1;
							// Here model.Count is the number of rows actually drawn, because empty
							// classes were removed above.
							if (model.Count == 1)
							{
								MainStackLayout.HeightRequest = 301;
							}
						}
						else
						{
							// Neither a holdings pie URL nor a recommendation exists, so only the
							// no-data title is shown, at a fixed height.
							MainStackLayout.Children.Clear();
							var emptyBorder = new BoxView
							{
								HeightRequest = 1,
								Color = Color.FromHex("#eeeeee"),
								Margin = new Thickness(0, 0, 0, 0)
							};
							MainStackLayout.Children.Add(emptyBorder);

							var emptyGrid = new Grid
							{
								RowDefinitions =
								{
									new RowDefinition { Height = new GridLength(100) },
								},
								ColumnDefinitions =
								{
									new ColumnDefinition { Width = new GridLength(2, GridUnitType.Auto) },
								},
								ColumnSpacing = 8,
								RowSpacing = 0,
								BackgroundColor = Color.FromHex("#fafafa"),
								Margin = new Thickness(49, 90, 49, 0)
							};

							var lblMyTitle = new Label
							{
								Text = MutualFundResources.My_Port_No_Data_header,
								HorizontalTextAlignment = TextAlignment.Center,
								VerticalTextAlignment = TextAlignment.Center,
								FontSize = 14,
								FontFamily = "DalviroCondensedBold",
								TextColor = Color.FromHex("#999999"),
							};
							emptyGrid.Children.Add(lblMyTitle, 0, 0);
							MainStackLayout.Children.Add(emptyGrid);

							MainStackLayout.HeightRequest = 301;
						}
					}
				}
				// Runs on every render, including when neither branch drew rows. _urlGrapRecommend
				// keeps whatever the last asset-grouping render stored.
				BindingGraph(_graph.PieGraph?.UrlPieGraph);
			}
			catch (Exception)
			{
			}

			// Placed after the catch so the waiting sign is removed even when rendering throws.
			FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
		}
		/// <summary>
		/// Written only by the asset-grouping branch, so it is null until that branch first runs.
		/// </summary>
		string _urlGrapRecommend;
		string _accNoSelected;
		/// <summary>
		/// Set on first appearance and not reset anywhere in this view, so Loading runs once per
		/// instance. Later appearances only show and then remove the waiting sign.
		/// </summary>
		bool isLoading;
		public void OnAppearing()
		{
			FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));

			if (!isLoading)
			{
				if (isLoading)
				{
					return;
				}
				isLoading = true;

				// Runs Loading off the calling thread; Loading itself posts its work back to the
				// main thread.
				Task.Run(() => Loading());
			}
			else
			{
				FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
			}
		}
		/// <summary>
		/// On a background task, checks the account result. An error shows a dialog and pops the
		/// modal page. Otherwise it either disables the header for a single account or fills the
		/// dropdown list.
		/// </summary>
		public void ReloadData()
		{
			Task.Run(() =>
			{
				try
				{
					if (_accountFund.IsError())
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, _accountFund);
							await Navigation.PopModalAsync();
						});
						return;
					}
					allUnitHolderList = _accountFund;

					// With at most one account, IsEnabled is turned off on the header layout; its
					// visibility does not change.
					if (_accountFund.Account.Count <= 1)
					{
						Device.BeginInvokeOnMainThread(() =>
						{
							CheckIsVisible("unitHolderEntryLayout", false);
						});

					}
					else
					{
						// Gives each account numbered automation ids starting at 1. The second
						// account, for example, gets "lbl_unitholder2_mutualfund" and
						// "ddl_unitholder2_mutualfund".
						int i = 0;
						foreach (AccountEntity item in _accountFund.Account)
						{
							i++;
							string AutomationIdSetLabelUnitHolder = "lbl_unitholder" + i.ToString() + "_mutualfund";
							string AutomationIdSetDropDownUnitHolder = "ddl_unitholder" + i.ToString() + "_mutualfund";
							item.AutomationIdSetLabelUnitHolder = AutomationIdSetLabelUnitHolder;
							item.AutomationIdSetDropDownUnitHolder = AutomationIdSetDropDownUnitHolder;
						}

						// List and selection changes touch UI state, so they are posted to the
						// main thread from the background task.
						Device.BeginInvokeOnMainThread(() =>
						{
							UnitHoderListView.ItemsSource = _accountFund.Account;
							if (PreSelectedUnitHolder != null)
							{
								foreach (AccountEntity entity in _accountFund.Account)
								{
									if (entity.AccNo == PreSelectedUnitHolder)
									{
										SelectedUnitHolder = entity;
										OnPropertyChanged("SelectedUnitHolder");
										UnitHoderEntry.Text = "";
										PreSelectedUnitHolder = null;
										break;
									}
								}
							}
						});
					}
				}
				catch (Exception)
				{
				}
			});
		}

		/// <summary>
		/// Toggles the dropdown based on the flag, which only changes once an animation has
		/// finished.
		/// </summary>
		public void UnitHolderEntry_Tapped(object sender, EventArgs e)
		{
			if (UnitHoderListExpanded)
			{
				CollapseUnitHolderList();
			}
			else
			{
				ExpandUnitHolderList();
			}

		}

		/// <summary>
		/// Sets the height to 0 before making the list visible, so it grows from 0 to 180 over 250
		/// ms instead of flashing at full size.
		/// </summary>
		private void ExpandUnitHolderList()
		{
			if (UnitHoderListExpanded)
			{
				return;
			}

			// True on Android when the OS version code is below 21. In that case the finished
			// callback sets the height to -1 so the list sizes itself.
			var cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;
			UnitHoderListView.HeightRequest = 0;

			Device.BeginInvokeOnMainThread(() =>
			{
				CheckIsVisible("UnitHoderListView", true);
			});
			var animation = new Animation(
				d => UnitHoderListView.HeightRequest = d,
				start: 0,
				end: 180);

			animation.Commit(this, "expand", length: 250, finished: (arg1, arg2) =>
			{
				if (cantScroll)
				{
					UnitHoderListView.HeightRequest = -1;
				}
				UnitHoderListExpanded = true;
			});
		}
		/// <summary>
		/// Animates the height from 180 down to 0 and hides the list only after the animation ends,
		/// so the shrinking stays visible.
		/// </summary>
		private void CollapseUnitHolderList()
		{
			if (!UnitHoderListExpanded)
			{
				return;
			}
			bool cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;
			var animation = new Animation(
				d => UnitHoderListView.HeightRequest = d,
				start: 180,
				end: 0);

			animation.Commit(this, "collapse", length: 250, finished: (arg1, arg2) =>
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					CheckIsVisible("UnitHoderListView", false);
				});
				UnitHoderListExpanded = false;
			});
		}
		/// <summary>
		/// On the main thread, refetches holdings graph, customer recommendation data and fund list
		/// for the selected account. Recommended subscriptions are fetched only when the customer
		/// has an investor profile. Without a selection it renders the constructor data. It then
		/// renders the rows and sets the "as of" date.
		/// </summary>
		private void BindingData()
		{
			try
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					colorbd = Color.FromRgb(238, 238, 238);
					if (SelectedUnitHolder != null)
					{
						_graph = await PrinoMex.Current.Connection.GetGraphByUnitHolder(SelectedUnitHolder.AccNo);
						_graphRecommend = await PrinoMex.Current.Connection.GetCustomerDataNewWealth();
						_mfList = await PrinoMex.Current.Connection.ListFundCustomerByAccNo(SelectedUnitHolder.AccNo);
						if (_graphRecommend.Investor != null)
						{
							_mfListRecommend = await PrinoMex.Current.Connection.GetRecommendSubscriptionNewWealth();
						}
					}

					// Without an investor profile there is no recommendation list to continue to,
					// so the next button is hidden.
					if (_graphRecommend.Investor == null)
					{
						CheckIsVisible("btnNext", false);
					}

					MyFundListLoadForm();
					var culture = PrinoMex.Current.Language == "th" ? theCultureInfoTH : theCultureInfo;
					// Uses the server's graph date when present; otherwise today's date is
					// formatted as "dd MMM yyyy" in the selected culture.
					txtDateNow = (!string.IsNullOrEmpty(_graph.PieGraph?.DateGraph)) ? _graph.PieGraph.DateGraph : DateTime.Now.ToString("dd MMM yyyy", culture);
					lblDateNow.Text = MutualFundResources.Asof_NW + txtDateNow;
				});
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Points both chart web views at the wealth service URL plus a query string. In "sim" mode
		/// both views are hidden instead. The width is the screen width in pixels on Android and in
		/// platform units elsewhere.
		/// </summary>
		public void BindingGraph(string Data)
		{
			string url = "";
			string url2 = "";

			if (PrinoMex.Current.Mode == "sim")
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					CheckIsVisible("WebViewYourInvest", false);
					CheckIsVisible("WebViewRecomend", false);
				});
				return;
			}

			var heitpx = Device.OS == TargetPlatform.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;
			// When both queries are empty, each view gets an all-zero query, "?token=0|0|0|0|0|0".
			// If only one is empty, that view gets the bare service path with nothing appended.
			if (String.IsNullOrEmpty(Data) && String.IsNullOrEmpty(_urlGrapRecommend))
			{
				url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceNewWealth + SendQueryString(new object[] { 0, 0, 0, 0, 0, 0 });
				url2 = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceNewWealth + SendQueryString(new object[] { 0, 0, 0, 0, 0, 0 });
			}
			else
			{
				url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceNewWealth + Data;
				url2 = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceNewWealth + _urlGrapRecommend;
			}

			WebViewYourInvest.Source = new Uri(url);
			WebViewYourInvest.WidthRequest = heitpx;
			WebViewYourInvest.IsEnableWebClient = true;

			WebViewRecomend.Source = new Uri(url2);
			WebViewRecomend.WidthRequest = heitpx;
			WebViewRecomend.IsEnableWebClient = true;
		}

		private void ClearGraph(bool check, GraphEntity piegraph)
		{
			if (check)
			{
				Thickness _frameMargin = new Thickness(0, -3, 0, 10);
				Thickness _gridMargin = new Thickness(5, 0, -5, 0);
				Thickness _subMargin = new Thickness(0, 1, 0, 0);
			}
		}
		/// <summary>
		/// Converts each argument with ToString and joins them with "|". For example, (5, 10)
		/// becomes "?token=5|10".
		/// </summary>
		string SendQueryString(params object[] parms)
		{
			string[] stringParameters = parms.Select(o => o.ToString()).ToArray();
			string finalURLParameters = string.Join("|", stringParameters);
			return "?token=" + finalURLParameters;

		}
		/// <summary>
		/// Chooses the account icon by IsKSE, giving either
		/// "BrasaRex.Images.Account.kse_small_mutualfund.png" or
		/// "BrasaRex.Images.Account.acc_small_mutualfund.png".
		/// </summary>
		ImageSource GetSmallAccountImage()
		{
			var accountType = PrinoMex.Current.IsKSE ? "kse" : "acc";
			var context = "mutualfund";
			return ImageSource.FromResource("BrasaRex.Images.Account." + accountType + "_small_" + context + ".png");
		}
		/// <summary>
		/// Flips between fund and asset grouping and re-renders from the stored fields without
		/// fetching anything.
		/// </summary>
		public void SwitchGroupFunds_Tapped(object sender, EventArgs e)
		{

			if (_currentState == StateGroup.GroupFund)
			{
				_currentState = StateGroup.GroupAsset;
			}
			else
			{
				_currentState = StateGroup.GroupFund;
			}

			MyFundListLoadForm();
		}

		async void btnNext_Clicked(object sender, EventArgs e)
		{
			// Uses the selected unit holder, or the first account when none is chosen, and passes
			// the currently loaded data to the next page.
			_accNoSelected = (SelectedUnitHolder != null) ? SelectedUnitHolder.AccNo : _accountFund.Account[0].AccNo;
			await NavigationUtils.PushPageWithoutTabBar(this, new MyPortfolioRecommendList(_mfList, _mfListRecommend, _graph, _graphRecommend, _accNoSelected));
		}

		/// <summary>
		/// Changes one named control's state, writing only when the value differs.
		/// "unitHolderEntryLayout" sets IsEnabled while every other name sets IsVisible. Names not
		/// listed fall through to default and change nothing.
		/// </summary>
		private void CheckIsVisible(string nameAction, bool isStatus)
		{
			try
			{
				switch (nameAction)
				{
					case "btnNext":
						if (btnNext.IsVisible != isStatus)
						{
							btnNext.IsVisible = isStatus;
						}
						break;
					case "UnitHolderLabel":
						if (UnitHolderLabel.IsVisible != isStatus)
						{
							UnitHolderLabel.IsVisible = isStatus;
						}
						break;
					case "UnitHoderListView":
						if (UnitHoderListView.IsVisible != isStatus)
						{
							UnitHoderListView.IsVisible = isStatus;
						}
						break;
					case "WebViewYourInvest":
						if (WebViewYourInvest.IsVisible != isStatus)
						{
							WebViewYourInvest.IsVisible = isStatus;
						}
						break;
					case "WebViewRecomend":
						if (WebViewRecomend.IsVisible != isStatus)
						{
							WebViewRecomend.IsVisible = isStatus;
						}
						break;
					case "unitHolderEntryLayout":
						if (unitHolderEntryLayout.IsEnabled != isStatus)
						{
							unitHolderEntryLayout.IsEnabled = isStatus;
						}
						break;
					default:
						break;
				}
			}
			catch (Exception e)
			{
			}

		}
	}
}
