/*
 * Builds a 70-unit-high list row for one insurance policy, using the account row's layout: a
 * company icon at the left, the policy number and coverage amount on the first line, and the
 * policy name below, with an optional bottom divider. idNumber is appended to every automation id,
 * so each row in a list exposes distinct ids to UI automation. The unit label always reads THB.
 */
using System.Globalization;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex
{
    public class InsuranceRow : AbsoluteLayout
    {
        public InsuranceRow(InsuranceEntity insurance, bool showBottomLine, int idNumber)
        {
            HeightRequest = 70;
            MinimumHeightRequest = 70;

            var policyNo = "";

            if (!string.IsNullOrEmpty(insurance.policyNo))
            {
                policyNo = insurance.policyNo;
            }
            else
            {
                // A missing policy number is shown as the literal placeholder "xxx".
                policyNo = "xxx";
            }

            var policyName = "";

            // Only the "th" language picks the Thai name; any other language uses the English one.
            if (PrinoMex.Current.Language == "th")
            {
                policyName = insurance.policyNameTH;
            }
            else
            {
                policyName = insurance.policyNameEN;
            }

            var wageString = insurance.coverage;
            string resultBalance;

            // Null coverage shows "-", and a value is formatted with invariant N2, e.g. 500000
            // becomes "500,000.00". The THB unit label is added in both cases.
            if (wageString == null)
            {
                resultBalance = "-";
            }
            else
            {
                resultBalance = wageString.Value.ToString("N2", CultureInfo.InvariantCulture);
            }

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition {Height = 30}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                },
                ColumnSpacing = 0,
                Margin = new Thickness(62, 0, 10, 0)
            };

            Children.Add(grid, new Rectangle(0, 11, 1, 30), AbsoluteLayoutFlags.WidthProportional);

            // Middle truncation keeps the start and end of a long policy number visible, and the
            // 10-unit right margin keeps it apart from the amount.
            var title = new CustomLabel
            {
                Text = policyNo,
                LineBreakMode = LineBreakMode.MiddleTruncation,
                IsEllipsize = true,
                Margin = new Thickness(0, 0, 10, 0),
                AutomationId = "lbl_PolicyNoMyacc_insurer_" + idNumber.ToString()
            };

            title.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");

            grid.Children.Add(title, 0, 0);

            var numberLabel = new Label
            {
                Text = resultBalance,
                HorizontalTextAlignment = TextAlignment.End,
                AutomationId = "lbl_SumInsurerMyacc_insurer_" + idNumber.ToString()
            };

            numberLabel.SetDynamicResource(StyleProperty, "Style-Label-SubNumber1");

            grid.Children.Add(numberLabel, 1, 0);

            var unitlabel = new Label
            {
                Text = "THB",
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(4, 0, 0, 0)
            };

            unitlabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");

            grid.Children.Add(unitlabel, 2, 0);

            // The 20-unit right margin keeps a long policy name off the row's right edge.
            var subtitle = new CustomLabel
            {
                Text = policyName,
                TextColor = (Color)Application.Current.Resources["GrayColor"],
                Margin = new Thickness(62, 0, 20, 0),
                IsEllipsize = true,
                AutomationId = "lbl_ProductNameMyacc_insurer_" + idNumber.ToString()
            };

            subtitle.SetDynamicResource(StyleProperty, "Style-Label-SubBody");

            Children.Add(subtitle,
               new Rectangle(0, 34, 1, 20), AbsoluteLayoutFlags.WidthProportional);

            var image = new Image
            {
                Source = ImageSource.FromResource($"BrasaRex.Images.Insurance.{insurance.companyCode}.png"),
                AutomationId = "img_CompanyIconMyacc_insurer_" + idNumber.ToString()
            };

            Children.Add(image, new Rectangle(3, 20, 57, 29));

            if (showBottomLine)
            {
                var line = new BoxView()
                {
                    HeightRequest = 1,
                    Margin = new Thickness(20, 0, 0, 0),
                    Color = (Color)Application.Current.Resources["GrayColor"],
                    Opacity = 0.5,
                };

                Children.Add(line, new Rectangle(0, 1, 1, 1), AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            }
        }
    }
}
