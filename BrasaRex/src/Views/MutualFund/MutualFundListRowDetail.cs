/*
 * Builds a fixed-height, grey, scrollable panel listing the funds of one mutual fund group. The
 * constructor loops over the group and adds a two-line grid (code over name) for each fund to a
 * stack inside a scroll view. It also attaches a tap recognizer to each grid, and all of them
 * route to one handler.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.MutualFund
{
    public class MutualFundListRowDetail : StackLayout
    {
        BrasaRex.DTO.MutualFundGroupName _mutualFundInfo = null;
        /// <summary>
        /// Copied from the constructor argument and appended to each label's AutomationId, so every
        /// row in one panel gets the same ids.
        /// </summary>
        private int numAutomation;
        String allAccount = "All";
        public MutualFundListRowDetail(BrasaRex.DTO.MutualFundGroupName mutualFundInfo, string accNo, int NumAutomation)
        {
            numAutomation = NumAutomation;
            _mutualFundInfo = mutualFundInfo;
            Spacing = 0;

            AbsoluteLayout container = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center
            };

            var fundRows = new StackLayout { Spacing = 0 };
            // FillAndExpand lets the scroll view take the panel's fixed 300 height, so rows beyond
            // that height scroll instead of growing the panel.
            var sv = new ScrollView { Content = fundRows, VerticalOptions = LayoutOptions.FillAndExpand };
            // The scroll view and container are added first; the fund rows go inside the scroll
            // view so they can be scrolled.
            Children.Add(sv);
            Children.Add(container);

            BackgroundColor = Color.FromHex("#eeeeee");
            HeightRequest = 300;
            // The group is enumerated directly; a null group throws here, and an empty one leaves
            // just the empty grey panel.
            foreach (var info in mutualFundInfo)
            {
                string fundCode = info.FundCode;
                string fundName = info.FundNameDisplay;

            // Each fund takes two 24-high rows plus 1 of row spacing and a 20 bottom margin, 69 in
            // all, so about four funds fit in the 300-high panel.
            var dataRow2 = new Grid
                    {
                        ColumnSpacing = 0,
                        RowSpacing = 1,
                        RowDefinitions =
                        {
                             new RowDefinition { Height = new GridLength(24, GridUnitType.Absolute) },
                             new RowDefinition { Height = new GridLength(24, GridUnitType.Absolute) },
                        },
                        ColumnDefinitions =
                        {
                             new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) },
                        },
                        Margin = new Thickness(20,0,20,20),
                        VerticalOptions = LayoutOptions.Fill,
                        HorizontalOptions = LayoutOptions.Fill,
                        BackgroundColor = Color.FromHex("#eeeeee")

                    };

                fundRows.Children.Add(dataRow2);
                // The fund code goes in row 0; with numAutomation 3 its id is
                // "lbl_fundCode3_mutualfund".
                dataRow2.Children.Add(new Label
                {
                    Text = fundCode,
                    TextColor = Color.Black,
                    HeightRequest = 24,
                    VerticalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Start,
                    Style = (Style)Application.Current.Resources["Style-Label-Small-Robo"],
                    AutomationId = "lbl_fundCode" + numAutomation.ToString() + "_mutualfund",

                }, 0, 0);

                // The name sits in row 1 and is tail-truncated, so long names are cut to one line.
                dataRow2.Children.Add(new Label
                {
                    Text = fundName,
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Start,
                   Style = (Style)Application.Current.Resources["Style-Label-Small-Robo"],
                    AutomationId = "lbl_fundName" + numAutomation.ToString() + "_mutualfund",
                },0,1);

                // Each row gets its own recognizer, but all of them share one handler; the sender
                // is the tapped grid.
                TapGestureRecognizer tap = new TapGestureRecognizer();
                tap.Tapped += FundDetail_Tab;
                dataRow2.GestureRecognizers.Add(tap);
            }
        }

        async void FundDetail_Tab(object sender, EventArgs e)
        {
        }
    }
}
