/*
 * Builds a dropdown field out of a grid: a label shows the chosen text, an icon sits on the right,
 * a thin line runs underneath, and a nearly transparent native picker is laid over all of them, so
 * taps open the platform chooser while the label does the showing. Bindable properties push
 * changes into the inner picker and label through static callbacks. The inner picker's own
 * selection event flows back out as SelectedItem, PickerSelectedIndex and the SelectedIndexChanged
 * event. Selecting by item text only works once ItemsSource has loaded the strings it is matched
 * against. Focus turns the underline yellow and losing focus turns it gray.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom.UIPatching;
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrasaRex.Views.Custom
{
    public class SyrorelBindablePicker : Grid
    {
        /// <summary>
        /// Raised after the inner picker's selection changes. It carries the item text held by the
        /// inner picker and the raw inner index, which counts any prompt row inserted at position
        /// 0.
        /// </summary>
        public event EventHandler<SelectedIndexChangedEventArgs> SelectedIndexChanged;
        /// <summary>
        /// Both focus events are forwarded with the inner picker as sender, not this control.
        /// </summary>
        public event EventHandler<FocusEventArgs> PickerFocused;
        public event EventHandler<FocusEventArgs> PickerUnfocused;

        /// <summary>
        /// Line colors are read from the application resources once, when each instance is built,
        /// so changing those resources later does not recolor an existing control.
        /// </summary>
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];
        public Color BlackColor = (Color)Application.Current.Resources["BlackColor"];

        /// <summary>
        /// Setting ItemsSource rebuilds the inner picker's string list. Only the display text of
        /// each source object is kept there, not the object itself.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SyrorelBindablePicker), null, BindingMode.OneWay, null, OnItemsSourceChanged);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SyrorelBindablePicker), null, BindingMode.OneWay, null, OnSelectedItemChanged);
        /// <summary>
        /// Declared as Object with a default of -1. A non-negative int value selects that row on
        /// the main thread, while -1 means no preset row.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(Object), typeof(SyrorelBindablePicker), -1, BindingMode.OneWay, null, OnSelectedIndexChanged);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(SyrorelBindablePicker), null, BindingMode.OneWay, null, OnTitleChanged);

        public static readonly BindableProperty IsVisibleLineProperty = BindableProperty.Create(nameof(IsVisibleLine), typeof(bool), typeof(SyrorelBindablePicker), true, BindingMode.OneWay, null, OnIsVisibleLineChanged);
        /// <summary>
        /// The default Gray matches the line color the constructor starts with.
        /// </summary>
        public static readonly BindableProperty ModeLineColorProperty = BindableProperty.Create(nameof(ModeLineColor), typeof(ColorLineEntry), typeof(SyrorelBindablePicker), ColorLineEntry.Gray, BindingMode.OneWay, null, OnModeLineColorChanged);
        /// <summary>
        /// This default image source is one object shared by every instance that does not set its
        /// own icon.
        /// </summary>
        public static readonly BindableProperty IconImageProperty = BindableProperty.Create(nameof(IconImage), typeof(ImageSource), typeof(SyrorelBindablePicker), ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_yellow.png"), BindingMode.OneWay, null, OnIconImageChanged);
        public static readonly BindableProperty IsVisibleIconProperty = BindableProperty.Create(nameof(IsVisibleIcon), typeof(bool), typeof(Image), true, BindingMode.OneWay, null, OnIsVisibleIconChanged);
        public static readonly BindableProperty IsAddPleaseSelectProperty = BindableProperty.Create(nameof(IsAddPleaseSelect), typeof(bool), typeof(Image), false, BindingMode.OneWay, null, OnIsAddPleaseSelectChanged);

        /// <summary>
        /// Mirrors the inner picker's index in both directions. Writing it moves the inner picker,
        /// and every inner selection change writes it back.
        /// </summary>
        public static readonly BindableProperty PickerSelectedIndexProperty = BindableProperty.Create(nameof(PickerSelectedIndex), typeof(int), typeof(SyrorelBindablePicker), 0, BindingMode.OneWay, propertyChanged: OnPickerSelectedIndexChanged);
        public static readonly BindableProperty PickerAutomationIdProperty = BindableProperty.Create(nameof(PickerAutomationId), typeof(string), typeof(SyrorelBindablePicker), "", BindingMode.OneWay, propertyChanged: OnPickerAutomationIdChanged);

        /// <summary>
        /// The inner picker holds the item strings that every index in this control refers to.
        /// </summary>
        public PickerPatching ctrPicker;
        public BoxView lineColor;
        public Image imgIcon;
        public Label lblDisplayData;

        private Thickness _marginIcon = new Thickness(0, 0, 20, 0);

        public SyrorelBindablePicker()
        {
            try
            {
                // Row 0 (height 50) holds the label and icon, and row 1 (height 1) holds the
                // underline. Column 1 is a fixed 37-wide slot for the icon.
                this.RowSpacing = 0;
                this.ColumnSpacing = 0;
                this.RowDefinitions.Add(new RowDefinition { Height = 50 });
                this.RowDefinitions.Add(new RowDefinition { Height = 1 });
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = 37 });

                // Opacity 0.1 and a transparent text color keep the native picker practically
                // invisible while it still receives taps. The label underneath shows the selection
                // instead.
                ctrPicker = new PickerPatching
                {
                    Margin = new Thickness(0),
                    Opacity = 0.1
                };
                // This handler is attached before the lambda below, so SelectedItem and the public
                // event are updated before PickerSelectedIndex is synced.
                ctrPicker.SelectedIndexChanged += Picker_OnSelectedIndexChanged;
                ctrPicker.Focused += Picker_Focused;
                ctrPicker.Unfocused += Picker_Unfocused;
                ctrPicker.TextColor = Color.Transparent;

                // Property-changed callbacks do not run for default values, so the children read
                // the current property values here to start out in step with them.
                lineColor = new BoxView { Color = LineGray, HeightRequest = 1, IsVisible = IsVisibleLine };
                imgIcon = new Image
                {
                    Source = IconImage,
                    WidthRequest = 17,
                    HeightRequest = 17,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    IsVisible = IsVisibleIcon
                };
                lblDisplayData = new CustomLabel
                {
                    Text = "",
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Fill,
                    IsEllipsize = true
                };
                // A right padding of 20 plus the 17-wide icon fills the 37-wide column, keeping
                // the icon off the right edge.
                var stackIcon = new StackLayout
                {
                    Padding = new Thickness(0, 0, 20, 0),
                    Margin = new Thickness(0),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };
                stackIcon.Children.Add(imgIcon);

                ctrPicker.SetBinding(SelectedIndexProperty, "SelectedIndex");
                // Keeps PickerSelectedIndex equal to the inner index. Writing back the same value
                // through OnPickerSelectedIndexChanged leaves the inner picker unchanged.
                ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    PickerSelectedIndex = ctrPicker.SelectedIndex;
                };
                // TextColor is set afterwards as a local value, which takes precedence over any
                // color the style supplies.
                lblDisplayData.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
                lblDisplayData.TextColor = BlackColor;

                // Children added later are drawn on top. The picker is added last and spans both
                // rows and columns, so it covers the label, icon and line and receives every tap
                // in the control's area.
                this.Children.Add(lblDisplayData, 0, 0);
                this.Children.Add(stackIcon, 1, 0);
                this.Children.Add(lineColor, 0, 1);
                Grid.SetColumnSpan(lineColor, 2);

                this.Children.Add(ctrPicker, 0, 0);
                Grid.SetColumnSpan(ctrPicker, 2);
                Grid.SetRowSpan(ctrPicker, 2);
            }
            catch (Exception ex) { }
        }

        #region Binding

        /// <summary>
        /// Rebuilds the inner picker's strings from the new source and picks a starting row.
        /// PickerChoice items show LabelTH when the current language is "th" and LabelEN otherwise;
        /// other items show ToString(). Index 0 is selected first, then replaced by any stored
        /// SelectedIndex above -1, and the label shows that row. Example: a source of A, B, C with
        /// SelectedIndex set to 2 earlier ends with C selected and shown; with no preset it shows
        /// A. A null source leaves the list empty and the label unchanged. Any exception is
        /// swallowed, leaving the list only partly built.
        /// </summary>
        private static void OnItemsSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                var picker = bindable as SyrorelBindablePicker;

                // Old strings are removed even when the new source is null.
                picker.ctrPicker.Items?.Clear();

                System.Collections.IEnumerable items = (System.Collections.IEnumerable)newvalue;
                if (newvalue != null)
                {
                    foreach (var item in items)
                    {
                        if (item is PickerChoice)
                        {
                            var pickerItem = item as PickerChoice;
                            string data = pickerItem.LabelEN;
                            if (PrinoMex.Current.Language == "th")
                            {
                                data = pickerItem.LabelTH;
                            }
                            picker.ctrPicker.Items?.Add(data);
                        }
                        else
                        {
                            picker.ctrPicker.Items?.Add(item.ToString());
                        }
                    }

                    if (picker.ctrPicker.Items?.Count > 0)
                    {
                        // Changing the inner index can raise its selection event, so SelectedItem,
                        // PickerSelectedIndex and SelectedIndexChanged may all update during this
                        // rebuild.
                        picker.ctrPicker.SelectedIndex = 0;
                    }

                    if (picker.GetValue(SelectedIndexProperty) is int presetIndex && presetIndex > -1)
                    {
                        picker.ctrPicker.SelectedIndex = presetIndex;
                    }

                    if (picker.ctrPicker.Items?.Count > 0)
                    {
                        picker.lblDisplayData.Text = picker.ctrPicker.Items[picker.ctrPicker.SelectedIndex];
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Selects the first inner string equal to newvalue.ToString() and shows it, so when
        /// several items share a text the first match wins. A null value is ignored and leaves the
        /// selection as it was. A text that is not in the list gives index -1, which clears the
        /// inner selection; the label lookup with -1 then throws and is swallowed, so the label
        /// keeps its old text. The inner selection handler also lands here when it sets
        /// SelectedItem, and the lookup resolves back to the row just chosen unless an earlier row
        /// has the same text.
        /// </summary>
        private static void OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                var picker = bindable as SyrorelBindablePicker;

                if (newvalue != null)
                {
                    picker.ctrPicker.SelectedIndex = picker.ctrPicker.Items.IndexOf(newvalue.ToString());

                    if (picker.ctrPicker.Items?.Count > 0)
                    {
                        picker.lblDisplayData.Text = picker.ctrPicker.Items[picker.ctrPicker.SelectedIndex];
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Acts only when the bindable is this control type and the value is an int of 0 or more. A
        /// value that is not an int fails the cast, and the exception is swallowed. The update is
        /// queued to the main thread, so it runs after this callback returns, outside its try
        /// block, against whatever Items holds at that time.
        /// </summary>
        private static void OnSelectedIndexChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                var picker = bindable as SyrorelBindablePicker;

                if (picker != null && newvalue != null && (int)newvalue > -1)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        picker.ctrPicker.SelectedIndex = (int)newvalue;

                        if (picker.ctrPicker.Items?.Count > 0 && picker.ctrPicker.Items?.Count >= (int)newvalue)
                        {
                            picker.lblDisplayData.Text = picker.ctrPicker.Items[picker.ctrPicker.SelectedIndex];
                        }
                    });
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// A null title is ignored, so the inner picker keeps its previous title.
        /// </summary>
        private static void OnTitleChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var picker = bindable as SyrorelBindablePicker;

            if (newvalue != null)
            {
                picker.ctrPicker.Title = newvalue.ToString();
            }
        }

        private static void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var thisElement = (SyrorelBindablePicker)bindable;

            var line = (bool)newValue;
            thisElement.lineColor.IsVisible = line;
        }

        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var thisElement = (SyrorelBindablePicker)bindable;

            var mode = (ColorLineEntry)newValue;
            switch (mode)
            {
                case ColorLineEntry.Yellow:
                    thisElement.lineColor.Color = thisElement.LineYellow;
                    break;
                case ColorLineEntry.Red:
                    thisElement.lineColor.Color = thisElement.LineRed;
                    break;
                // Any other enum value falls back to gray, the same as Gray.
                case ColorLineEntry.Gray:
                default:
                    thisElement.lineColor.Color = thisElement.LineGray;
                    break;
            }
        }

        private static void OnIconImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var element = (SyrorelBindablePicker)bindable;

            var icon = (ImageSource)newValue;
            element.imgIcon.Source = icon;
        }

        private static void OnIsVisibleIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var element = (SyrorelBindablePicker)bindable;

            var iconVisible = (bool)newValue;
            element.imgIcon.IsVisible = iconVisible;
        }

        /// <summary>
        /// Turning the option on inserts the localized prompt at position 0, shifting every
        /// existing row down by one, and leaves the label unchanged. Turning it off removes row 0
        /// only when it is exactly the prompt text, and blanks the label if it still shows the
        /// prompt.
        /// </summary>
        private static void OnIsAddPleaseSelectChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = bindable as SyrorelBindablePicker;

            var isAdd = (bool)newValue;
            if (isAdd)
            {
                picker.ctrPicker.Items?.Insert(0, StringResources.Form_picker_please_select);
            }
            else
            {
                if (picker.ctrPicker.Items[0] == StringResources.Form_picker_please_select)
                {
                    picker.ctrPicker.Items?.RemoveAt(0);
                }

                if (picker.lblDisplayData.Text == StringResources.Form_picker_please_select)
                {
                    picker.lblDisplayData.Text = "";
                }
            }
        }

        /// <summary>
        /// Only int values are applied. When the index actually changes, the inner picker's own
        /// event carries the change on to SelectedItem and SelectedIndexChanged.
        /// </summary>
        private static void OnPickerSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = bindable as SyrorelBindablePicker;

            if (picker != null && newValue is int index)
            {
                picker.ctrPicker.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Forwards the id to the inner picker, because that is the element that receives input.
        /// </summary>
        private static void OnPickerAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var thisElement = (SyrorelBindablePicker)bindable;

            var icon = (string)newValue;
            thisElement.ctrPicker.AutomationId = icon;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Reads the live inner index rather than the stored property value, and subtracts one when
        /// IsAddPleaseSelect reads true: an inner index of 3 gives 2, and an inner index of 0 gives
        /// -1. The setter only stores the value, which OnSelectedIndexChanged then applies.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (IsAddPleaseSelect)
                {
                    return (ctrPicker.SelectedIndex - 1);
                }
                return ctrPicker.SelectedIndex;
            }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public bool IsVisibleLine
        {
            get { return (bool)GetValue(IsVisibleLineProperty); }
            set { SetValue(IsVisibleLineProperty, value); }
        }

        public ColorLineEntry ModeLineColor
        {
            get { return (ColorLineEntry)GetValue(ModeLineColorProperty); }
            set { SetValue(ModeLineColorProperty, value); }
        }

        public ImageSource IconImage
        {
            get { return (ImageSource)GetValue(IconImageProperty); }
            set { SetValue(IconImageProperty, value); }
        }

        public bool IsVisibleIcon
        {
            get { return (bool)GetValue(IsVisibleIconProperty); }
            set { SetValue(IsVisibleIconProperty, value); }
        }

        public bool IsAddPleaseSelect
        {
            get { return (bool)GetValue(IsVisibleIconProperty); }
            set { SetValue(IsVisibleIconProperty, value); }
        }  

        public int PickerSelectedIndex
        {
            get { return (int)GetValue(PickerSelectedIndexProperty); }
            set { SetValue(PickerSelectedIndexProperty, value); }
        }

        public string PickerAutomationId
        {
            get { return (string)GetValue(PickerAutomationIdProperty); }
            set { SetValue(PickerAutomationIdProperty, value); }
        }

        #region "Event"

        /// <summary>
        /// Turns the inner index into SelectedItem, using the display string rather than the source
        /// object. When the index falls outside 0 to Count-1, for example -1 after the list is
        /// cleared, SelectedItem is set to null. Example: Items X, Y, Z with index 1 give
        /// SelectedItem "Y" and an event carrying ("Y", 1). Setting SelectedItem runs
        /// OnSelectedItemChanged, which looks the same string up again and refreshes the label.
        /// </summary>
        private void Picker_OnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                var thisPicker = (PickerPatching)sender;
                var selectedIndex = thisPicker.SelectedIndex;

                if (selectedIndex >= 0 && selectedIndex <= thisPicker.Items?.Count - 1)
                {
                    SelectedItem = thisPicker.Items[selectedIndex];
                }
                else
                {
                    SelectedItem = null;
                }

                SelectedIndexChanged?.Invoke(this, new SelectedIndexChangedEventArgs(SelectedItem, selectedIndex));
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Only the color change is inside the try. The PickerFocused invocation comes after it, so
        /// an exception thrown by a subscriber propagates to the caller.
        /// </summary>
        private void Picker_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                ModeLineColor = ColorLineEntry.Yellow;
            }
            catch (Exception ex) { }
            PickerFocused?.Invoke(sender, e);
        }

        /// <summary>
        /// Mirrors Picker_Focused: the line returns to gray, and PickerUnfocused is raised outside
        /// the try.
        /// </summary>
        private void Picker_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ModeLineColor = ColorLineEntry.Gray;
            }
            catch (Exception ex) { }
            PickerUnfocused?.Invoke(sender, e);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Carries the selected item text and the inner picker's raw index. The internal constructor
    /// means only this assembly creates these arguments, though both properties remain settable.
    /// </summary>
    public class SelectedIndexChangedEventArgs : EventArgs
    {
        internal SelectedIndexChangedEventArgs(object item, int index)
        {
            SelectedItem = item;
            SelectedIndex = index;
        }

        public object SelectedItem { get; set; }
        public int SelectedIndex { get; set; }
    }
}
