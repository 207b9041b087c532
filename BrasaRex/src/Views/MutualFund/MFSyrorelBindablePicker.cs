/*
 * Builds a selection control from a Grid: a label shows the chosen text, and an almost invisible
 * Picker is laid over the whole control to take the taps and hold the item list. Property handlers
 * push bindable values into the inner Picker, the label, the underline BoxView, the icon and the
 * button. The inner Picker's SelectedIndexChanged writes the chosen text back into SelectedItem
 * and PickerSelectedIndex and re-raises the change as this control's own event. The order in which
 * properties are set matters: assigning ItemsSource clears every entry, including a please-select
 * entry added earlier by IsAddPleaseSelect. DataModel and DataDetailModel are a grouped collection
 * of display strings built from mutual fund statement rows.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using System.Collections.ObjectModel;

namespace BrasaRex.Views.MutualFund
{
    /// <summary>
    /// Grouped list source: an observable list of display rows with a header string, so each Add
    /// raises its own CollectionChanged notification.
    /// </summary>
    public class DataModel : ObservableCollection<DataDetailModel>
    {
        public string GroupHeader { get; set; }

        /// <summary>
        /// Adds items one at a time through Add, so listeners get one notification per item rather
        /// than a single batch.
        /// </summary>
        public void AddRange(IEnumerable<DataDetailModel> collection)
        {
            foreach (DataDetailModel i in collection)
            {
                Add(i);
            }
        }

        /// <summary>
        /// Turns statement entities into display rows. A number that decimal.Parse cannot read
        /// throws out of this method, leaving the rows added before it in the collection.
        /// </summary>
        public void AddRange(IEnumerable<MutualFundStatementEntity> collection)
        {
            foreach (MutualFundStatementEntity i in collection)
            {
                // Entries without a statement date are skipped entirely, so the result can be
                // shorter than the input.
                if (i.StatementDate.HasValue)
                {
                    var m = new DataDetailModel();
                    // A null or empty unit change leaves UnitBalance at its default empty string;
                    // decimal.Parse reads the value with the current culture's number format.
                    if (!i.UnitIncDec.IsNullOrEmpty())
                    {
                        m.UnitBalance = decimal.Parse(i.UnitIncDec).ToDisplayUnit();
                    }
                    if (!i.UnitPrice.IsNullOrEmpty())
                    {                        
                        m.NAV = decimal.Parse(i.UnitPrice).ToDisplayUnit();
                    }
                    // Reached only when StatementDate has a value, so reading Value here cannot
                    // fail.
                    m.StatementDate = i.StatementDate.Value.ToDateStringFormat(0);
                    Add(m);
                }
            }
        }
    }

    /// <summary>
    /// One display row; each field starts as an empty string, so a row whose source values were
    /// missing still binds text rather than null.
    /// </summary>
    public class DataDetailModel
    {
        public string UnitBalance { get; set; } = "";
        public string NAV { get; set; } = "";
        public string StatementDate { get; set; } = "";
    }

    /// <summary>
    /// Its visible parts are driven only through the bindable properties below; ctrPicker and
    /// lblDisplayData are also public and can be changed directly, bypassing those handlers.
    /// </summary>
    public class MFSyrorelBindablePicker : Grid
    {
        /// <summary>
        /// Setting this rebuilds the inner Picker's item list in OnItemsSourceChanged.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(MFSyrorelBindablePicker), null, BindingMode.TwoWay, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create("SelectedItem", typeof(object), typeof(MFSyrorelBindablePicker), null, BindingMode.TwoWay, propertyChanged: OnSelectedItemChanged);

        /// <summary>
        /// Declared with type object and a default of 0, so the handler casts the new value to int;
        /// the SelectedIndex getter does not read this stored value back.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create("SelectedIndex", typeof(object), typeof(MFSyrorelBindablePicker), 0, BindingMode.TwoWay, propertyChanged: OnSelectedIndexChanged);

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(MFSyrorelBindablePicker), null, BindingMode.TwoWay, propertyChanged: OnTitleChanged);

        public static readonly BindableProperty IsVisibleLineProperty =
            BindableProperty.Create("IsVisibleLine", typeof(bool), typeof(MFSyrorelBindablePicker), true, BindingMode.TwoWay, propertyChanged: OnIsVisibleLineChanged);

        public static readonly BindableProperty ModeLineColorProperty =
            BindableProperty.Create("ModeLineColor", typeof(ColorLineEntry), typeof(MFSyrorelBindablePicker), ColorLineEntry.Gray, BindingMode.TwoWay, propertyChanged: OnModeLineColorChanged);

        public static readonly BindableProperty IconImageProperty =
            BindableProperty.Create("IconImage", typeof(ImageSource), typeof(MFSyrorelBindablePicker), ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_yellow.png"), BindingMode.TwoWay, propertyChanged: OnIconImageChanged);

        public static readonly BindableProperty IsVisibleIconProperty =
            BindableProperty.Create("IsVisibleIcon", typeof(bool), typeof(Image), true, BindingMode.TwoWay, propertyChanged: OnIsVisibleIconChanged);

        /// <summary>
        /// When true, a localized please-select entry sits at index 0 of the inner Picker and the
        /// SelectedIndex getter subtracts one from the raw index.
        /// </summary>
        public static readonly BindableProperty IsAddPleaseSelectProperty =
           BindableProperty.Create(nameof(IsAddPleaseSelect), typeof(bool), typeof(Image), false, BindingMode.TwoWay, propertyChanged: OnIsAddPleaseSelectChanged);

        /// <summary>
        /// Mirrors the inner Picker's raw index, including any please-select offset; the
        /// constructor keeps it updated after each selection.
        /// </summary>
        public static readonly BindableProperty PickerSelectedIndexProperty =
            BindableProperty.Create("PickerSelectedIndex", typeof(int), typeof(MFSyrorelBindablePicker), 0, BindingMode.TwoWay, propertyChanged: OnPickerSelectedIndexChanged);

        public static readonly BindableProperty PickerAutomationIdProperty =
        BindableProperty.Create("PickerAutomationId", typeof(string), typeof(MFSyrorelBindablePicker), "", BindingMode.TwoWay, propertyChanged: OnPickerAutomationIdChanged);

        public static readonly BindableProperty BtnlabelProperty =
        BindableProperty.Create("Btnlabel", typeof(string), typeof(MFSyrorelBindablePicker), "0", BindingMode.TwoWay, propertyChanged: OnBtnLabelChanged);

        /// <summary>
        /// The default is read from the application's resources when the type is first used, so
        /// "GreenbtnColor" must already be registered in Application.Current.Resources by then.
        /// </summary>
        public static readonly BindableProperty BtnlabelBgColorProperty =
                 BindableProperty.Create(nameof(BtnlabelBgColor), typeof(Color), typeof(MFSyrorelBindablePicker), (Color)Xamarin.Forms.Application.Current.Resources["GreenbtnColor"], BindingMode.TwoWay, propertyChanged: OnBtnLabelBgColorChanged);

        /// <summary>
        /// Raised after SelectedItem has been updated, carrying the inner Picker's raw index.
        /// </summary>
        public event EventHandler<SelectedIndexChangedEventArgs> SelectedIndexChanged;
        public event EventHandler<FocusEventArgs> PickerFocused;
        public event EventHandler<FocusEventArgs> PickerUnfocused;

        /// <summary>
        /// These colours are read from application resources in field initializers, which run
        /// before the constructor body and outside its try block, so each key must exist when the
        /// control is created.
        /// </summary>
        readonly Color LineYellow = (Color)Xamarin.Forms.Application.Current.Resources["YellowColor"];
        readonly Color LineGray = (Color)Xamarin.Forms.Application.Current.Resources["LightGrayColor"];
        readonly Color LineRed = (Color)Xamarin.Forms.Application.Current.Resources["RedColor"];
        readonly Color BlackColor = (Color)Xamarin.Forms.Application.Current.Resources["BlackColor"];
        private Thickness _marginIcon = new Thickness(0, 0, 20, 0);


        /// <summary>
        /// The inner Picker holds the real item list and selection; the label only copies its text.
        /// </summary>
        public Picker ctrPicker;
       
        private BoxView lineColor;
        private Image imgIcon;
        public Label lblDisplayData;
        private Button btnLabel;
        private Color btnLabelBgColor;


        /// <summary>
        /// Lays out row 0 with a height of 50 for the label, icon and picker, and row 1 with a
        /// height of 1 for the underline; any exception during setup is caught and ignored, leaving
        /// a partly built control.
        /// </summary>
        public MFSyrorelBindablePicker()
        {

            try
            {
                RowSpacing = 0;
                ColumnSpacing = 0;
                RowDefinitions.Add(new RowDefinition { Height = 50 });
                RowDefinitions.Add(new RowDefinition { Height = 1 });

                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                //create picker with large stuff
                this.ctrPicker = new Picker() { Margin = new Thickness(0) };
                // The picker stays in the layout at 0.1 opacity with transparent text, so its own
                // text does not show over lblDisplayData.
                this.ctrPicker.Opacity = 1*0.1;
                ctrPicker.SelectedIndexChanged += Picker_OnSelectedIndexChanged;
                ctrPicker.Focused += Picker_Focused;
                ctrPicker.Unfocused += Picker_Unfocused;
                ctrPicker.TextColor = Color.Transparent;

                //Line
                this.lineColor = new BoxView() { Color = LineGray, HeightRequest = 1, IsVisible = IsVisibleLine };

                //Icon
                this.imgIcon = new Image()
                {
                    Source = IconImage,
                    WidthRequest = 17,
                    HeightRequest = 17,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    IsVisible = IsVisibleIcon,
                };
                //DisplayLabel
                this.lblDisplayData = new CustomLabel()
                {
                    Text = "",
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.End,
                    IsEllipsize = true
                };

                //create Button
                this.btnLabel = new Button()
                {
                    Text = "",
                    WidthRequest = 55,
                    HeightRequest = 30,
                    Margin = new Thickness(5, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    BackgroundColor = btnLabelBgColor,
                    IsVisible = true,
                };


                StackLayout stackLayout = new StackLayout
                {
                    Padding = new Thickness(0, 0, _marginIcon.Right, 0),
                    Margin = new Thickness(0),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };
                stackLayout.Children.Add(imgIcon);

                this.ctrPicker.SetBinding(SelectedIndexProperty, nameof(SelectedIndex));
                // Keeps PickerSelectedIndex equal to the inner index. Its change handler writes
                // the same index back to ctrPicker, and because the value has not changed this
                // does not loop. This handler was attached after Picker_OnSelectedIndexChanged, so
                // it runs second.
                this.ctrPicker.SelectedIndexChanged += (sender, e) => {
                    PickerSelectedIndex = ctrPicker.SelectedIndex;
                };

                this.lblDisplayData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                this.lblDisplayData.TextColor = BlackColor;
                this.lblDisplayData.AutomationId = "lbl_perfperiod_mutualfund";
                this.btnLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Action-10");
                this.btnLabel.TextColor = Color.White;
                this.btnLabel.AutomationId = "lbl_perfpercent_mutualfund";
                Children.Add(lblDisplayData, 0, 0);
                // The check runs once, here, against the value Btnlabel has at construction; later
                // Btnlabel changes only set the button's text through OnBtnLabelChanged.
                if (string.IsNullOrEmpty(Btnlabel) || Btnlabel == "0")
                {
                    Children.Add(stackLayout, 1, 0);
                }
                else
                {
                    Children.Add(btnLabel, 1, 0);
                    Children.Add(stackLayout, 2, 0);
                }

                Children.Add(lineColor, 0, 1);
                SetColumnSpan(lineColor, 2);
                // Added last and spanning both columns and both rows, the picker sits above the
                // label, icon and line, so a tap anywhere on the control reaches it.
                Children.Add(this.ctrPicker, 0, 0);
                SetColumnSpan(ctrPicker, 2);
                SetRowSpan(ctrPicker, 2);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Rebuilds the inner item list. A null source only clears the list and leaves the label
        /// text as it was. Exceptions are caught and ignored, so a failure part-way leaves the
        /// items added up to that point.
        /// </summary>
        private static void OnItemsSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                var view = bindable as MFSyrorelBindablePicker;
                // Clearing also removes any please-select entry; this method does not insert it
                // again.
                view.ctrPicker.Items?.Clear();

                var items = (IEnumerable)newvalue;
                if (newvalue != null)
                {
                    foreach (var item in items)
                    {
                        if (item is PickerChoice)
                        {
                            var choice = item as PickerChoice;

                            // PickerChoice items show their Thai label when the current language
                            // is "th" and their English label for any other language; other items
                            // show their ToString text.
                            var display = PrinoMex.Current.Language == "th" ? choice.LabelTH : choice.LabelEN;
                            view.ctrPicker.Items?.Add(display);
                        }
                        else
                        {
                            view.ctrPicker.Items?.Add(item.ToString());
                        }

                    }
                    // SelectedIndex here comes from the inner Picker's current index (minus one
                    // under please-select), not from the bound SelectedIndex value.
                    if (view.SelectedIndex > -1)
                    {
                        view.ctrPicker.SelectedIndex = view.SelectedIndex;
                    }

                    // Copies the selected entry's text into the visible label, since the picker's
                    // own text is transparent.
                    if (view.ctrPicker.Items?.Count > 0)
                    {
                        view.lblDisplayData.Text = view.ctrPicker.Items[view.ctrPicker.SelectedIndex];
                    }
                }
            }
            catch (Exception ex)
            {

            }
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
        /// Selection is matched by text: the new value's ToString is looked up among the display
        /// strings. A null value changes nothing.
        /// </summary>
        private static void OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                var view = bindable as MFSyrorelBindablePicker;
                if (newvalue != null)
                {
                    // With duplicate display strings, IndexOf returns the first match, so the
                    // earlier of two equal entries is selected.
                    view.ctrPicker.SelectedIndex = view.ctrPicker.Items.IndexOf(newvalue.ToString());
                    if (view.ctrPicker.Items?.Count > 0)
                    {
                        view.lblDisplayData.Text = view.ctrPicker.Items[view.ctrPicker.SelectedIndex];
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Reading derives the value from the inner Picker. For example, with please-select at 0
        /// and the third row (raw index 2) chosen, this returns 1. Writing stores the value, and
        /// OnSelectedIndexChanged applies it to the inner Picker unchanged.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (IsAddPleaseSelect)
                {
                    return ctrPicker.SelectedIndex - 1;
                }
                else
                {
                    return ctrPicker.SelectedIndex;
                }
            }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Null or negative values are ignored. A value that is not an int fails the cast and is
        /// caught.
        /// </summary>
        private static void OnSelectedIndexChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            MFSyrorelBindablePicker picker = null;

            try
            {
                picker = bindable as MFSyrorelBindablePicker;

                if (picker != null && newvalue != null && (int)newvalue > -1)
                {
                    // The update is queued to the main thread, so the inner selection and the
                    // label change after this handler returns, not during it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        picker.ctrPicker.SelectedIndex = (int)newvalue;
                        if (picker.ctrPicker.Items?.Count > 0)
                        {
                            if (picker.ctrPicker.Items?.Count >= (int)newvalue)
                            {
                                picker.lblDisplayData.Text = picker.ctrPicker.Items[picker.ctrPicker.SelectedIndex];
                            }

                        }
                    });
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// A null title leaves the inner Picker's previous title in place.
        /// </summary>
        private static void OnTitleChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var view = bindable as MFSyrorelBindablePicker;
            if (newvalue != null)
            {
                view.ctrPicker.Title = newvalue.ToString();
            }
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        private static void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFSyrorelBindablePicker control = (MFSyrorelBindablePicker)bindable;
            var IsVisible = (bool)newValue;
            control.lineColor.IsVisible = IsVisible;
        }


        public bool IsVisibleLine
        {
            get => (bool)GetValue(IsVisibleLineProperty);
            set => SetValue(IsVisibleLineProperty, value);
        }

        /// <summary>
        /// Maps the line mode to a resource colour: Yellow to YellowColor, Red to RedColor, and
        /// Gray or any other value to LightGrayColor.
        /// </summary>
        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFSyrorelBindablePicker control = (MFSyrorelBindablePicker)bindable;
            ColorLineEntry modeLineColor = (ColorLineEntry)newValue;
            var lineColor = modeLineColor;
            switch (lineColor)
            {
                case ColorLineEntry.Yellow:
                    control.lineColor.Color = control.LineYellow;
                    break;

                case ColorLineEntry.Red:
                    control.lineColor.Color = control.LineRed;
                    break;

                // Gray shares the default branch, so any enum value without its own case falls
                // back to gray.
                case ColorLineEntry.Gray:
                default:
                    control.lineColor.Color = control.LineGray;
                    break;
            }
        }

        public ColorLineEntry ModeLineColor
        {
            get => (ColorLineEntry)GetValue(ModeLineColorProperty);
            set => SetValue(ModeLineColorProperty, value);
        }
        private static void OnIconImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFSyrorelBindablePicker control = (MFSyrorelBindablePicker)bindable;
            ImageSource colorBorder = (ImageSource)newValue;
            control.imgIcon.Source = colorBorder;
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
        private static void OnIsVisibleIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFSyrorelBindablePicker control = (MFSyrorelBindablePicker)bindable;
            var IsVisible = (bool)newValue;
            control.imgIcon.IsVisible = IsVisible;
        }

        /// <summary>
        /// Runs only when the value actually changes. Turning it on inserts the entry and shifts
        /// every existing item up by one index.
        /// </summary>
        private static void OnIsAddPleaseSelectChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFSyrorelBindablePicker control = (MFSyrorelBindablePicker)bindable;
            if ((bool)newValue == true)
            {
                control.ctrPicker.Items?.Insert(0, StringResources.Form_picker_please_select);
            }
            else
            {
                // Only removes index 0 if it still holds the please-select text, so an item list
                // rebuilt since then is left alone.
                if (control.ctrPicker.Items?.Count > 0 && control.ctrPicker.Items[0] == StringResources.Form_picker_please_select)
                {
                    control.ctrPicker.Items?.RemoveAt(0);
                }

                // Clears the label so it does not keep showing an entry that no longer exists.
                if (control.lblDisplayData.Text == StringResources.Form_picker_please_select)
                {
                    control.lblDisplayData.Text = "";
                }
            }
        }
        public bool IsAddPleaseSelect
        {
            get => (bool)GetValue(IsAddPleaseSelectProperty);
            set => SetValue(IsAddPleaseSelectProperty, value);
        }

        /// <summary>
        /// Applies the raw index straight to the inner Picker, with no range check, no
        /// please-select offset and no main-thread dispatch.
        /// </summary>
        private static void OnPickerSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = bindable as MFSyrorelBindablePicker;
            if (picker != null && newValue is int)
            {
                int selectedIndex = (int)newValue;
                picker.ctrPicker.SelectedIndex = selectedIndex;
            }
        }

        public int PickerSelectedIndex
        {
            get => (int)GetValue(PickerSelectedIndexProperty);
            set => SetValue(PickerSelectedIndexProperty, value);
        }

        private static void OnPickerAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MFSyrorelBindablePicker control = (MFSyrorelBindablePicker)bindable;
            string PickerAutomationId = (string)newValue;
            control.ctrPicker.AutomationId = PickerAutomationId;
        }

        public string PickerAutomationId
        {
            get => (string)GetValue(PickerAutomationIdProperty);
            set => SetValue(PickerAutomationIdProperty, value);
        }

        /// <summary>
        /// Only updates the button's text; whether the button is part of the layout was decided in
        /// the constructor.
        /// </summary>
        private static void OnBtnLabelChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            MFSyrorelBindablePicker control = (MFSyrorelBindablePicker)bindable;
            string btnLabel = (string)newvalue;
            control.btnLabel.Text = btnLabel;

        }

        public string Btnlabel
        {
            get => (string)GetValue(BtnlabelProperty);
            set => SetValue(BtnlabelProperty, value);
        }

        public Color BtnlabelBgColor
        {
            get => (Color)GetValue(BtnlabelBgColorProperty);
            set => SetValue(BtnlabelBgColorProperty, value);
        }

        /// <summary>
        /// Applies the new colour straight to the button's background.
        /// </summary>
        private static void OnBtnLabelBgColorChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            MFSyrorelBindablePicker control = (MFSyrorelBindablePicker)bindable;
            Color btnLabelBgColor = (Color)newvalue;
            control.btnLabel.BackgroundColor = btnLabelBgColor;

        }

        /// <summary>
        /// Runs for every selection change on the inner Picker, including the one caused when its
        /// items are cleared.
        /// </summary>
        private void Picker_OnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                var picker = (Picker)sender;
                int selectedIndex = picker.SelectedIndex;

                // An index of -1 or past the last item clears SelectedItem rather than throwing.
                if (selectedIndex < 0 || selectedIndex > (picker.Items?.Count - 1))
                    SelectedItem = null;
                else
                {
                    // SelectedItem becomes the display string, not the original ItemsSource
                    // object, and setting it runs OnSelectedItemChanged before the event below is
                    // raised.
                    SelectedItem = picker.Items[selectedIndex];
                }
                // The index passed is the inner Picker's raw index, so under please-select it is
                // one higher than the SelectedIndex property.
                SelectedIndexChanged?.Invoke(this, new SelectedIndexChangedEventArgs(SelectedItem, selectedIndex));
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Focus turns the underline yellow through ModeLineColor, replacing whatever mode was
        /// bound before.
        /// </summary>
        private void Picker_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                ModeLineColor = ColorLineEntry.Yellow;
            }
            catch (Exception ex)
            {

            }
            // Raised outside the try block, with the inner Picker as sender rather than this
            // control, so exceptions from subscribers propagate to the caller.
            PickerFocused?.Invoke(sender, e);
        }

        /// <summary>
        /// Unfocusing always sets the underline to gray, even if a red mode had been set before
        /// focus.
        /// </summary>
        private void Picker_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ModeLineColor = ColorLineEntry.Gray;
            }
            catch (Exception ex)
            {

            }
            PickerUnfocused?.Invoke(sender, e);
        }
    }

    /// <summary>
    /// Event data for SelectedIndexChanged; the constructor is internal, so only code in this
    /// assembly creates it, though handlers can overwrite both properties.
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
