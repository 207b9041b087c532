/*
 * Builds the history page's rows in code rather than in XAML. When a binding context arrives, each
 * history row from the view model becomes a Grid appended to the page's `container`. In each grid,
 * the first column holds up to three icons stacked in the same cell, plus an optional arrow
 * beneath them. Every detail entry then gets its own equal-width column, holding a header, a value
 * and any extra lines. Automation ids for icons and labels are picked by matching header text
 * against fixed Thai or English captions, and any header that matches none of them leaves the id
 * empty.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.ViewModels;
using BrasaRex.Views.BankAccount;
using BrasaRex.Service;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund.TransactionHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundHistoryPage : ContentPage
    {
        /// <summary>
        /// Set from the binding context each time it changes; `CreateRowItems` reads it to decide
        /// whether it can build a row.
        /// </summary>
        private MutualFundHistoryViewModel _vm;

        public MutualFundHistoryPage()
        {
            InitializeComponent();

            // The page hides the navigation bar, so any back or title controls must come from its
            // own XAML.
            NavigationPage.SetHasNavigationBar(this, false);
            // Rows are built only when a binding context is assigned, not here. The container is
            // never cleared, so assigning a second context appends its rows after those already
            // shown.
            this.BindingContextChanged += Handle_BindingContextChanged;
        }

        void Handle_BindingContextChanged(object sender, EventArgs e)
        {
            // The `as` cast leaves the field null when the context is any other type.
            this._vm = this.BindingContext as MutualFundHistoryViewModel;

            // Adds one grid per history row, in the order the view model lists them.
            foreach (HistoryRowItem item in this._vm.HistoryRowItems)
            {
                this.container.Children.Add(CreateRowItems(item));
            }
        }

        /// <summary>
        /// Returns null when no view model is held; otherwise returns a grid with one auto-height
        /// row, widened by one column per detail and by a second row when an arrow is requested.
        /// </summary>
        private Grid CreateRowItems(HistoryRowItem item)
        {
            if (_vm != null)
            {
                Grid mailItem = new Grid();
                mailItem.RowSpacing = 0;

                // Column 0 is auto width so the 30-unit icons, plus their 20-unit right margin,
                // set its size; detail columns are added later starting at index 1.
                mailItem.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                mailItem.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

                string imgAutomateId = "";
                // Only the first detail's header picks the icon id, so `item.Details` needs at
                // least one entry for this indexing to succeed. For example, a first header of
                // "From" gives "img_fromacctranhist".
                if (item.Details[0].Header == "เลขที่ผู้ถือหน่วยลงทุน" || item.Details[0].Header == "Unit Holder No.")
                {
                    imgAutomateId = "img_holdertranhist";
                }
                else if (item.Details[0].Header == "บัญชีซื้อกองทุน" || item.Details[0].Header == "From")
                {
                    imgAutomateId = "img_fromacctranhist";
                }
                else if (item.Details[0].Header == "กองทุน" || item.Details[0].Header == "To")
                {
                    imgAutomateId = "img_tofundtranhist";
                }
                else if (item.Details[0].Header == "จำนวนซื้อ" || item.Details[0].Header == "Subscription Amount")
                {
                    imgAutomateId = "img_amttranhist";
                }
                else if (item.Details[0].Header == "วันที่รายการมีผล" || item.Details[0].Header == "NAV Date")
                {
                    imgAutomateId = "img_navdatetranhist";
                }
                else if (item.Details[0].Header == "หมายเลขอ้างอิง" || item.Details[0].Header == "Ref No.")
                {
                    imgAutomateId = "img_refnotranhist";
                }
                else if (item.Details[0].Header == "วันที่ทำรายการ" || item.Details[0].Header == "Transaction Date")
                {
                    imgAutomateId = "img_transdttranhist";
                }
                else if (item.Details[0].Header == "ช่องทาง" || item.Details[0].Header == "Channel")
                {
                    imgAutomateId = "img_channeltranhist";
                }

                // The default image is added first into cell (0,0), so any icon added later in the
                // same cell is drawn over it.
                if (!ExtentionStaticClass.IsNullOrEmpty(item.ImagePathDefault))
                {
                    Image iconImg = new Image();
                    iconImg.AutomationId = imgAutomateId;
                    iconImg.Source = ImageSource.FromResource(item.ImagePathDefault);
                    iconImg.WidthRequest = 30;
                    iconImg.HeightRequest = 30;
                    iconImg.Margin = new Thickness(0, 0, 20, 0);
                    mailItem.Children.Add(iconImg, 0, 0);
                }

                // This icon is always added. It uses the embedded resource when `ImagePath` is set
                // and falls back to `ImagePathSource` otherwise, so the icon stays empty only if
                // both are unset.
                Image iconImg2 = new Image();
                iconImg2.AutomationId = imgAutomateId;
                if (!ExtentionStaticClass.IsNullOrEmpty(item.ImagePath))
                {
                    iconImg2.Source = ImageSource.FromResource(item.ImagePath);
                }
                else
                {
                    iconImg2.Source = item.ImagePathSource;
                }
                iconImg2.WidthRequest = 30;
                iconImg2.HeightRequest = 30;
                iconImg2.Margin = new Thickness(0, 0, 20, 0);
                mailItem.Children.Add(iconImg2, 0, 0);

                if (!ExtentionStaticClass.IsNullOrEmpty(item.ImagePathUrl))
                {
                    // Only absolute http or https addresses are loaded. If `new Uri` throws on a
                    // malformed address, the empty catch drops only this remote icon and the rest
                    // of the row is still built.
                    if (item.ImagePathUrl.StartsWith("https://") || item.ImagePathUrl.StartsWith("http://"))
                    {
                        try
                        {
                            Image iconImg3 = new Image();
                            iconImg3.AutomationId = imgAutomateId;
                            iconImg3.Source = ImageSource.FromUri(new Uri(item.ImagePathUrl));
                            iconImg3.WidthRequest = 30;
                            iconImg3.HeightRequest = 30;
                            iconImg3.Margin = new Thickness(0, 0, 20, 0);
                            mailItem.Children.Add(iconImg3, 0, 0);
                        }
                        catch (Exception)
                        {

                        }
                    }
                }

                // Each detail gets a star column, so they share the remaining width equally. For
                // example, three details fill columns 1 to 3, each taking a third of what is left
                // after the icon column.
                for (int i = 0; i < item.Details.Count; i++)
                {
                    mailItem.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                    // Column index i + 1 skips the icon column: detail 0 lands in column 1.
                    mailItem.Children.Add(CreateDetailItem(item.Details[i]), i + 1, 0);
                }

                // The arrow needs its own auto-height row under the icons. The negative bottom
                // margin lets it overlap slightly into the space below the row.
                if(item.AddRowArrow)
                {
                    mailItem.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    Image iconArrow = new Image();
                    iconArrow.Source = ImageSource.FromResource("BrasaRex.Images.Common.transfer_arrow.png");
                    iconArrow.WidthRequest = 13;
                    iconArrow.HeightRequest = 13;
                    iconArrow.Margin = new Thickness(0, 0, 20, -5);
                    mailItem.Children.Add(iconArrow, 0, 1);
                }

                return mailItem;
            }
            else { return null; }
        }

        /// <summary>
        /// Builds one vertical stack: the header label, the value label beneath it, then a nested
        /// stack with one small label per extra line.
        /// </summary>
        private StackLayout CreateDetailItem(HistoryDetailItem detailItem)
        {
                string lblHeaderTopicAutomateId = "";
                string lblDetailTextAutomateId = "";
                string lblDetailTextAutomateId2 = "";
                // Uses the same header matching as the row icon, but here it yields label ids. The
                // second id is shared by every extra line and is set only for From, To and
                // Subscription Amount, so extra lines under other headers get an empty id.
                if (detailItem.Header == "เลขที่ผู้ถือหน่วยลงทุน" || detailItem.Header == "Unit Holder No.")
                {
                    lblHeaderTopicAutomateId = "lbl_holdernotopictranhist";
                    lblDetailTextAutomateId = "lbl_holdernotranhist";
                }
                else if (detailItem.Header == "บัญชีซื้อกองทุน" || detailItem.Header == "From")
                {
                    lblHeaderTopicAutomateId = "lbl_fromacctopictranhist";
                    lblDetailTextAutomateId = "lbl_fromaccnametranhist";
                    lblDetailTextAutomateId2 = "lbl_fromaccnotranhist";
                }
                else if (detailItem.Header == "กองทุน" || detailItem.Header == "To")
                {
                    lblHeaderTopicAutomateId = "lbl_tofundtopictranhist";
                    lblDetailTextAutomateId = "lbl_tofundnametranhist";
                    lblDetailTextAutomateId2 = "lbl_tofunddesctranhist";
                }
                else if (detailItem.Header == "จำนวนซื้อ" || detailItem.Header == "Subscription Amount")
                {
                    lblHeaderTopicAutomateId = "lbl_amttopictranhist";
                    lblDetailTextAutomateId = "lbl_amttranhist";
                    lblDetailTextAutomateId2 = "lbl_feeamttranhist";
                }
                else if (detailItem.Header == "วันที่รายการมีผล" || detailItem.Header == "NAV Date")
                {
                    lblHeaderTopicAutomateId = "lbl_navdatetopictranhist";
                    lblDetailTextAutomateId = "lbl_navdatetranhist";
                }
                else if (detailItem.Header == "หมายเลขอ้างอิง" || detailItem.Header == "Ref No.")
                {
                    lblHeaderTopicAutomateId = "lbl_refnotopictranhist";
                    lblDetailTextAutomateId = "lbl_refnotranhist";
                }
                else if (detailItem.Header == "วันที่ทำรายการ" || detailItem.Header == "Transaction Date")
                {
                    lblHeaderTopicAutomateId = "lbl_transdttopictranhist";
                    lblDetailTextAutomateId = "lbl_transdttranhist";
                }
                else if (detailItem.Header == "ช่องทาง" || detailItem.Header == "Channel")
                {
                    lblHeaderTopicAutomateId = "lbl_channeltopictranhist";
                    lblDetailTextAutomateId = "lbl_channeltranhist";
                }

                // The style and colour keys are read from the application's resource dictionary,
                // so each key must be defined there before a row is built.
                Label lblTopic = new Label()
                {
                    AutomationId = lblHeaderTopicAutomateId,
                    Text = detailItem.Header,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
                };

                // The value uses the bold main-body style in black so it stands out from the grey
                // header above it.
                Label lblDetailVal = new Label()
                {
                    AutomationId = lblDetailTextAutomateId,
                    Text = detailItem.DetailText,
                    Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                    TextColor = (Color)Application.Current.Resources["BlackColor"]
                };

                StackLayout stkLblDetails = new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0
                };

                // When `Details` is null the nested stack stays empty but is still added, which
                // keeps the child order the same for every detail.
                if (detailItem.Details != null)
                {
                    foreach (string detail in detailItem.Details)
                    {
                        Label lblDetail = new Label()
                        {
                            AutomationId = lblDetailTextAutomateId2,
                            Text = detail,
                            Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                            TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
                        };

                        stkLblDetails.Children.Add(lblDetail);
                    }
                }

                // Spacing 0 keeps the header, value and extra lines tight together, matching the
                // zero row spacing of the row grid.
                StackLayout stkDetails = new StackLayout()
                {
                    Spacing = 0
                };
                // The order header, value, extras sets their top-to-bottom display order.
                stkDetails.Children.Add(lblTopic);
                stkDetails.Children.Add(lblDetailVal);
                stkDetails.Children.Add(stkLblDetails);

                return stkDetails;
        }
    }
}
