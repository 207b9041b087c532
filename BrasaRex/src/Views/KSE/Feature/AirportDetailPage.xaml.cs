/*
 * Loads one airport lounge content item by id and shows it as a page with a banner, a header and
 * two tabs, one for details and one for conditions. On first appearance, a background task shows a
 * full-screen waiting sign and fetches the content model. It keeps the English or Thai version and
 * queues SetLayoutInitial on the main thread to build the views. Any failure while fetching or
 * building the page replaces it with a red final screen. _exceptionFlag lets the first error
 * handler navigate and makes later handlers return early.
 */
using BrasaRex.Views.RENVILIA.Feature.Component;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.KSE.Feature.Component;
using BrasaRex.Views.RENVILIA.Feature.Model;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Condition = BrasaRex.Views.RENVILIA.Feature.Model.Condition;

namespace BrasaRex.Views.KSE.Feature
{
    public partial class AirportDetailPage : ContentPage
    {
        /// <summary>
        /// Built from the content's Banner string in SetLayoutInitial; a null or malformed value
        /// makes the Uri constructor throw, which leads to the error screen.
        /// </summary>
        private Uri _bannerImg;
        private readonly Thickness LABEL_STRING_MARGIN = new Thickness(5, 0, 1, -1);
        /// <summary>
        /// OnAppearing also runs each time the page comes back into view, and this flag limits
        /// loading to the first time.
        /// </summary>
        private bool _isFirstLoad = true;

        /// <summary>
        /// Id passed to the lounge details request in Loading.
        /// </summary>
        private int ContentID;
        /// <summary>
        /// Language-specific content chosen in Loading, and read by SetLayoutInitial only after it
        /// has been set.
        /// </summary>
        private RENVILIAContent _airport;

        /// <summary>
        /// Set to true when navigation to the error screen starts, so a second error path returns
        /// instead of pushing another final screen. Cleared in OnAppearing and at the start of
        /// SetLayoutInitial.
        /// </summary>
        private bool _exceptionFlag = false;

        public AirportDetailPage(int contentId)
        {
            // Hides the navigation bar for this page before its XAML content is created.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            ContentID = contentId;
            // Lets XAML bindings resolve against the page's own members.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _exceptionFlag = false;
            // Flag is cleared before the load starts, so a page that appears again does not fetch
            // twice.
            if (_isFirstLoad)
            {
                _isFirstLoad = false;
                // Runs Loading off the UI thread; the task is not awaited, so Loading catches its
                // own exceptions.
                Task.Run(Loading);
            }
        }

        async Task Loading()
        {
            try
            {

                // Whatever happens below, the finally block removes this waiting sign.
                FullWaitingSign.ShowWaitingSign(this);

                RENVILIAContentModel airportResult = await PrinoMex.Current.Connection.GetAirportLoungeDetailsByIdAsync(ContentID);
                if (airportResult != null)
                {
                    // Only "en" selects English; any other language value, including null, selects
                    // Thai.
                    _airport = PrinoMex.Current.Language == "en" ? airportResult.English : airportResult.Thai;
                    // Layout is queued rather than awaited, so the finally block can remove the
                    // waiting sign before SetLayoutInitial runs.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetLayoutInitial();
                    });
                }
                else
                {
                    // A null result goes through the same catch path as a failed request.
                    throw new Exception("Error airportResult details is null.");
                }
            }
            catch (Exception)
            {
                // Navigation touches the UI, so it is marshalled to the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_exceptionFlag)
                    {
                        return;
                    }
                    _exceptionFlag = true;
                    // Replaces this page with a red final screen showing the lounge title, the
                    // not-ready header, an error message and a done button.
                    await NavigationUtils.PushAndRemoveNavigationStack(this,
                                      new KSEFinalScreen(Mode.RED,
                                        KSEResources.kse_privilegePage_airport_lounge,
                                        KSEResources.kse_finalpage_information_not_ready_header,
                                        KSEResources.kse_error_message,
                                        KSEResources.kse_done, null),
                                      1);
                });
                // Returning from catch still runs the finally block, which removes the waiting
                // sign.
                return;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Runs on the main thread and fills HeaderText, HeaderImage, DetailStack and
        /// ConditionStack from _airport. It catches its own exceptions, since async void exceptions
        /// cannot reach a caller.
        /// </summary>
        async void SetLayoutInitial()
        {
            try
            {
                // Cleared so that an error in this layout pass can still reach the error screen.
                _exceptionFlag = false;
                //banner
                ContentLayoutUtil contentLayoutUtil = new ContentLayoutUtil();
                // Parsed before any view is changed, so a bad banner sends the page to the error
                // screen with nothing half-built.
                _bannerImg = new Uri(_airport.Banner);
                // A null or empty subject becomes an empty header instead of passing null to
                // RemoveHTMLText.
                HeaderText.Text = contentLayoutUtil.RemoveHTMLText(string.IsNullOrEmpty(_airport.DetailSubject) ? "" : _airport.DetailSubject);
                // The tab control gets the two stacks that the loops below fill.
                PageTab.Tab2Layout = ConditionStack;
                PageTab.Tab2Label = KSEResources.kse_annualDetailPage_conditions;
                PageTab.Tab1Layout = DetailStack;
                PageTab.Tab1Label = KSEResources.kse_annualDetailPage_details;
                HeaderImage.Source = _bannerImg;

                // The condition subject, when present, is added to ConditionStack before any
                // condition items, so it shows at the top.
                if (!_airport.ConSubject.IsNullOrEmpty())
                {
                    var conInfoLabel = new Label
                    {
                        Margin = new Thickness(0, 0, 0, 0),
                        Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                        Text = contentLayoutUtil.RemoveHTMLText(_airport.ConSubject),
                        TextColor = (Color)Application.Current.Resources["WhiteSevenColor"],
                    };
                    ConditionStack.Children.Add(conInfoLabel);
                }

                // A null or empty detail list leaves DetailStack with no added children.
                if (_airport.Details != null && _airport.Details.Count > 0)
                {
                    foreach (Detail item in _airport.Details)
                    {
                        // An item with a header gets a header control followed by its grid. An
                        // item with only Info gets a bare grid. An item with neither adds nothing.
                        if (!item.Header.IsNullOrEmpty())
                        {
                            Grid gridLayout = new Grid();
                            if (!item.Info.IsNullOrEmpty())
                            {
                                var gridInfoLabel = new Label
                                {
                                    Text = contentLayoutUtil.RemoveHTMLText(item.Info),
                                    Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                                    TextColor = Color.White

                                };
                                // The info label goes in row 0, column 0; if Info is empty, the
                                // grid stays empty.
                                gridLayout.Children.Add(gridInfoLabel, 0, 0);
                            }

                            // The header receives the grid as its DetailLayout, so one object
                            // links the header to the content below it.
                            KSEPrivilegeDetailHeader detailHeader = new KSEPrivilegeDetailHeader()
                            {
                                HeaderText = contentLayoutUtil.RemoveHTMLText(item.Header),
                                DetailLayout = gridLayout
                            };
                            // The header is added before its grid, so it appears above the grid in
                            // the stack.
                            DetailStack.Children.Add(detailHeader);
                            DetailStack.Children.Add(gridLayout);
                        }
                        else if (!item.Info.IsNullOrEmpty())
                        {
                            //ถ้าไม่มี header จะแสดงเป็น string
                            Grid gridLayout = new Grid();
                            var gridInfoLabel = new Label
                            {
                                Text = contentLayoutUtil.RemoveHTMLText(item.Info),
                                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                                TextColor = Color.White

                            };
                            gridLayout.Children.Add(gridInfoLabel, 0, 0);
                            DetailStack.Children.Add(gridLayout);
                        }
                    }
                }

                // Conditions follow the same header and info rules as details, but their items go
                // into ConditionStack after the subject label.
                if (_airport.Conditions != null && _airport.Conditions.Count > 0)
                {
                    foreach (Condition item in _airport.Conditions)
                    {
                        if (!item.Header.IsNullOrEmpty())
                        {
                            Grid gridLayout = new Grid();
                            if (!item.Info.IsNullOrEmpty())
                            {
                                var gridInfoLabel = new Label
                                {
                                    Text = contentLayoutUtil.RemoveHTMLText(item.Info),
                                    Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                                    TextColor = Color.White

                                };
                                gridLayout.Children.Add(gridInfoLabel, 0, 0);
                            }

                            KSEPrivilegeDetailHeader conHeader = new KSEPrivilegeDetailHeader()
                            {
                                HeaderText = contentLayoutUtil.RemoveHTMLText(item.Header),
                                DetailLayout = gridLayout

                            };

                            ConditionStack.Children.Add(conHeader);
                            ConditionStack.Children.Add(gridLayout);
                        }
                        else if (!item.Info.IsNullOrEmpty())
                        {
                            //ถ้าไม่มี header จะแสดงเป็น string
                            var gridInfoLabel = new Label
                            {
                                Text = contentLayoutUtil.RemoveHTMLText(item.Info),
                                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                                TextColor = Color.White

                            };
                            Grid gridLayout = new Grid();
                            gridLayout.Children.Add(gridInfoLabel, 0, 0);
                            ConditionStack.Children.Add(gridLayout);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Removed here as well, because an exception in this method happens after the
                // finally block in Loading has already run.
                FullWaitingSign.RemoveWaitingSign(this);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Returns when another error path has already started navigating away.
                    if (_exceptionFlag)
                    {
                        return;
                    }
                    _exceptionFlag = true;
                    await NavigationUtils.PushAndRemoveNavigationStack(this,
                                      new KSEFinalScreen(Mode.RED,
                                        KSEResources.kse_privilegePage_airport_lounge,
                                        KSEResources.kse_finalpage_information_not_ready_header,
                                        KSEResources.kse_error_message,
                                        KSEResources.kse_done, null),
                                      1);
                });
            }
        }
        /// <summary>
        /// Pushes the same red final screen as the catch blocks, guarded by the same flag, so it
        /// navigates at most once until the flag is cleared.
        /// </summary>
        async void LayoutActionToFinalScreen()
        {
            if (_exceptionFlag)
            {
                return;
            }
            _exceptionFlag = true;
            await NavigationUtils.PushAndRemoveNavigationStack(this,
                              new KSEFinalScreen(Mode.RED,
                                KSEResources.kse_privilegePage_airport_lounge,
                                KSEResources.kse_finalpage_information_not_ready_header,
                                KSEResources.kse_error_message,
                                KSEResources.kse_done, null),
                              1);
        }
    }
}
