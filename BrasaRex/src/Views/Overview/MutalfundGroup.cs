/*
 * Builds one row of a mutual fund list as a Xamarin.Forms Grid from a customer fund entity. The
 * first constructor lays out two columns: fund code and localized name beside a NAV button, then a
 * portfolio label beside the portfolio value in THB. The second constructor, reached only when the
 * fourth argument is passed, lays out a three-column row: fund code, portfolio value and a
 * gain/loss percentage button. Both constructors can put a group header and a ready-to-redeem
 * label above the content, shifting the remaining rows down. The entity kept in tempMFCsut is the
 * only state the handlers share, and tapping the grid or clicking the button opens a
 * MutualFundDetail page for its fund code and account number.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Utility;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MutualFund;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
    public class MutalfundGroup : Grid
    {
        /// <summary>
        /// Both navigation handlers read FundCode and MFAccountNo from this entity, so it must be
        /// assigned before any tap or click can fire.
        /// </summary>
        private MutualFundCutomerEntity tempMFCsut { get; set; }
        /// <summary>
        /// The field initializer runs before either constructor body, so the language is read and
        /// upper-cased once per row when the row is created.
        /// </summary>
        private string Language = PrinoMex.Current.Language.ToUpper();
        
        /// <summary>
        /// C# overload resolution prefers this constructor for a three-argument call, because the
        /// other one needs its optional parameter filled by default. Its five Auto rows hold the
        /// header, the ready label, code/name with NAV, portfolio label with value, and the
        /// divider. Auto rows with no child collapse to zero height.
        /// </summary>
        public MutalfundGroup(MutualFundCutomerEntity mfCsut, string hgroup, bool isHeader)
        {
            tempMFCsut = mfCsut;

            this.RowSpacing = 0;
            this.ColumnSpacing = 0;
            this.Margin = new Thickness() { Left = 20 };
            this.Padding = new Thickness() { Left = 0, Right = 0, Bottom = 0, Top = 0 };
            this.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // The recognizer sits on the whole grid, so a tap anywhere on the row opens the same
            // detail page as the button.
            var headerGetsEvent = new TapGestureRecognizer();
            headerGetsEvent.Tapped += fundCode_Clicked;
            this.GestureRecognizers.Add(headerGetsEvent);
            
            Label lblHeader = new Label
            {

                Text = hgroup,
                VerticalTextAlignment = TextAlignment.Start,
            };
            lblHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            lblHeader.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["WarmGrayColor"];
            lblHeader.Margin = new Thickness() { Top = 20 };

            Label lblReady = new Label
            {
                Text = OverviewResources.redeem,
                VerticalTextAlignment = TextAlignment.Start,
            };
            lblReady.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            lblReady.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GreenbtnColor"];
            lblReady.Margin = new Thickness() { Top = 20 };

            StackLayout colgroup = new StackLayout() { Spacing = 0, Margin = new Thickness() { Top = 10 } };

            Label lblFUNDCode = new Label() { Margin = new Thickness() { Bottom = 2 } };
            lblFUNDCode.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            lblFUNDCode.Text = mfCsut.FundCode;

            Label lblfund = new Label() { Margin = new Thickness() { Top = 1 } };
            lblfund.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            lblfund.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
            // For "EN", FundNameEN is tried first with FundNameTH as its fallback argument; for
            // any other language the order is reversed. Each chain ends in an empty-string
            // default.
            lblfund.Text = Language.ToUpper() == "EN" ? ExtentionStaticClass.GetValueOrDefault(mfCsut.FundNameEN, ExtentionStaticClass.GetValueOrDefault(mfCsut.FundNameTH, "")) : ExtentionStaticClass.GetValueOrDefault(mfCsut.FundNameTH, ExtentionStaticClass.GetValueOrDefault(mfCsut.FundNameEN, ""));

            Button btnNAVDecimal = new Button() { Margin = new Thickness() { Top = 10, Right = 20 }, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start };
            btnNAVDecimal.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Action");
            btnNAVDecimal.WidthRequest = 65;
            btnNAVDecimal.TextColor = Color.White;
            btnNAVDecimal.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["GreenbtnColor"];
            btnNAVDecimal.Clicked += BtnNAV_Clicked;
            btnNAVDecimal.CommandParameter = mfCsut.FundCode;
            // NAV is nullable, so a missing NAV shows as 0. Concatenating with "" uses the
            // decimal's default string form, so 12.3456m shows as "12.3456".
            btnNAVDecimal.Text = mfCsut.NAV.GetValueOrDefault() + "";

            Label PFAvailable = new Label() { Margin = new Thickness() { Top = 25, Bottom = 2 } };
            PFAvailable.Text = OverviewResources.overview_MF_port;
            PFAvailable.VerticalTextAlignment = TextAlignment.Center;
            PFAvailable.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            PFAvailable.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];

            StackLayout tmpthb = new StackLayout() { Spacing = 0, Margin = new Thickness() { Top = 20, Right = 20 }, Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End };
            Label valueMF = new Label() { Margin = new Thickness() { Top = 0, Left = 0, Bottom = 0 } };
            // Thousands separators and two decimals: 1234567.891 becomes "1,234,567.89" and 0
            // becomes "0.00". Separators follow the current culture.
            valueMF.Text = mfCsut.PortfolioVal.ToString("#,##0.00");
            valueMF.HeightRequest = 20;
            valueMF.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            Label lblTHB = new Label() { Margin = new Thickness() { Top = 4, Left = 5 }, HeightRequest = 20, VerticalTextAlignment = TextAlignment.Start, HorizontalTextAlignment = TextAlignment.Start };
            lblTHB.Text = "THB";
            lblTHB.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

            BoxView boxview = new BoxView() { Margin = new Thickness() { Top = 20 } };
            boxview.Style = (Style)Application.Current.Resources["LineListView"];

            // With a header, the content starts at row 2. Without one, every element moves up one
            // row and the fifth row stays empty.
            if (isHeader)
            {
                colgroup.Children.Add(lblFUNDCode);
                colgroup.Children.Add(lblfund);
                tmpthb.Children.Add(valueMF);
                tmpthb.Children.Add(lblTHB);

                this.Children.Add(lblHeader, 0, 0);
                Grid.SetColumnSpan(lblHeader, 2);

                // Row 1 is filled only when ReadyToRedeem is true. Otherwise the Auto row
                // collapses and the fund code sits directly under the header.
                if (tempMFCsut != null && tempMFCsut.ReadyToRedeem)
                {
                    this.Children.Add(lblReady, 0, 1);
                    Grid.SetColumnSpan(lblReady, 2);
                }

                this.Children.Add(colgroup, 0, 2);
                this.Children.Add(btnNAVDecimal, 1, 2);

                this.Children.Add(PFAvailable, 0, 3);
                this.Children.Add(tmpthb, 1, 3);

                this.Children.Add(boxview, 0, 4);
                Grid.SetColumnSpan(boxview, 2);
            }
            else
            {
                colgroup.Children.Add(lblFUNDCode);
                colgroup.Children.Add(lblfund);
                tmpthb.Children.Add(valueMF);
                tmpthb.Children.Add(lblTHB);

                // With no header, the ready label takes row 0 when present. If it is absent, row 0
                // collapses in the same way.
                if (tempMFCsut != null && tempMFCsut.ReadyToRedeem)
                {
                    this.Children.Add(lblReady, 0, 0);
                    Grid.SetColumnSpan(lblReady, 2);
                }

                this.Children.Add(colgroup, 0, 1);
                this.Children.Add(btnNAVDecimal, 1, 1);
                this.Children.Add(PFAvailable, 0, 2);
                this.Children.Add(tmpthb, 1, 2);

                this.Children.Add(boxview, 0, 3);
                Grid.SetColumnSpan(boxview, 2);
            }
        }

        /// <summary>
        /// Has four Auto rows and three equal star columns. The portfolio value spans the two right
        /// columns, and the gain/loss button sits inside the rightmost one.
        /// </summary>
        public MutalfundGroup(MutualFundCutomerEntity mfCsut, string hgroup, bool isHeader, bool isnew = false)
        {
            tempMFCsut = mfCsut;
            this.RowSpacing = 0;
            this.ColumnSpacing = 0;
            this.Margin = new Thickness() { Left = 20 };
            this.Padding = new Thickness() { Left = 0, Right = 0, Bottom = 0, Top = 0 };
            this.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var headerGetsEvent = new TapGestureRecognizer();
            headerGetsEvent.Tapped += fundCode_Clicked;
            this.GestureRecognizers.Add(headerGetsEvent);

            Label lblHeader = new Label
            {

                Text = hgroup,
                VerticalTextAlignment = TextAlignment.Start,
            };
            lblHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            lblHeader.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["WarmGrayColor"];
            lblHeader.Margin = new Thickness() { Top = 20 };

            Label lblReady = new Label
            {
                Text = OverviewResources.redeem,
                VerticalTextAlignment = TextAlignment.Start,
            };
            lblReady.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            lblReady.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GreenbtnColor"];
            lblReady.Margin = new Thickness() { Top = 13 };

            // Unlike the first layout, the fund name is not shown here; only the code appears,
            // with ellipsizing turned on.
            CustomLabel lblFUNDCode = new CustomLabel() { Margin = new Thickness() { Top = 14, Bottom = 2 } };
            lblFUNDCode.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            lblFUNDCode.Text = mfCsut.FundCode;
            lblFUNDCode.IsEllipsize = true;

            // The button is 65 wide, sits at the right end and has a 20 right margin, so it covers
            // the last 85 units. A right margin of 94 keeps this right-aligned value about 9 units
            // clear of it.
            Label lblcolumns = new Label() { Margin = new Thickness() { Top = 14, Right = 94, Bottom = 2 } };
            lblcolumns.Text = mfCsut.PortfolioVal.ToString("#,##0.00");
            lblcolumns.HeightRequest = 20;
            lblcolumns.HorizontalTextAlignment = TextAlignment.End;
            lblcolumns.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            Button btnNAVDecimal = new Button() { Margin = new Thickness() { Top = 12, Right = 20 }, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start };
            btnNAVDecimal.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-NAV");
            btnNAVDecimal.WidthRequest = 65;
            btnNAVDecimal.TextColor = Color.White;
            btnNAVDecimal.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["GreenbtnColor"];
            btnNAVDecimal.Clicked += BtnNAV_Clicked;
            // A null GainLoss becomes 0.00m, which keeps its two-place scale and shows as "0.00%".
            // A value of 5.25m shows as "5.25%".
            btnNAVDecimal.Text = mfCsut.GainLoss.GetValueOrDefault(0.00m) + "%";
            // Only strictly negative values turn the button red; zero keeps the green background
            // set above.
            if (mfCsut.GainLoss.GetValueOrDefault(0.0m) < 0.0m)
            {
                btnNAVDecimal.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["RedColor"];
            }

            BoxView boxview = new BoxView() { Margin = new Thickness() { Top = 14 } };
            boxview.Style = (Style)Application.Current.Resources["LineListView"];

            if (isHeader)
            {
                this.Children.Add(lblHeader, 0, 0);
                Grid.SetColumnSpan(lblHeader, 3);

                // When the ready label is shown, the content's top margins drop from 14/12 to 1.
                // The label's own top margin of 13 then supplies the gap instead.
                if (tempMFCsut != null && tempMFCsut.ReadyToRedeem)
                {

                    lblFUNDCode.Margin = new Thickness() { Top = 1, Bottom = 2 };
                    btnNAVDecimal.Margin = new Thickness() { Top = 1, Right = 20 };
                    lblcolumns.Margin = new Thickness() { Top = 1, Right = 94, Bottom = 2 };

                    this.Children.Add(lblReady, 0, 1);
                    Grid.SetColumnSpan(lblReady, 3);
                }


                this.Children.Add(lblFUNDCode, 0, 2);
                this.Children.Add(lblcolumns, 1, 2);
                this.Children.Add(btnNAVDecimal, 2, 2);
                // The span is set after the button is added to column 2, so the value label and
                // the button share that cell. The 94 right margin keeps them from overlapping.
                Grid.SetColumnSpan(lblcolumns, 2);

                this.Children.Add(boxview, 0, 3);
                Grid.SetColumnSpan(boxview, 3);
            }
            else
            {
                
                // Same margin adjustment as the header branch, with the ready label moved up into
                // row 0.
                if (tempMFCsut != null && tempMFCsut.ReadyToRedeem)
                {
                    lblFUNDCode.Margin = new Thickness() { Top = 1, Bottom = 2 };
                    btnNAVDecimal.Margin = new Thickness() { Top = 1, Right = 20 };
                    lblcolumns.Margin = new Thickness() { Top = 1, Right = 94, Bottom = 2 };

                    this.Children.Add(lblReady, 0, 0);
                    Grid.SetColumnSpan(lblReady, 3);
                }

                this.Children.Add(lblFUNDCode, 0, 1);
                this.Children.Add(lblcolumns, 1, 1);
                this.Children.Add(btnNAVDecimal, 2, 1);

                Grid.SetColumnSpan(lblcolumns, 2);

                // The divider stays in row 3 in both branches. Without a header, row 2 is left
                // empty and collapses.
                this.Children.Add(boxview, 0, 3);
                Grid.SetColumnSpan(boxview, 3);
            }
        }

        /// <summary>
        /// The sender and the CommandParameter are not used; the detail page is built from the
        /// stored entity. The method is async void because it is an event handler, so an exception
        /// thrown during navigation is not returned to any caller.
        /// </summary>
        private async void BtnNAV_Clicked(object sender, EventArgs e)
        {
            var btn = (Button)sender;
            await this.PushPageWithoutTabBar(new MutualFundDetail(tempMFCsut.FundCode, tempMFCsut.MFAccountNo));
        }

        /// <summary>
        /// Runs for a tap anywhere on the grid and pushes the same detail page as the NAV or
        /// gain/loss button.
        /// </summary>
        private async void fundCode_Clicked(object sender, EventArgs e) {
            await this.PushPageWithoutTabBar(new MutualFundDetail(tempMFCsut.FundCode, tempMFCsut.MFAccountNo));
        }

    }
}
