/*
 * Shows the flight-upgrade privilege detail screen. On its first appearance it fetches tier-based
 * content in the background and picks the English or Thai version. It then builds the banner, a
 * details tab and a conditions tab from that content on the main thread. If fetching or building
 * fails, it opens a red final screen through NavigationUtils.PushAndRemoveNavigationStack, and a
 * shared flag lets only the first error handler navigate. The confirm button logs analytics and
 * opens the upgrade form.
 */
using BrasaRex.Views.RENVILIA.Feature.Component;
using BrasaRex.Custom;
using BrasaRex.Domain;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.Exam;
using BrasaRex.Views.Custom;
using BrasaRex.Views.KSE.Feature.Component;
using BrasaRex.Views.RENVILIA.Feature.Model;
using BrasaRex.Views.KSE.Feature.Service;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using Condition = BrasaRex.Views.RENVILIA.Feature.Model.Condition;

namespace BrasaRex.Views.KSE.Feature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlightDetailPage : ContentPage
    {
        /// <summary>
        /// Makes OnAppearing fetch and build only once. Coming back to this page reuses the views
        /// already built instead of appending duplicate children to DetailStack and ConditionStack.
        /// </summary>
        private bool _isFirstLoad = true;
        private Uri bannerImg;
        private KSEApi service;
        /// <summary>
        /// Set in Loading before SetLayoutInitial is queued. SetLayoutInitial reads it, so it must
        /// not run without this value.
        /// </summary>
        private RENVILIAContent flight;
        /// <summary>
        /// Margin given to every condition label added in SetLayoutInitial.
        /// </summary>
        private readonly Thickness LABEL_STRING_MARGIN = new Thickness(5, 0, 1, -1);
        private bool expand1, expand2;
        /// <summary>
        /// Set to true by the first error handler that navigates away, and any later handler
        /// returns early while it is true. It is cleared on each appearance and when layout
        /// building starts.
        /// </summary>
        private bool _exceptionFlag = false;

        public FlightDetailPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            service = new KSEApi();
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _exceptionFlag = false;

            if (_isFirstLoad)
            {
                _isFirstLoad = false;

                // Runs the fetch off the UI thread. Loading sends its UI changes back with
                // Device.BeginInvokeOnMainThread.
                Task.Run(Loading);
            }
        }

        private async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                RENVILIAContentModel get_flight = await PrinoMex.Current.Connection.GetFlightUpgradeDetailByTierAsync();

                // Any language other than "en" falls back to the Thai content.
                flight = PrinoMex.Current.Language == "en" ? get_flight.English : get_flight.Thai;

                // A missing or empty banner counts as a failed fetch. The throw below sends it to
                // the same error path as a network failure.
                if (ExtentionStaticClass.IsNullOrEmpty(flight.Banner) == false)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        SetLayoutInitial();
                    });                    
                }
                else
                {
                    throw new Exception("GetFlightUpgradeByIdAsync Error");
                }
            }            
            catch (Exception)
            {
                // Navigation must happen on the main thread, so the error screen is queued there
                // rather than pushed from the background task.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_exceptionFlag == true)
                    {
                        return;
                    }
                    _exceptionFlag = true;

                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(Mode.RED, KSEResources.kse_privilegePage_flight_upgrade, KSEResources.kse_finalpage_information_not_ready_header, KSEResources.kse_error_message, KSEResources.kse_done, null), 1);
                });
            }
            finally
            {
                // Runs on both success and failure. On success the layout build has only been
                // queued at this point, so the waiting sign may be removed before the views
                // appear.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private async void SetLayoutInitial()
        {
            try
            {
                // Clears the flag so a failure while building the views can still navigate, even
                // if a handler had set it before.
                _exceptionFlag = false;

                ContentLayoutUtil _contentLayout = new ContentLayoutUtil();

                //Set รูป Banner
                BannerImage.Source = new Uri(flight.Banner);

                //Set Tab-Layout
                PageTab.Tab2Layout = ConditionStack;
                // Conditions go in the second tab and details in the first.
                PageTab.Tab2Label = KSEResources.kse_annualDetailPage_conditions;

                PageTab.Tab1Layout = DetailStack;
                PageTab.Tab1Label = KSEResources.kse_annualDetailPage_details;

                //Header
                ContentHeader.Text = string.IsNullOrEmpty(flight.ConSubject) ? "" : flight.ConSubject;

                //Details 
                if (flight.Details != null && flight.Details.Count > 0)
                {
                    // Each detail gets its own Grid with the info label in cell 0,0. When there is
                    // a header, it is added first and given that grid as its DetailLayout. A
                    // detail with no info still adds an empty grid.
                    foreach (Detail detail in flight.Details)
                    {

                        string detail_info = detail.Info;
                        Grid detailLayout = new Grid();

                        if (ExtentionStaticClass.IsNullOrEmpty(detail_info) == false)
                        {
                            //Detail info
                            Label label = new Label
                            {
                                Margin = new Thickness(0, 0, 0, 0),
                                TextColor = (Color)Application.Current.Resources["WhiteSevenColor"],
                                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                                Text = _contentLayout.RemoveHTMLText(detail_info)
                            };
                            detailLayout.Children.Add(label, 0, 0);
                        }

                        string detail_header = detail.Header;
                        if (ExtentionStaticClass.IsNullOrEmpty(detail_header) == false)
                        {
                            KSEPrivilegeDetailHeader header = new KSEPrivilegeDetailHeader
                            {
                                HeaderText = _contentLayout.RemoveHTMLText(detail_header),
                                DetailLayout = detailLayout
                            };
                            DetailStack.Children.Add(header);
                        }

                        DetailStack.Children.Add(detailLayout);
                    }
                }

                //Condition
                Grid layout = _contentLayout.GetGridLayoutForStringList(flight.Conditions?.Count ?? 0, 2);

                //Condition Items
                int index = 0;
                // index moves on only for non-empty infos, so labels fill rows one after another
                // in column 1 with no gaps. For example, conditions A, blank, C land in rows 0 and
                // 1.
                if (flight.Conditions != null && flight.Conditions.Count > 0)
                {
                    foreach (Condition condition in flight.Conditions)
                    {
                        if (ExtentionStaticClass.IsNullOrEmpty(condition.Info) == false)
                        {
                            layout.Children.Add(_contentLayout.GetDetailDetailLabel(_contentLayout.RemoveHTMLText(condition.Info), LABEL_STRING_MARGIN), 1, index);
                            index++;
                        }

                    }
                }
                // The grid is added even when there are no conditions, so the conditions tab
                // always has this child.
                ConditionStack.Children.Add(layout);
            }
            catch (Exception)
            {
                // Same guarded error navigation as in Loading, for failures while building the
                // views, such as a malformed banner URI.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_exceptionFlag == true)
                    {
                        return;
                    }
                    _exceptionFlag = true;

                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(Mode.RED, KSEResources.kse_privilegePage_flight_upgrade, KSEResources.kse_finalpage_information_not_ready_header, KSEResources.kse_error_message, KSEResources.kse_done, null), 1);
                });
            }
        }

        /// <summary>
        /// Both analytics events are sent before navigating, so they are logged even if the form
        /// push fails.
        /// </summary>
        async void ConfirmButtonTapped(object sender, EventArgs e)
        {
            PrinoMex.Current.SendAnalyticsEvent("KSEFlightUpgradeDetail", "ClickKSEFlightUpgradeDropLead", "KSE");
            PrinoMex.Current.SendFbAnalyticsEvent("KSEFlightUpgradeDetail", "ClickKSEFlightUpgradeDropLead", "KSE");
            await NavigationUtils.PushPageWithoutTabBar(this, new FlightUpgradeForm());
        }

    }

}
