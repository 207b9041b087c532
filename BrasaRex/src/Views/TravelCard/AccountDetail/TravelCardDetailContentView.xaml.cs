/*
 * Shows a travel card's account detail screen and keeps its status banner and menu in step with
 * the view model. The constructor binds the view model, builds the menu grid and stops list rows
 * from staying selected. OnAppearing, also reached through OnSelected, checks the circuit breaker
 * and resets view-model state, then starts UpdateCardStatus. UpdateCardStatus awaits a status
 * refresh, rebuilds the banner only when the status or on/off flag changed, and then starts the
 * refresh timer. OnDisappearing, also called from ScrollToTop, stops the timer and cancels the
 * pending update through the shared CancellationTokenSource.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Overview;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using TCDTO = BrasaRex.DTO.TravelCard;

namespace BrasaRex.Views.TravelCard.AccountDetail
{
  public partial class TravelCardDetailContentView : ContentView, IDetailContentView
  {
    /// <summary>
    /// The same object is set as BindingContext, and the Activate command and the menu "Clicked"
    /// bindings read it from there.
    /// </summary>
    private readonly AccountDetailPageViewModel vm;
    private string _textDetail;
    private bool _isAnimated;
    private bool _isOnAppearing;
    /// <summary>
    /// A new source is made on each UpdateCardStatus call, and OnDisappearing cancels the current
    /// one. A cancelled update then stops before it touches the banner or starts the timer.
    /// </summary>
    private CancellationTokenSource _source;

    /// <summary>
    /// The first appearance skips vm.ResetTimer; every later appearance calls it.
    /// </summary>
    private bool _isFirstLoad = true;
    /// <summary>
    /// These entries are removed from the full TravelCardMenu list before the grid is built, so
    /// they never get a tile.
    /// </summary>
    TCDTO.TravelCardMenu[] FilterMenus = { TCDTO.TravelCardMenu.Apply_Card,
                                          TCDTO.TravelCardMenu.Activate_Card,
                                          TCDTO.TravelCardMenu.Buy_Fx,
                                          TCDTO.TravelCardMenu.Sell_Fx };

    public TravelCardDetailContentView(AccountDetailPageViewModel viewModel)
    {
      vm = viewModel;
      BindingContext = vm;

      InitializeComponent();
      NavigationPage.SetHasNavigationBar(this, false);

      // Only for English: both buttons get a fixed width of 80, and the withdraw button gets a
      // 7-unit right margin.
      if (PrinoMex.Current.Language == "en")
      {
        THBWithdrawButton.WidthRequest = 80;
        THBWithdrawButton.Margin = new Thickness(0, 0, 7, 0);
        THBTopUpButton.WidthRequest = 80;
      }

      // This runs after InitializeComponent because MenuGrid and listView come from the XAML.
      UpdateMenu();
      SetListView();
    }

    private async void UpdateCardStatus()
    {
      _source = new CancellationTokenSource();

      // The old status and flag are captured before the refresh so the comparison below can decide
      // whether the banner must be rebuilt.
      var oldStatus = vm.CardStatus;
      var oldOnOffFlag = vm.OnOffFlag;
      bool result = await vm.UpdateDisplay(_source);

      // The banner is hidden up front, and each branch that needs it shows it again. A failed or
      // cancelled refresh, or an open or hot card whose OnOffFlag is true, leaves it hidden.
      CardStatusLayout.IsVisible = false;

      if (result && !_source.IsCancellationRequested)
      {
        // The banner is rebuilt when the old status was not a defined CardStatus value, or when
        // the status or the flag changed. For example, OPEN_CARD with flag true becoming OPEN_CARD
        // with flag false clears it and builds the lock row. An unchanged pair keeps the existing
        // children and only sets visibility.
        bool clearLayout = !Enum.IsDefined(typeof(TCDTO.CardStatus), oldStatus) || oldStatus != vm.CardStatus || oldOnOffFlag != vm.OnOffFlag;

        if (clearLayout)
        {
          CardStatusLayout.Children.Clear();
        }

        if (vm.CardStatus == TCDTO.CardStatus.NEW_CARD || vm.CardStatus == TCDTO.CardStatus.LOST_CARD)
        {
          CardStatusLayout.IsVisible = true;

          if (clearLayout)
          {
            // Only NEW/LOST and the card-off row set the height. TRACKING and REPLACED keep
            // whatever height was last requested.
            CardStatusLayout.HeightRequest = 77;

            if (vm.CardStatus == TCDTO.CardStatus.NEW_CARD)
            {
              _textDetail = TravelCardResources.account_detail_status_waiting;
            }
            else
            {
              _textDetail = TravelCardResources.account_detail_status_lost;
            }

            CardStatusLayout.Children.Add(new CustomLabel
            {
              Text = _textDetail,
              Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
              TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
              HorizontalTextAlignment = TextAlignment.Center,
              VerticalOptions = LayoutOptions.CenterAndExpand,
              HorizontalOptions = LayoutOptions.FillAndExpand,
              IsVisible = true
            });
          }
        }
        else if (vm.CardStatus == TCDTO.CardStatus.TRACKING)
        {
          CardStatusLayout.IsVisible = true;

          if (clearLayout)
          {
            var travelCardActivateLabel = new CustomLabel
            {
              Text = TravelCardResources.account_detail_status_inactive_1,
              Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
              TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
              HorizontalTextAlignment = TextAlignment.Center,
              VerticalOptions = LayoutOptions.Start,
              Margin = new Thickness(0, 15, 0, 0)
            };

            CardStatusLayout.Children.Add(travelCardActivateLabel);

            var detailLabel = new CustomLabel
            {
              Text = TravelCardResources.account_detail_status_inactive_2,
              Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
              TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
              HorizontalTextAlignment = TextAlignment.Center,
              VerticalOptions = LayoutOptions.Start,
              Margin = new Thickness(0, 0, 0, 0)
            };
            CardStatusLayout.Children.Add(detailLabel);

            var activateButton = new Button
            {
              Text = TravelCardResources.account_detail_status_inactive_3,
              Style = (Style)Application.Current.Resources["Style-Button-TVC-Activate"],
              HeightRequest = 30,
              WidthRequest = PrinoMex.Current.Language == "en" ? 100 : 86,
              CornerRadius = 3,
              Command = (BindingContext as AccountDetailPageViewModel).Activate,
              VerticalOptions = LayoutOptions.Start,
              HorizontalOptions = LayoutOptions.Center,
              Margin = new Thickness(0, 5, 0, 0)
            };
            CardStatusLayout.Children.Add(activateButton);
          }
        }
        else if (vm.CardStatus == TCDTO.CardStatus.OPEN_CARD || vm.CardStatus == TCDTO.CardStatus.HOT_CARD)
        {
          // Coachmarks show only while "TravelCard" is unshown. If "accdetail" is also unshown,
          // the popup waits for the "invoke-2nd-coachmark" message; otherwise it is pushed at
          // once.
          if (!PrinoMex.Current.HasShownCoachmarks("TravelCard"))
          {
            if (!PrinoMex.Current.HasShownCoachmarks("accdetail"))
            {
              MessagingCenter.Subscribe<object>(this, "invoke-2nd-coachmark", async (obj) => await PopupNavigation.Instance.PushAsync(new CoachMarksPopupPage(), false));
            }
            else
            {
              await PopupNavigation.Instance.PushAsync(new CoachMarksPopupPage(), false);
            }
          }

          if (!vm.OnOffFlag)
          {
            CardStatusLayout.IsVisible = true;

            if (clearLayout)
            {
              CardStatusLayout.HeightRequest = 77;

              // The grid has one row and two equal star columns: the lock icon goes in column 0
              // and the card-off text in column 1.
              var grid = new Grid
              {
                RowSpacing = 0,
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
              };
              grid.RowDefinitions.Add(
                    new RowDefinition
                    {
                      Height = new GridLength(1, GridUnitType.Star)
                    }
              );
              grid.ColumnDefinitions.Add(
                    new ColumnDefinition
                    {
                      Width = new GridLength(1, GridUnitType.Star)
                    }
              );
              grid.ColumnDefinitions.Add(
                new ColumnDefinition
                {
                  Width = new GridLength(1, GridUnitType.Star)
                }
              );
              grid.Children.Add(new Image
              {
                Source = ImageSource.FromResource("BrasaRex.Images.TravelCard.lock_icon.png"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 17,
                WidthRequest = 17,
                Margin = new Thickness(0, 0, 10, 0)
              },
              0, 0);
              grid.Children.Add(new CustomLabel
              {
                Text = TravelCardResources.account_detail_off_card,
                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
              }, 1, 0);

              CardStatusLayout.Children.Add(grid);
            }
          }

          // The card number is shown only for open or hot cards; OnAppearing hides it before each
          // refresh.
          vm.IsCardNumberVisible(true);
        }
        else if (vm.CardStatus == TCDTO.CardStatus.REPLACED_CARD)
        {
          CardStatusLayout.IsVisible = true;

          if (clearLayout)
          {
            CardStatusLayout.Children.Add(new CustomLabel
            {
              Text = TravelCardResources.account_detail_status_replaced,
              Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
              TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
              HorizontalTextAlignment = TextAlignment.Center,
              VerticalOptions = LayoutOptions.CenterAndExpand
            });
          }

          // A replaced card collapses the menu row to zero height and hides the menu tiles.
          MenuRow.Height = 0;
          MenuGrid.IsVisible = false;
        }
      }

      // Only cancellation stops here. A refresh that returned false still goes on to clear the
      // config error and start the timer.
      if (_source.IsCancellationRequested)
        return;

      vm.IsShowConfigError = false;

      // The timer starts only for a positive rate, and that rate is passed as both arguments.
      int refreshTime = await vm.GetRefreshRateTime();
      if (refreshTime > 0)
      {
        vm.StartTimer(refreshTime, refreshTime);
      }
    }

    private void UpdateMenu()
    {
      // The list starts as every TravelCardMenu value in declaration order, and FilterMenu then
      // removes the excluded ones.
      List<TCDTO.TravelCardMenu> menus = Enum.GetValues(typeof(TCDTO.TravelCardMenu)).OfType<TCDTO.TravelCardMenu>().ToList();
      FilterMenu(ref menus);

      MenuGrid.Children.Clear();
      Dictionary<TCDTO.TravelCardMenu, TravelCardCustomMenu> dictionary = new Dictionary<TCDTO.TravelCardMenu, TravelCardCustomMenu>();

      int index = 0;
      for (int i = 0; i < menus.Count; i++)
      {
        // Tiles fill four columns per row. With six remaining menus, items 0–3 go in row 0 and
        // items 4–5 in row 1, columns 0–1. Only row 1 tiles get isShowBadge true.
        var column = index % 4;
        var row = index / 4;
        var menu = menus[i];
        bool isShowBadge = row == 1 ? true : false;
        var customMenu = new TravelCardCustomMenu(menu, 16, isShowBadge);
        // Each tile's tap binds to the "Clicked" property of the view model.
        customMenu.TapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = BindingContext, Path = "Clicked" });

        MenuGrid.Children.Add(customMenu, column, row);
        dictionary[menu] = customMenu;
        index++;
      }
    }

    private void FilterMenu(ref List<TCDTO.TravelCardMenu> menus)
    {
      foreach (var item in FilterMenus)
      {
        // List.Remove drops only the first match and ignores values that are absent.
        menus.Remove(item);
      }
    }
    private void SetListView()
    {
      // SelectedItem is reset to null right after each selection, so no row stays highlighted.
      listView.ItemSelected += (sender, e) =>
      {
        ((ListView)sender).SelectedItem = null;
      };
    }
    public void OnAppearing()
    {
      // The guard is cleared once UpdateCardStatus reaches its first await, so it blocks only
      // re-entry during the synchronous part.
      if (_isOnAppearing)
        return;
      _isOnAppearing = true;

      // A tripped breaker returns with _isOnAppearing still true, so later calls return early
      // until OnDisappearing clears it.
      if (!isCircuitBreaker())
      {
        return;
      }

      vm.ClearStatus();

      if (_isFirstLoad)
      {
        _isFirstLoad = false;
      }
      else
      {
        vm.ResetTimer();
      }

      vm.IsCardNumberVisible(false);
      UpdateCardStatus();

      _isOnAppearing = false;
    }

    public void OnDisappearing()
    {
      // The null-conditional is needed because _source exists only after the first
      // UpdateCardStatus.
      vm.CancelTimer();
      vm.IsIndicatorRunning = false;

      _isOnAppearing = false;
      _source?.Cancel();
    }


    public void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
    {
      // At or above the top, the view snaps back to 0 without animation.
      if (MainScrollView.ScrollY <= 0)
      {
        MainScrollView.ScrollToAsync(0, 0, false);
        return;
      }

      // diff is the largest valid offset. With content 1200 and view 800, diff is 400, so a scroll
      // to 450 snaps to 400.
      var diff = MainScrollView.ContentSize.Height - MainScrollView.Height;
      if (diff <= e.ScrollY)
      {
        MainScrollView.ScrollToAsync(0, diff, false);
      }
    }

    /// <summary>
    /// The timer is cancelled before leaving. When hosted in MainPage, the detail is removed from
    /// it; otherwise the current page is popped.
    /// </summary>
    private async void OnBackButtonClicked(object sender, EventArgs args)
    {
      vm.CancelTimer();
      var page = NavigationUtils.GetPage(this) as MainPage;
      if (page != null)
        page.RemoveAccountDetail();
      else
        NavigationUtils.PopPage(NavigationUtils.GetCurrentPage());
    }

    public void OnSelected()
    {
      OnAppearing();
    }

    public void PrepareBackgroundImage()
    {
    }

    /// <summary>
    /// Scrolling to top also runs OnDisappearing, which stops the timer and cancels any pending
    /// status update.
    /// </summary>
    public void ScrollToTop(bool animate)
    {
      if (MainScrollView.ScrollY > 0)
        MainScrollView.ScrollToAsync(0, 0, animate);

      OnDisappearing();
    }
    public bool isCircuitBreaker()
    {
      bool isPass = true;
      // Null breaker lists give null here, so the check passes. A match with ID string "39" blocks
      // the screen.
      var BreakerMenu = PrinoMex.Current.BreakerMenuList?.BreakerMenus?.Find(item => item.ID.ToString() == "39");
      if (BreakerMenu != null)
      {
        // The alert text is Thai when Language is "th" and English otherwise. The alert is queued
        // on the main thread, so false is returned before the user dismisses it, and navigation to
        // My Accounts follows after it closes.
        Device.BeginInvokeOnMainThread(async () =>
        {
          await NavigationUtils.GetCurrentPage().DisplayAlert(null, PrinoMex.Current.Language == "th" ? BreakerMenu.Alert_msg_TH : BreakerMenu.Alert_msg_EN, StringResources.button_ok);
          NavigationUtils.GoToMyAccountsPage(null);
        });
        isPass = false;

      }
      return isPass;
    }
  }
}
