/*
 * Draws a two-row picker field: row 0 holds the value and placeholder labels plus a drop-down
 * icon, and row 1 holds an underline. A nearly invisible Picker is stretched over the whole grid
 * to take every touch. Bindable properties push changes into the child views through static change
 * callbacks. ItemsSource fills the inner picker with strings, and SelectedItem or SelectedIndex
 * move its selection and copy the chosen string into lblDisplayData. When the inner picker's
 * selection changes, SelectedItem is set to the chosen string and SelectedIndexChanged is raised;
 * focus turns the underline yellow and unfocus turns it gray.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.UIPatching;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrasaRex.Views.DigitalLending.Custom
{
    /// <summary>
    /// DO NOT USE THIS PICKER, BUGGỸ!!!!!!!!!!!!!, should <a href="https://forums.xamarin.com/discussion/76299/problem-with-two-way-bindings-of-a-grids-bound-child-property">bind like this</a>.
    /// </summary>
    public class DglBindablePicker : Grid
    {
        #region Color
        /// <summary>
        /// These colors are looked up in Application.Current.Resources by key when each instance is
        /// created, so the application's resources must already hold these keys. Field initializers
        /// run before the constructor body, so a lookup failure here is not caught by the
        /// constructor's try block.
        /// </summary>
        public new Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public new Color LineGray = (Color)Application.Current.Resources["LineSeparatorColor"];
        public new Color LineRed = (Color)Application.Current.Resources["RedColor"];
        public new Color BlackColor = (Color) Application.Current.Resources["BlackColor"];
        public new Color WarmGrayColor = (Color) Application.Current.Resources["WarmGrayColor"];
        #endregion
        
        #region UI Objects
        /// <summary>
        /// The real input control, kept almost transparent. Its Items hold display strings, not the
        /// objects from ItemsSource, so every selection lookup in this class works on text.
        /// </summary>
        public PickerPatching ctrPicker;
        public BoxView lineColor;
        public Image dashLine;
        public Image imgIcon;
        public Label lblDisplayData;
        public Label lblDisplayPlaceholder;
        #endregion
        
        /// <summary>
        /// Raised from Picker_OnSelectedIndexChanged after SelectedItem has been updated, carrying
        /// the chosen string (or null) and the inner picker's index.
        /// </summary>
        public event EventHandler<SelectedIndexChangedEventArgs> SelectedIndexChanged;
        /// <summary>
        /// Forwarded from the inner picker's focus events after the underline color has been
        /// switched.
        /// </summary>
        public event EventHandler<FocusEventArgs> PickerFocused;
        public event EventHandler<FocusEventArgs> PickerUnfocused;

        
        
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DglBindablePicker), propertyChanged: OnItemsSourceChanged, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(DglBindablePicker), propertyChanged: OnSelectedItemChanged, defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// The value is typed as object with a default of -1, so the callbacks cast or
        /// pattern-match it to int before use.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(object), typeof(DglBindablePicker), -1, propertyChanged: OnSelectedIndexChanged, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(DglBindablePicker), propertyChanged: OnTitleChanged, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(DglBindablePicker), propertyChanged: OnPlaceholderChanged, defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Defaults to true, so the solid underline shows unless turned off.
        /// </summary>
        public static readonly BindableProperty IsVisibleLineProperty = BindableProperty.Create(nameof(IsVisibleLine), typeof(bool), typeof(DglBindablePicker), true, propertyChanged: OnIsVisibleLineChanged, defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Defaults to false, so the dashed line stays hidden and the normal drop-down icon is
        /// used.
        /// </summary>
        public static readonly BindableProperty IsDashLineProperty = BindableProperty.Create("IsDashLine", typeof(bool), typeof(DglBindablePicker), false, propertyChanged: OnIsDashLineChanged, defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Gray is the resting color; focus handling switches between Yellow and Gray.
        /// </summary>
        public static readonly BindableProperty ModeLineColorProperty = BindableProperty.Create(nameof(ModeLineColor), typeof(ColorLineEntry), typeof(DglBindablePicker), ColorLineEntry.Gray, propertyChanged: OnModeLineColorChanged, defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// The default drop-down icon is loaded from an embedded resource; OnIsDashLineChanged
        /// swaps between it and a gray variant.
        /// </summary>
        public static readonly BindableProperty IconImageProperty = BindableProperty.Create(nameof(IconImage), typeof(ImageSource), typeof(DglBindablePicker), ImageSource.FromResource("BrasaRex.Images.DigitalLending.utilityDropDown.png"), propertyChanged: OnIconImageChanged, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty IsVisibleIconProperty = BindableProperty.Create(nameof(IsVisibleIcon), typeof(bool), typeof(Image), true, propertyChanged: OnIsVisibleIconChanged, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Builds the layout: row 0 is 50 units high for content and row 1 is 1 unit for the
        /// underline. Column 0 takes the remaining width and column 1 is a fixed 37 units for the
        /// icon. Any exception during construction is swallowed, leaving a partly built control.
        /// </summary>
        public DglBindablePicker()
        {
            try
            {
                RowSpacing = 0;
                ColumnSpacing = 0;
                RowDefinitions.Add(new RowDefinition() { Height = 50 });
                RowDefinitions.Add(new RowDefinition()
                    { Height = 1 });
                ColumnDefinitions.Add(new ColumnDefinition()
                    { Width = new GridLength(1, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition()
                    { Width = 37 });
                
                // Opacity 0.1 together with the transparent text color hides the native picker's
                // own text while it still receives taps; the visible value comes from
                // lblDisplayData instead.
                ctrPicker = new PickerPatching
                {
                    Margin = new Thickness(0),
                    Opacity = 0.1,
                };
                ctrPicker.SelectedIndexChanged += Picker_OnSelectedIndexChanged;
                ctrPicker.Focused += Picker_Focused;
                ctrPicker.Unfocused += Picker_Unfocused;
                ctrPicker.TextColor = Color.Transparent;
                ctrPicker.SetBinding(SelectedIndexProperty, nameof(SelectedIndex));
                
                // The visibility values read here are the property defaults at construction time
                // (line shown, dash hidden); later changes arrive only through the change
                // callbacks.
                lineColor = new BoxView()
                {
                    Color = LineGray,
                    HeightRequest = 1,
                    IsVisible = IsVisibleLine
                };
                
                // The dashed line shows only when both the line and the dash mode are on, the same
                // rule OnIsDashLineChanged applies.
                dashLine = new Image()
                {
                    Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.dashline.png"),
                    Aspect = Aspect.Fill,
                    IsVisible = IsVisibleLine && IsDashleLine
                };
                
                // The icon is 17 by 17 and centered in the 37-unit column; its source starts as
                // the IconImage default.
                imgIcon = new Image()
                {
                    Source = IconImage,
                    WidthRequest = 17,
                    HeightRequest = 17,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    IsVisible = IsVisibleIcon
                };
                
                // This label shows the current selection's text; the change callbacks write it,
                // not a binding.
                lblDisplayData = new CustomLabel
                {
                    Text = "",
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Fill,
                    IsEllipsize = true
                };
                lblDisplayData.SetDynamicResource(StyleProperty, "Style-Label-MainBodyMedium");
                lblDisplayData.TextColor = BlackColor;

                lblDisplayPlaceholder = new CustomLabel
                {
                    Text = "",
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Fill,
                    IsEllipsize = true
                };
                lblDisplayPlaceholder.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
                lblDisplayPlaceholder.TextColor = WarmGrayColor;
                // The placeholder label starts hidden; OnPlaceholderChanged only sets its text and
                // never changes its visibility.
                lblDisplayPlaceholder.IsVisible = false;

                // The right padding of 20 keeps the icon away from the edge within the 37-unit
                // column.
                var stackIconLayout = new StackLayout()
                {
                    Padding = new Thickness(0,0,20,0),
                    Margin = new Thickness(0),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };
                
                //Label must the first child in grid in case display mode not sit on the line
                Children.Add(lblDisplayData, 0, 0);
                // Both labels share cell (0,0) and overlap, so only one should be visible at a
                // time.
                Children.Add(lblDisplayPlaceholder, 0, 0);
                
                stackIconLayout.Children.Add(imgIcon);
                Children.Add(stackIconLayout, 1, 0);
                
                // The solid line and the dashed image both sit in row 1 across both columns. The
                // dashed image is added later, so it is drawn over the solid line when both are
                // visible.
                Children.Add(lineColor, 0, 1);
                SetColumnSpan(lineColor, 2); 
                
                Children.Add(dashLine, 0, 1);
                SetColumnSpan(dashLine, 2);
                
                //Picker must the last child in grid to catch all touch event.
                Children.Add(ctrPicker,0,0);
                // Spanning 2 columns and 2 rows makes the whole 51-unit-high control tappable,
                // including the icon and the underline.
                SetColumnSpan(ctrPicker,2);
                SetRowSpan(ctrPicker,2);
            }
            catch (Exception)
            {
                // ignored
            }
        }
        
        /// <summary>
        /// Rebuilds the inner picker's Items from the new source. A PickerChoice item contributes
        /// LabelTH when PrinoMex.Current.Language is "th" and LabelEN otherwise. Any other item
        /// contributes its Helper.ObjToStr text. Errors are swallowed, so a failure partway leaves
        /// a partial list.
        /// </summary>
        private static void OnItemsSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                DglBindablePicker control = bindable as DglBindablePicker;
                control.ctrPicker.Items.Clear();

                var itemSource = (IEnumerable)newvalue;
                // A null source leaves the picker empty and lblDisplayData unchanged.
                if (newvalue != null)
                {
                    foreach (var display in itemSource)
                    {
                        if (display is PickerChoice)
                        {
                            PickerChoice item = display as PickerChoice;
                            string labelContent = PrinoMex.Current.Language == "th" ? item.LabelTH : item.LabelEN;
                            control.ctrPicker.Items.Add(labelContent);
                        }
                        else
                        {
                            control.ctrPicker.Items.Add(Helper.ObjToStr(display));
                        }
                    }
                
                    if (control.ctrPicker.Items.Count > 0) 
                    {
                        // The first item is selected by default. Each selection change goes
                        // through Picker_OnSelectedIndexChanged and writes SelectedItem.
                        control.ctrPicker.SelectedIndex = 0;
                    }
                
                    // The stored bindable value is read through GetValue rather than the
                    // SelectedIndex getter, which returns the inner picker's index. Example: if
                    // SelectedIndex was set to 2 before three items arrive, the selection moves 0
                    // then 2 and the label shows the third string.
                    if (control.GetValue(SelectedIndexProperty) is int storedIndex && storedIndex > -1)
                    {
                        control.ctrPicker.SelectedIndex = storedIndex;
                    }
                
                    if (control.ctrPicker.Items.Count > 0) 
                    {
                        // Copies the selected item's text into the visible label, because the
                        // inner picker's own text is hidden.
                        control.lblDisplayData.Text = control.ctrPicker.Items[control.ctrPicker.SelectedIndex];
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }
        
        /// <summary>
        /// Matches by text: the new value is turned into a string with Helper.ObjToStr and looked
        /// up in Items, and with duplicate strings the first match wins. Example: with Items
        /// ["A","B"], setting "B" selects index 1 and shows "B"; setting "C" gives -1 and clears
        /// the label. A null value changes nothing.
        /// </summary>
        private static void OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                DglBindablePicker control = bindable as DglBindablePicker;
                if (newvalue != null)
                {
                    // Picker_OnSelectedIndexChanged sets SelectedItem to Items[index], which
                    // re-enters this callback. The lookup then finds the same index, so the
                    // selection does not move again unless an earlier duplicate string exists.
                    control.ctrPicker.SelectedIndex = control.ctrPicker.Items.IndexOf(Helper.ObjToStr(newvalue));
                    if (control.ctrPicker.SelectedIndex >= 0)
                    {
                        control.lblDisplayData.Text = control.ctrPicker.Items[control.ctrPicker.SelectedIndex];
                    }
                    else
                    {
                        control.lblDisplayData.Text = "";
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }
        
        /// <summary>
        /// A null or negative index is ignored, so setting -1 does not clear the current selection.
        /// Otherwise, the selection and label update are queued on the main thread and run after
        /// this callback returns.
        /// </summary>
        private static void OnSelectedIndexChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                DglBindablePicker picker = bindable as DglBindablePicker;
                if (picker != null && newvalue != null && (int)newvalue > -1) 
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        picker.ctrPicker.SelectedIndex = (int)newvalue;
                        // The check needs a non-empty list before the label is indexed by the
                        // picker's current selection.
                        if(picker.ctrPicker.Items.Count > 0 && picker.ctrPicker.Items.Count >= (int)newvalue)
                            picker.lblDisplayData.Text = picker.ctrPicker.Items[picker.ctrPicker.SelectedIndex];
                    });
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }
        
        /// <summary>
        /// Passes the title to the native picker; a null title leaves the previous one in place.
        /// </summary>
        private static void OnTitleChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            DglBindablePicker control = bindable as DglBindablePicker;
            if (newvalue != null)
            {
                control.ctrPicker.Title = Helper.ObjToStr(newvalue);
            }
        }
        
        /// <summary>
        /// Copies the placeholder text into the hidden placeholder label; a null value leaves the
        /// old text.
        /// </summary>
        private static void OnPlaceholderChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            DglBindablePicker control = bindable as DglBindablePicker;
            if (newvalue != null)
            {
                control.Placeholder = Helper.ObjToStr(newvalue);
                control.lblDisplayPlaceholder.Text = control.Placeholder;
            }
        }
        
        /// <summary>
        /// Only the solid underline is toggled here; the dashed line's visibility is recomputed
        /// only when IsDashLine changes.
        /// </summary>
        private static void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (DglBindablePicker)bindable;
            var isVisibleLine = (bool)newValue;
            control.lineColor.IsVisible = isVisibleLine;
        }
        
        /// <summary>
        /// Shows the dashed line only when the solid line is also enabled. It also swaps the icon
        /// to a gray variant in dash mode and back to the normal drop-down image otherwise,
        /// replacing any custom IconImage.
        /// </summary>
        private static void OnIsDashLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (DglBindablePicker)bindable;
            var isDashLine = (bool)newValue;
            control.dashLine.IsVisible = control.IsVisibleLine && isDashLine;

            if (isDashLine)
            {
                control.imgIcon.Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.utilityDropDownGray.png");
            }
            else
            {
                control.imgIcon.Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.utilityDropDown.png");
            }
        }
        
        /// <summary>
        /// Maps the mode to a color: Yellow and Red use their resource colors, and any other value
        /// falls back to gray.
        /// </summary>
        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (DglBindablePicker)bindable;
            switch ((ColorLineEntry)newValue)
            {
                case ColorLineEntry.Yellow:
                    control.lineColor.Color = control.LineYellow;
                    break;
                case ColorLineEntry.Red:
                    control.lineColor.Color = control.LineRed;
                    break;
                default:
                    control.lineColor.Color = control.LineGray;
                    break;
            }
        }
        
        /// <summary>
        /// Replaces the icon source directly; OnIsDashLineChanged later overwrites it when dash
        /// mode changes.
        /// </summary>
        private static void OnIconImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (DglBindablePicker)bindable;
            var imageSource = (ImageSource) newValue;
            control.imgIcon.Source = imageSource;
        }
        
        private static void OnIsVisibleIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (DglBindablePicker)bindable;
            var isVisibleIcon = (bool) newValue;
            control.imgIcon.IsVisible = isVisibleIcon;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
        
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// The getter returns the inner picker's live index, while the setter goes through the
        /// bindable property and its deferred main-thread update. Reading right after a set can
        /// therefore still return the old index.
        /// </summary>
        public new int SelectedIndex
        {
            get => ctrPicker.SelectedIndex;
            set => SetValue(SelectedIndexProperty, value);
        }
        
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        
        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }
        
        public bool IsVisibleLine
        {
            get => (bool)GetValue(IsVisibleLineProperty);
            set => SetValue(IsVisibleLineProperty, value);
        }

        /// <summary>
        /// Wraps IsDashLineProperty under this name, so code setting it gets the dash and icon
        /// behavior from OnIsDashLineChanged.
        /// </summary>
        public bool IsDashleLine
        {
            get => (bool)GetValue(IsDashLineProperty);
            set => SetValue(IsDashLineProperty, value);
        }
        
        public ColorLineEntry ModeLineColor
        {
            get => (ColorLineEntry)GetValue(ModeLineColorProperty);
            set => SetValue(ModeLineColorProperty, value);
        }
        
        public ImageSource IconImage
        {
            get => (ImageSource)GetValue(IconImageProperty);
            set => SetValue(IconImageProperty, value);
        }

        public bool IsVisibleIcon
        {
            get => (bool) GetValue(IsVisibleIconProperty);
            set =>  SetValue(IsVisibleIconProperty,value) ;
        }
        
        /// <summary>
        /// Runs when the inner picker's selection changes, whether by the user or by the callbacks
        /// above. An index outside 0 to Count-1, such as -1 after the items are cleared, sets
        /// SelectedItem to null; otherwise it is set to the chosen string. In both cases
        /// SelectedIndexChanged is then raised with that item and the raw index.
        /// </summary>
        void Picker_OnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                var picker = (PickerPatching)sender;
                var selectedIndex = picker.SelectedIndex;
                if (selectedIndex < 0 || selectedIndex > picker.Items.Count - 1)
                {
                    SelectedItem = null;
                }
                else
                {
                    SelectedItem = picker.Items[selectedIndex];
                }
                SelectedIndexChanged?.Invoke(this, new SelectedIndexChangedEventArgs(SelectedItem, selectedIndex));
            }
            catch (Exception)
            {
                // ignored
            }
        }
        
        /// <summary>
        /// Focus turns the underline yellow. The event is forwarded with the inner picker as
        /// sender, and outside the try, so a subscriber's exception propagates.
        /// </summary>
        void Picker_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                this.ModeLineColor = ColorLineEntry.Yellow;
            }
            catch (Exception)
            {
                // ignored
            }

            PickerFocused?.Invoke(sender, e);
        }
        
        /// <summary>
        /// Unfocus always resets the underline to gray, replacing any Red set by the caller while
        /// the picker was focused.
        /// </summary>
        void Picker_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                this.ModeLineColor = ColorLineEntry.Gray;
            }
            catch (Exception)
            {
                // ignored
            }

            PickerUnfocused?.Invoke(sender, e);
        }
    }
}
