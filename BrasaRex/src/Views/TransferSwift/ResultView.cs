/*
 * Lays out a result block as a Grid with a fixed 125-unit caption column and a flexible value
 * column. HeaderData labels run down column 0, Data labels down column 1, and detail labels down
 * column 1 starting just after the first data row. Three Auto rows are predefined, and each
 * section places its labels with its own row counter, so header and data sections share rows
 * instead of stacking one after the other.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.TransferSwift
{
    public class ResultView : Grid
    {
        public ResultView(string[] HeaderData, string[] Data, string[] detail, Color? detailTextColor = null, bool IsToppic = false)
        {
            Margin = new Thickness(28, 16, 20, 0);
            ColumnSpacing = 0;
            RowSpacing = 0;
            ColumnDefinitions.Add(new ColumnDefinition { Width = 125 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            int row1 = 0, row2 = 0, row3 = 0;
            if (HeaderData != null)
            {
                Color c = (Color)Application.Current.Resources["BlackColor"];
                if (!IsToppic)
                {
                    c = (Color)Application.Current.Resources["WarmGrayColor"];
                }
                foreach (string item in HeaderData)
                {
                    Label label = new Label
                    {
                        Text = item,
                        TextColor = c,
                        VerticalOptions = LayoutOptions.Start
                    };
                    // Topic headers get the Medium-11 style and span both columns, while ordinary
                    // headers use the SubBody style in warm gray.
                    if (IsToppic)
                    {
                        label.SetDynamicResource(VisualElement.StyleProperty, "Style-Medium-11-Label-58-52-51");
                    }
                    else
                    {
                        label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                    }

                    AbsoluteLayout.SetLayoutBounds(label, new Rectangle(0,0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.SizeProportional);
                    this.Children.Add(label, 0, row3++);
                    if (IsToppic)
                    {
                        Grid.SetColumnSpan(label, 2);
                    }
                }
            }
            if (Data != null)
            {
                foreach (string item in Data)
                {
                    Label label = new Label
                    {
                        Text = item,
                        VerticalOptions = LayoutOptions.Start,
                    };
                    label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
                    AbsoluteLayout.SetLayoutBounds(label, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.SizeProportional);
                    this.Children.Add(label, 1, row1++);
                }
                // Detail starts at row 1 whenever Data is non-null, even if it is empty, and at
                // row 0 otherwise. For Data = {"A"} and detail = {"x","y"}, A sits in row 0 and x
                // and y in rows 1 and 2.
                row2++;
            }

            bool isHeader = true;
            if (detail != null)
            {
                foreach (string item in detail)
                {
                    Label label = new Label
                    {
                        Text = item,
                        TextColor = !isHeader && detailTextColor != null ? (Color)detailTextColor : (Color)Application.Current.Resources["WarmGrayColor"],
                        VerticalOptions = LayoutOptions.Start,
                    };
                    isHeader = false;
                    label.SetDynamicResource(VisualElement.StyleProperty, "Style-12-Label-Gray");
                    AbsoluteLayout.SetLayoutBounds(label, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.SizeProportional);
                    this.Children.Add(label, 1, row2++);
                }
            }
        }
    }
}
