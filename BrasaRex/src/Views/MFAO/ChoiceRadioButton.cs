/*
 * Builds a tappable row that pairs a radio button with a styled label and exposes two events:
 * OnTapped for a tap on the row and OnTappedRadio when the radio button's check state changes.
 * Selection among several rows is not enforced here; a caller uses OnTapThis and OnOtherTap to
 * check one row and clear the others.
 */
using BrasaRex.Language;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO
{
    public class ChoiceRadioButton : Grid
    {
        public event EventHandler OnTapped;
        public event EventHandler OnTappedRadio;
        public SyrorelRadioButton syrorelRadioButton { get; set; } = new SyrorelRadioButton()
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Start,
            Margin = new Thickness(0,2,0,0)
        };

        public ChoiceRadioButton(string ChoiceText, bool ischeck)
        {
            // If setting Checked raises CheckChanged, no outside handler can be subscribed to
            // OnTappedRadio yet, so the initial state is not reported.
            syrorelRadioButton.CheckChanged += radiotap;

            syrorelRadioButton.Checked = ischeck;

            // Two auto-sized columns, then a star column that takes the remaining width.
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            ColumnSpacing = 0;

            var label = new Label()
            {
                Text = ChoiceText,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 0, 0)
            };

            // The resource indexer throws if this style key is missing from the application
            // resources.
            label.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-MainBodyMedium"];

            XamarinHelper.AddChild(this, syrorelRadioButton, 0, 0);
            XamarinHelper.AddChild(this, label, 0, 1);

            TapGestureRecognizer tgr = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };
            tgr.Tapped += Tgr_Tapped;
            GestureRecognizers.Add(tgr);

        }

        private void Tgr_Tapped(object sender, EventArgs e)
        {
            // Passes on the recognizer's sender unchanged, whereas radiotap sends this row as the
            // sender.
            OnTapped?.Invoke(sender, e);
        }

        private void radiotap(object sender, EventArgs e)
        {
            OnTappedRadio?.Invoke(this, e);
        }

        public void OnTapThis()
        {
            syrorelRadioButton.Checked = true;
        }

        public void OnOtherTap()
        {
            syrorelRadioButton.Checked = false;
        }
    }

}
