/*
 * Builds one selectable answer row: a radio-style button beside a text label in a three-column
 * grid. The button takes a second skin when several answers may be chosen. The row reports two
 * things separately: a tap anywhere on it through OnTapped, and a checked-state change of the
 * button through OnTappedRadio. Callers can set the checked state from outside with OnTapThis and
 * OnOtherTap.
 */
namespace BrasaRex.Views.MFAO.NewSuit.CustomNewSuit
{
    using BrasaRex.Views.Custom;
    using System;
    using System.ComponentModel;
    using Xamarin.Forms;

    public class NewSuitChoiceRadioButton : Grid, INotifyPropertyChanged
    {
        public event EventHandler OnTapped;

        public event EventHandler OnTappedRadio;

        /// <summary>
        /// Created by the property initializer, so the button already exists when the constructor
        /// body wires its handler and applies the skin and checked state.
        /// </summary>
        public SyrorelRadioButton syrorelRadioButton { get; set; } = new SyrorelRadioButton()
        {
            HorizontalOptions = new LayoutOptions(LayoutAlignment.End, false),
            VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false),
            Margin = new Thickness(0, 2, 0, 0),
        };

        public NewSuitChoiceRadioButton(string ChoiceText, bool ischeck, string autoidRadio, string autoidText, bool multiChoose)
        {
            // This is subscribed before Checked is set. Any CheckChanged raised during
            // construction finds OnTappedRadio with no subscribers, because nobody can subscribe
            // before the constructor returns.
            syrorelRadioButton.CheckChanged += radiotap;
            if (multiChoose)
            {
                syrorelRadioButton.RadioSkin = RadioStyle.Style2;
            }
            syrorelRadioButton.Checked = ischeck;
            syrorelRadioButton.AutomationId = autoidRadio;

            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            this.ColumnSpacing = 0;

            // The style is read by key from the application resources, so that key must exist when
            // a row is created.
            Label label = new Label
            {
                Text = ChoiceText,
                AutomationId = autoidText,
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false),
                Margin = new Thickness(10, 0, 0, 0),
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
            };

            this.AddChild(syrorelRadioButton, 0, 0);
            this.AddChild(label, 0, 1);
            var tgr = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };

            // The recognizer is added to the whole grid, so taps on the label or on empty space
            // also raise OnTapped.
            tgr.Tapped += new EventHandler(Tgr_Tapped);

            GestureRecognizers.Add(tgr);
        }

        private void Tgr_Tapped(object sender, EventArgs e)
        {
            OnTapped?.Invoke(sender, e);
        }

        private void radiotap(object sender, EventArgs e)
        {
            // Unlike Tgr_Tapped, this passes the row itself as sender, so a handler can tell which
            // row's button changed.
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
