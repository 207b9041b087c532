/*
 * Shows a registration result as text and colour driven by a bindable boolean. Changing Status
 * runs OnStatusChanged, which picks the success or failure text and colour and stores them in
 * StatusText and StatusTextColor, each raising a change notification. The constructor seeds the
 * failure pair before the XAML is loaded.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RegisterPromptPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatusLabel : Grid
    {
        /// <summary>
        /// Defaults to false and binds two-way; the callback fires only when the stored value
        /// changes.
        /// </summary>
        public static readonly BindableProperty StatusProperty =
            BindableProperty.Create("Status", typeof(bool), typeof(StatusLabel), false, BindingMode.TwoWay, null, OnStatusChanged);

        /// <summary>
        /// Is register success or not. False = Not success, True = Success
        /// </summary>
        public bool Status { set => SetValue(StatusProperty, value); get => (bool)GetValue(StatusProperty); }

        /// <summary>
        /// Red pairs with the failure text, green with the success text.
        /// </summary>
        private Color _redColor = Color.FromHex("#f62529");

        private Color _greenColor = Color.FromHex("#00e7ac");

        private string _successfulText = BrasaRex.Resources.RegisterPromptPayResources.regpp_successful;

        private string _unsuccessfulText = BrasaRex.Resources.RegisterPromptPayResources.regpp_unseccessful;

        private string _statusText;

        public string StatusText { set { this._statusText = value; OnPropertyChanged("StatusText"); } get => _statusText; }

        private Color _statusTextColor;

        public Color StatusTextColor { set { this._statusTextColor = value; OnPropertyChanged("StatusTextColor"); } get => _statusTextColor; }

        private static void OnStatusChanged(BindableObject bindable, Object oldvalue, Object newvalue)
        {
            StatusLabel statusLabel = bindable as StatusLabel;
            // The value written back equals the one already stored, so it does not re-run this
            // callback.
            statusLabel.Status = (bool)newvalue;
            if (statusLabel.Status)
            {
                statusLabel.StatusText = statusLabel._successfulText;
                statusLabel.StatusTextColor = statusLabel._greenColor;
            }
            else
            {
                statusLabel.StatusText = statusLabel._unsuccessfulText;
                statusLabel.StatusTextColor = statusLabel._redColor;
            }
        }

        public StatusLabel()
        {
            // The default false never triggers OnStatusChanged, so the failure text and red are
            // set here to match it.
            this.StatusText = this._unsuccessfulText;
            this.StatusTextColor = this._redColor;
            this.InitializeComponent();
        }
    }
}
