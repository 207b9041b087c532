/*
 * A grid control that keeps a count from 0 to 99, which left and right buttons step down and up,
 * and that raises OnButtonClicked after each press.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class KSENumberPicker : Grid
	{
		private int _number;
		public int Number
		{
			get => _number;
			set
			{
				_number = value;
				OnPropertyChanged();
			}
		}

		private bool _isZero;
		public bool IsZero
		{
			get => _isZero;
			set
			{
				_isZero = value;
				OnPropertyChanged();
			}
		}

		public KSENumberPicker()
		{
			IsZero = false;
			Number = 0;
			InitializeComponent();
		}

		void OnLeft_Clicked(object sender, EventArgs e)
		{
			// At 0 the count is left unchanged. After a change, IsZero is true while the count is
			// above zero, so going from 1 to 0 sets it false.
			if (Number > 0)
			{
				Number -= 1;

				if (Number <= 0)
					IsZero = false;
				else
					IsZero = true;
			}

			OnButtonClicked?.Invoke(this, e);
		}
		void OnRight_Clicked(object sender, EventArgs e)
		{
			if (Number < 99)
			{
				Number += 1;

				if (Number <= 0)
					IsZero = false;
				else
					IsZero = true;
			}

			// This event fires on every press, even when the count is already 99 and does not
			// change.
			OnButtonClicked?.Invoke(this, e);
		}

		public event EventHandler<EventArgs> OnButtonClicked;
	}
}
