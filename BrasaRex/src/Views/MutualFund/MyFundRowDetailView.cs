/*
 * Builds the body shown under an expanded fund row: a small down-pointing triangle, a grid listing
 * gain/loss percentage, units and NAV for one portfolio entry, and a Fund Detail button. Captions
 * come from MutualFundResources, and values are formatted from the MyPortfolioEntity passed in.
 * Tapping the button's label pushes a MutualFundDetail page for the fund and account. The button
 * is added only when the account is not the literal "All". MyFundRow measures this view to size
 * its expand animation.
 */
using System;
using BrasaRex.DTO;
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.Dashboard;
using BrasaRex.Services;

namespace BrasaRex.Views.MutualFund
{
    public class MyFundRowDetailView : StackLayout
    {
        MyPortfolioEntity _myPortfolio;
        /// <summary>
        /// Account value that hides the Fund Detail button; the comparison is exact and
        /// case-sensitive.
        /// </summary>
        string allAccount = "All";
        string account;
        /// <summary>
        /// Suffix added to every numbered AutomationId in this view.
        /// </summary>
        int numAutomation;
        public MyFundRowDetailView(MyPortfolioEntity myPortfolio, string AccNo, int NumAutomation)
        {
            numAutomation = NumAutomation;
            _myPortfolio = myPortfolio;
            account = AccNo;

            // No gap between the arrow and the grid, so the triangle sits directly on the data
            // block.
            Spacing = 0;

            var arrowLayout = new AbsoluteLayout();
            var tempImage = new Image { Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.triangleDown.png") };
            tempImage.HeightRequest = 20;
            tempImage.WidthRequest = 20;
            // The -5 y offset shifts the triangle up by 5 within its absolute layout, toward the
            // header above.
            arrowLayout.Children.Add(tempImage, new Rectangle(0, -5, 20, 20), AbsoluteLayoutFlags.None);
            arrowLayout.VerticalOptions = LayoutOptions.Start;
            arrowLayout.HorizontalOptions = LayoutOptions.Center;
            this.Children.Add(arrowLayout);

            BackgroundColor = Color.FromHex("#eeeeee");
            // Fixed request of 150; MyFundRow reads this view's measured height when expanding, so
            // changing it changes the expanded row height.
            HeightRequest = 150;

            var GainLossPerLbl = MutualFundResources.GainLossPer;
            // Formatted under the current culture: a GainLossPer of 12.3456 gives "12.35%", and a
            // Unit or NAV of 1234.5 with N4 gives "1,234.5000" in an en-US culture.
            var GainLossPerVal = String.Format("{0:N2}", myPortfolio.GainLossPer) + "%";
            var UnitLbl = MutualFundResources.Unit;
            var UnitVal = String.Format("{0:N4}", myPortfolio.Unit);
            var NavLbl = MutualFundResources.NAV;
            var NavVal = String.Format("{0:N4}", myPortfolio.NAV);
            var FundDetailVal = MutualFundResources.Fund_Detail;

            var subMainLayout = new Grid();
            // Three 24-high data rows and a 38-high row for the button; column 0 holds captions,
            // column 2 holds values, and the middle column stays empty as spacing.
            subMainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
            subMainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
            subMainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
            subMainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(38) });

            subMainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            subMainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            subMainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            subMainLayout.ColumnSpacing = 0;
            subMainLayout.RowSpacing = 1;
            subMainLayout.Margin = new Thickness(20, 0, 20, 20);
            subMainLayout.VerticalOptions = LayoutOptions.Fill;
            subMainLayout.HorizontalOptions = LayoutOptions.Fill;
            subMainLayout.BackgroundColor = Color.FromHex("#eeeeee");

            var container = subMainLayout;
            Children.Add(container);

            // Styles here are looked up once from Application.Current.Resources, so unlike dynamic
            // resources they don't follow later resource changes, and a missing key throws during
            // construction.
            container.Children.Add(new Label
            {
                Text = GainLossPerLbl,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                Style = (Style)Application.Current.Resources["Style-Label-Small-Robo"],
                AutomationId = "lbl_gainlosspercenttitle" + numAutomation.ToString() + "_mutualfund",
                HeightRequest = 24
            }, 0, 0);

            // HorizontalOptions End right-aligns each value inside column 2.
            container.Children.Add(new Label
            {
                Text = GainLossPerVal,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)Application.Current.Resources["Style-Label-Small-Robo"],
                AutomationId = "lbl_gainlosspercent" + numAutomation.ToString() + "_mutualfund",
                HorizontalOptions = LayoutOptions.End,
            }, 2, 0);

            container.Children.Add(new Label
            {
                Text = UnitLbl,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                Style = (Style)Application.Current.Resources["Style-Label-Small-Robo"],
                AutomationId = "lbl_unittitle" + numAutomation.ToString() + "_mutualfund"
            }, 0, 1);

            container.Children.Add(new Label
            {
                Text = UnitVal,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.End,
                Style = (Style)Application.Current.Resources["Style-Label-Small-Robo"],
                AutomationId = "lbl_unit" + numAutomation.ToString() + "_mutualfund"
            }, 2, 1);

            container.Children.Add(new Label
            {
                Text = NavLbl,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                Style = (Style)Application.Current.Resources["Style-Label-Small-Robo"],
                AutomationId = "lbl_navtitle" + numAutomation.ToString() + "_mutualfund"
            }, 0, 2);

            container.Children.Add(new Label
            {
                Text = NavVal,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.End,
                Style = (Style)Application.Current.Resources["Style-Label-Small-Robo"],
                AutomationId = "lbl_nav" + numAutomation.ToString() + "_mutualfund"
            }, 2, 2);

            // The caption label sits on the yellow frame in the same cell; it is added after the
            // frame, so it is drawn on top.
            var lbl_FundDetail = new Label
            {
                Text = FundDetailVal,
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Opacity = 1,
                Margin = new Thickness(0, 6, 0, 0),
                Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                AutomationId = "btn_funddetail" + numAutomation.ToString() + "_mutualfund"
            };

            // Width 90 and corner radius 3 shape the button; its AutomationId is fixed rather than
            // numbered like the other controls.
            var FundDetailFrame = new CustomFrame()
            {
                BackgroundColor = Color.FromHex("#F9CD00"),
                HasShadow = false,
                BorderRadius = 3,
                AutomationId = "btnFundDetail",
                WidthRequest = 90,
                Margin = new Thickness(0, 6, 0, 0),
            };
            // The tap recognizer is attached to the label only, not to the frame.
            var FundDetailTapGesture = new TapGestureRecognizer();
            FundDetailTapGesture.Tapped += FundDetailBT_Tab;
            lbl_FundDetail.GestureRecognizers.Add(FundDetailTapGesture);

            // account must be non-null here because Equals is called on it; for "All", neither the
            // frame nor the label is added and row 3 stays empty.
            if (!account.Equals(allAccount))
            {
                container.Children.Add(FundDetailFrame, 2, 3);
                container.Children.Add(lbl_FundDetail, 2, 3);
            }

        }


        async void PlanInstallment_Tapped(object sender, EventArgs e)
        {
            ContentPage foundPage = null;
            Element currentParent = this.Parent;
            int numberOfLoop = 0;
            while (foundPage == null && currentParent != null)
            {
                if (currentParent != null)
                {
                    if (currentParent is ContentPage) foundPage = currentParent as ContentPage;
                    else currentParent = currentParent.Parent;
                }
                else
                {
                    currentParent = null;
                }
                if (numberOfLoop >= 20) break;
                numberOfLoop++;
            }
            if (foundPage != null)
            {
                await foundPage.DisplayAlert(null, "To Do action, goto page Plan Installment.",  StringResources.button_ok);
            }

        }
    

        async void ViewInstallment_Tapped(object sender, EventArgs e)
        {
            ContentPage foundPage = null;
            Element currentParent = this.Parent;
            int numberOfLoop = 0;
            while (foundPage == null && currentParent != null)
            {
                if (currentParent != null)
                {
                    if (currentParent is ContentPage) foundPage = currentParent as ContentPage;
                    else currentParent = currentParent.Parent;
                }
                else
                {
                    currentParent = null;
                }
                if (numberOfLoop >= 20) break;
                numberOfLoop++;
            }
            if (foundPage != null)
            {
                await foundPage.DisplayAlert(null, "To Do action, goto page View Installment.",  StringResources.button_ok);
            }
     
        }
        /// <summary>
        /// Opens the fund detail page in the Buy flow for this fund and account through
        /// NavigationUtils, starting from this view.
        /// </summary>
        async void FundDetailBT_Tab(object sender, EventArgs e)
        {
            await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundDetail( _myPortfolio.MyFundName, account, DTO.MFFlowType.Buy));
        }
    }

}
