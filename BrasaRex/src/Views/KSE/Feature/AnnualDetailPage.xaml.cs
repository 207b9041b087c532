/*
 * Displays one annual privilege, fetched by content id, and lets the customer redeem it. On first
 * appearance, Loading fetches the detail on a background task. SetLayoutInitial then runs on the
 * main thread to build the Details and Conditions tabs and fill the confirm-redeem dialog. The
 * redeem button reveals that dialog, and its next command calls OnConfirmRedeemClicked. That
 * method calls the redeem API and replaces this page with a success page chosen by the privilege's
 * redeem type. contentDetails is written by Loading and read by both the layout and the redeem
 * steps. A failed load, layout or redeem pushes a red final screen instead.
 */
using BrasaRex.Views.RENVILIA.Feature.Component;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.KSE.Feature.Component;
using BrasaRex.Views.KSE.Feature.Component.GroupList;
using BrasaRex.Views.RENVILIA.Feature.Model;
using BrasaRex.Views.KSE.Feature.Privileges.Annual;
using BrasaRex.Views.KSE.Feature.Service;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.Custom.FullWaitingSign;
using static BrasaRex.Views.KSE.Feature.Privileges.Annual.AnnualRedeemSuccessCode;

namespace BrasaRex.Views.KSE.Feature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnualDetailPage : ContentPage
    {
        Uri _bannerImg;
        private String _privilegeName;

        /// <summary>
        /// Margin for bullet and term rows; these use the two-argument GetDetailDetailLabel
        /// overload.
        /// </summary>
        private readonly Thickness LABEL_STRING_MARGIN = new Thickness(5, 0, 1, -1);
        /// <summary>
        /// Margin for table cells in every column except the rightmost one, which uses
        /// LABEL_TABLE_LAST_COLUMN_MARGIN with a right margin of 1 instead of -0.5.
        /// </summary>
        private readonly Thickness LABEL_TABLE_MARGIN = new Thickness(1, 1, -0.5, -1);
        private readonly Thickness LABEL_TABLE_LAST_COLUMN_MARGIN = new Thickness(1, 1, 1, -1);
        private readonly ImageSource UP_ARROW = ImageSource.FromResource(string.Concat("BrasaRex.Images.KSE.", "kse_up_arrow_white.png"));
        private readonly ImageSource DOWN_ARROW = ImageSource.FromResource(string.Concat("BrasaRex.Images.KSE.", "kse_down_arrow_white.png"));
        /// <summary>
        /// Limits the fetch to the first OnAppearing, so returning to this page from a pushed page
        /// does not reload or rebuild the tabs.
        /// </summary>
        private bool _isFirstLoad = true;
        Label detailLabel, conditionLabel;
        BoxView detailLine, conditionLine;

        private bool _isRenderedPopup = false;
        /// <summary>
        /// Lets a failure push the error screen only once per load or redeem attempt; OnAppearing
        /// and OnConfirmRedeemClicked reset it to false.
        /// </summary>
        private bool _exceptionFlag = false;

        private readonly KSEApi service;
        /// <summary>
        /// Content id given to the constructor; both the detail fetch and the redeem call send it.
        /// </summary>
        private int ContentID;
        private AnnualPrivilegeDetail contentDetails;
        private ContentLayoutUtil _util;
        /// <summary>
        /// Hides the navigation bar before the XAML is built, and binds the page to itself.
        /// </summary>
        public AnnualDetailPage(int contentId)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            service = new KSEApi();
            _util = new ContentLayoutUtil();
            ContentID = contentId;
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _exceptionFlag = false;
            if (_isFirstLoad)
            {
                _isFirstLoad = false;
                // Loading runs on a thread-pool task, so every view change it makes has to be
                // posted to the main thread.
                Task.Run(Loading);
            }
        }

        private async Task Loading()
        {
            try
            {
                // Shown for the duration of the fetch; the finally block removes it whether the
                // call succeeds or throws.
                FullWaitingSign.ShowWaitingSign(this);

                AnnualPrivilegeDetail content = await PrinoMex.Current.Connection.GetAnnualPrivilegeDetailsByIdAsync(ContentID);

                if (content != null)
                {
                    contentDetails = content;

                    // The layout changes views, so it is posted to the main thread; the finally
                    // block may therefore remove the waiting sign before this layout has run.
                    Device.BeginInvokeOnMainThread(async () => {
                        SetLayoutInitial();
                    });
                }
                else
                {
                    // A null result is thrown on purpose so it takes the same error path as a
                    // failed call.
                    throw new Exception("Error AnnualDetailPage Annual details is null.");
                }

            } catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Skips the navigation if another failure has already pushed the error screen
                    // since the flag was last reset.
                    if (_exceptionFlag) { return; }
                    _exceptionFlag = true;

                    // Pushes a red final screen with the "information not ready" header through
                    // PushAndRemoveNavigationStack, passing a count of 1, so the user does not
                    // stay on a half-built page.
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(Mode.RED,
                         KSEResources.kse_privilegePage_annual,
                        KSEResources.kse_finalpage_information_not_ready_header,
                        KSEResources.kse_error_message, KSEResources.kse_done, null),
                        1);
                });
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private async void SetLayoutInitial()
        {
            try
            {
                // The Uri constructor throws on a null or relative string, which sends the page to
                // the error screen in the catch below.
                _bannerImg = new Uri(contentDetails.Image);

                // A null or empty header is passed on as "" so RemoveHTMLText always gets a
                // string.
                ContentHeader.Text = _util.RemoveHTMLText(
                    string.IsNullOrEmpty(contentDetails.Header) ? "" : contentDetails.Header
                    );

                // Tab 1 shows DetailStack and tab 2 shows ConditionStack; the rest of this method
                // fills both stacks.
                PageTab.Tab2Layout = ConditionStack;
                PageTab.Tab2Label = KSEResources.kse_annualDetailPage_conditions;
                PageTab.Tab1Layout = DetailStack;
                PageTab.Tab1Label = KSEResources.kse_annualDetailPage_details;

                // Setup Image
                HeaderImage.Source = _bannerImg;

                // The plain detail paragraph is added only when Detail has content, and it always
                // comes first in DetailStack.
                if (!ExtentionStaticClass.IsNullOrEmpty(contentDetails.Detail))
                {
                    DetailStack.Children.Add(new Label
                    {
                            Margin = new Thickness(0, 0, 0, 0),
                            Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                            TextColor = (Color)Application.Current.Resources["WhiteSevenColor"],
                        Text =  _util.RemoveHTMLText(contentDetails.Detail)
                    });
                }

                if (contentDetails.ContentsList != null && contentDetails.ContentsList.Count > 0)
                {
                    foreach (ContentListType contentList in contentDetails.ContentsList)
                    {
                        // Each bullet list gets its own two-column grid: a "•" goes in column 0
                        // and the text in column 1. Empty items are skipped without moving the row
                        // counter, so rows stay contiguous. For example, items ["a", "", "b"]
                        // request three rows but fill only rows 0 and 1.
                        Grid bulletLayout = _util.GetGridLayoutForStringList(contentList.Item.Count, 2);
                        int iterator = 0;
                        foreach (string item in contentList.Item)
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                bulletLayout.Children.Add(
                                     _util.GetDetailDetailLabel("•", LABEL_STRING_MARGIN),
                                     0,
                                     iterator
                                 );
                                bulletLayout.Children.Add(
                                    _util.GetDetailDetailLabel(item, LABEL_STRING_MARGIN),
                                    1,
                                    iterator
                                );
                                iterator++;
                            }
                        }

                        // The header is given the grid as its DetailLayout and is added just
                        // before it, so the header sits above the grid in DetailStack.
                        KSEPrivilegeDetailHeader header = new KSEPrivilegeDetailHeader
                        {
                            HeaderText = _util.RemoveHTMLText(contentList.Header),
                            DetailLayout = bulletLayout
                        };

                        DetailStack.Children.Add(header);
                        DetailStack.Children.Add(bulletLayout);
                    }
                }

                if (contentDetails.ContentsTable != null && contentDetails.ContentsTable.Count > 0)
                {
                    foreach (ContentTableType contentTable in contentDetails.ContentsTable)
                    {
                        Grid tableLayout = _util.GetGridLayoutForTableList(contentTable.Item.Count, 3);
                        // Finds the highest column index used in this table so the rightmost cells
                        // get the last-column margin. For example, items in columns 0, 1 and 2
                        // give MaxColumn 2.
                        int MaxColumn = 0;
                        foreach(var item in contentTable.Item)
                        {
                            if(item.Column > MaxColumn)
                            {
                                MaxColumn = item.Column;
                            }
                        }
                        foreach (TableItem item in contentTable.Item)
                        {
                            // Cells in the header row or the first column are centred
                            // horizontally, and header-row cells are also centred vertically; all
                            // other cells align to the start.
                            TextAlignment HorzState = item.Row == 0 || item.Column == 0 ?
                                TextAlignment.Center : 
                                TextAlignment.Start;
                            TextAlignment VerticalState = item.Row == 0 ?
                                TextAlignment.Center :
                                TextAlignment.Start;
                            Thickness ThicknessStatus = item.Column == MaxColumn ?
                                LABEL_TABLE_LAST_COLUMN_MARGIN :
                                LABEL_TABLE_MARGIN;
                            // If this table item spans more than 1 row, then process in a different manner
                            if(item.RowSpan > 1)
                            {
                                // This uses the left, right, top, bottom overload, where right and
                                // bottom are exclusive. For example, Column 1, ColumnSpan 2, Row
                                // 3, RowSpan 2 covers columns 1–2 and rows 3–4. Here the vertical
                                // alignment depends on the column: Start in column 0, Center
                                // elsewhere.
                                tableLayout.Children.Add(
                                     _util.GetDetailDetailLabel(_util.RemoveHTMLText(item.Text), ThicknessStatus, 
                                      HorzState,
                                      item.Column == 0 ? TextAlignment.Start : TextAlignment.Center
                                 ),
                                    item.Column,
                                    item.Column + item.ColumnSpan,
                                    item.Row,
                                    item.RowSpan + item.Row
                                );
                            } else
                            {
                                // Cells without a row span use the column, row overload, so each
                                // one fills a single cell.
                                tableLayout.Children.Add(
                                  _util.GetDetailDetailLabel(_util.RemoveHTMLText(item.Text), ThicknessStatus, HorzState, VerticalState),
                                  item.Column,
                                  item.Row
                              );
                            }
                        }

                        KSEPrivilegeDetailHeader header = new KSEPrivilegeDetailHeader
                        {
                            HeaderText = _util.RemoveHTMLText(contentTable.Header),
                            DetailLayout = tableLayout
                        };

                        DetailStack.Children.Add(header);
                        DetailStack.Children.Add(tableLayout);
                    }
                }

                // A null term list gives a grid with zero rows. Every term, empty ones included,
                // goes in column 1 on its own row, and column 0 stays blank.
                Grid conditionLayout = _util.GetGridLayoutForStringList(contentDetails.TermCondition?.Count ?? 0, 2);
                int TermCondition = 0;
                if (contentDetails.TermCondition != null && contentDetails.TermCondition.Count > 0)
                {
                    foreach (string item in contentDetails.TermCondition)
                    {
                        conditionLayout.Children.Add(
                            _util.GetDetailDetailLabel(_util.RemoveHTMLText(item), LABEL_STRING_MARGIN),
                            1,
                            TermCondition
                        );
                        TermCondition++;
                    }
                }
                // The grid is added even when there are no terms, so the Conditions tab always has
                // a child.
                ConditionStack.Children.Add(conditionLayout);

                // Redeem Dialog
                ConfirmRedeemDialog.HeaderImage = _bannerImg;
                // The confirm text is a resource prefix followed by the raw Header, without HTML
                // removal.
                ConfirmRedeemDialog.RedeemDetail = KSEResources.kse_annualDetailPage_confirm_redeem_prefix_condition + " " +
                    contentDetails.Header;
                // A redeem type of "code" hides the address prefix and shows a fixed condition
                // text in red. Any other type shows the customer's address and postcode in maroon.
                // A null RedeemType throws here and leads to the error screen.
                ConfirmRedeemDialog.IsShowAddressPrefix = !(contentDetails.RedeemType.Equals("code"));
                ConfirmRedeemDialog.ExtraDetailColor = (contentDetails.RedeemType.Equals("code")) ?
                    (Color)Application.Current.Resources["KSERed"] :
                    (Color)Application.Current.Resources["MaroonColor"];
                ConfirmRedeemDialog.ExtraDetail =
                    (contentDetails.RedeemType.Equals("code")) ?
                        KSEResources.kse_annualDetailPage_confirm_redeem_none_address_condition :
                        RENVILIACustomerInformation.Current.CustomerDetail.Address + " " + RENVILIACustomerInformation.Current.CustomerDetail.Postcode;
                // Each term is HTML-stripped and added to Remark with a trailing newline. For
                // example, the terms "A" and "B" add "A\nB\n".
                if (contentDetails.TermCondition != null && contentDetails.TermCondition.Count > 0)
                {
                    foreach (string item in contentDetails.TermCondition)
                    {
                        ConfirmRedeemDialog.Remark += _util.RemoveHTMLText(item) + "\n";
                    }
                }
                // The dialog's next action calls OnConfirmRedeemClicked and ignores the command
                // parameter.
                var NextCommand = new Command((async) =>
                {
                    OnConfirmRedeemClicked();
                });
                ConfirmRedeemDialog.NextPageCommand = NextCommand;
                if (!String.IsNullOrEmpty(contentDetails.Header))
                {
                    // When Header is non-empty the header label is set a second time, to the same
                    // stripped text as above.
                    ContentHeader.Text = _util.RemoveHTMLText(contentDetails.Header);
                }
            }
            catch (Exception e)
            {
                // Layout errors go to the same red final screen as load errors; this code already
                // runs on the main thread, so it navigates directly.
                await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(Mode.RED,
                         KSEResources.kse_privilegePage_annual,
                        KSEResources.kse_finalpage_information_not_ready_header,
                        KSEResources.kse_error_message, KSEResources.kse_done),
                        1);
            }
        }

        /// <summary>
        /// OnRedeemClick event triggers display confirm redeem dialog page
        /// </summary>
        void OnRedeemClicked(Object sender, EventArgs e)
        {
            // Records the tap with both analytics services, then shows the dialog that
            // SetLayoutInitial filled in.
            PrinoMex.Current.SendAnalyticsEvent("KSEAnnualPrivilegesRedeem", "ClickKSEAnnualPrivilegesRedeem", "KSE");
            PrinoMex.Current.SendFbAnalyticsEvent("KSEAnnualPrivilegesRedeem", "ClickKSEAnnualPrivilegesRedeem", "KSE");
            ConfirmRedeemDialog.IsVisible = true;
        }

        /// <summary>
        /// OnConfirmRedeemClicked event triggers api which can redeem the annual privilege
        /// </summary>
        private async void OnConfirmRedeemClicked()
        {
            try
            {
                // Resets the flag so a failure in this redeem attempt can still reach the error
                // screen.
                _exceptionFlag = false;

                PrinoMex.Current.SendAnalyticsEvent("KSEAnnualPrivilegesRedeem", "ClickKSEAnnualPrivilegesConfirmCondition", "KSE");
                PrinoMex.Current.SendFbAnalyticsEvent("KSEAnnualPrivilegesRedeem", "ClickKSEAnnualPrivilegesConfirmCondition", "KSE");
                // The dialog is hidden before the waiting sign appears, so a second confirm cannot
                // be sent while the call is in progress.
                ConfirmRedeemDialog.IsVisible = false;
                FullWaitingSign.ShowWaitingSign(this);
                
                RedeemCode responseCode = await PrinoMex.Current.Connection.RedeemAnnual(ContentID);

                // The redeem fails if there is no response, if a "code" response has a null or
                // empty Code, or if a "voucher" response has a null Code. An empty voucher Code
                // passes, and any other Type passes.
                if (responseCode == null || ((responseCode.Type == "code") && String.IsNullOrEmpty(responseCode.Code)) ||
                    (responseCode.Type == "voucher" && (responseCode.Code == null)))
                {
                    throw new Exception("REDEEM ERROR EXCEPTION");
                } else
                {
                    PrinoMex.Current.SendAnalyticsEvent("KSEAnnualPrivilegesRedeem", "ClickKSEAnnualPrivilegesRedeemSuccess", "KSE");
                    PrinoMex.Current.SendFbAnalyticsEvent("KSEAnnualPrivilegesRedeem", "ClickKSEAnnualPrivilegesRedeemSuccess", "KSE");
                    // After any successful redeem, the cached redemption list is replaced by a new
                    // one.
                    RENVILIACustomerInformation.Current.RedemptionList = new HistoryRedemptionList();

                    // The success page is chosen by the privilege's RedeemType, not by the Type in
                    // the response.
                    if (contentDetails.RedeemType.Equals("code"))
                    {
                        // The shown validity runs from now to 31 December of the current year. For
                        // example, a redeem in March shows an end date in December of that same
                        // year.
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new AnnualRedeemSuccessCode(
                            AnnualRedeemSuccessCodeMode.SHOW_GREEN_ICON,
                            contentDetails.Header,
                            responseCode.Code,
                            DateTime.Now,
                            new DateTime(DateTime.Now.Year, 12, 31),
                            contentDetails.RedeemDescription
                            ), 1);
                    } else
                    {
                        // For types other than "code", the fresh list holds a single entry built
                        // from the current time, the customer's annual tier and the privilege
                        // header.
                        RENVILIACustomerInformation.Current.RedemptionList.HistoryRedemptions = new List<HistoryRedemption>
                        {
                            new HistoryRedemption()
                            {
                                HistoryCreatedDate = DateTime.Now,
                                Tier = RENVILIACustomerInformation.Current.CustomerDetail.AnnualTier,
                                PromotionDetail = contentDetails.Header
                            }
                        };
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new AnnualRedeemSuccess(
                            AnnualRedeemSuccessMode.AFTER_REDEEM,
                             contentDetails.Header,
                             DateTime.Now
                        ), 1);
                    }
                }
            }
            catch (Exception)
            {
                // Any thrown error, including the invalid-response exception above, is posted to
                // the main thread and pushes the red final screen at most once for this attempt.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_exceptionFlag) { return; }
                    _exceptionFlag = true;

                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(Mode.RED,
                         KSEResources.kse_privilegePage_annual,
                        KSEResources.kse_finalpage_information_not_ready_header,
                        KSEResources.kse_error_message, KSEResources.kse_done),
                        1);
                });
            }
            finally
            {
                // Removes the waiting sign on every path; on success this runs after the
                // navigation has been awaited.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}
