/*
 * A fixed-height list row with a title label on the left, a SyrorelRadioButton on the right and a
 * thin line along the bottom. Selected holds the row's state, and its change callback pushes it
 * into the inner button's Checked. The button's CheckChanged writes Selected back, so the two stay
 * in step in both directions. Tapping the row always sets Selected to true and raises
 * SelectChanged, so unchecking happens only through the inner button or from code. TitleText,
 * ShowRadio, RadioSkin and the two automation id properties are forwarded to the label or button
 * by their callbacks.
 */
using SkiaSharp;
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class SyrorelRadioSelection : Grid
    {

        public static readonly BindableProperty TitleTextProperty =
BindableProperty.Create(
nameof(TitleText),
typeof(string),
typeof(SyrorelRadioSelection),
null,
BindingMode.TwoWay,
null,
OnTitleTextChanged);

        /// <summary>
        /// The property is registered under the name "Selected" and exposed as both
        /// IsSelectedProperty and SelectedProperty, which are the same object. The second field
        /// name matches the registered name plus Property, the pattern XAML uses to find a bindable
        /// property.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(
            "Selected",
            typeof(Boolean),
            typeof(SyrorelRadioSelection),
            false,
            BindingMode.TwoWay,
            null,
            OnSelectedChanged);

        public static readonly BindableProperty SelectedProperty = IsSelectedProperty;

        /// <summary>
        /// ShowRadio is one registration under two field names, like Selected. Its default of true
        /// matches the button's starting visibility, so the callback matters only when the value is
        /// set to false or back again.
        /// </summary>
        public static readonly BindableProperty IsShowRadioProperty =
            BindableProperty.Create(
            "ShowRadio",
            typeof(Boolean),
            typeof(SyrorelRadioSelection),
            true,
            BindingMode.TwoWay,
            null,
            OnShowRadioChanged);

        public static readonly BindableProperty ShowRadioProperty = IsShowRadioProperty;

        /// <summary>
        /// Passes the skin on to the inner button. The registration names SyrorelRadioButton as
        /// declaring type, which this class does not derive from.
        /// </summary>
        public static readonly BindableProperty RadioSkinProperty =
        BindableProperty.Create(
        nameof(RadioSkin),
        typeof(RadioStyle),
        typeof(SyrorelRadioButton),
        RadioStyle.Style1,
        BindingMode.TwoWay,
        null,
        OnRadioSkinChanged);

        /// <summary>
        /// Both automation id properties are one-way and reach the child controls only through
        /// their change callbacks, so nothing is forwarded while the value stays null.
        /// </summary>
        public static readonly BindableProperty LabelAutomationIdProperty =
        BindableProperty.Create(
            "LabelAutomationId",
            typeof(string),
            typeof(SyrorelRadioButton),
            null,
            BindingMode.OneWay,
            null,
                        OnLabelAutomationIdChanged);

        public static readonly BindableProperty RadioButtonAutomationIdProperty =
        BindableProperty.Create(
        "RadioButtonAutomationId",
        typeof(string),
        typeof(SyrorelRadioButton),
        null,
        BindingMode.OneWay,
        null,
                    OnRadioButtonAutomationIdChanged);




        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        public Boolean Selected
        {
            get { return (Boolean)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public Boolean ShowRadio
        {
            get { return (Boolean)GetValue(IsShowRadioProperty); }
            set { SetValue(IsShowRadioProperty, value); }
        }

        public RadioStyle RadioSkin
        {
            get { return (RadioStyle)GetValue(RadioSkinProperty); }
            set { SetValue(RadioSkinProperty, value); }
        }

        public string LabelAutomationId
        {
            get { return (string)GetValue(LabelAutomationIdProperty); }
            set { SetValue(LabelAutomationIdProperty, value); }
        }

        public string RadioButtonAutomationId
        {
            get { return (string)GetValue(RadioButtonAutomationIdProperty); }
            set { SetValue(RadioButtonAutomationIdProperty, value); }
        }

        private Label lblTitleName;
        private BoxView lineColor;
        SyrorelRadioButton radioBtn;
        public event EventHandler SelectChanged;

        /// <summary>
        /// The parameterless form, used from XAML, starts with no title and unselected.
        /// </summary>
        public SyrorelRadioSelection() : this(null, false)
        { }
        public SyrorelRadioSelection(string titleName, bool isCheck)
        {
            this.Margin = new Thickness(0, 0, 0, 0);
            this.Padding = new Thickness(0, 0, 0, 0);

            this.HeightRequest = 58;
            // Row 0 takes the remaining height and holds the label in the star column and the
            // button in the auto column; row 1 is auto-sized and holds the line spanning both
            // columns.
            RowDefinitions.Add(
                new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) }
                );
            RowDefinitions.Add(
                new RowDefinition() { Height = GridLength.Auto }
                );
            ColumnDefinitions.Add(
               new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) }
               );
            ColumnDefinitions.Add(
                new ColumnDefinition() { Width = GridLength.Auto }
                );

            lblTitleName = TitleLabel();
            lineColor = LineBoxView();
            // The button is created and subscribed before Selected is assigned, so
            // OnSelectedChanged finds radioBtn; with isCheck false no callback runs, which is fine
            // because the button already starts unchecked.
            radioBtn = new SyrorelRadioButton() { Checked = false, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(0, 0, 20, 0) };
            radioBtn.CheckChanged += RadioBtn_CheckChanged;

            // Writing the label directly, not through TitleText, leaves TitleText null when the
            // title comes from this constructor.
            lblTitleName.Text = titleName;
            radioBtn.IsVisible = true;
            // Sets Selected, which passes the value on to the button.
            Selected = isCheck;
            this.Children.Add(lineColor, 0, 1);
            Grid.SetColumnSpan(lineColor, 2);
            this.Children.Add(lblTitleName, 0, 0);
            this.Children.Add(radioBtn, 1, 0);
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += TapEvent_Tapped;
            GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// With false, the inner button cannot clear itself on tap and the row tap only ever
        /// selects, so the row can only be cleared by setting Selected from code.
        /// </summary>
        public void SetRadioEnableUncheck(bool enableUncheck)
        {

            this.radioBtn.EnableUncheck = enableUncheck;
        }

        /// <summary>
        /// This runs only after a tap really changed the button; writing Selected then calls
        /// OnSelectedChanged, which sets Checked to the value it already has.
        /// </summary>
        void RadioBtn_CheckChanged(object sender, EventArgs e)
        {
            Selected = radioBtn.Checked;
            SelectChanged?.Invoke(sender, e);
        }
        /// <summary>
        /// SelectChanged is raised even when the row was already selected, since no comparison with
        /// the previous value is made.
        /// </summary>
        void TapEvent_Tapped(object sender, EventArgs e)
        {
            Selected = true;
            SelectChanged?.Invoke(sender, e);



        }

        /// <summary>
        /// Construction depends on the Style-Label-MainBody and BlackColor keys being in
        /// Application.Current.Resources, with BlackColor holding a Color.
        /// </summary>
        private Label TitleLabel()
        {
            Label title = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0)
            };
            title.Style = (Style)Application.Current.Resources["Style-Label-MainBody"];
            title.TextColor = (Color)Application.Current.Resources["BlackColor"];
            title.Text = "";
            title.VerticalOptions = LayoutOptions.Center;
            title.VerticalTextAlignment = TextAlignment.Center;
            return title;
        }
        /// <summary>
        /// The line is one unit tall, and its colour and other settings come from the LineListView
        /// style in the application resources.
        /// </summary>
        private BoxView LineBoxView() => new BoxView()
        {
            HeightRequest = 1,
            Style = (Style)Application.Current.Resources["LineListView"],

        };



        static private void OnTitleTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var p = (SyrorelRadioSelection)bindable;
            if (p.lblTitleName != null)
            {
                p.lblTitleName.Text = (string)newValue;
            }
        }
        /// <summary>
        /// The null check keeps this callback from touching the button if Selected changes while
        /// radioBtn is not yet assigned.
        /// </summary>
        static private void OnSelectedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var radioSelect = (SyrorelRadioSelection)bindable;
            if (radioSelect.radioBtn != null)
            {
                radioSelect.radioBtn.Checked = (Boolean)newValue;
            }
        }
        static private void OnShowRadioChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var radioSelect = (SyrorelRadioSelection)bindable;
            if (radioSelect.radioBtn != null)
            {
                radioSelect.radioBtn.IsVisible = (Boolean)newValue;
            }
        }

        /// <summary>
        /// The skin is forwarded to the inner button, whose own callback swaps its images; Style2
        /// passes through as it is and any other value becomes Style1.
        /// </summary>
        private static void OnRadioSkinChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var radioButton = (SyrorelRadioSelection)bindable;
            if (newValue != null)
            {
                RadioStyle newValueConvert = (RadioStyle)newValue;
                switch (newValueConvert)
                {
                    case RadioStyle.Style2:
                        radioButton.radioBtn.RadioSkin = RadioStyle.Style2;
                        break;
                    default:
                        radioButton.radioBtn.RadioSkin = RadioStyle.Style1;
                        break;
                }
            }
        }

        private static void OnLabelAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var radioSelect = (SyrorelRadioSelection)bindable;
            if (radioSelect.lblTitleName != null)
            {
                radioSelect.lblTitleName.AutomationId = (string)newValue;
            }
        }

        private static void OnRadioButtonAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var radioSelect = (SyrorelRadioSelection)bindable;
            if (radioSelect.radioBtn != null)
            {
                radioSelect.radioBtn.AutomationId = (string)newValue;
            }
        }
    }


}
