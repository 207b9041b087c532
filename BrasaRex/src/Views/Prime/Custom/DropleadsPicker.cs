/*
 * Builds a drop-down field from a Grid: a label shows the chosen text, an icon sits in a narrow
 * right column, a one-pixel line runs underneath, and a nearly invisible picker is laid over
 * everything to catch taps. Bindable properties push their values into these child views through
 * static change callbacks. When the inner picker's selection changes, the control updates
 * SelectedItem and PickerSelectedIndex and raises its own SelectedIndexChanged event. Focus on the
 * picker turns the underline yellow, and losing focus turns it gray, before the focus events are
 * passed on. Most callbacks swallow any exception, so a failed update leaves the view unchanged
 * instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.UIPatching;
using BrasaRex.SAL;
using BrasaRex.Resources;

namespace BrasaRex.Views.Prime.Custom
{
    public class DropleadsPicker : Grid
    {
        /// <summary>
        /// The inner picker that holds the item strings and the real selection; SelectedIndex and
        /// the label text are both derived from it.
        /// </summary>
        public PickerPatching ctrPicker;
        BoxView lineColor;
        Image imgIcon;
        public Label lblDisplayData;

        /// <summary>
        /// These colours are looked up from the application resources once per instance, when the
        /// control is created, and are later used by OnModeLineColorChanged.
        /// </summary>
        Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        Color LineRed = (Color)Application.Current.Resources["RedColor"];
        Color BlackColor = (Color)Application.Current.Resources["BlackColor"];
        Thickness _marginIcon = new Thickness(0, 0, 20, 0);

        #region ** BindableProperty ** //

        /// <summary>
        /// Setting ItemsSource rebuilds the picker's item list from scratch and picks a starting
        /// selection; see OnItemsSourceChanged.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create
            (propertyName: nameof(ItemsSource),
            returnType: typeof(IEnumerable),
            declaringType: typeof(DropleadsPicker),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create
            (propertyName: nameof(SelectedItem),
             returnType: typeof(object),
             declaringType: typeof(DropleadsPicker),
             defaultValue: null,
             defaultBindingMode: BindingMode.OneWay,
             propertyChanged: OnSelectedItemChanged);
        /// <summary>
        /// Typed as object but cast to int wherever it is read. The default of -1 means no preset
        /// index, so loading items keeps index 0.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create
         (propertyName: nameof(SelectedIndex),
          returnType: typeof(object),
          declaringType: typeof(DropleadsPicker),
          defaultValue: -1,
          defaultBindingMode: BindingMode.OneWay,
          propertyChanged: OnSelectedIndexChanged);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create
             (propertyName: nameof(Title),
              returnType: typeof(string),
              declaringType: typeof(DropleadsPicker),
              defaultValue: null,
              defaultBindingMode: BindingMode.OneWay,
              propertyChanged: OnTitleChanged);

        public static readonly BindableProperty IsVisibleLineProperty = BindableProperty.Create
             (propertyName: nameof(IsVisibleLine),
              returnType: typeof(bool),
              declaringType: typeof(DropleadsPicker),
              defaultValue: true,
              defaultBindingMode: BindingMode.OneWay,
              propertyChanged: OnIsVisibleLineChanged);
        public static readonly BindableProperty ModeLineColorProperty = BindableProperty.Create
            (propertyName: nameof(ModeLineColor),
             returnType: typeof(ColorLineEntry),
             declaringType: typeof(DropleadsPicker),
             defaultValue: ColorLineEntry.Gray,
             defaultBindingMode: BindingMode.OneWay,
             propertyChanged: OnModeLineColorChanged);

        /// <summary>
        /// The default ImageSource is created once, when this static field is set up, and the same
        /// object is the default for every instance.
        /// </summary>
        public static readonly BindableProperty IconImageProperty = BindableProperty.Create
             (propertyName: nameof(IconImage),
              returnType: typeof(ImageSource),
              declaringType: typeof(DropleadsPicker),
              defaultValue: ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_yellow.png"),
              defaultBindingMode: BindingMode.OneWay,
              propertyChanged: OnIconImageChanged);

        public static readonly BindableProperty IsVisibleIconProperty = BindableProperty.Create
             (propertyName: nameof(IsVisibleIcon),
              returnType: typeof(bool),
              declaringType: typeof(Image),
              defaultValue: true,
              defaultBindingMode: BindingMode.OneWay,
              propertyChanged: OnIsVisibleIconChanged); 
        
        /// <summary>
        /// When true, a localized placeholder string is inserted as the first picker item, shifting
        /// every real item up by one.
        /// </summary>
        public static readonly BindableProperty IsAddPleaseSelectProperty = BindableProperty.Create
             (propertyName: nameof(IsAddPleaseSelect),
              returnType: typeof(bool),
              declaringType: typeof(Image),
              defaultValue: false,
              defaultBindingMode: BindingMode.OneWay,
              propertyChanged: OnIsAddPleaseSelectChanged);

        /// <summary>
        /// Mirrors the inner picker's index, including the placeholder slot, and setting it moves
        /// the picker to that index.
        /// </summary>
        public static readonly BindableProperty PickerSelectedIndexProperty = BindableProperty.Create
             (propertyName: nameof(PickerSelectedIndex),
              returnType: typeof(int),
              declaringType: typeof(DropleadsPicker),
              defaultValue: 0,
              defaultBindingMode: BindingMode.OneWay,
              propertyChanged: OnPickerSelectedIndexChanged);

        public static readonly BindableProperty PickerAutomationIdProperty = BindableProperty.Create
                      (propertyName: nameof(PickerAutomationId),
                       returnType: typeof(string),
                       declaringType: typeof(DropleadsPicker),
                       defaultValue: "",
                       defaultBindingMode: BindingMode.OneWay,
                       propertyChanged: OnPickerAutomationIdChanged);
        #endregion

        #region ** Construct **  //

        public DropleadsPicker()
        {
            try
            {
                RowSpacing = 0;
                ColumnSpacing = 0;

                // Two rows: a star-sized content row and a 1-unit row for the underline. Two
                // columns: the label area takes the rest of the width, and the icon gets 35 units.
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star), });
                RowDefinitions.Add(new RowDefinition { Height = 1 });

                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star), });
                ColumnDefinitions.Add(new ColumnDefinition { Width = 35 });

                // Opacity 0.1 together with the transparent text below keeps the native picker
                // almost invisible, so the label shows the text while the picker still receives
                // taps.
                ctrPicker = new PickerPatching
                {
                    Margin = new Thickness(0),
                    Opacity = 0.1,
                };
                // Subscribed before the lambda added further down, so SelectedItem and the public
                // event are updated first, and then PickerSelectedIndex is mirrored.
                ctrPicker.SelectedIndexChanged += Picker_OnSelectedIndexChanged;
                ctrPicker.Focused += Picker_Focused;
                ctrPicker.Unfocused += Picker_Unfocused;

                #region ** debug code ** //

                ctrPicker.TextColor = Color.Transparent;
                ctrPicker.FontSize = 17;

                #endregion

                // IsVisibleLine still returns its default (true) at this point. Later changes
                // reach the line only through OnIsVisibleLineChanged.
                lineColor = new BoxView
                {
                    Color = LineGray,
                    HeightRequest = 1,
                    IsVisible = IsVisibleLine,
                    Margin = new Thickness(0, 0, 10, 0),
                };

                // Source and IsVisible take the bindable defaults here. Later changes arrive
                // through OnIconImageChanged and OnIsVisibleIconChanged.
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

                lblDisplayData = new Label
                {
                    Text = "",
                    FontSize = 17,
                    Margin = new Thickness(10, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                lblDisplayData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyMedium");
                lblDisplayData.TextColor = (Color)Application.Current.Resources["KSEANPRedeemGrey"];

                StackLayout stNameJobPosition = new StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    Margin = new Thickness(0, 5, 0, 0),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Start
                };

                stNameJobPosition.Children.Add(imgIcon);

                // Attaches this control's SelectedIndex property to the inner picker object, bound
                // to a SelectedIndex path on the picker's binding context. OnSelectedIndexChanged
                // then receives the picker as its bindable, and its null check skips that case.
                ctrPicker.SetBinding(SelectedIndexProperty, "SelectedIndex");
                ctrPicker.SelectedIndexChanged += (sender, e) =>
                {
                    // The value written back through OnPickerSelectedIndexChanged equals the
                    // picker's current index, and a bindable property does not raise a change for
                    // an equal value, so this does not loop.
                    this.PickerSelectedIndex = ctrPicker.SelectedIndex;
                };

                Children.Add(lblDisplayData, 0, 0);
                Children.Add(stNameJobPosition, 1, 0);

                Children.Add(lineColor, 0, 1);
                SetColumnSpan(lineColor, 2);

                // Added last so it sits above the label and the icon in the Grid's drawing order.
                // It spans both rows and both columns, so a tap anywhere on the field opens it.
                Children.Add(ctrPicker, 0, 0);
                SetColumnSpan(ctrPicker, 2);
                SetRowSpan(ctrPicker, 2);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region ** BindableProperty Changed Method ** //

        static void OnItemsSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                var control = bindable as DropleadsPicker;

                // Clears the old entries first, so any placeholder inserted earlier by
                // IsAddPleaseSelect is lost when ItemsSource is set afterwards.
                control.ctrPicker.Items?.Clear();

                var items = newvalue as IEnumerable;
                if (newvalue != null)
                {
                    foreach (var item in items)
                    {
                        // A PickerChoice contributes its Thai label when the current language is
                        // "th" and its English label otherwise. Any other item contributes its
                        // ToString text.
                        if (item is PickerChoice pickerChoices)
                        {
                            PickerChoice pickerChoice = item as PickerChoice;
                            var displayItem = "";
                            if (PrinoMex.Current.Language == "th")
                                displayItem = pickerChoice.LabelTH;
                            else
                                displayItem = pickerChoice.LabelEN;


                            control.ctrPicker.Items?.Add(displayItem);
                        }
                        else
                        {
                            control.ctrPicker.Items?.Add(item.ToString());
                        }
                    }

                    // Example: items A, B, C with SelectedIndex still -1 leaves index 0 and label
                    // "A". With SelectedIndex set to 2 first, the picker moves from 0 to 2 and the
                    // label reads "C".
                    if (control.ctrPicker.Items?.Count > 0)
                        control.ctrPicker.SelectedIndex = 0;

                    // SelectedIndex is read from the bindable value the caller set, not back from
                    // the picker, which was just set to 0, so a preset index is applied here.
                    if ((int)control.GetValue(SelectedIndexProperty) > (-1))
                        control.ctrPicker.SelectedIndex = (int)control.GetValue(SelectedIndexProperty);

                    if (control.ctrPicker.Items?.Count > 0)
                        control.lblDisplayData.Text = control.ctrPicker.Items[control.ctrPicker.SelectedIndex];
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Matches by text: the new value's ToString is looked up among the picker's strings.
        /// Picker_OnSelectedIndexChanged stores the item string itself, so that round trip finds
        /// the same index again.
        /// </summary>
        static void OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                var control = bindable as DropleadsPicker;

                if (newvalue != null)
                {
                    control.ctrPicker.SelectedIndex = control.ctrPicker.Items.IndexOf(newvalue.ToString());

                    if (control.ctrPicker.Items?.Count > 0)
                        control.lblDisplayData.Text = control.ctrPicker.Items[control.ctrPicker.SelectedIndex];
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Reached when SelectedIndex is set on this control. Values of -1 or below are ignored, so
        /// clearing the selection must go through the picker or through PickerSelectedIndex.
        /// </summary>
        static void OnSelectedIndexChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                var control = bindable as DropleadsPicker;

                if (control != null && newvalue != null && (int)newvalue > -1)
                {
                    // The picker and label are updated on the main thread. The update runs after
                    // this callback returns, not during the SetValue call.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        control.ctrPicker.SelectedIndex = (int)newvalue;

                        if (control.ctrPicker.Items?.Count > 0 && control.ctrPicker.Items?.Count >= (int)newvalue)
                            control.lblDisplayData.Text = control.ctrPicker.Items[control.ctrPicker.SelectedIndex];
                    });
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A null title is ignored, so the picker keeps its previous title.
        /// </summary>
        static void OnTitleChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as DropleadsPicker;
            if (newvalue != null)
            {
                control.ctrPicker.Title = newvalue.ToString();
            }
        }

        static void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            DropleadsPicker control = (DropleadsPicker)bindable;

            bool isVisibleLine = (bool)newValue;
            control.lineColor.IsVisible = isVisibleLine;
        }

        /// <summary>
        /// Any value other than Yellow or Red, Gray included, falls to gray.
        /// </summary>
        static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            DropleadsPicker control = (DropleadsPicker)bindable;

            var mode = (ColorLineEntry)newValue;
            switch (mode)
            {
                case ColorLineEntry.Yellow:
                    control.lineColor.Color = control.LineYellow;
                    break;

                case ColorLineEntry.Red:
                    control.lineColor.Color = control.LineRed;
                    break;

                case ColorLineEntry.Gray:
                default:
                    control.lineColor.Color = control.LineGray;
                    break;
            }
        }

        static void OnIconImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            DropleadsPicker control = (DropleadsPicker)bindable;

            ImageSource iconImage = (ImageSource)newValue;
            control.imgIcon.Source = iconImage;
        }

        static void OnIsVisibleIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            DropleadsPicker control = (DropleadsPicker)bindable;

            var isVisibleIcon = (bool)newValue;
            control.imgIcon.IsVisible = isVisibleIcon;
        }

        /// <summary>
        /// When enabled, the placeholder goes in at index 0, so index 2 in the picker means the
        /// second real item. When disabled, the placeholder is removed only if it is still the
        /// first entry, and a label that shows it is blanked.
        /// </summary>
        static void OnIsAddPleaseSelectChanged(BindableObject bindable, object oldValue, object newValue)
        {
            DropleadsPicker control = (DropleadsPicker)bindable;

            if((bool)newValue == true)
            {
                control.ctrPicker.Items?.Insert(0, StringResources.Form_picker_please_select);
            }
            else
            {
                if(control.ctrPicker.Items[0] == StringResources.Form_picker_please_select)
                    control.ctrPicker.Items?.RemoveAt(0);

                if(control.lblDisplayData.Text == StringResources.Form_picker_please_select)
                    control.lblDisplayData.Text = "";
            }
        }

        /// <summary>
        /// Only an int moves the picker. Setting the value the picker already holds changes
        /// nothing, because the bindable property does not raise a change for an equal value.
        /// </summary>
        static void OnPickerSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as DropleadsPicker;
            if (control != null && newValue is int index)
            {
                control.ctrPicker.SelectedIndex = index;
            }
        }

        static void OnPickerAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            DropleadsPicker control = (DropleadsPicker)bindable;

            var pickerAutomationId = (string)newValue;
            control.ctrPicker.AutomationId = pickerAutomationId;
        }



        #endregion

        #region ** BindableProperty Get and Set value ** //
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
        /// The getter reads the live picker rather than the bindable value and subtracts the
        /// placeholder slot. Example: with IsAddPleaseSelect true and picker index 3, it returns 2.
        /// With the placeholder itself selected, it returns -1.
        /// </summary>
        public int SelectedIndex
        {
            // The setter does not subtract anything, so a value assigned here is passed through
            // OnSelectedIndexChanged to the picker unchanged.
            get => IsAddPleaseSelect ? ctrPicker.SelectedIndex - 1 : ctrPicker.SelectedIndex;
            set => SetValue(SelectedIndexProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public bool IsVisibleLine
        {
            get => (bool)GetValue(IsVisibleLineProperty);
            set => SetValue(IsVisibleLineProperty, value);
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
            get => (bool)GetValue(IsVisibleIconProperty);
            set => SetValue(IsVisibleIconProperty, value);
        }

        public bool IsAddPleaseSelect
        {
            get => (bool)GetValue(IsAddPleaseSelectProperty);
            set => SetValue(IsAddPleaseSelectProperty, value);
        }

        public int PickerSelectedIndex
        {
            get => (int)GetValue(PickerSelectedIndexProperty);
            set => SetValue(PickerSelectedIndexProperty, value);
        }

        public string PickerAutomationId
        {
            get => (string)GetValue(PickerAutomationIdProperty);
            set => SetValue(PickerAutomationIdProperty, value);
        }

        #endregion

        #region ** Event ** //
        public event EventHandler<SelectedIndexChangedEventArgs> SelectedIndexChanged;
        public event EventHandler<FocusEventArgs> PickerFocused;
        public event EventHandler<FocusEventArgs> PickerUnfocused;
        /// <summary>
        /// Runs for every picker selection change, whether a user picks an item or code sets the
        /// index.
        /// </summary>
        void Picker_OnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                var picker = (PickerPatching)sender;

                int selectedIndex = picker.SelectedIndex;

                // An index of -1 means nothing is selected. It, or an index past the last item,
                // gives a null SelectedItem. Otherwise SelectedItem becomes the displayed string,
                // not the original ItemsSource object.
                if (selectedIndex < 0 || selectedIndex > picker.Items?.Count - 1)
                    SelectedItem = null;
                else
                    SelectedItem = picker.Items[selectedIndex];

                // The event is raised with this control as sender and carries the raw picker
                // index, which counts the placeholder when one is present.
                SelectedIndexChanged?.Invoke(this, new SelectedIndexChangedEventArgs(SelectedItem, selectedIndex));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The underline turns yellow while the picker has focus. The focus event is then forwarded
        /// with the inner picker, not this control, as the sender.
        /// </summary>
        void Picker_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                ModeLineColor = ColorLineEntry.Yellow;
            }
            catch (Exception)
            {
            }

            PickerFocused?.Invoke(sender, e);
        }

        /// <summary>
        /// Restores the gray underline when focus is lost, then forwards the event with the inner
        /// picker as the sender.
        /// </summary>
        void Picker_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ModeLineColor = ColorLineEntry.Gray;
            }
            catch (Exception)
            {
            }

            PickerUnfocused?.Invoke(sender, e);
        }
        #endregion
    }

    /// <summary>
    /// Carries the selected item string (or null) and the raw picker index. The constructor is
    /// internal, so these arguments are created by this control when it raises
    /// SelectedIndexChanged.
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
