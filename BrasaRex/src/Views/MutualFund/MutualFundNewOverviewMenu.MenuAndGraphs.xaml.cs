/*
 * Handles the taps and on-load checks of the mutual fund menu page. The account-opening, robo and
 * new-suitability entries each show a waiting sign, run a connection call on a background task,
 * then switch back to the main thread to navigate or show an error. The menu grid is built from a
 * fixed list of ids, and each button is kept in _menuDictionary so UpdateMenuBadges can later
 * apply badge text from _menuBadgeDictionary. The graph taps switch between pie and line views.
 * The period picker is filled from graph.LineGraph, and choosing a period reformats the
 * performance text and colour and rebinds the line graph. MainLoadForm checks suitability expiry
 * and may redirect away from the page.
 */
#pragma warning disable IDE1006 // Naming Styles
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Menu;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Services;
using System.Threading.Tasks;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using System.Linq;
using BrasaRex.Views.MFAO;
using System.Collections.ObjectModel;
using BrasaRex.Views.MFAO.NewSuit;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.TermandConditions;
using Newtonsoft.Json;
using BrasaRex.Views.Robo;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundNewOverviewMenu : ContentPage
    {
        private void MFAO_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The flow only starts when the circuit-breaker check for menu id "31" returns
                // true; otherwise the tap does nothing.
                if (PrinoMex.Current.isCircuitBreaker("31", this))
                {
                    Task.Run(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        try
                        {
                        // The response is stored in the checkList member, which the main-thread
                        // lambdas below read after this background code has moved on.
                        checkList = await connection.CheckAccountOpening();
                        // Only ErrorCode "0000" reaches the result inspection; "M0671",
                        // IsUnsuccessPage and any other code each take their own branch below.
                        if (checkList.ErrorCode == "0000")
                        {
                            // An empty result list or an error flag falls through to the generic
                            // alert with the server's ErrorMessage.
                            if (checkList.Result.Count != 0 && !checkList.IsError())
                            {
                                //case not das check
                                if (checkList.Result.Exists(x => x.Result == false))
                                {
                                    // If even one entry has Result false, the conditions page gets
                                    // the whole list, so this branch wins over the all-passed
                                    // branch below.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new MFAOConditionOpenAccount(checkList));
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    });
                                }
                                //case das check
                                else if (checkList.Result.Exists(x => x.Result == true))
                                {
                                    // The entry with ResultID "5" holds customer info as JSON, and
                                    // the entry with "3" holds the bank account list; each is
                                    // deserialized only when present.
                                    ResultEntity cust = checkList.Result.Find(x => x.ResultID == "5");
                                    if (cust != null)
                                    {
                                        string value = cust.ResultValue;
                                        CustInfo = JsonConvert.DeserializeObject<CustInfoBusEntity>(value);
                                    }
                                    ResultEntity bankAcc = checkList.Result.Find(x => x.ResultID == "3");
                                    if (bankAcc != null)
                                    {
                                        string value = bankAcc.ResultValue;
                                        AccountList = JsonConvert.DeserializeObject<AccountList>(value);
                                    }

                                    // CustInfo and AccountList are members that are not reset
                                    // here, so both must be non-null before the terms page opens;
                                    // otherwise the session-state error is shown.
                                    if (CustInfo != null && AccountList != null)
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            // The callback carries the customer and account data
                                            // into the terms page so the MFAO flow can continue
                                            // once the terms are handled.
                                            MFAOTermCallBack callBackAction = new MFAOTermCallBack(CustInfo, AccountList);

                                            await NavigationUtils.PushPageWithoutTabBar(this, new TermandConditionsPage(SubTypeTermandConditions.MFAO, callBackAction, false, MFAOResources.txtTerm, null, TermandConditionsPage.NavigationBarMode.Close, true));
                                            FullWaitingSign.RemoveWaitingSign(this);
                                        });
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            FullWaitingSign.RemoveWaitingSign(this);
                                            await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                        });
                                    }
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        FullWaitingSign.RemoveWaitingSign(this);
                                        await DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage, RegisterResources.OK);
                                    });
                                }
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    FullWaitingSign.RemoveWaitingSign(this);
                                    await DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage, RegisterResources.OK);
                                });
                            }
                        }
                        else if (checkList.ErrorCode == "M0671")
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                // Pressing OK opens the app store and then navigates to the
                                // overview or login page; Cancel only closes the dialog.
                                if (await NavigationUtils.GetCurrentPage().DisplayAlert("", checkList.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel))
                                {
                                    NavigationUtils.GoToSyrorelAppStore();
                                    NavigationUtils.GoToOverviewPageOrLoginPage();
                                }
                            });
                        }
                        else if (checkList.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // A server result marked IsUnsuccessPage gets a full error page
                                // instead of an alert; the waiting sign is removed only after the
                                // push finishes.
                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(checkList.ErrorMessage));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                await DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage, RegisterResources.OK);
                            });
                        }
                        }
                        catch (Exception)
                        {
                            // Any exception in the background work, including a failure in the
                            // connection call or in JSON deserialization, ends here with the
                            // session-state alert.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            });
                        }
                    });
                }
            }
            catch (Exception)
            {
                // Only the synchronous part of the tap runs inside this try block, so exceptions
                // thrown inside Task.Run never reach it.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        private void Robo_Tapped(object sender, EventArgs e)
        {
            try
            {

                // Same gate as the MFAO entry, here using menu id "33".
                if (PrinoMex.Current.isCircuitBreaker("33", this))
                {
                    Task.Run(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        RoboNotiEntity roboNoti = await PrinoMex.Current.Connection.CheckNotiRobo();
                        // The two calls run one after the other because the caseId from the first
                        // response selects the welcome content fetched here.
                        RoboContentWelcomeList robocontent = await PrinoMex.Current.Connection.GetContentWelcome(roboNoti.caseId);
                        // The waiting sign is removed on the background task before the
                        // main-thread dispatch, so it disappears before any dialog or navigation.
                        FullWaitingSign.RemoveWaitingSign(this);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (roboNoti.IsError() || robocontent.IsError())
                            {
                                // When both responses have errors, only the roboNoti error is
                                // shown.
                                if (roboNoti.IsError())
                                {
                                    await ErrorUtils.ShowErrorDialog(this, roboNoti);
                                }
                                else { 
                                await ErrorUtils.ShowErrorDialog(this, robocontent);
                                }

                            }
                            else
                            {
                                
                                await NavigationUtils.PushPageWithoutTabBar(this, new RoboWalkthroughPage(robocontent));
                            }
                        });

                    });
                }
            }
            catch (Exception)
            {

            }

        }
        private void NewSuit_Tapped(object sender, EventArgs e)
        {
            try
            {
                Task.Run(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    RiskProfileEntity RiskInfo = new RiskProfileEntity();
                    // The new instance is replaced at once by the connection result, which may be
                    // null.
                    RiskInfo = await PrinoMex.Current.Connection.GetInfoNewSuit();

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (RiskInfo == null)
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            return;
                        }
                        // An error response with code "20000" is not shown as an error; it
                        // continues to the "20000" branch below.
                        if (RiskInfo == null || RiskInfo.IsError())
                        {
                            if (RiskInfo.ErrorCode != "20000")
                            {
                                await ErrorUtils.ShowErrorDialog(this, RiskInfo);
                                return;
                            }
                        }

                        // Code "20000" starts a fresh risk assessment. Only the names are copied
                        // into MFAOInfo, and WayChoose is marked NewSuit.
                        if (RiskInfo.ErrorCode == "20000")
                        {
                            MFAOInfo.Name = RiskInfo.firstName;
                            MFAOInfo.Lastname = RiskInfo.lastName;
                            MFAOInfo.WayChoose = NewSuitWayChooseType.NewSuit;


                            await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskAssessment(MFAOInfo));
                        }
                        else if (RiskInfo.riskExpireDate.GetValueOrDefault("").Trim() == "0")
                        {
                            MFAOInfo.Name = RiskInfo.firstName;
                            MFAOInfo.Lastname = RiskInfo.lastName;
                            await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitExpire(MFAOInfo));
                        }
                        else
                        {
                            // In the remaining case the fetched entity itself is passed on, with
                            // WayChoose set on it, rather than MFAOInfo.
                            RiskInfo.WayChoose = NewSuitWayChooseType.NewSuit;
                            await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskAssessmentFirst(RiskInfo));

                        }
                    });

                    // This runs as soon as the main-thread work is queued, not after that work's
                    // alerts or navigation have finished.
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Only CustomMenuMF senders are handled; their menu id is checked against the circuit
        /// breaker and then run with cancelSource's token.
        /// </summary>
        public void MenuButton_Tapped(object sender, EventArgs e)
        {
            if (sender is CustomMenuMF)
            {
                string menu = (sender as CustomMenuMF).Menu;
                if (PrinoMex.Current.isCircuitBreaker(menu, this))
                    CustomMenuMF.ExecuteMenuMF(this, menu, cancelSource.Token);
            }
        }
        /// <summary>
        /// Builds the menu grid four buttons per row. Each button is wired to MenuButton_Tapped and
        /// recorded in _menuDictionary by id. Because Dictionary.Add throws on an existing key,
        /// each id must be unique and not already in the dictionary.
        /// </summary>
        private void AddMenuToGridMF(Grid grid, String[] menuArray)
        {
            //remove menu
            var menu = new List<string>();

            foreach (var m in menuArray)
            {
                if (!IsRemovedMenuMF(m))
                    menu.Add(m);
            }

            menuArray = menu.ToArray();

            // Row definitions are added only for MutualFundGrid. Any other grid must already have
            // enough rows for the positions assigned below.
            if (grid == MutualFundGrid)
            {
                //add row
                double rows = Math.Ceiling((double)menuArray.Length / 4);

                for (var i = 0; i < rows; i++)
                {
                    // For the nine ids in UpdateMenu, Ceiling(9 / 4.0) = 3, which adds three rows
                    // of height 130.
                    MutualFundGrid.RowDefinitions.Add(new RowDefinition() { Height = 130 });
                }

            }

            //add Grid
            for (int i = 0; i < menuArray.Length; i++)
            {
                // Index i maps to column i % 4 and row i / 4; for example, i = 5 goes to column 1,
                // row 1, and i = 8 goes to column 0, row 2.
                int column = i % 4;
                int row = i / 4;

                string menuID = menuArray[i];
                var menuButton = new CustomMenuMF(menuID, 11, false, false);
                menuButton.Clicked += MenuButton_Tapped;

                //add to grid
                grid.Children.Add(menuButton, column, row);
                _menuDictionary.Add(menuID, menuButton);
            }

        }
        private void UpdateMenu()
        {
            //clear grid
            MutualFundGrid.Children.Clear();
            // Clearing Children removes the old buttons before the fixed id list is split and laid
            // out again.
            AddMenuToGridMF(MutualFundGrid, "31,78,79,33,80,81,82,83,96".Split(','));
        }
        private void UpdateMenuBadges()
        {
            try
            {
                foreach (var item in _menuDictionary)
                {
                    string strValue;
                    // Menus with no entry in _menuBadgeDictionary get BadgeText null, which clears
                    // any badge left from an earlier update.
                    if (_menuBadgeDictionary.TryGetValue(item.Key, out strValue))
                    {
                        item.Value.BadgeText = strValue;
                    }
                    else
                    {
                        item.Value.BadgeText = null;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        void Handle_BindingContextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns false for every id, so the filter in AddMenuToGridMF currently keeps all menus.
        /// </summary>
        public static bool IsRemovedMenuMF(string menu)
        {
            return false;
        }

        private void Graph1_Tapped(object sender, EventArgs e)
        {
            // Shows the pie graph and hides the line graph. The four tab icons are swapped only
            // when IsTabGraph is true, so that Graph1 shows as selected.
            PieGraph.IsVisible = true;
            LineGraph.IsVisible = false;
            if (IsTabGraph)
            {
                Graph1.IsVisible = true;
                Graph1_white.IsVisible = false;
                Graph2_white.IsVisible = true;
                Graph2.IsVisible = false;
            }
        }

        private void Graph2_Tapped(object sender, EventArgs e)
        {
            // Mirror of Graph1_Tapped: shows the line graph, and under IsTabGraph marks Graph2 as
            // the selected tab.
            PieGraph.IsVisible = false;
            LineGraph.IsVisible = true;

            if (IsTabGraph)
            {
                Graph1.IsVisible = false;
                Graph1_white.IsVisible = true;
                Graph2_white.IsVisible = false;
                Graph2.IsVisible = true;
            }
        }

        private void SetDropdownPeriodList()
        {
            try
            {
                if (graph.LineGraph != null)
                {
                    List<string> LineGraphList = new List<string>();
                    // Periods are listed in the same order as graph.LineGraph, so picker indexes
                    // match the graph entries by position.
                    foreach (LineGraphEntity line in graph.LineGraph)
                    {
                        LineGraphList.Add(line.Period);
                    }
                    // Index 1 is selected before PeriodList is replaced, and OnPropertyChanged
                    // then tells the binding that the list itself changed.
                    PickerPeriod.SelectedIndex = 1;
                    PeriodList = new ObservableCollection<string>(LineGraphList);
                    OnPropertyChanged("PeriodList");
                }
            }
            catch (Exception)
            {
            }
        }

        private void PeriodPerformance_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                // Both lookups take the first entry whose Period equals the selected text. If none
                // matches, the member access throws and the empty catch leaves the display
                // unchanged.
                var urlLine = graph.LineGraph.FirstOrDefault(x => x.Period == e.SelectedItem.ToString()).UrlLineGraph;
                var TextPFMPercent = graph.LineGraph.FirstOrDefault(x => x.Period == e.SelectedItem.ToString()).PercentPerformance;

                // The negative section of the format has no minus sign, so the sign is added by
                // hand below. For example, -3.456 becomes "3.46%", then " -3.46%" in red. A null
                // percent gives "0%" with no sign and no colour change.
                txtPerfPercent = TextPFMPercent != null ? String.Format("{0:#,##0.00;#,##0.00;0.00}", TextPFMPercent) + "%" : "0%";

                if (TextPFMPercent < 0)
                {
                    txtPerfPercent = " -" + txtPerfPercent;
                    btnLabelColor = (Color)Application.Current.Resources["RedColor"];
                }
                else if (TextPFMPercent != null)
                {
                    txtPerfPercent = " +" + txtPerfPercent;
                    btnLabelColor = (Color)Application.Current.Resources["GreenbtnColor"];
                }

                // Rebinds the line graph with the URL of the chosen period after the text and
                // colour are set.
                BindingGraph(urlLine);
            }
            catch (Exception)
            {

            }
        }
        async void MainLoadForm()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // Runs on page load. M0144 asks the user whether to renew suitability, M0740 shows
                // a message and leaves the page, and any other code leaves the page as it is.
                SuitExpire = await PrinoMex.Current.Connection.CheckNewSuitExpire(true);

                if (SuitExpire != null)
                {
                    if (SuitExpire.ErrorCode == "M0144")
                    {
                        if (await DisplayAlert(MutualFundResources.SuitExpire_Header, MutualFundResources.SuitExpire_msg, RegisterResources.OK, RegisterResources.CANCEL))
                        {
                            // On this response ResultID and ResultValue carry the first and last
                            // name, which are copied into MFAOInfo with WayChoose set to Popup.
                            MFAOInfo.Name = SuitExpire.ResultID;
                            MFAOInfo.Lastname = SuitExpire.ResultValue;
                            MFAOInfo.WayChoose = NewSuitWayChooseType.Popup;

                            await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskAssessment(MFAOInfo));
                        }
                        else
                        {
                            // Declining the renewal prompt leaves the page for the overview.
                            NavigationUtils.GoToOverviewPage();
                        }
                    }
                    else if (SuitExpire.ErrorCode == "M0740")
                    {
                        await CustomActionAlert.DisplayAlerts(null, SuitExpire.ErrorMessage, RegisterResources.OK);
                        NavigationUtils.GoToOverviewPage();
                    }
                }
                else
                {
                    // A null response only produces the session-state alert; the page stays open.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                    });
                }

                // Reached only after any awaited dialog or navigation above has finished, so the
                // waiting sign stays up until then.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {
                // Any exception, including one from the expiry check or navigation, removes the
                // waiting sign and shows the session-state alert.
                FullWaitingSign.RemoveWaitingSign(this);
                await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
            }
        }

    }
}
#pragma warning restore IDE1006 // Naming Styles
