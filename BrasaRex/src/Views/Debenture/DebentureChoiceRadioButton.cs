/*
 * Builds one selectable row: a SyrorelRadioButton and a styled label placed in a three-column
 * grid, with a tap recognizer covering the whole grid. Taps on the row are forwarded as OnTapped,
 * and check changes of the radio are forwarded as OnTappedRadio. The row never checks itself on a
 * tap, so its owner has to call OnTapThis on the chosen row and OnOtherTap on the others.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using BrasaRex.Views.MFAO;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Debenture
{
    public class DebentureChoiceRadioButton : Grid, INotifyPropertyChanged
    {

        public event EventHandler OnTapped;
        public event EventHandler OnTappedRadio;
        public SyrorelRadioButton syrorelRadioButton { get; set; } = new SyrorelRadioButton
        {
            HorizontalOptions = new LayoutOptions(LayoutAlignment.End, false),
            VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false),
            Margin = new Thickness(0, 2, 0, 0),
        };

        public DebentureChoiceRadioButton(string ChoiceText, bool ischeck, string autoid)
        {
            // Hooked before the initial Checked value is set; no outside handlers can be attached
            // to OnTappedRadio yet, so any change raised during construction reaches only
            // radiotap.
            syrorelRadioButton.CheckChanged += radiotap;
            syrorelRadioButton.Checked = ischeck;
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnSpacing = 0;

            // The style is read through the resource dictionary indexer, which throws if the key
            // is missing from the application resources.
            var text_debenture = new Label
            {
                Text = ChoiceText,
                AutomationId = autoid,
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false),
                Margin = new Thickness(10, 0, 0, 0),
                Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-MainBodyMedium"],
            };

            XamarinHelper.AddChild(this, this.syrorelRadioButton, 0, 0, 1, 1);
            XamarinHelper.AddChild(this, text_debenture, 0,1,1,1);
            var tgr = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
            };
            tgr.Tapped += Tgr_Tapped;
            this.GestureRecognizers.Add(tgr);
        }


        private void Tgr_Tapped(object sender, EventArgs e)
        {
            // Passes the recognizer's sender through unchanged, unlike radiotap, which always
            // reports this row as the sender.
            OnTapped?.Invoke(sender,e);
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
