/*
 * Builds a one-row segmented selector from a dictionary. Each key becomes a tappable label in its
 * own star-width column, with one-unit separator columns between labels and a bordered frame
 * behind the row. Tapping an enabled label moves the highlight to it and parses its text into
 * Month. When the label's stored value is a double, that value goes into Interest. Tap selects an
 * option by key through the same handler. DisableMonth and EnableMonth change text colour, and the
 * tap handler checks that colour to decide whether a label can be selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public class CustomSelectValueInTable : Grid
    {
        /// <summary>
        /// These colours are read from the application resources when the control is created, so
        /// those keys must exist by then. DisableMonthColor also acts as the marker that makes a
        /// label ignore taps.
        /// </summary>
        public Color DisableMonthColor = (Color)Application.Current.Resources["LightGrayColor"];
        public Color EnableMonthColor = (Color)Application.Current.Resources["BlackColor"];
        public Color SelectMonthColor = (Color)Application.Current.Resources["SunflowerYellowColor"];
        public Color DefaultColor = Color.Default;

        private int _month;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public int Month
        {
            get
            {
                return _month;
            }
            set
            {
                _month = value;
                this.OnPropertyChanged(nameof(Month));
            }
        }

        private double _interest;
        public double Interest
        {
            get
            {
                return _interest;
            }
            set
            {
                _interest = value;
                this.OnPropertyChanged(nameof(Interest));
            }
        }

        /// <summary>
        /// This label also carries the dictionary value for its key, so the tap handler can read it
        /// straight from the sender.
        /// </summary>
        private class LabelWithValue : Label
        {
            public object Value { get; set; }
        }

        /// <summary>
        /// Holds the labels in dictionary order. Tap, DisableMonth and EnableMonth search this list
        /// rather than Children, which also holds the frame and separators.
        /// </summary>
        private List<LabelWithValue> allLabel = new List<LabelWithValue>();

        public CustomSelectValueInTable(Dictionary<String, Object> listValue)
        {
            var customFrame = new BrasaRex.Views.Custom.CustomFrame
            {
                OutlineWidth = 1,
                BorderColor = DisableMonthColor,
                BorderRadius = 4,
                HasShadow = false
            };

            this.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(47.5)
            });
            // For n entries this makes 2n-1 columns. With 3 entries the widths are star, 1, star,
            // 1, star, so labels land at columns 0, 2 and 4 and separators at 1 and 3.
            for (int i = 0; i < listValue.Count; i++)
            {
                this.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });
                if (i != listValue.Count - 1)
                {
                    this.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1),
                    });
                }
            }

            this.ColumnSpacing = 0;

            TapGestureRecognizer tgr = new TapGestureRecognizer();
            tgr.Tapped += Tgr_Tapped;

            // The border frame spans all 2n-1 columns, so it covers every option.
            IFinHelper.AddChild(this, customFrame, 0, 0, 1, Math.Max(1, 2 * listValue.Count - 1));
            allLabel.Clear();
            for (int i = 0; i < listValue.Count; i++)
            {
                // ElementAt walks the dictionary in its enumeration order, which sets the
                // left-to-right order of the options.
                var item = listValue.ElementAt(i);
                var week = new LabelWithValue()
                {
                    Text = item.Key,
                    Value = item.Value,
                    Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                    Margin = new Thickness(0, 0, 0, 0),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                };

                IFinHelper.AddChild(this, week, 0, 2 * i, 1, 1);
                week.GestureRecognizers.Add(tgr);
                if (i != listValue.Count - 1)
                {
                    var boxView = new BoxView
                    {
                        WidthRequest = 1,
                        BackgroundColor = DisableMonthColor
                    };

                    IFinHelper.AddChild(this, boxView, 0, 2 * i + 1, 1, 1);
                }
                allLabel.Add(week);
            }
        }


        private void Tgr_Tapped(object sender, EventArgs e)
        {
            var label = sender as LabelWithValue;
            // A label whose text colour equals DisableMonthColor is ignored, so a disabled option
            // cannot be chosen by tapping or through Tap.
            if (label.TextColor != DisableMonthColor)
            {
                // Only the first label found with the selection colour is cleared, because the
                // loop stops there.
                foreach (var child in Children)
                {
                    if (child is Label)
                    {
                        var lbl = child as Label;
                        if (lbl.BackgroundColor == SelectMonthColor)
                        {
                            lbl.BackgroundColor = DefaultColor;
                            break;
                        }
                    }
                }
                label.BackgroundColor = SelectMonthColor;
                // Convert.ToInt32 parses the key, so a key of "12" gives a Month of 12, and a
                // non-numeric key throws here after the highlight has already moved. Month is set
                // before Interest, so Month listeners still see the previous Interest.
                Month = Convert.ToInt32(label.Text);
                {
                    // Only a double value updates Interest; any other value type leaves Interest
                    // as it was.
                    switch (label.Value)
                    {
                        case double value:
                            {
                                Interest = value;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first label whose text equals valueKey exactly and runs the same disabled
        /// check as a tap. With no match, nothing changes.
        /// </summary>
        public void Tap(string valueKey)
        {
            foreach (LabelWithValue item in allLabel)
            {
                if (item.Text == valueKey)
                {
                    Tgr_Tapped(item, null);
                    break;
                }
            }
        }

        /// <summary>
        /// Every label with matching text gets the disabled colour, but a label that is already
        /// highlighted keeps its background.
        /// </summary>
        public void DisableMonth(string month)
        {
            foreach (LabelWithValue item in allLabel)
            {
                if (item.Text == month)
                {
                    item.TextColor = DisableMonthColor;
                }
            }
        }

        /// <summary>
        /// Gives every matching label the enabled colour, which makes it tappable again.
        /// </summary>
        public void EnableMonth(string month)
        {
            foreach (LabelWithValue item in allLabel)
            {
                if (item.Text == month)
                {
                    item.TextColor = EnableMonthColor;
                }
            }
        }
    }
}
