/*
 * Shows a keypad-style grid of up to twelve preset amount buttons in four rows of three. Setting
 * AvailableAmounts relabels the buttons in row-major order and hides any button that has no
 * amount. Pressing a button raises Clicked with its text and moves an underline cursor into that
 * button's cell. The cursor is an extra grid child tracked in _currentCursor; it is removed before
 * each new placement and on every relabel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;

using BrasaRex.Views.Custom;
using BrasaRex.Views;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;

namespace BrasaRex.Views.Transfer
{
	/// <summary>
	/// Carries the button's displayed text, so it is the grouped form such as "1,000" rather than
	/// the raw string that was supplied.
	/// </summary>
	public class AmountSelectEventArgs: EventArgs
	{
		public AmountSelectEventArgs(string amount)
		{
			this.Amount = amount;
		}
		public string Amount { get; set; }
	}

	public class AmountSelectionView: Grid
	{
		public event EventHandler<AmountSelectEventArgs> Clicked;

		View _currentCursor;
		string [] _availableAmounts;
		public string [] AvailableAmounts
		{
			get { return _availableAmounts; }
			set
			{
				_availableAmounts = value;
				UpdateButtons();
			}
		}

        Button[] buttons;

        int rowCount = 4;
        int colCount = 3;

        public AmountSelectionView()
		{
			this.RowSpacing = 0;
			this.ColumnSpacing = 0;
            double heightRequest;
            double systemPadding;
            Style buttonStyle = (Style)Application.Current.Resources["Style-Button-Numpad"];
            // Screens under 600 units tall get 10 of padding and 44 per row; taller screens get 20
            // and 72.
            if (DeviceInfo.Current.ScreenHeight < 600)
            {
                systemPadding = 10;
                heightRequest = 44;
            }
            else
            {
                systemPadding = 20;
                heightRequest = 72;
            }

            Padding = new Thickness(0, systemPadding, 0, systemPadding);
            // Padding twice plus three row heights, e.g. 2*20 + 3*72 = 256, which the four star
            // rows then share.
            this.HeightRequest = systemPadding * 2 + heightRequest * 3;
			this.BackgroundColor = (Color)Application.Current.Resources["YellowColor"];
            for (int i = 0; i < rowCount; i++) {
                this.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            }
            for (int i = 0; i < colCount; i++) {
                this.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            }

            // One handler is shared by every button; the sender identifies which button was
            // pressed.
            EventHandler AmountSelectionView_Callback = null;
            AmountSelectionView_Callback = new EventHandler((sender, e) =>
			{
				Button btn = sender as Button;
                // Subscribers are notified before the cursor moves.
                this.Clicked?.Invoke(sender, new AmountSelectEventArgs(btn.Text));

                // The cursor goes before the lookup so that only the buttons, added first in
                // row-major order, remain; index 7 then maps to row 2, column 1.
                if (_currentCursor != null) this.Children.Remove(_currentCursor);
				int index = this.Children.IndexOf(btn);
				if (index >= 0)
				{
					// A 66 by 2 line centred in the cell and shifted 20 down sits under the button
					// text.
					AbsoluteLayout layout = new AbsoluteLayout();
					BoxView line = new BoxView
					{
						Color = (Color)Application.Current.Resources["BlackColor"],
						TranslationY = 20
					};
					layout.Children.Add(line, new Rectangle(0.5, 0.5, 66, 2),
						AbsoluteLayoutFlags.PositionProportional);
					int row = index / colCount;
					int col = index % colCount;

					this.Children.Add(layout, col, row);
					_currentCursor = layout;
				}
				return;
			});

            // All twelve buttons are created once; later updates change only their text and
            // visibility.
            buttons = new Button[rowCount * colCount];
            for (int i = 0; i < buttons.Length; i++) {
                Button btn = new Button { Style = buttonStyle };

                btn.Clicked += AmountSelectionView_Callback;
                    
                buttons[i] = btn;
            }

            for (int i = 0; i < rowCount; i++) {
                for (int j = 0; j < colCount; j++) {
                    this.Children.Add(buttons[i*colCount + j], j, i);
                }
            }
		}

        /// <summary>
        /// Update text of each button according to available amounts in the buttons array
        /// </summary>
        void UpdateButtons()
        {
            if (_currentCursor != null) this.Children.Remove(_currentCursor);

            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    int position = i * colCount + j;
                    Button btn = buttons[i * colCount + j];
                    // A position past the end of the array, or a null array, clears and hides that
                    // button.
                    if (_availableAmounts != null && _availableAmounts.Length > position)
                    {
                        try
                        {
                            // Parsed with the current culture and shown with N0, e.g. "1000"
                            // becomes "1,000" and "250.75" rounds to "251"; a null entry converts
                            // to 0.
                            btn.Text = Convert.ToDecimal(_availableAmounts[position]).ToString("N0", CultureInfo.InvariantCulture);
                        }
                        catch (Exception)
                        {
                            // Text that fails to parse is shown as given.
                            btn.Text = _availableAmounts[position];
                        }
                        btn.IsVisible = true;
                    }
                    else
                    {
                        btn.Text = null;
                        btn.IsVisible = false;
                    }
                }
            }
        }
	}
}
