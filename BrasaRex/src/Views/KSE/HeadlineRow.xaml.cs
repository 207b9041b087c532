/*
 * Presents one headline entry as a Grid whose markup-defined children can read four bindable
 * properties (image, headline text, date, feed) plus a plain IsDateVisible flag. Each bindable
 * property has a static change callback that casts the bindable back to HeadlineRow and writes the
 * new value to the matching property. The Date callback also turns the date display on. The row
 * starts with the date hidden, so the date appears only after a Date value is assigned.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.KSE {
    public partial class HeadlineRow : Grid
    {
        /// <summary>
        /// Backing store for IsDateVisible. It is a plain field rather than a bindable property, so
        /// change notification comes only from the setter's OnPropertyChanged call.
        /// </summary>
        bool _isDateVisible;
        public bool IsDateVisible { get { return _isDateVisible; } set { _isDateVisible = value; OnPropertyChanged(nameof(IsDateVisible)); } }    

        public ImageSource ImageSource { get { return (ImageSource)GetValue(ImageSourceProperty); } set { SetValue(ImageSourceProperty, value); } }
        /// <summary>
        /// OneWay with a change callback; the null argument means no validation runs on incoming
        /// values.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(HeadlineRow), ImageSource.FromFile(""), BindingMode.OneWay, null,  OnImageSourceChanged);

        public string Headline { get { return (string)GetValue(HeadlineProperty); } set { SetValue(HeadlineProperty, value); } }
        public static readonly BindableProperty HeadlineProperty = BindableProperty.Create(nameof(Headline), typeof(string), typeof(HeadlineRow), "",BindingMode.OneWay, null,  OnHeadlineChanged);

        public DateTime Date { get { return (DateTime)GetValue(DateProperty); } set { SetValue(DateProperty, value); } }
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(HeadlineRow), default(DateTime),BindingMode.OneWay, null,  OnDateChanged);

        public FeedModel Feed { get { return (FeedModel)GetValue(FeedProperty); } set { SetValue(FeedProperty, value); } }
        /// <summary>
        /// Defaults to null, so the row holds no feed until one is bound or set.
        /// </summary>
        public static readonly BindableProperty FeedProperty = BindableProperty.Create(nameof(Feed), typeof(FeedModel), typeof(HeadlineRow), null,BindingMode.OneWay, null,  OnFeedChanged);

        private static void OnImageSourceChanged(BindableObject bindable, object oldvalue, object newvalue) {
            var v = bindable as HeadlineRow;
            // Runs after the value is stored, so this writes back the value the property already
            // holds.
            v.ImageSource = (ImageSource)newvalue;

            return;            
        }
        
        private static void OnHeadlineChanged(BindableObject bindable, object oldvalue, object newvalue) {
            var v = bindable as HeadlineRow;
            v.Headline = (string)newvalue;

            return;            
        }
        private static void OnDateChanged(BindableObject bindable, object oldvalue, object newvalue) {
            var v = bindable as HeadlineRow;
            v.Date = (DateTime)newvalue;
            // Callback runs only when Date differs from its current value, which starts as
            // default(DateTime), so assigning any real date to a fresh row shows the date.
            // Once shown, nothing here hides it again.
            v.IsDateVisible = true;
            return;            
        }

        private static void OnFeedChanged(BindableObject bindable, object oldvalue, object newvalue) {
            var v = bindable as HeadlineRow;
            v.Feed = (FeedModel)newvalue;

            return;            
        }

        public HeadlineRow() {
            InitializeComponent();

            // Assigned after InitializeComponent so that bindings the markup set up receive a
            // change notification carrying false.
            IsDateVisible = false;
        }
    }
}
