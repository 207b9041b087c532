/*
 * Renders one selectable answer as a grid row, with the trimmed answer text on the left and two
 * overlapping radio images on the right. Tapping the row raises Selected with the answer and its
 * index, but the row never changes IsChoose itself. Whoever sets IsChoose triggers the change
 * handler, which makes exactly one of the two images visible. ChoiceEventArgs carries the answer
 * and index to the handler.
 */
using BrasaRex.DTO;
using BrasaRex.Views.Base;
using Xamarin.Forms;

namespace BrasaRex.Views.Robo
{
    public class AnswerChoiceRow : Grid
    {
        /// <summary>
        /// The default of false matches the initial images, with the filled one hidden and the
        /// empty one shown. The callback runs only when the value actually changes, so setting
        /// false on a new row leaves the images untouched.
        /// </summary>
        public static readonly BindableProperty IsChooseProperty = BindableProperty.Create(nameof(IsChoose), typeof(bool), typeof(AnswerChoiceRow), false, propertyChanged: OnIsChooseChanged, defaultBindingMode: BindingMode.OneWay);
        public bool IsChoose
        {
            get { return (bool)GetValue(IsChooseProperty); }
            set { SetValue(IsChooseProperty, value); }
        }

        /// <summary>
        /// These are public because the static change handler reaches them through the row
        /// instance.
        /// </summary>
        public Image imgChoose;
        public Image imgNoChoose;
        public AnswerChoiceEntity _ans = new AnswerChoiceEntity();
        /// <summary>
        /// The styles are looked up by key in the application resources each time a row is built.
        /// </summary>
        Style MainBodyBold = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];
        Style SubNumber1 = (Style)Application.Current.Resources["Style-Label-SubNumber1"];

        ImageSource NotChoose = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");
        ImageSource Choose = ImageSource.FromResource("BrasaRex.Images.Common.radio_Button.png");

        public AnswerChoiceRow(AnswerChoiceEntity ans, bool isChoose, int index)
        {
            _ans = ans;

            RowSpacing = 0;
            ColumnSpacing = 0;
            Margin = new Thickness(20, 0, 0, 0);
            Padding = new Thickness(0);

            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = 1 });

            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // The Auto column fits the 19-wide image plus its 15-unit right margin.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            var lblAns = new Label
            {
                Margin = new Thickness(0, 20),
                Text = string.IsNullOrEmpty(ans.DisplayAnswerTextPropertyChanged) ? "" : ans.DisplayAnswerTextPropertyChanged.Trim(),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Style = SubNumber1
            };

            // Both images share cell (1,0), so visibility alone decides which radio state is seen.
            imgChoose = new Image
            {
                Margin = new Thickness(0, 22, 15, 0),
                WidthRequest = 19,
                HeightRequest = 19,
                Source = Choose,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFill,
                IsVisible = false
            };


            imgNoChoose = new Image
            {
                Margin = new Thickness(0, 22, 15, 0),
                WidthRequest = 19,
                HeightRequest = 19,
                Source = NotChoose,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                // The tap passes the ans and index given to the constructor, and the null check
                // skips the call when no handler is attached.
                Selected?.Invoke(this, new ChoiceEventArgs(ans, index));
            };
            GestureRecognizers.Add(tapGestureRecognizer);

            Children.Add(lblAns, 0, 0);
            Children.Add(imgChoose, 1, 0);
            Children.Add(imgNoChoose, 1, 0);

        }

        /// <summary>
        /// newValue is always a bool here because the property is registered with type bool.
        /// </summary>
        public static void OnIsChooseChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var ansView = (AnswerChoiceRow)bindable;
            bool isChoose = (bool)newValue;
            ansView.imgChoose.IsVisible = isChoose;
            ansView.imgNoChoose.IsVisible = isChoose == false;
        }

        /// <summary>
        /// Selected is a plain delegate field rather than an event, so any caller can replace
        /// existing handlers by assigning with =.
        /// </summary>
        public System.EventHandler Selected;
    }
    /// <summary>
    /// Carries the tapped answer and the index the row was created with.
    /// </summary>
    public class ChoiceEventArgs : System.EventArgs
    {
        public AnswerChoiceEntity Choice { get; set; }
        public int Index { get; set; }
        public ChoiceEventArgs() { }
        public ChoiceEventArgs(AnswerChoiceEntity _choice, int index)
        {
            Choice = _choice;
            Index = index;
        }
    }
}
