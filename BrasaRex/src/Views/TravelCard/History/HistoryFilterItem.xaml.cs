/*
 * Grid-based checkbox item for the travel card history filter: a tap flips the bindable IsChecked
 * value, its change callback swaps the ticked and unticked images, and the Checked event then
 * notifies listeners. The view binds to itself, so XAML reads ImageSource directly.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard.History
{
    public partial class HistoryFilterItem : Grid
    {
        ImageSource _uncheckImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
        ImageSource _checkImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png");

        public event EventHandler Checked;

        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create("IsChecked", typeof(bool), typeof(HistoryCheckBox), false, propertyChanged: OnIsCheckedChanged);

        /// <summary>
        /// Runs when IsChecked changes, from a tap or a binding, and picks the image for the new
        /// value.
        /// </summary>
        static void OnIsCheckedChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var input = bindable as HistoryFilterItem;
            input.IsChecked = (bool)newvalue;
            if (input.IsChecked)
                input.ImageSource = input._checkImage;
            else
                input.ImageSource = input._uncheckImage;
        }

        ImageSource _imageSource;

        public ImageSource ImageSource
        {
            get
            {
                return _imageSource;
            }
            set
            {
                _imageSource = value;
                // The change notification lets the self-bound XAML image refresh.
                OnPropertyChanged("ImageSource");
            }
        }

        public HistoryFilterItem()
        {
            // The false default never runs the change callback, so the unticked image is set here.
            ImageSource = _uncheckImage;

            InitializeComponent();

            BindingContext = this;
        }

        /// <summary>
        /// This function will be fired when user click on checkbox
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            IsChecked = !IsChecked;
            // Raised after the toggle for both checking and unchecking, passing the tap's event
            // args on.
            Checked?.Invoke(this, e);
        }

        /// <summary>
        /// Check logic phai hay khong
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
    }
}
