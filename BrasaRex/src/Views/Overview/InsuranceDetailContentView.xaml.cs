/*
 * Shows the details of one insurance policy inside a carousel and keeps its headers in step with
 * scrolling. When the page is selected, OnSelected does one-time setup and starts LoadStatement on
 * a background task. LoadStatement fetches the policy, pushes it into both headers, and replaces
 * the page body with either a statement row or a no-data label, posting every UI change to the
 * main thread. Scrolling fades the large header, moves the background and shows a sticky header.
 * The _statementLoading flag shared by these paths stops loads from overlapping.
 */
using static BrasaRex.Resources.OverviewResources;

using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace BrasaRex.Views.Overview
{
	public partial class InsuranceDetailContentView : ContentView
	{
		private InsuranceDetailCarouselView _carouselView;
		private bool _initialized = false;
		private bool _onselectedInitial = false;

        /// <summary>
        /// Scroll offset where the sticky header appears and where the large header's top reaches
        /// zero opacity; the constructor sets it to 170 on both platforms.
        /// </summary>
        private double stickyHeaderScrollY = 93;
        
        private int _pageIndex = 0;
		/// <summary>
		/// Used here only to size the load trigger in MainScrollView_Scrolled: 80 * 20 / 2 = 800.
		/// </summary>
		private int _pageSize = 20;
		private bool _historyLoaded = false;
		private bool _statementLoading = false;
		private bool _isRowClicked = false;
		private bool _hasMorePage = true;

        private bool backgroundImagePrepared = false;

		private Label _noData;

        SyrorelConnection connection = PrinoMex.Current.Connection;

        public PolicyEntity Policy { get; set; }

        public InsuranceEntity _mainInsurance { get; set; }

        public InsuranceEntity _insuranceEntity { get; set; }

        public AccountEntity Account { get; set; }
        public AccountEntity MainAccount { get; set; }

        /// <summary>
        /// mainInsurance is optional and may stay null; the platform branch below only places the
        /// header views inside their AbsoluteLayouts.
        /// </summary>
        public InsuranceDetailContentView(InsuranceDetailCarouselView carouselView, InsuranceEntity insuranceEntity, InsuranceEntity mainInsurance = null)
        {
            _carouselView = carouselView;
            _insuranceEntity = insuranceEntity;
            _mainInsurance = mainInsurance;

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android the background starts 20 above the top and the header sits at 44. In
                // the other branch they sit at 0 and 64, and the StickyHeader sits at 0 rather
                // than -20.
                AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 220));
                AbsoluteLayout.SetLayoutBounds(PolicyDetailHeader, new Rectangle(0, 44, 1, 156));

                AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
                AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -208, 1, 296));
                AbsoluteLayout.SetLayoutBounds(StickyPolicyDetailHeader, new Rectangle(0, -144, 1, 79));
                
                HeaderLayout.HeightRequest = 220;

                stickyHeaderScrollY = 170;
            }
            else
            {
                AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, 0, 1, 296));
                AbsoluteLayout.SetLayoutBounds(PolicyDetailHeader, new Rectangle(0, 64, 1, 233));

                AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, 0, 1, 127));
                AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -208, 1, 296));
                AbsoluteLayout.SetLayoutBounds(StickyPolicyDetailHeader, new Rectangle(0, -144, 1, 79));
                
                HeaderLayout.HeightRequest = 220;

                stickyHeaderScrollY = 170;
            }
        }

        public void PrepareBackgroundImage()
        {
            // Guard so the default cover image is assigned at most once per instance.
            if (backgroundImagePrepared)
                return;

            backgroundImagePrepared = true;

            BackgroundImageView.Source = CoverImageUtils.GetDefaultCoverImage();
            StickyBackgroundImage.Source = CoverImageUtils.GetDefaultCoverImage();
        }

        private void Initialize()
        {
            // Reset on every selection, while the block below runs only on the first call.
            _isRowClicked = false;

            if (!_initialized)
            {
                PrepareBackgroundImage();

                StickyPolicyDetailHeader.SetTopVisible(false);

                _initialized = true;
            }
        }

        private bool updating = false;

        private void UpdateInsuranceInfo()
        {
            // Drops calls while an earlier assignment is still queued on the main thread. The
            // catch swallows exceptions from the header setters, so the flag is always cleared
            // afterwards.
            if (updating)
                return;

            updating = true;

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    PolicyDetailHeader.Policy = Policy;
                    StickyPolicyDetailHeader.Policy = Policy;
                }
                catch (Exception ex)
                {
                }
                updating = false;
            });
        }

        public void OnSelected()
        {
            Initialize();

            // Not awaited: the load runs on the thread pool, and an exception it rethrows stays in
            // the returned task.
            Task.Run(LoadStatement);

            _onselectedInitial = false;
        }

        /// <summary>
        /// Reentry guard: the flag is set here and cleared when the load ends, so a call made
        /// while a load runs returns at once, and the scroll trigger in MainScrollView_Scrolled
        /// also requires this flag to be false.
        /// </summary>
        private async Task LoadStatement()
        {
            if (_statementLoading)
                return;

            _statementLoading = true;

            // The spinner is appended to the end of MainStackLayout while the policy is fetched,
            // and removed on both the failure and the success paths.
            ActivityIndicator activityIndicator = new ActivityIndicator
            {
                Margin = new Thickness(0, 20),
                IsRunning = true,
                Color = (Color)Application.Current.Resources["SunflowerYellowColor"]
            };

            Device.BeginInvokeOnMainThread(() =>
            {
                MainStackLayout.Children.Add(activityIndicator);
            });

            try
            {
                Policy = await PrinoMex.Current.Connection.GetPolicyDetail(_insuranceEntity.policyNo, _insuranceEntity.companyCode);
            }
            catch
            {
                // On a failed fetch the spinner is removed and the flag cleared, so a later
                // selection or scroll can retry; the exception is then rethrown.
                Device.BeginInvokeOnMainThread(() => MainStackLayout.Children.Remove(activityIndicator));
                _statementLoading = false;
                throw;
            }

            // An error result is not an early exit: the dialog is queued, and the headers below
            // still receive the error policy.
            if (Policy.IsError())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Services.ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), Policy);
                });
            }
                
            Device.BeginInvokeOnMainThread(() =>
            {
                UpdateInsuranceInfo();
                MainStackLayout.Children.Remove(activityIndicator);
            });

            Device.BeginInvokeOnMainThread(() =>
            {
                if (Policy.IsError())
                {
                    // The no-data label is added only while _pageIndex is 0.
                    if (_pageIndex == 0)
                    {
                        Label error = new Label()
                        {
                            HeightRequest = 30,
                            Margin = new Thickness(0, 15, 0, 15),
                            Text = detail_no_data,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.Center,
                        };

                        error.SetDynamicResource(StyleProperty, "Style-Label-MainBody");

                        // A reload replaces the label of an earlier failed load.
                        if (_noData != null)
                        {
                            MainStackLayout.Children.Remove(_noData);
                        }
                        _noData = error;
                        MainStackLayout.Children.Add(error);
                    }
                }
                else
                {
                    {
                        // A successful load clears any no-data label left by an earlier failure
                        // before the new statement row is added.
                        if (_noData != null)
                        {
                            MainStackLayout.Children.Remove(_noData);
                        }
                        // A copy is walked, since a reload removes the earlier row from Children.
                        foreach (var view in MainStackLayout.Children.ToList())
                        {
                            if (view != null && view is InsuranceStatementRow)
                            {
                                MainStackLayout.Children.Remove(view);
                            }
                        }

                        InsuranceStatementRow statementRow = new InsuranceStatementRow(Policy);
                        MainStackLayout.Children.Add(statementRow);
                    }
                }
            });

            // Cleared on the background thread as soon as the UI blocks are posted, not when they
            // have finished running.
            _statementLoading = false;
        }
        
        public void BackButtonTapped(object sender, EventArgs e)
        {
            // When hosted by MainPage the detail is removed through that page; otherwise the
            // current page is popped from navigation.
            var mainPage = NavigationUtils.GetPage(this) as MainPage;

            if (mainPage != null)
            {
                mainPage.RemoveInsuranceDetail();
            }
            else
            {
                NavigationUtils.PopPage(NavigationUtils.GetCurrentPage());
            }
        }
        
        public void ScrollToTop(bool animate)
        {
            // Skips the call when already at or above the top; the returned task is not awaited.
            if (MainScrollView.ScrollY > 0)
                MainScrollView.ScrollToAsync(0, 0, animate);
        }

        public void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            var pos = MainScrollView.ScrollY;

            // The sticky header shows only past the threshold: with 170, a pos of 171 shows it and
            // a pos of 170 hides it.
            bool state = pos > stickyHeaderScrollY;
            StickyHeader.IsVisible = state;
            
            // Top opacity falls linearly from 1 to 0. For example pos 85 gives (170 - 85) / 170 =
            // 0.5, and pos 200 gives a negative value, which is clamped to 0.
            var posPercent = (stickyHeaderScrollY - pos) / stickyHeaderScrollY;
            if (posPercent < 0)
                posPercent = 0;

            PolicyDetailHeader.SetTopOpacity(posPercent);

            // The background moves up as far as the content scrolls, but never moves down during
            // overscroll, because positive translation is clamped to 0.
            double translation = -pos;
            if (translation > 0)
                translation = 0;

            BackgroundView.TranslationY = translation;

            var loadTrigger = 80 * _pageSize / 2;

            // Starts another load when the viewport is within 800 units of the content's bottom,
            // but only while history is loaded, no load is running and more pages remain.
            if ((MainScrollView.ContentSize.Height - MainScrollView.Height - loadTrigger <= e.ScrollY) && _historyLoaded && !_statementLoading && _hasMorePage)
            {
                Task.Run(LoadStatement);
            }

            // A negative offset (overscroll at the top) is snapped back to 0 without animation.
            if (pos < 0)
            {
                MainScrollView.ScrollToAsync(0, 0, false);
            }
        }

        List<SecuritiesEntity> SortSecurity(List<SecuritiesEntity> rawList)
        {
            // Returns a new list ordered by SubAccNo. OrderBy is stable, so equal keys keep their
            // input order, and a null rawList throws ArgumentNullException.
            return rawList.OrderBy(x => x.SubAccNo).ToList();
        }
    }
}
