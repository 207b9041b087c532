/*
 * Shows up to three recommended solutions from an earlier step, lets the user switch between them
 * with tab-like menus, and continues with the chosen one. The constructor stores the solution list
 * and answers, builds the XAML, and runs BindingData. BindingData fills the investor-type text in
 * the current language, trims the menu grids to the number of solutions, and adds fund rows to
 * each solution's stack. Each menu selection styles one label as active in both the fixed and the
 * scrolling menu bar, flips the visibility flags, and rebinds SolutionRecommend and SolutionID,
 * which the next button later sends to the server.
 */
using System;
using Xamarin.Forms;
using BrasaRex.Views.Custom;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.Validator;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.DTO;
using System.Collections.Generic;
using System.Linq;


namespace BrasaRex.Views.Robo
{
	public partial class RecommendSolutionPage : ContentPage
	{
		/// <summary>
		/// Each bindable property raises OnPropertyChanged with its own name, so XAML bindings
		/// refresh when it is set; the page is its own BindingContext.
		/// </summary>
		bool _isFixedIncomeLocal;
		public bool isFixedIncomeLocal
		{
			get
			{
				return _isFixedIncomeLocal;
			}
			set
			{
				_isFixedIncomeLocal = value;
				OnPropertyChanged("isFixedIncomeLocal");
			}
		}
		string _txtFixedIncomeLocalPer;
		public string txtFixedIncomeLocalPer
		{
			get
			{
				return _txtFixedIncomeLocalPer;
			}
			set
			{
				_txtFixedIncomeLocalPer = value;
				OnPropertyChanged("txtFixedIncomeLocalPer");
			}
		}

		string _txtFixedIncomeLocal;
		public string txtFixedIncomeLocal
		{
			get
			{
				return _txtFixedIncomeLocal;
			}
			set
			{
				_txtFixedIncomeLocal = value;
				OnPropertyChanged("txtFixedIncomeLocal");
			}
		}

		bool _isFixedIncomeForeign;
		public bool isFixedIncomeForeign
		{
			get
			{
				return _isFixedIncomeForeign;
			}
			set
			{
				_isFixedIncomeForeign = value;
				OnPropertyChanged("isFixedIncomeForeign");
			}
		}
		string _txtFixedIncomeForeignPer;
		public string txtFixedIncomeForeignPer
		{
			get
			{
				return _txtFixedIncomeForeignPer;
			}
			set
			{
				_txtFixedIncomeForeignPer = value;
				OnPropertyChanged("txtFixedIncomeForeignPer");
			}
		}

		string _txtFixedIncomeForeign;
		public string txtFixedIncomeForeign
		{
			get
			{
				return _txtFixedIncomeForeign;
			}
			set
			{
				_txtFixedIncomeForeign = value;
				OnPropertyChanged("txtFixedIncomeForeign");
			}
		}

		bool _isEquityLocal;
		public bool isEquityLocal
		{
			get
			{
				return _isEquityLocal;
			}
			set
			{
				_isEquityLocal = value;
				OnPropertyChanged("isEquityLocal");
			}
		}
		string _txtEquityLocalPer;
		public string txtEquityLocalPer
		{
			get
			{
				return _txtEquityLocalPer;
			}
			set
			{
				_txtEquityLocalPer = value;
				OnPropertyChanged("txtEquityLocalPer");
			}
		}

		string _txtEquityLocal;
		public string txtEquityLocal
		{
			get
			{
				return _txtEquityLocal;
			}
			set
			{
				_txtEquityLocal = value;
				OnPropertyChanged("txtEquityLocal");
			}
		}

		bool _isEquityForeign;
		public bool isEquityForeign
		{
			get
			{
				return _isEquityForeign;
			}
			set
			{
				_isEquityForeign = value;
				OnPropertyChanged("isEquityForeign");
			}
		}
		string _txtEquityForeignPer;
		public string txtEquityForeignPer
		{
			get
			{
				return _txtEquityForeignPer;
			}
			set
			{
				_txtEquityForeignPer = value;
				OnPropertyChanged("txtEquityForeignPer");
			}
		}

		string _txtEquityForeign;
		public string txtEquityForeign
		{
			get
			{
				return _txtEquityForeign;
			}
			set
			{
				_txtEquityForeign = value;
				OnPropertyChanged("txtEquityForeign");
			}
		}

		bool _isAlternative;
		public bool isAlternative
		{
			get
			{
				return _isAlternative;
			}
			set
			{
				_isAlternative = value;
				OnPropertyChanged("isAlternative");
			}
		}
		string _txtAlternativePer;
		public string txtAlternativePer
		{
			get
			{
				return _txtAlternativePer;
			}
			set
			{
				_txtAlternativePer = value;
				OnPropertyChanged("txtAlternativePer");
			}
		}

		string _txtAlternative;
		public string txtAlternative
		{
			get
			{
				return _txtAlternative;
			}
			set
			{
				_txtAlternative = value;
				OnPropertyChanged("txtAlternative");
			}
		}

		/// <summary>
		/// At most one of the four menu flags is true after any selection method runs;
		/// MenuDefaultVisible is the one set on first load.
		/// </summary>
		bool _Menu1Visible;
		public bool Menu1Visible
		{
			get
			{
				return _Menu1Visible;
			}
			set
			{
				_Menu1Visible = value;
				OnPropertyChanged("Menu1Visible");
			}
		}

		bool _Menu2Visible;
		public bool Menu2Visible
		{
			get
			{
				return _Menu2Visible;
			}
			set
			{
				_Menu2Visible = value;
				OnPropertyChanged("Menu2Visible");
			}
		}
		bool _Menu3Visible;
		public bool Menu3Visible
		{
			get
			{
				return _Menu3Visible;
			}
			set
			{
				_Menu3Visible = value;
				OnPropertyChanged("Menu3Visible");
			}
		}

		bool _MenuDefaultVisible;
		public bool MenuDefaultVisible
		{
			get
			{
				return _MenuDefaultVisible;
			}
			set
			{
				_MenuDefaultVisible = value;
				OnPropertyChanged("MenuDefaultVisible");
			}
		}

		string _InvestorTypeDescLong;
		public string InvestorTypeDescLong
		{
			get
			{
				return _InvestorTypeDescLong;
			}
			set
			{
				_InvestorTypeDescLong = value;
				OnPropertyChanged("InvestorTypeDescLong");
			}
		}

		string _InvestorTypeRecommend;
		public string InvestorTypeRecommend
		{
			get
			{
				return _InvestorTypeRecommend;
			}
			set
			{
				_InvestorTypeRecommend = value;
				OnPropertyChanged("InvestorTypeRecommend");
			}
		}

		string _SolutionRecommend;
		public string SolutionRecommend
		{
			get
			{
				return _SolutionRecommend;
			}
			set
			{
				_SolutionRecommend = value;
				OnPropertyChanged("SolutionRecommend");
			}
		}

		string _ExpectReturnDesc;
		public string ExpectReturnDesc
		{
			get
			{
				return _ExpectReturnDesc;
			}
			set
			{
				_ExpectReturnDesc = value;
				OnPropertyChanged("ExpectReturnDesc");
			}
		}

		/// <summary>
		/// Set only in BindingData; the Menu2 and Menu3 handlers check it so they never index a
		/// solution that does not exist.
		/// </summary>
		int solutionCount { get; set; }

		string InvestortypeID { get; set; }

		/// <summary>
		/// Holds the solution last bound by BindingGroup, so it follows whichever menu was selected
		/// last; on load it is the first solution's ID.
		/// </summary>
		string SolutionID { get; set; }

		RoboSolutionList _roboSolutionList { get; set; } = new RoboSolutionList();
		AnswerChoiceList _answerChoiceList { get; set; } = new AnswerChoiceList();

		/// <summary>
		/// InitializeComponent must run before BindingData, because BindingData reads named XAML
		/// elements such as gridMenu and stDefault. BindingContext is assigned last, so bindings
		/// first read values that are already filled in.
		/// </summary>
		public RecommendSolutionPage(RoboSolutionList roboSolutionList, AnswerChoiceList answerChoiceList)
		{
			_roboSolutionList = roboSolutionList;
			_answerChoiceList = answerChoiceList;

			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);

			BindingData();

			BindingContext = this;
		}

		public void BindingData()
		{
			// With a null or empty list nothing is bound, and SolutionID stays null.
			if (_roboSolutionList != null
					&& _roboSolutionList.RoboSolution != null
					&& _roboSolutionList.RoboSolution.Count > 0)
			{
				// The language test ignores case, so "th" also picks the TH text; any other
				// language falls back to the EN text.
				InvestorTypeDescLong = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboSolutionList.InvestorTypeDescLongTH : _roboSolutionList.InvestorTypeDescLongEN;
				InvestorTypeRecommend = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboSolutionList.InvestorTypeRecommendTH : _roboSolutionList.InvestorTypeRecommendEN;
				InvestortypeID = _roboSolutionList.InvestortypeID;

				solutionCount = _roboSolutionList.RoboSolution.Count;

				// A single solution needs no switching, so both menu bars are hidden.
				if (solutionCount == 1)
				{
					gridMenu.IsVisible = false;
					gridMenuScroll.IsVisible = false;
				}
				else if (solutionCount == 2)
				{
					// For two solutions, the last column is dropped from each grid. With three
					// columns, index 2 is used for both the child and the column, so this relies
					// on the third menu being the grid's last child.
					gridMenu.Children.RemoveAt(gridMenu.ColumnDefinitions.Count - 1);
					gridMenu.ColumnDefinitions.RemoveAt(gridMenu.ColumnDefinitions.Count - 1);

					gridMenuScroll.Children.RemoveAt(gridMenuScroll.ColumnDefinitions.Count - 1);
					gridMenuScroll.ColumnDefinitions.RemoveAt(gridMenuScroll.ColumnDefinitions.Count - 1);
				}

				// The first solution is the default selection: menu 1 is styled active, and its
				// funds go into the default panel.
				if (solutionCount > 0)
				{
					SetMenuDefaultEnable(1, _roboSolutionList.RoboSolution[0]);
					SetRowFundDetail(stDefault, _roboSolutionList.RoboSolution[0].FundList);
				}

				if (solutionCount > 0)
				{
					// SetRowFundDetail builds new row views on each call, so the first solution's
					// funds get separate copies in stDefault and stFundCode.
					SetRowFundDetail(stFundCode, _roboSolutionList.RoboSolution[0].FundList);
				}

				if (solutionCount > 1)
				{
					SetRowFundDetail(stFundCode2, _roboSolutionList.RoboSolution[1].FundList);
				}

				if (solutionCount > 2)
				{
					SetRowFundDetail(stFundCode3, _roboSolutionList.RoboSolution[2].FundList);
				}
			}
		}

		/// <summary>
		/// Every selection method ends here, which keeps SolutionID in step with the active menu.
		/// </summary>
		void BindingGroup(RoboSolutionEntity robo)
		{
			SolutionRecommend = PrinoMex.Current.Language.ToUpper() == "TH" ? robo.SolutionRecommendTH : robo.SolutionRecommendEN;
			SolutionID = robo.SolutionID;
		}

		async void CloseNavigationBar_Clicked(object sender, EventArgs e)
		{
			await NavigationUtils.PopPage(this);
		}

		/// <summary>
		/// Task.Run is not awaited, so the handler returns at once. The server call and the
		/// activity log run in order on a background thread, and all page changes are marshalled
		/// back to the main thread.
		/// </summary>
		void btnNext_Clicked(object sender, EventArgs e)
		{
			try
			{
				Task.Run(async () =>
				{
					try
					{
					FullWaitingSign.ShowWaitingSign(this);

					var robo = new RoboEntity();

					robo = await PrinoMex.Current.Connection.GetSMAInvestor(SolutionID, _answerChoiceList, _roboSolutionList);

					await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.RECOMMEND);

					FullWaitingSign.RemoveWaitingSign(this);

					Device.BeginInvokeOnMainThread(async () =>
					{
						FullWaitingSign.ShowWaitingSign(this);

						// The response decides the outcome: an error dialog, or a push of
						// RoboInvestmentModelPage carrying the result and the original answers.
						if (robo.IsError())
						{
							await ErrorUtils.ShowErrorDialog(this, robo);
						}
						else
						{
							await NavigationUtils.PushPageWithoutTabBar(this, new RoboInvestmentModelPage(robo, _answerChoiceList, true, ""));
						}

						FullWaitingSign.RemoveWaitingSign(this);
					});
					}
					catch (Exception)
					{
						// If either awaited call throws, the waiting sign is still removed, on the
						// main thread, so the page does not stay blocked.
						Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));
					}
				});
			}
			catch (Exception)
			{
			}
		}

		void Menu1_Clicked(object sender, EventArgs e)
		{
			if (_roboSolutionList != null
					 && _roboSolutionList.RoboSolution != null
					 && _roboSolutionList.RoboSolution.Count > 0)
			{
				SetMenu1Enable(_roboSolutionList.RoboSolution[0]);
			}
		}

		/// <summary>
		/// solutionCount &gt; 1 guarantees that index 1 exists before it is read.
		/// </summary>
		void Menu2_Clicked(object sender, EventArgs e)
		{
			if (_roboSolutionList != null
					 && _roboSolutionList.RoboSolution != null
					 && _roboSolutionList.RoboSolution.Count > 0
					 && solutionCount > 1)
			{
				SetMenu2Enable(_roboSolutionList.RoboSolution[1]);
			}
		}

		/// <summary>
		/// solutionCount &gt; 2 guarantees that index 2 exists.
		/// </summary>
		void Menu3_Clicked(object sender, EventArgs e)
		{
			if (_roboSolutionList != null
					 && _roboSolutionList.RoboSolution != null
					 && _roboSolutionList.RoboSolution.Count > 0
					 && solutionCount > 2)
			{
				SetMenu3Enable(_roboSolutionList.RoboSolution[2]);
			}
		}

		/// <summary>
		/// Styles the labels the same way as the SetMenuN methods, but shows the default panel
		/// instead of a per-menu panel. An unknown number skips the styling but still sets the
		/// flags and binds the solution.
		/// </summary>
		void SetMenuDefaultEnable(int MenuDefault, RoboSolutionEntity roboSolution)
		{
			switch (MenuDefault)
			{
				case 1:
					EnableMenu(txtMenu1, LineMenu1);
					DisableMenu(txtMenu2, LineMenu2);
					DisableMenu(txtMenu3, LineMenu3);

					EnableMenu(txtMenu1Scroll, LineMenu1Scroll);
					DisableMenu(txtMenu2Scroll, LineMenu2Scroll);
					DisableMenu(txtMenu3Scroll, LineMenu3Scroll);
					break;
				case 2:
					EnableMenu(txtMenu2, LineMenu2);
					DisableMenu(txtMenu1, LineMenu1);
					DisableMenu(txtMenu3, LineMenu3);

					EnableMenu(txtMenu2Scroll, LineMenu2Scroll);
					DisableMenu(txtMenu1Scroll, LineMenu1Scroll);
					DisableMenu(txtMenu3Scroll, LineMenu3Scroll);
					break;
				case 3:
					EnableMenu(txtMenu3, LineMenu3);
					DisableMenu(txtMenu1, LineMenu1);
					DisableMenu(txtMenu2, LineMenu2);

					EnableMenu(txtMenu3Scroll, LineMenu3Scroll);
					DisableMenu(txtMenu1Scroll, LineMenu1Scroll);
					DisableMenu(txtMenu2Scroll, LineMenu2Scroll);
					break;
				default:
					break;
			}

			Menu1Visible = false;
			Menu2Visible = false;
			Menu3Visible = false;
			MenuDefaultVisible = true;
			BindingGroup(roboSolution);
		}

		/// <summary>
		/// Both the fixed menu and its scrolling copy are styled, so they look the same whichever
		/// is on screen.
		/// </summary>
		void SetMenu1Enable(RoboSolutionEntity roboSolution)
		{
			EnableMenu(txtMenu1, LineMenu1);
			DisableMenu(txtMenu2, LineMenu2);
			DisableMenu(txtMenu3, LineMenu3);

			EnableMenu(txtMenu1Scroll, LineMenu1Scroll);
			DisableMenu(txtMenu2Scroll, LineMenu2Scroll);
			DisableMenu(txtMenu3Scroll, LineMenu3Scroll);

			Menu1Visible = true;
			Menu2Visible = false;
			Menu3Visible = false;
			MenuDefaultVisible = false;
			BindingGroup(roboSolution);
		}

		void SetMenu2Enable(RoboSolutionEntity roboSolution)
		{
			EnableMenu(txtMenu2, LineMenu2);
			DisableMenu(txtMenu1, LineMenu1);
			DisableMenu(txtMenu3, LineMenu3);

			EnableMenu(txtMenu2Scroll, LineMenu2Scroll);
			DisableMenu(txtMenu1Scroll, LineMenu1Scroll);
			DisableMenu(txtMenu3Scroll, LineMenu3Scroll);

			Menu2Visible = true;
			Menu1Visible = false;
			Menu3Visible = false;
			MenuDefaultVisible = false;
			BindingGroup(roboSolution);
		}

		void SetMenu3Enable(RoboSolutionEntity roboSolution)
		{
			EnableMenu(txtMenu3, LineMenu3);
			DisableMenu(txtMenu1, LineMenu1);
			DisableMenu(txtMenu2, LineMenu2);

			EnableMenu(txtMenu3Scroll, LineMenu3Scroll);
			DisableMenu(txtMenu1Scroll, LineMenu1Scroll);
			DisableMenu(txtMenu2Scroll, LineMenu2Scroll);

			Menu3Visible = true;
			Menu1Visible = false;
			Menu2Visible = false;
			MenuDefaultVisible = false;
			BindingGroup(roboSolution);
		}

		/// <summary>
		/// An inactive menu gets the lighter text colour and loses its underline BoxView.
		/// </summary>
		void DisableMenu(Label lable, BoxView boxview)
		{
			lable.TextColor = Color.FromHex("#c8b7b6");
			boxview.IsVisible = false;
		}

		/// <summary>
		/// An active menu gets the darker text colour and shows its underline.
		/// </summary>
		void EnableMenu(Label lable, BoxView boxview)
		{
			lable.TextColor = Color.FromHex("#906d6b");
			boxview.IsVisible = true;
		}

		/// <summary>
		/// Rows are appended without clearing the stack first, and null fund entries are skipped.
		/// </summary>
		void SetRowFundDetail(StackLayout stack, List<RoboFundEntity> roboFundList)
		{
			foreach (var f in roboFundList)
			{
				if (f != null)
				{
					stack.Children.Add(new RowFundDetail(this, f));
				}
			}
		}

		/// <summary>
		/// The scrolling copy of the menu appears once the main scroll passes the top block plus
		/// the menu minus 20. For example, heights 300 and 50 give a limit of 330, so ScrollY 331
		/// shows it and 330 hides it.
		/// </summary>
		private void ScrollView_Scrolled(System.Object sender, ScrolledEventArgs e)
		{
			var limitScrollY = stScroll.Height + stMenu.Height - 20;

			if (scrollMain.ScrollY > limitScrollY)
			{
				stMenuScroll.IsVisible = true;
			}
			else
			{
				stMenuScroll.IsVisible = false;
			}
		}

		/// <summary>
		/// In "sim" mode the chart WebView is hidden. Otherwise its URL is built from the
		/// connection's server URL, the service path, the robo service resource and a query string
		/// made from the data.
		/// </summary>
		public void BindingGraph(decimal[] Data)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				WebView.IsVisible = false;
			}
			else
			{
				// Android uses the pixel width, and other platforms use ScreenWidth.
				double screenWidth = Device.RuntimePlatform == "Android" ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;
				// Only Data[0] to Data[4] are read, so the array needs at least five elements; any
				// extra values are ignored.
				string source = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceRobo + SendQueryString(Data[0], Data[1], Data[2], Data[3], Data[4]);

				WebView.Source = new Uri(source);
				WebView.WidthRequest = screenWidth;
				WebView.IsVisible = true;
			}
		}

		/// <summary>
		/// Each value's ToString result is joined with "|" after "?token=". For example, 10, 20.5,
		/// 30, 25, 14.5 gives "?token=10|20.5|30|25|14.5". ToString follows the current culture, so
		/// the decimal separator depends on device settings.
		/// </summary>
		private string SendQueryString(params Object[] parms)
		{
			string[] values = parms.Select(o => o.ToString()).ToArray();
			string joinedValues = String.Join("|", values);

			return "?token=" + joinedValues;
		}
	}
}
