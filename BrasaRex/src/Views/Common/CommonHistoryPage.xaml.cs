/*
 * Builds the transaction-history page in code from the bound view model. When the binding context
 * becomes a CommonHistoryViewModel, each HistoryRowItem becomes a Grid appended to the
 * XAML-declared container. Column 0 of each Grid holds stacked icons, and each detail gets its own
 * equal-width column. Automation ids are chosen by matching header text. Rows are appended to
 * whatever container already holds; its children are not cleared first.
 */
using BrasaRex.DTO;
using BrasaRex.ViewModels;
using BrasaRex.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Common
{
    public partial class CommonHistoryPage : ContentPage
    {
        /// <summary>
        /// Set on every binding-context change; CreateRowItems builds nothing while it is null.
        /// </summary>
        CommonHistoryViewModel _vm;

        public CommonHistoryPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Rows can only be built once the view model is known, so construction waits for the
            // binding context instead of happening here.
            this.BindingContextChanged += Handle_BindingContextChanged;
        }

        void Handle_BindingContextChanged(object sender, System.EventArgs e)
        {
            // The as-cast yields null for any other context type, and then no rows are added.
            _vm = this.BindingContext as CommonHistoryViewModel;

            if (_vm == null)
            {
                return;
            }

            // Rows are added in the view model's list order, which becomes their top-to-bottom
            // order on screen.
            foreach (var rowItem in _vm.HistoryRowItems)
            {
                container.Children.Add(CreateRowItems(rowItem));
            }
        }

        /// <summary>
        /// Returns null when no view model is set; from the handler it is reached only after the
        /// null check, so a Grid is returned there.
        /// </summary>
        Grid CreateRowItems(HistoryRowItem item)
        {
            if (_vm != null)
            {

                Grid grid = new Grid()
                {
                    RowSpacing = 0
                };

                // One auto-height row holds the icon and details; a second row is added only for
                // the arrow.
                grid.RowDefinitions.Add(new RowDefinition()
                {
                    Height = GridLength.Auto
                });

                // Column 0 sizes to the 30-unit icon plus its 20-unit right margin; detail columns
                // are appended after it.
                grid.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = GridLength.Auto
                });

                // Stays empty when the first header matches none of the branches below.
                string AutomationID = "";

                // Only the first detail's header picks the icon id, and each branch accepts either
                // of two header texts. An empty Details list fails on this index.
                if (item.Details[0].Header == "เลขที่ผู้ถือหน่วยลงทุน" || item.Details[0].Header == "Unit Holder No.")
                {
                    AutomationID = "img_holdertranhist";
                }
                else if (item.Details[0].Header == "บัญชีซื้อกองทุน" || item.Details[0].Header == "From")
                {
                    AutomationID = "img_fromacctranhist";
                }
                else if (item.Details[0].Header == "กองทุน" || item.Details[0].Header == "To")
                {
                    AutomationID = "img_tofundtranhist";
                }
                else if (item.Details[0].Header == "จำนวนซื้อ" || item.Details[0].Header == "Subscription Amount")
                {
                    AutomationID = "img_amttranhist";
                }
                else if (item.Details[0].Header == "วันที่รายการมีผล" || item.Details[0].Header == "NAV Date")
                {
                    AutomationID = "img_navdatetranhist";
                }
                else if (item.Details[0].Header == "หมายเลขอ้างอิง" || item.Details[0].Header == "Ref No.")
                {
                    AutomationID = "img_refnotranhist";
                }
                else if (item.Details[0].Header == "วันที่ทำรายการ" || item.Details[0].Header == "Transaction Date")
                {
                    AutomationID = "img_transdttranhist";
                }
                else if (item.Details[0].Header == "ช่องทาง" || item.Details[0].Header == "Channel")
                {
                    AutomationID = "img_channeltranhist";
                }

                // Up to three images share cell (0,0). The Grid draws later children over earlier
                // ones, so the default image sits at the bottom, then the resource or ImageSource
                // image, then the URL image on top.
                if (!item.ImagePathDefault.IsNullOrEmpty())
                {
                    Image imgDefault = new Image()
                    {
                        AutomationId = AutomationID,
                        Source = ImageSource.FromResource(item.ImagePathDefault),    // set image default 
                        WidthRequest = 30,
                        HeightRequest = 30,
                        Margin = new Thickness(0, 0, 20, 0)
                    };

                    grid.Children.Add(imgDefault, 0, 0);
                }

                Image img = new Image()
                {
                    AutomationId = AutomationID
                };

                // A resource path takes precedence; otherwise a ready ImageSource from the item is
                // used, which may itself be null.
                if (!item.ImagePath.IsNullOrEmpty())
                {
                    img.Source = ImageSource.FromResource(item.ImagePath); // set matching image to overwite image default
                }
                else
                {
                    img.Source = item.ImagePathSource; // set matching image to overwite image default
                }

                img.WidthRequest = 30;
                img.HeightRequest = 30;
                img.Margin = new Thickness(0, 0, 20, 0);
                grid.Children.Add(img, 0, 0);

                if (!item.ImagePathUrl.IsNullOrEmpty())
                {
                    // Only http and https URLs are tried; any other non-empty value is ignored.
                    if(item.ImagePathUrl.StartsWith("https://") || item.ImagePathUrl.StartsWith("http://") )
                    { 
                        // A malformed URL makes the Uri constructor throw. The catch then skips
                        // the top image, so the images below stay visible.
                        try
                        {
                            Image imgUrl = new Image()
                            {
                                AutomationId = AutomationID,
                                Source = ImageSource.FromUri(new System.Uri(item.ImagePathUrl)),    // set matching image to overwite image default 
                                WidthRequest = 30,
                                HeightRequest = 30,
                                Margin = new Thickness(0, 0, 20, 0)
                            };
                            grid.Children.Add(imgUrl, 0, 0);
                        }
                        catch (System.Exception)
                        {
                            //Do nothing, just use image in the resource
                        }
                    }
                }

                // Detail i goes into column i+1 with star width, so details split the remaining
                // width equally. For example, 3 details get columns 1 to 3, each a third of the
                // space left after the icon.
                for (int i = 0; i < item.Details.Count; i++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition()
                    {
                        Width = GridLength.Star
                    });

                    grid.Children.Add(CreateDetailItem(item.Details[i]), i + 1, 0);
                }

                // The arrow sits in a second row under the icon column. Its negative bottom margin
                // pulls it 5 units past the row's edge.
                if (item.AddRowArrow)
                {
                    //Image arrow on row 2
                    grid.RowDefinitions.Add(new RowDefinition()
                    {
                        Height = GridLength.Auto
                    });


                    Image arrow = new Image
                    {
                        Source = ImageSource.FromResource("BrasaRex.Images.Common.transfer_arrow.png"),
                        WidthRequest = 13,
                        HeightRequest = 13,
                        Margin = new Thickness(0, 0, 20, -5)
                    };
                    grid.Children.Add(arrow, 0, 1);
                }

                return grid;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Builds a vertical stack for one detail: a header label, a bold main-text label, then an
        /// inner stack of secondary lines. Automation ids again come from the header text.
        /// </summary>
        StackLayout CreateDetailItem(HistoryDetailItem detailItem)
        {
            string headerAutomationID = "";
            string detailTextAutomationID = "";
            // Set only for headers that have secondary lines, and shared by every secondary label
            // of that detail; otherwise it stays empty.
            string detailsAutomationID = "";

            if (detailItem.Header == "เลขที่ผู้ถือหน่วยลงทุน" || detailItem.Header == "Unit Holder No.")
            {
                headerAutomationID = "lbl_holdernotopictranhist";
                detailTextAutomationID = "lbl_holdernotranhist";
            }
            else if (detailItem.Header == "บัญชีซื้อกองทุน" || detailItem.Header == "From")
            {
                headerAutomationID = "lbl_fromacctopictranhist";
                detailTextAutomationID = "lbl_fromaccnametranhist";
                detailsAutomationID = "lbl_fromaccnotranhist";

            }
            else if (detailItem.Header == "กองทุน" || detailItem.Header == "To")
            {
                headerAutomationID = "lbl_tofundtopictranhist";
                detailTextAutomationID = "lbl_tofundnametranhist";
                detailsAutomationID = "lbl_tofunddesctranhist";
            }
            else if (detailItem.Header == "จำนวนซื้อ" || detailItem.Header == "Subscription Amount")
            {
                headerAutomationID = "lbl_amttopictranhist";
                detailTextAutomationID = "lbl_amttranhist";
                detailsAutomationID = "lbl_feeamttranhist";
            }
            else if (detailItem.Header == "วันที่รายการมีผล" || detailItem.Header == "NAV Date")
            {
                headerAutomationID = "lbl_navdatetopictranhist";
                detailTextAutomationID = "lbl_navdatetranhist";
            }
            else if (detailItem.Header == "หมายเลขอ้างอิง" || detailItem.Header == "Ref No.")
            {
                headerAutomationID = "lbl_refnotopictranhist";
                detailTextAutomationID = "lbl_refnotranhist";
            }
            else if (detailItem.Header == "วันที่ทำรายการ" || detailItem.Header == "Transaction Date")
            {
                headerAutomationID = "lbl_transdttopictranhist";
                detailTextAutomationID = "lbl_transdttranhist";
            }
            else if (detailItem.Header == "ช่องทาง" || detailItem.Header == "Channel")
            {
                headerAutomationID = "lbl_channeltopictranhist";
                detailTextAutomationID = "lbl_channeltranhist";
            }

            // Styles and colours are looked up by key in the application resources and cast. Those
            // keys must exist with Style and Color values.
            Label header = new Label()
            {
                AutomationId = headerAutomationID,
                Text = detailItem.Header,
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
            };

            Label detailText = new Label()
            {
                AutomationId = detailTextAutomationID,
                Text = detailItem.DetailText,
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                TextColor = (Color)Application.Current.Resources["BlackColor"]
            };

            StackLayout details = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };

            // A null Details list leaves the inner stack empty, but the stack is still added below
            // so the layout keeps three children.
            if (detailItem.Details != null)
            {
                foreach (string d in detailItem.Details)
                {
                    Label label = new Label()
                    {
                        AutomationId = detailsAutomationID,
                        Text = d,
                        Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                        TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
                    };

                    details.Children.Add(label);
                }
            }

            // The outer stack keeps the header, the main text and the secondary lines in that
            // order with no spacing between them.
            StackLayout stackLayout = new StackLayout()
            {
                Spacing = 0
            };

            stackLayout.Children.Add(header);
            stackLayout.Children.Add(detailText);
            stackLayout.Children.Add(details);

            return stackLayout;

        }
    }
}
