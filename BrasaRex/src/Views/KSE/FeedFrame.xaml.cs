/*
 * Reusable frame that shows a header, up to three feed rows and a view-all link. The bound Count
 * picks which rows show by setting IsVisibleAll, IsVisible2 and IsVisible3, which notify like the
 * Feed and ViewAll properties. The view-all text is read from resources when the frame is built
 * and again whenever a language-change message arrives. Taps on the link and on rows are passed on
 * to subscribers as events.
 */
using BrasaRex.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedFrame : Custom.CustomFrame
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(propertyName: "Header", returnType: typeof(string), declaringType: typeof(FeedFrame), defaultValue: "", defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnHeaderChanged);
        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>
        /// Count defaults to 0, so until a value is bound or set the rows stay hidden through the
        /// constructor's IsVisibleAll assignment rather than through the callback.
        /// </summary>
        public static readonly BindableProperty CountProperty = BindableProperty.Create(propertyName: "Count", returnType: typeof(int), declaringType: typeof(FeedFrame), defaultValue: 0, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnCountChanged);
        public int Count
        {
            get => (int)GetValue(CountProperty);
            set => SetValue(CountProperty, value);
        }

        #region Properties
        private FeedModel _feed1, _feed2, _feed3;
        public FeedModel Feed1 { get => _feed1; set { _feed1 = value; OnPropertyChanged("Feed1"); } }
        public FeedModel Feed2 { get => _feed2; set { _feed2 = value; OnPropertyChanged("Feed2"); } }
        public FeedModel Feed3 { get => _feed3; set { _feed3 = value; OnPropertyChanged("Feed3"); } }
        private bool _isVisibleAll, _isVisible2, _isVisible3;
        public bool IsVisibleAll { get => _isVisibleAll; set { _isVisibleAll = value; OnPropertyChanged("IsVisibleAll"); } }
        public bool IsVisible2 { get => _isVisible2; set { _isVisible2 = value; OnPropertyChanged("IsVisible2"); } }
        public bool IsVisible3 { get => _isVisible3; set { _isVisible3 = value; OnPropertyChanged("IsVisible3"); } }
        private string _viewAll;
        public string ViewAll { get => _viewAll; set { _viewAll = value; OnPropertyChanged("ViewAll"); } }
        #endregion

        #region Methods
        /// <summary>
        /// Writing back the new value stores one equal to the current one, so the change callback
        /// does not run again.
        /// </summary>
        private static void OnHeaderChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as FeedFrame).Header = (string)newvalue;
        }

        /// <summary>
        /// Maps Count to row visibility, e.g. 2 shows rows one and two and hides row three; 0 or
        /// any negative count hides everything, and 3 or more shows all three.
        /// </summary>
        private static void OnCountChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var root = bindable as FeedFrame;
            root.Count = (int)newvalue;
            if (root.Count >= 3)
            {
                root.IsVisibleAll = root.IsVisible2 = root.IsVisible3 = true;
            }
            else if (root.Count == 2)
            {
                root.IsVisibleAll = root.IsVisible2 = true;
                root.IsVisible3 = false;
            }
            else if (root.Count == 1)
            {
                root.IsVisibleAll = true;
                root.IsVisible2 = root.IsVisible3 = false;
            }
            else
            {
                root.IsVisibleAll = root.IsVisible2 = root.IsVisible3 = false;
            }
        }
        #endregion

        #region Constructor
        public FeedFrame()
        {
            InitializeComponent();
            IsVisibleAll = false;
            ViewAll = KSEResources.kse_view_all;
            // The subscription takes any sender type, so whoever sends this message triggers a
            // re-read of the localized text.
            MessagingCenter.Subscribe<Object>(this, "setting-change-language", (page) =>
            {
                ViewAll = KSEResources.kse_view_all;
            });
        }
        #endregion

        #region Event
        public event EventHandler OnViewAllClicked;
        private void ViewAll_Clicked(object sender, EventArgs e)
        {
            OnViewAllClicked?.Invoke(this, e);
        }

        public event EventHandler OnRowSelected;
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Passes on the tapped element as sender, unlike ViewAll_Clicked, which passes the
            // frame itself, so handlers can tell which row was tapped.
            OnRowSelected?.Invoke(sender, e);
        }
        #endregion
    }
}
