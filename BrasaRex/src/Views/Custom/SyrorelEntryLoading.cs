/*
 * Builds an input row on a Grid. The left side holds an Entry or, when input is disabled, a
 * read-only Label; the right side holds an icon or a loading animation; a one-unit line underneath
 * changes colour with focus and with ModeLineColor. Bindable properties are pushed into the inner
 * views by static change callbacks, and the constructor seeds the inner views from the properties'
 * defaults, because those callbacks only run on later changes. Typed text passes through
 * TxtBoxData_TextChanged, which applies MaxLength and FilterData, writes the result to Text and to
 * the Label, and then raises the control's own TextChanged.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class SyrorelEntryLoading : Grid
    {
        // INNER VIEWS
        private BoxView lineColorEntry;
        /// <summary>
        /// The editable view; it is shown only while IsEnableEntry is true.
        /// </summary>
        private Entry txtBoxData;
        private Image iconImage;
        /// <summary>
        /// Read-only mirror of the text, shown in place of the Entry when IsEnableEntry is false;
        /// it gets its text only from TxtBoxData_TextChanged.
        /// </summary>
        private Label lblData;
        /// <summary>
        /// Loading animation that takes the icon's place while IsLoading is true.
        /// </summary>
        private SyrorelImageAnimetion loading;

        // Color
        private Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        /// <summary>
        /// These colours are read from Application.Current.Resources in field initialisers, so the
        /// resource keys must already be present whenever a control is constructed.
        /// </summary>
        private Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        private Color LineRed = (Color)Application.Current.Resources["RedColor"];
        private Color BlackColor = (Color)Application.Current.Resources["BlackColor"];

        // Magin
        private Thickness _marginLine = new Thickness(0, 0, 0, 0);
        private Thickness _marginLabel = new Thickness(0, 0, 0, 0);
        private Thickness _marginEntry = new Thickness(0, 0, 0, 0);
        /// <summary>
        /// The constructor copies this value into the loading animation's margin, so the icon and
        /// the animation share the same 20-unit right offset.
        /// </summary>
        private Thickness _marginIcon = new Thickness(0, 0, 20, 0);

        // Text changed
        public event EventHandler<TextChangedEventArgs> TextChanged;

        //****************************************************************//
        // Properties
        public string PlaceHolder
        {
            get { return txtBoxData.Placeholder; }
            set { txtBoxData.Placeholder = value; }
        }

        /// <summary>
        /// Defaults to Gray; the change callback only handles Gray and Red, while the focus
        /// handlers write Gray and Yellow back into it.
        /// </summary>
        public static readonly BindableProperty ModeLineColorProperty = BindableProperty.Create("ModeLineColor", typeof(ColorLineEntry), typeof(SyrorelEntryLoading), ColorLineEntry.Gray, BindingMode.TwoWay, null, OnModeLineColorChanged);
        public ColorLineEntry ModeLineColor { get { return (ColorLineEntry)GetValue(ModeLineColorProperty); } set { SetValue(ModeLineColorProperty, value); } }

        public static readonly BindableProperty IconImageProperty = BindableProperty.Create("IconImage", typeof(ImageSource), typeof(SyrorelEntryLoading), null, BindingMode.TwoWay, null, OnIconImageChanged);
        public ImageSource IconImage { get { return (ImageSource)GetValue(IconImageProperty); } set { SetValue(IconImageProperty, value); } }

        public static readonly BindableProperty IsVisibleLineProperty = BindableProperty.Create("IsVisibleLine", typeof(bool), typeof(SyrorelEntryLoading), true, BindingMode.TwoWay, null, OnIsVisibleLineChanged);
        public bool IsVisibleLine { get { return (bool)GetValue(IsVisibleLineProperty); } set { SetValue(IsVisibleLineProperty, value); } }

        public static readonly BindableProperty IsVisibleIconProperty = BindableProperty.Create("IsVisibleIcon", typeof(bool), typeof(SyrorelEntryLoading), true, BindingMode.TwoWay, null, OnIsVisibleIconChanged);
        public bool IsVisibleIcon { get { return (bool)GetValue(IsVisibleIconProperty); } set { SetValue(IsVisibleIconProperty, value); } }

        /// <summary>
        /// Like PlaceHolder and IsPassword, this is a plain wrapper over the inner Entry, so it
        /// stores nothing itself and cannot be the target of a binding.
        /// </summary>
        public Keyboard EntryKeyborad
        {
            get { return txtBoxData.Keyboard; }
            set { txtBoxData.Keyboard = value; }
        }
        public bool IsPassword
        {
            get { return txtBoxData.IsPassword; }
            set { txtBoxData.IsPassword = value; }
        }

        /// <summary>
        /// True shows the Entry and hides the Label; false does the reverse.
        /// </summary>
        public static readonly BindableProperty IsEnableEntryProperty = BindableProperty.Create("IsEnableEntry", typeof(bool), typeof(SyrorelEntryLoading), true, BindingMode.TwoWay, null, OnIsEnableEntryChanged);
        public bool IsEnableEntry { get { return (bool)GetValue(IsEnableEntryProperty); } set { SetValue(IsEnableEntryProperty, value); } }

        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        /// <summary>
        /// Two-way, so text typed into the Entry is written back to any bound source after
        /// filtering.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(SyrorelEntryLoading), null, BindingMode.TwoWay, null, OnTextChanged);
        public int MaxLength { get { return (int)GetValue(MaxLengthProperty); } set { SetValue(MaxLengthProperty, value); } }
        /// <summary>
        /// The default int.MaxValue means no limit; there is no change callback, so a new limit is
        /// only applied on the next edit.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create("MaxLength", typeof(int), typeof(SyrorelEntryLoading), int.MaxValue, BindingMode.TwoWay);


        // inputs filter
        public int FilterData { get { return (int)GetValue(FilterDataProperty); } set { SetValue(FilterDataProperty, value); } }
        /// <summary>
        /// 0 turns filtering off; CHeckFilterData only rejects characters for modes 1 and 2. Like
        /// MaxLength, a change takes effect on the next edit.
        /// </summary>
        public static readonly BindableProperty FilterDataProperty = BindableProperty.Create("FilterData", typeof(int), typeof(SyrorelEntryLoading), 0, BindingMode.TwoWay);

        public bool IsLoading { get { return (bool)GetValue(IsLoadingProperty); } set { SetValue(IsLoadingProperty, value); } }
        /// <summary>
        /// Swaps the icon and the loading animation through OnIsLoadingChanged.
        /// </summary>
        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create("IsLoading", typeof(bool), typeof(SyrorelEntryLoading), false, BindingMode.TwoWay, null, OnIsLoadingChanged);

        public double HeightRequestEntry { get { return (double)GetValue(HeightRequestEntryProperty); } set { SetValue(HeightRequestEntryProperty, value); } }
        /// <summary>
        /// The default of 50 matches the height the constructor gives the Entry and the Label, so
        /// those views only change size when this property is set to something else.
        /// </summary>
        public static readonly BindableProperty HeightRequestEntryProperty = BindableProperty.Create("HeightRequestEntry", typeof(double), typeof(Image), 50.0, BindingMode.TwoWay, null, OnHeightRequestEntryChanged);

        public double PaddingTopLoading { get { return (double)GetValue(PaddingTopLoadingProperty); } set { SetValue(PaddingTopLoadingProperty, value); } }
        /// <summary>
        /// The default of 6 matches the top margin the constructor computes for the loading
        /// animation.
        /// </summary>
        public static readonly BindableProperty PaddingTopLoadingProperty = BindableProperty.Create("PaddingTopLoading", typeof(double), typeof(Image), 6.0, BindingMode.TwoWay, null, OnPaddingTopLoadingChanged);

        // For [automationId] property
        public static readonly BindableProperty EntryAutomationIdProperty = BindableProperty.Create("EntryAutomationId", typeof(string), typeof(SyrorelEntryLoading), "", BindingMode.OneWay, propertyChanged: OnEntryAutomationIdPropertyChanged);
        /// <summary>
        /// Forwarded to the inner Entry; the default empty string never reaches it, because change
        /// callbacks do not run for defaults.
        /// </summary>
        public string EntryAutomationId { get { return (string)GetValue(EntryAutomationIdProperty); } set { SetValue(EntryAutomationIdProperty, value); } }

        public static readonly BindableProperty LabelAutomationIdProperty = BindableProperty.Create("LabelAutomationId", typeof(string), typeof(SyrorelEntryLoading), "", BindingMode.OneWay, propertyChanged: OnLabelAutomationIdPropertyChanged);
        public string LabelAutomationId { get { return (string)GetValue(LabelAutomationIdProperty); } set { SetValue(LabelAutomationIdProperty, value); } }

        public static readonly BindableProperty IconImageAutomationIdProperty = BindableProperty.Create("IconImageAutomationId", typeof(string), typeof(SyrorelEntryLoading), "", BindingMode.TwoWay, propertyChanged: OnIconImageAutomationIdChanged);
        public string IconImageAutomationId { get { return (string)GetValue(IconImageAutomationIdProperty); } set { SetValue(IconImageAutomationIdProperty, value); } }

        /// <summary>
        /// Creates the inner views and places them in a 2×2 grid, then wires the focus and text
        /// events. The view initialisers read property defaults directly, because no change
        /// callback has run at this point.
        /// </summary>
        public SyrorelEntryLoading()
        {
            this.RowSpacing = 0;
            this.ColumnSpacing = 0;

            // Row 0 takes the remaining height and holds the content; row 1 sizes to the line.
            // Column 0 takes the remaining width for the text, and column 1 sizes to the icon.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            //
            this.lineColorEntry = new BoxView
            {
                Color = this.LineGray,
                HeightRequest = 1,
                Margin = this._marginLine,
                IsVisible = this.IsVisibleLine,
            };
            //
            this.iconImage = new Image
            {
                Source = this.IconImage,
                WidthRequest = 18,
                HeightRequest = 18,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Margin = this._marginIcon,
                IsVisible = IsVisibleIcon,
            };
            //
            this.txtBoxData = new Entry
            {
                IsVisible = this.IsEnableEntry,
                Margin = this._marginEntry,
                HeightRequest = 50,
            };
            //
            Thickness marginEntries = this._marginIcon;
            // Thickness is a struct, so this changes a copy and leaves _marginIcon alone. With the
            // default HeightRequestEntry of 50 the top is (50 - 50) / 2 + 6 = 6, giving a margin
            // of (0, 6, 20, 0).
            marginEntries.Top = (this.HeightRequestEntry - 50) / 2 + 6;

            this.loading = new SyrorelImageAnimetion
            {
                WidthRequest = 20,
                HeightRequest = 10,
                IsVisible = false,
                Margin = marginEntries,
            };
            //
            this.lblData = new Label
            {
                IsVisible = !this.IsEnableEntry,
                Margin = this._marginLabel,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 50
            };
            // Entry STACK
            var entryStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
            };
            // ICON STACK
            var iconStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
            };
            // Binding
            this.iconImage.SetBinding(IconImageProperty, "Source");

            // Every change to the Entry's text, whether typed or set through the Text property, is
            // routed through the length and character filters.
            this.txtBoxData.TextChanged += TxtBoxData_TextChanged;
            this.lblData.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
            this.lblData.TextColor = BlackColor;
            this.txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBody");
            this.txtBoxData.TextColor = BlackColor;

            this.txtBoxData.BindingContext = this;
            this.lblData.BindingContext = this;

            this.iconImage.SetBinding(IconImageProperty, "Source");
            //
            entryStack.Children.Add(this.txtBoxData);
            entryStack.Children.Add(this.lblData);
            //
            iconStack.Children.Add(this.iconImage);
            iconStack.Children.Add(this.loading);


            // The text stack goes to row 0, column 0, and the icon stack to row 0, column 1.
            this.Children.Add(entryStack, 0, 0);
            this.Children.Add(iconStack, 1, 0);
            this.Children.Add(this.lineColorEntry, 0, 1);
            // The line spans both columns, so it underlines the text and the icon.
            Grid.SetColumnSpan(this.lineColorEntry, 2);

            // Focus changes drive the line colour and the ModeLineColor value.
            this.txtBoxData.Focused += TxtBoxData_Focused;
            this.txtBoxData.Unfocused += TxtBoxData_Unfocused;
        }

        // Change line color entry when Unfocused
        private void TxtBoxData_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Because this also sets ModeLineColor to Gray, losing focus clears a Red state
                // that was set from outside.
                this.lineColorEntry.Color = this.LineGray;
                this.txtBoxData.TextColor = this.BlackColor;
                this.ModeLineColor = ColorLineEntry.Gray;
            }
            catch (Exception) { }
        }

        // Change line color entry when Focused
        private void TxtBoxData_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Yellow has no case in OnModeLineColorChanged, so the colours set here stay as
                // they are.
                this.lineColorEntry.Color = this.LineYellow;
                this.txtBoxData.TextColor = BlackColor;
                this.ModeLineColor = ColorLineEntry.Yellow;
            }
            catch (Exception) { }
        }

        // Entry Text Change
        private void TxtBoxData_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The previous text is kept so that a rejected edit can be reverted to it.
            string oldString = e.OldTextValue;
            // newString starts as the typed text and is replaced below whenever a filter rejects
            // the edit.
            string newString = e.NewTextValue;

            // Filter length input
            if (!String.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length > 0 && e.NewTextValue.Length > this.MaxLength)
            {
                ((Entry)sender).Text = oldString != null && oldString.Length > this.MaxLength ? oldString.Substring(0, this.MaxLength) : oldString;
                // Writing the Entry's text raises this handler again with the reverted value.
                // Example: with MaxLength 3, old "abc" and new "abcd", the length 4 exceeds 3, so
                // the Entry goes back to "abc" and newString becomes "abc".
                newString = ((Entry)sender).Text;
            }
            // FilterInput
            if (this.FilterData != 0 && !String.IsNullOrEmpty(newString))
            {
                // Example: with FilterData 1, old "12" and new "12a", the 'a' fails the digit
                // check, so both the Entry and newString go back to "12".
                if (!this.CHeckFilterData(this.FilterData, newString))
                {
                    ((Entry)sender).Text = oldString;
                    newString = oldString;
                }
            }
            // Setting property [Text]
            this.Text = newString;
            // Setting Text runs OnTextChanged, which writes the same value back to the Entry; a
            // bindable property does not report a change when the value is equal, so this does not
            // loop.
            this.lblData.Text = newString;
            // Raise changed
            TextChanged?.Invoke(this, new TextChangedEventArgs(oldString, newString));
        }

        // Filter data
        // 0: No Not filter -
        // 1: Only Number (0-9) -
        // 2: Only alphabetic (0-9, a-z, A-Z) -
        private bool CHeckFilterData(int modeFilter, string text)
        {
            // Starts true and is set false when any character is outside the allowed set; the loop
            // keeps going after a miss, but the result stays false.
            bool result = true;
            try
            {
                string input = "";
                switch (modeFilter)
                {
                    case 1:
                        input = "0123456789";
                        foreach (var item in text.ToCharArray())
                        {
                            // Each character is turned into a one-character string and searched
                            // for in the allowed set, so only exact ASCII digits or letters from
                            // the set pass.
                            if (!input.Contains(item.ToString()))
                            {
                                result = false;
                            }
                        }
                        break;
                    case 2:
                        // Mode 2 allows ASCII letters of either case and digits; spaces and
                        // punctuation are rejected.
                        input = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (var item in text.ToCharArray())
                        {
                            if (!input.Contains(item.ToString()))
                            {
                                result = false;
                            }
                        }
                        break;
                    case 3:
                        input = " 0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        break;

                    case 4:
                        input = ".,+-_* 0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        break;
                    case 5:
                        input = "";
                        break;
                    case 6:
                        input = "";
                        break;
                }

            }
            catch (Exception)
            {
                // Any exception raised while checking counts as rejection, so the edit is
                // reverted.
                result = false;
            }

            return result;
        }

        // Binding changed
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Setting Text from code or a binding writes it into the Entry. When the value
            // differs, this re-enters TxtBoxData_TextChanged, so outside values are also filtered.
            // A rejected value is then replaced in Text by the Entry's previous text.
            SyrorelEntryLoading entry = (SyrorelEntryLoading)bindable;
            string txt = (string)newValue;

            entry.txtBoxData.Text = txt;
        }

        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryLoading entry = (SyrorelEntryLoading)bindable;
            ColorLineEntry mode = (ColorLineEntry)newValue;
            // Gray restores the grey line and black text; Red makes both the line and the text
            // red. Any other value leaves the current colours untouched.
            switch (mode)
            {
                case ColorLineEntry.Gray:
                    entry.lineColorEntry.Color = entry.LineGray;
                    entry.txtBoxData.TextColor = entry.BlackColor;
                    break;
                case ColorLineEntry.Red:
                    entry.lineColorEntry.Color = entry.LineRed;
                    entry.txtBoxData.TextColor = entry.LineRed;
                    break;
            }
        }

        private static void OnIsEnableEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryLoading entry = (SyrorelEntryLoading)bindable;
            bool value = (bool)newValue;
            // The Label always carries the latest filtered text, so switching modes shows the same
            // content.
            entry.txtBoxData.IsVisible = value;
            entry.lblData.IsVisible = !value;
        }

        private static void OnIsVisibleIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryLoading entry = (SyrorelEntryLoading)bindable;
            bool value = (bool)newValue;
            // Only the icon's visibility changes here; IsLoading also sets the icon's visibility
            // on its own.
            entry.iconImage.IsVisible = value;
        }

        private static void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryLoading entry = (SyrorelEntryLoading)bindable;
            bool value = (bool)newValue;
            // Hides or shows the underline; its row sizes automatically, so the row collapses when
            // the line is hidden.
            entry.lineColorEntry.IsVisible = value;
        }

        // Entry OnStyle Changed
        private static void OnEntryStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryLoading entry = (SyrorelEntryLoading)bindable;
            var style = (Style)newValue;
            entry.txtBoxData.Style = style;
        }

        private static void OnIconImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryLoading entry = (SyrorelEntryLoading)bindable;
            ImageSource source = (ImageSource)newValue;
            // A null source leaves the icon image empty while keeping its 18×18 size request.
            entry.iconImage.Source = source;
        }

        private static void OnIsLoadingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryLoading entry = (SyrorelEntryLoading)bindable;
            bool value = (bool)newValue;
            // The icon and the animation swap places: loading true shows only the animation, and
            // false shows only the icon.
            if (value)
            {
                entry.loading.IsVisible = true;
                entry.iconImage.IsVisible = false;
            }
            else
            {
                entry.loading.IsVisible = false;
                entry.iconImage.IsVisible = true;
            }
        }

        private static void OnHeightRequestEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryLoading entry = (SyrorelEntryLoading)bindable;
            double value = (double)newValue;
            // The Entry and the Label get the same height, so switching IsEnableEntry does not
            // change the row height.
            entry.txtBoxData.HeightRequest = value;
            entry.lblData.HeightRequest = value;
        }

        private static void OnPaddingTopLoadingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SyrorelEntryLoading entry = (SyrorelEntryLoading)bindable;
            double value = (double)newValue;
            // Margin is a Thickness struct, so it is copied, only Top is changed, and the copy is
            // assigned back. Left and right stay as they are, for example 20 on the right from the
            // constructor.
            var padding = entry.loading.Margin;
            padding.Top = value;
            entry.loading.Margin = padding;
        }

        private static void OnEntryAutomationIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SyrorelEntryLoading)bindable).txtBoxData.AutomationId = (string)newValue;
        }

        private static void OnLabelAutomationIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SyrorelEntryLoading)bindable).lblData.AutomationId = (string)newValue;
        }

        private static void OnIconImageAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Forwards the id to the inner icon so it can be found separately from the Entry and
            // the Label, which get their own ids.
            SyrorelEntryLoading entry = (SyrorelEntryLoading)bindable;
            string iconImageAutomationId = (string)newValue;
            entry.iconImage.AutomationId = iconImageAutomationId;
        }
    }
}
