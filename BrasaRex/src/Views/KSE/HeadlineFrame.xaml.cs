using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeadlineFrame : Frame
    {
        /// <summary>
        /// Feed defaults to null and binds two-way by default, so a binding on it also writes
        /// changes from this frame back to its source.
        /// </summary>
        public static readonly BindableProperty FeedProperty = BindableProperty.Create(propertyName: "Feed",
            returnType: typeof(FeedModel),
            declaringType: typeof(HeadlineFrame),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public FeedModel Feed
        {
            get => (FeedModel)GetValue(FeedProperty);
            set => SetValue(FeedProperty, value);
        }

        /// <summary>
        /// Raised by Frame_Tapped with this frame as the sender.
        /// </summary>
        public event EventHandler Clicked;

        private bool _isInvestment;
        public bool IsInvestment
        {
            get => _isInvestment;
            set
            {
                // Change notification is raised on every set, even when the new value equals the
                // old one.
                _isInvestment = value;
                OnPropertyChanged(nameof(IsInvestment));
            }
        }

        private bool _isDateVisible;
        public bool IsDateVisible
        {
            get => _isDateVisible;
            set
            {
                _isDateVisible = value;
                OnPropertyChanged(nameof(IsDateVisible));
            }
        }

        private Color FullBlack { get; }
        private Color LightBlack { get; }

        public HeadlineFrame()
        {
            InitializeComponent();
            
            // The integer overload of FromRgba takes each channel from 0 to 255, so 252 gives
            // nearly opaque black and 3 nearly transparent black.
            FullBlack = Color.FromRgba(0, 0, 0, 252);
            LightBlack = Color.FromRgba(0, 0, 0, 3);

            // The gradient runs from almost transparent at its start to almost solid black at its
            // end.
            gradientStack.StartColor = LightBlack;
            gradientStack.EndColor = FullBlack;

            if (Feed != null)
            {
                var ignore = Feed.Date;
                IsDateVisible = true;
            }
        }

        private void Frame_Tapped(object sender, EventArgs e)
        {
            // Passes the tap's arguments on unchanged; the null check skips the call when nothing
            // has subscribed.
            Clicked?.Invoke(this, e);
        }
    }
}
