/*
 * Shows an add-account screen whose title and localized message come from a robo customer entity,
 * with a code-built row of tappable icons for adding an account, opening an account and
 * cancelling. The constructor stores the entity and flag, inflates the XAML, fills the text and
 * icon row in BindData, and only then binds the page to itself. Tapping open-account runs an
 * account-opening check and, depending on the outcome, goes to a conditions page, a terms page, an
 * error page, a force-update prompt or an alert. Tapping add logs the access and replaces this
 * page with a product page, while cancel just removes this page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Views.MFAO;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.Custom;
using BrasaRex.Services;

using Newtonsoft.Json;

using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;

namespace BrasaRex.Views.Robo
{
  public partial class RoboAddUnitHolderPage : ContentPage
  {
    /// <summary>
    /// Filled in AO_Clicked from the check results with IDs "5" and "3", handed to the terms
    /// callback, and reset to null when that result is absent.
    /// </summary>
    private CustInfoBusEntity CustInfo;
    private AccountList AccountList;
    /// <summary>
    /// Set in BindData before BindingContext is assigned, so the bindings read them once; nothing
    /// here raises change notification if they change later.
    /// </summary>
    public string ResultTitle { get; set; }
    public string ResultMessage { get; set; }

    public RoboCustomerEntity _robo { get; set; } = new RoboCustomerEntity();
    /// <summary>
    /// Selects which message pair BindData shows: true picks the ...2 texts, false the ...1 texts.
    /// </summary>
    public bool _isStratInvestingClicked { get; set; }

    public RoboAddUnitHolderPage(RoboCustomerEntity robo, bool isStratInvestingClicked)
    {
      this._robo = robo;
      this._isStratInvestingClicked = isStratInvestingClicked;
      InitializeComponent();
      // Must follow InitializeComponent because it adds to stOval, which exists only after the
      // XAML loads, and precede the BindingContext assignment so bound labels see the filled title
      // and message.
      BindData();
      this.BindingContext = this;
    }

    public void BindData()
    {
      try
      {
        // Both branches set the same title and bar; only the message variant differs.
        if (_isStratInvestingClicked)
        {
          ResultTitle = RoboResources.Robo_Add_Account_Title;
          // The upper-cased comparison means "th" or "Th" also gets the Thai text; every other
          // language falls back to English.
          ResultMessage = PrinoMex.Current.Language.ToUpper().Equals("TH") ? _robo.AddAccountTextTH2 : _robo.AddAccountTextEN2;
          // Add and cancel are passed as true, while the open-account column appears only when
          // OpenAO is true, so the bar has two or three columns.
          stOval.Children.Add(ShowOvalBar(true, _robo.OpenAO, true));
        }
        else
        {
          ResultTitle = RoboResources.Robo_Add_Account_Title;
          ResultMessage = PrinoMex.Current.Language.ToUpper().Equals("TH") ? _robo.AddAccountTextTH1 : _robo.AddAccountTextEN1;
          stOval.Children.Add(ShowOvalBar(true, _robo.OpenAO, true));
        }
      }
      catch (Exception)
      {

      }

    }
    /// <summary>
    /// Builds a two-row grid with icons in row 0 and captions in row 1. Each enabled option appends
    /// a star-width column, so the columns share the width equally. Only the images get tap
    /// recognizers, so tapping a caption does nothing.
    /// </summary>
    private Grid ShowOvalBar(bool isShowAdd, bool isShowAO, bool isShowCancel)
    {
      Grid bar = new Grid
      {
        RowSpacing = 0,
        ColumnSpacing = 0,
        Padding = new Thickness(0),
      };
      bar.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
      bar.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
      if (isShowAdd)
      {
        bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        // Count minus one is the column just appended, e.g. with add off and open-account on, the
        // open-account column gets index 0.
        var addColumIndex = bar.ColumnDefinitions.Count() - 1;
        var addImageView = new Image
        {
          HeightRequest = 40,
          WidthRequest = 40,
          Margin = new Thickness(0, 15, 0, 0),
          HorizontalOptions = LayoutOptions.Center,
          VerticalOptions = LayoutOptions.Center,
          Source = ImageSource.FromResource("BrasaRex.Images.Common.addAccount.png"),
        };
        var addLabel = new Label
        {
          Margin = new Thickness(0, 10, 0, 0),
          HorizontalTextAlignment = TextAlignment.Center,
          HorizontalOptions = LayoutOptions.Center,
          Text = RoboResources.Robo_Add_Caption
        };
        addLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-Action");
        // Applied after the dynamic style, this fixed colour replaces the style's text colour; the
        // cancel caption sets none and keeps the style's.
        addLabel.TextColor = Color.FromRgb(144, 110, 107);
        bar.Children.Add(addImageView, addColumIndex, 0);
        bar.Children.Add(addLabel, addColumIndex, 1);
        var addTabGesture = new TapGestureRecognizer();
        addTabGesture.Tapped += ShowAdd_Clicked;
        addImageView.GestureRecognizers.Add(addTabGesture);
      }
      if (isShowAO)
      {
        bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        var AOColumIndex = bar.ColumnDefinitions.Count() - 1;
        var AOImageView = new Image
        {
          HeightRequest = 40,
          WidthRequest = 40,
          Margin = new Thickness(0, 15, 0, 0),
          HorizontalOptions = LayoutOptions.Center,
          VerticalOptions = LayoutOptions.Center,
          Source = ImageSource.FromResource("BrasaRex.Images.NDID.ndid_howto.png"),
        };
        var AOLabel = new Label
        {
          Margin = new Thickness(0, 10, 0, 0),
          HorizontalTextAlignment = TextAlignment.Center,
          HorizontalOptions = LayoutOptions.Center,
          Text = RoboResources.Robo_Open_Account
        };
        AOLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-Action");
        AOLabel.TextColor = Color.FromRgb(144, 110, 107);
        bar.Children.Add(AOImageView, AOColumIndex, 0);
        bar.Children.Add(AOLabel, AOColumIndex, 1);
        var AOTabGesture = new TapGestureRecognizer();
        AOTabGesture.Tapped += AO_Clicked;
        AOImageView.GestureRecognizers.Add(AOTabGesture);
      }
      if (isShowCancel)
      {
        bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        var cancelColumIndex = bar.ColumnDefinitions.Count() - 1;
        var cancelImageView = new Image
        {
          HeightRequest = 40,
          WidthRequest = 40,
          Margin = new Thickness(0, 15, 0, 0),
          HorizontalOptions = LayoutOptions.Center,
          VerticalOptions = LayoutOptions.Center,
          Source = ImageSource.FromResource("BrasaRex.Images.Common.robocancel.png"),
        };
        var cancelTabGesture = new TapGestureRecognizer();
        cancelTabGesture.Tapped += ShowCancel_Clicked;
        cancelImageView.GestureRecognizers.Add(cancelTabGesture);
        var cancelLabel = new Label
        {
          Margin = new Thickness(0, 10, 0, 0),
          HorizontalTextAlignment = TextAlignment.Center,
          HorizontalOptions = LayoutOptions.Center,
          Text = RoboResources.Robo_Cancel_Caption
        };
        cancelLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-Action");
        bar.Children.Add(cancelImageView, cancelColumIndex, 0);
        bar.Children.Add(cancelLabel, cancelColumIndex, 1);
      }

      return bar;
    }

    /// <summary>
    /// An async void handler, so exceptions cannot reach the caller; the outer catch only clears
    /// the waiting sign.
    /// </summary>
    public async void AO_Clicked(object sender, EventArgs e)
    {
      try
      {
        // isCircuitBreaker
        if (PrinoMex.Current.isCircuitBreaker("31", this))
        {
          FullWaitingSign.ShowWaitingSign(this);

          var result = await PrinoMex.Current.Connection.CheckAccountOpening();
          // "0000" is the success code; a null ErrorCode throws here and ends in the outer catch.
          if (result.ErrorCode.Equals("0000"))
          {
            if (!result.IsError() && result != null && result.Result.Count > 0)
            {
              // True when any single check result is false; that case goes to the conditions page
              // with the whole result, and only when every check passes does the flow continue to
              // the terms page.
              var IsActiveAll = result.Result.Exists(x => !x.Result);

              if (IsActiveAll)
              {
                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOConditionOpenAccount(result));
                FullWaitingSign.RemoveWaitingSign(this);
              }
              else
              {
                var resultCustinfo = result.Result.Find(x => x.ResultID.Equals("5"));
                if (resultCustinfo != null)
                {
                  // ResultValue holds JSON for the customer info; the account list below is read
                  // the same way from ID "3".
                  CustInfo = JsonConvert.DeserializeObject<CustInfoBusEntity>(resultCustinfo.ResultValue);
                }
                else
                {
                  CustInfo = null;
                }

                var resultAccList = result.Result.Find(x => x.ResultID.Equals("3"));
                if (resultAccList != null)
                {
                  AccountList = JsonConvert.DeserializeObject<AccountList>(resultAccList.ResultValue);
                }
                else
                {
                  AccountList = null;
                }

                // Both objects are required for the terms callback; if either is missing the user
                // gets the session-state error instead.
                if (CustInfo != null && AccountList != null)
                {
                  MFAOTermCallBack callback = new MFAOTermCallBack(CustInfo, AccountList);
                  await NavigationUtils.PushPageWithoutTabBar(this, new TermandConditionsPage(SubTypeTermandConditions.MFAO, callback, false, MFAOResources.txtTerm));

                  // Logged only after the terms page push has completed.
                  await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.OPEN_ACCOUNT);
                  FullWaitingSign.RemoveWaitingSign(this);
                }
                else
                {
                  FullWaitingSign.RemoveWaitingSign(this);
                  await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                }
              }
            }
            else
            {
              FullWaitingSign.RemoveWaitingSign(this);
              await DisplayAlert(RegisterResources.ErrorAlertMessage, result.ErrorMessage, RegisterResources.OK);
            }
          }
          else if (result.IsUnsuccessPage ?? false)
          {
            await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(result.ErrorMessage));
            FullWaitingSign.RemoveWaitingSign(this);
          }
          else if ((result.ErrorCode ?? "").Trim().Equals("M0671"))
          {
            FullWaitingSign.RemoveWaitingSign(this);
            // Asked on whatever page is current; OK opens the store and then moves to the overview
            // or login page, while Cancel leaves navigation untouched.
            if (await NavigationUtils.GetCurrentPage().DisplayAlert("", result.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel))
            {
              NavigationUtils.GoToSyrorelAppStore(); //Force Update 
              NavigationUtils.GoToOverviewPageOrLoginPage();
            }
          }
          else
          {
            FullWaitingSign.RemoveWaitingSign(this);
            await DisplayAlert(RegisterResources.ErrorAlertMessage, result.ErrorMessage, RegisterResources.OK);
          }
        }
      }
      catch (Exception)
      {
        // No alert is shown, so a thrown exception ends silently with only the spinner removed.
        FullWaitingSign.RemoveWaitingSign(this);
      }

    }

    /// <summary>
    /// The body runs on a thread pool thread, so showing the sign and logging happen off the UI
    /// thread, and navigation is queued back onto the main thread. The surrounding try covers only
    /// the scheduling call, not exceptions raised inside the queued lambda.
    /// </summary>
    public void ShowAdd_Clicked(object sender, System.EventArgs e)
    {
      Task.Run(async () =>
      {
        FullWaitingSign.ShowWaitingSign(this);
        await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.ADD_ACCOUNT);
        FullWaitingSign.RemoveWaitingSign(this);
        try
        {
          Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
          {
            // Pushing first and then removing this page puts the new page directly above the
            // previous one, so going back skips this screen.
            await NavigationUtils.PushPageWithTabBar(this, new AddProductPage(AccountType.MutualFund, false, true));
            Navigation.RemovePage(this);
            // A second removal, after the one done once logging finished.
            FullWaitingSign.RemoveWaitingSign(this);
          });
        }
        catch (Exception)
        {
          FullWaitingSign.RemoveWaitingSign(this);
        }
      });
    }

    /// <summary>
    /// Takes this page out of the navigation stack with RemovePage rather than a pop, with a
    /// waiting sign shown around the call.
    /// </summary>
    public void ShowCancel_Clicked(object sender, System.EventArgs e)
    {
      FullWaitingSign.ShowWaitingSign(this);
      Navigation.RemovePage(this);
      FullWaitingSign.RemoveWaitingSign(this);
    }
  }
}
