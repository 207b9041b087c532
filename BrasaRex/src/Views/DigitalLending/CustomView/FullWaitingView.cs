/*
 * Shows a semi-transparent overlay with a title and a detail message, which default to text from
 * the resource file unless both strings are passed in. Both constructors set the two properties
 * first and then call Initialize. Initialize loads the XAML and binds the view to itself, so the
 * markup reads the values already set.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CustomView
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class FullWaitingView : ContentView
    {
        #region Property

        string _messageTitle;
        public string MessageTitle
        {
            get { return _messageTitle; }
            set
            {
                _messageTitle = value;
                OnPropertyChanged(nameof(MessageTitle));
            }
        }

        string _messageDetail;
        public string MessageDetail
        {
            get { return _messageDetail; }
            set
            {
                _messageDetail = value;
                OnPropertyChanged(nameof(MessageDetail));
            }
        }
        #endregion

        public FullWaitingView()
        {
            MessageTitle = BrasaRex.Resources.RalreTroResources.full_waiting_view_title;

            MessageDetail = BrasaRex.Resources.RalreTroResources.full_waiting_view_detail;

            Initialize();
        }

        public FullWaitingView(string messageTitle, string messageDetail)
        {
            MessageTitle = messageTitle;

            MessageDetail = messageDetail;

            Initialize();
        }

        private void Initialize()
        {
            try
            {
                InitializeComponent();

                // The hex value is ARGB: an alpha of 0x80 is about half opacity over black, so the
                // content underneath shows through dimmed.
                BackgroundColor = Color.FromHex("#80000000");

                BindingContext = this;
            }
            catch (Exception ex)
            {
                // Failures while loading are only logged, so the view is still constructed,
                // possibly without its content.
                Helper.DebugError(this, ex);
            }
        }
    }
}
