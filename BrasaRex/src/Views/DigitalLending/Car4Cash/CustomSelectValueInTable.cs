/*
 * Builds a one-row grid of tappable labels from a dictionary, outlined by a frame and split by
 * thin divider columns. Each key becomes a label's text, and each value rides along on that label.
 * Tapping a label, or calling Tap with a key, highlights it, clears the earlier highlight, parses
 * the text into Month and, when the value is a double, sets Interest. Month and Interest raise
 * property-change notifications so bindings can follow the current selection. The kept label list
 * lets Tap find a label by its text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public class CustomSelectValueInTable : Grid
    {
        public int Month
        {
            get { return _month; }
            set
            {
                _month = value;
                OnPropertyChanged(nameof(Month));
            }
        }

        public double Interest
        {
            get { return _interest; }
            set
            {
                _interest = value;
                OnPropertyChanged(nameof(Interest));
            }
        }

        /// <summary>
        /// Read from application resources at construction and used for the frame border, dividers
        /// and selected background; the tap handler finds the current selection by comparing
        /// against this color.
        /// </summary>
        public Color SelectMonthColor = (Color)Application.Current.Resources["SunflowerYellowColor"];
        public Color DefaultColor = Color.Default;
        private List<LabelWithValue> allLabel = new List<LabelWithValue>();
        private int _month;
        private double _interest;

        public CustomSelectValueInTable(int column)
        {
        }

        public CustomSelectValueInTable(Dictionary<string, object> listValue)
        {
            var frame = new CustomFrame()
            {
                OutlineWidth = 1,
                BorderColor = SelectMonthColor,
                BorderRadius = 4,
                HasShadow = false
            };

            RowDefinitions.Add(new RowDefinition { Height = new GridLength(47.5) });

            // Each entry gets a star column, with a one-unit divider column between neighbours;
            // for example, 3 entries give star,1,star,1,star, so entry i sits at column 2*i and
            // its divider at 2*i+1.
            for (int i = 0; i < listValue.Count; i++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                if (i != listValue.Count - 1)
                {
                    ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
                }
            }

            ColumnSpacing = 0;

            TapGestureRecognizer tgr = new TapGestureRecognizer();
            tgr.Tapped += Tgr_Tapped;

            // The frame is added before the labels so they draw above its border. Its span
            // covers every cell and divider column.
            Car4CashHelper.AddChild(this, frame, 0, 0, 1, Math.Max(1, 2 * listValue.Count - 1));

            allLabel.Clear();
            for (int i = 0; i < listValue.Count; i++)
            {
                // ElementAt follows the dictionary's enumeration order, so cells appear in that
                // order.
                KeyValuePair<string, object> valuePair = listValue.ElementAt(i);
                var lbl = new LabelWithValue()
                {
                    Text = valuePair.Key,
                    Value = valuePair.Value,
                    Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                    Margin = new Thickness(0, 0, 0, 0),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = new LayoutOptions(LayoutAlignment.Fill, true)
                };
                Car4CashHelper.AddChild(this, lbl, 0, 2 * i, 1, 1);
                // One recognizer is shared by every label; the handler tells them apart by the
                // sender.
                lbl.GestureRecognizers.Add(tgr);

                if (i != listValue.Count - 1)
                {
                    var line = new BoxView()
                    {
                        WidthRequest = 1,
                        BackgroundColor = SelectMonthColor
                    };
                    Car4CashHelper.AddChild(this, line, 0, 2 * i + 1, 1, 1);
                }
                allLabel.Add(lbl);
            }
        }

        private void Tgr_Tapped(object sender, EventArgs e)
        {
            var lwv = sender as LabelWithValue;
            // The loop stops at the first highlighted label, since this handler leaves at most one
            // label highlighted.
            foreach (var v in Children)
            {
                if (v is Label lbl && lbl.BackgroundColor == SelectMonthColor)
                {
                    lbl.BackgroundColor = DefaultColor;
                    break;
                }
            }
            lwv.BackgroundColor = SelectMonthColor;

            // The key must be integer text, for example "12" gives Month 12; Convert.ToInt32
            // throws on non-numeric text.
            Month = Convert.ToInt32(lwv.Text);
            var value = lwv.Value;
            // Only a boxed double updates Interest; any other value, such as an int, leaves the
            // previous Interest in place.
            if (value is double d)
            {
                Interest = d;
            }
        }

        /// <summary>
        /// Selects the first label whose text exactly equals the key; no match changes nothing, and
        /// the null EventArgs is never read by the handler.
        /// </summary>
        public void Tap(string valueKey)
        {
            foreach (var lbl in allLabel)
            {
                if (lbl.Text == valueKey)
                {
                    Tgr_Tapped(lbl, null);
                    break;
                }
            }
        }

        /// <summary>
        /// Label that carries the dictionary value alongside its text.
        /// </summary>
        private class LabelWithValue : Label
        {
            public object Value { get; set; }
        }
    }
}
