/*
 * Builds the form block for one extra person. It has a header with the person number and a
 * tappable delete control, a title picker, and first-name and last-name entries with coloured
 * underlines. Each child control binds back to this layout's own bindable properties, so a page
 * binds to TitleList, TitleNameIndex, TitleName, FirstName, LastName and the line colours, not to
 * the controls. TitleNameIndex and TitleName keep each other in step through their change
 * handlers. Picker row 0 is reserved for a please-select entry, so picker row n maps to TitleList
 * index n − 1. Collaspe animates the block away, and DeleteDataTapped reports taps on the delete
 * control.
 */
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Statement.FSS.Custom
{
    public class FSSOtherPersonLayout : StackLayout
    {
        /// <summary>
        /// Picker row 0 is the please-select item only while this is true. The −1 offset in the
        /// SelectedIndexChanged handler and the +1 offset in OnTitleNameIndexChanged both assume
        /// that row is present.
        /// </summary>
        private const bool IsTitleNamePickerAddPleaseSelect = true;

        private Label personNoLabel;
        private StackLayout deleteDataLayout;
        private SyrorelBindablePicker pickerTitle;
        private SyrorelEntryLineColor firstNameEntry;
        private SyrorelEntryLineColor lastNameEntry;
        /// <summary>
        /// Kept in a field so OnShowDeleteButtonChanged can detach and reattach this same
        /// recognizer instance.
        /// </summary>
        private TapGestureRecognizer tapGestureDelete;
        /// <summary>
        /// Set only while OnTitleListChanged replaces the picker's ItemsSource. The picker handler
        /// ignores any selection change raised during that window, so rebuilding the list cannot
        /// overwrite TitleNameIndex or TitleName.
        /// </summary>
        private bool isPickerSourceChanging = false;

        /// <summary>
        /// Raised with this layout as sender whenever the delete control is tapped while it is
        /// attached. The layout does not remove itself; the subscriber decides what deleting means.
        /// </summary>
        public event EventHandler DeleteDataTapped;

        public int PersonNo
        {
            get
            {
                return (int)GetValue(PersonNoProperty);
            }
            set
            {
                SetValue(PersonNoProperty, value);
            }
        }

        public IEnumerable<string> TitleList
        {
            get
            {
                return (IEnumerable<string>)GetValue(TitleListProperty);
            }
            set
            {
                SetValue(TitleListProperty, value);
            }
        }

        public int TitleNameIndex
        {
            get
            {
                return (int)GetValue(TitleNameIndexProperty);
            }
            set
            {
                SetValue(TitleNameIndexProperty, value);
            }
        }

        public string TitleName
        {
            get
            {
                return (string)GetValue(TitleNameProperty);
            }
            set
            {
                SetValue(TitleNameProperty, value);
            }
        }

        public ColorLineEntry TitleNameLineColor
        {
            get
            {
                return (ColorLineEntry)GetValue(TitleNameLineColorProperty);
            }
            set
            {
                SetValue(TitleNameLineColorProperty, value);
            }
        }

        public string FirstName
        {
            get
            {
                return (string)GetValue(FirstNameProperty);
            }
            set
            {
                SetValue(FirstNameProperty, value);
            }
        }

        public ColorLineEntry FirstNameLineColor
        {
            get
            {
                return (ColorLineEntry)GetValue(FirstNameLineColorProperty);
            }
            set
            {
                SetValue(FirstNameLineColorProperty, value);
            }
        }

        public string LastName
        {
            get
            {
                return (string)GetValue(LastNameProperty);
            }
            set
            {
                SetValue(LastNameProperty, value);
            }
        }

        public ColorLineEntry LastNameLineColor
        {
            get
            {
                return (ColorLineEntry)GetValue(LastNameLineColorProperty);
            }
            set
            {
                SetValue(LastNameLineColorProperty, value);
            }
        }

        public bool ShowDeleteButton
        {
            get
            {
                return (bool)GetValue(ShowDeleteButtonProperty);
            }
            set
            {
                SetValue(ShowDeleteButtonProperty, value);
            }
        }

        /// <summary>
        /// True from the start of Collaspe until its animation finishes, so a second call in that
        /// window returns at once instead of starting another animation.
        /// </summary>
        public bool IsCollasping { get; private set; }

        public FSSOtherPersonLayout()
        {
            // StackLayout -> 1) Top -> 1) LeftStackLayout (No.) 2) RightStackLayout (Delete data)
            StackLayout topStackLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 20, 0, 0),
                Spacing = 0,
            };
            // Left StackLayout (No.)
            personNoLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
            };
                                   
            // Right StackLayout (Delete data)
            deleteDataLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
            };
            // Delete data Image
            Image imageDelete = new Image()
            {
                Source = deleteIconSource,
                HeightRequest = 12,
                WidthRequest = 12,
                Aspect = Aspect.AspectFill,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            deleteDataLayout.Children.Add(imageDelete);

            // Delete data Label
            Label labelDelete = new Label()
            {
                Text = BrasaRex.Resources.FSSResources.delete_data,
                Margin = new Thickness(4, 0, 20, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)Application.Current.Resources["Style-Label-SubNavigation"],
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
            };
            deleteDataLayout.Children.Add(labelDelete);

            // Delete data TapGesture
            tapGestureDelete = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
            // Forwards the tap as DeleteDataTapped with this layout as sender, so one handler can
            // tell which person block was tapped.
            tapGestureDelete.Tapped += (sender, e) =>
            {
                DeleteDataTapped?.Invoke(this, e);
            };
            // Attached here because ShowDeleteButton defaults to true and its handler runs only
            // when the value changes. The visible default state must already match.
            deleteDataLayout.GestureRecognizers.Add(tapGestureDelete);

            topStackLayout.Children.Add(personNoLabel);
            topStackLayout.Children.Add(deleteDataLayout);
            Children.Add(topStackLayout);

            // Title name label
            Label labelTitle = new Label()
            {
                Text = BrasaRex.Resources.FSSResources.title_name,
                Style = (Style)Application.Current.Resources["Style-Label-SubNavigation"],
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0, 0, 0, -10)
            };
            Children.Add(labelTitle);


            // Title name picker
            pickerTitle = new SyrorelBindablePicker();
            // StyleProperty here resolves to the inherited VisualElement.StyleProperty, so the
            // picker's display label follows the named style resource, including later changes to
            // that resource.
            pickerTitle.lblDisplayData.SetDynamicResource(StyleProperty, "Style-Label-MainBodyMedium");
            // Maps the picker row back to TitleList terms. Row 3 gives TitleNameIndex 2, and row
            // 0, the please-select item, gives −1.
            pickerTitle.SelectedIndexChanged += (sender, e) =>
            {
                if (!isPickerSourceChanging)
                {
                    TitleNameIndex = e.SelectedIndex - 1;
                    // For row 0 this stores the please-select text as TitleName.
                    // OnTitleNameChanged then finds no match in TitleList and sets TitleNameIndex
                    // to −1 again. For other rows the value already equals what
                    // OnTitleNameIndexChanged assigned, so no further change handler runs.
                    TitleName = e.SelectedItem as string;
                }
            };
            // TitleNameLineColor has no change handler of its own; this two-way binding moves the
            // colour mode between the picker and the layout.
            pickerTitle.SetBinding(SyrorelBindablePicker.ModeLineColorProperty, "TitleNameLineColor", BindingMode.TwoWay);
            // The binding paths above are property names on this layout, so they resolve only
            // because the layout is its own binding context.
            pickerTitle.BindingContext = this;
            Children.Add(pickerTitle);

            // FirstName label
            Label labelFirstName = new Label()
            {
                Text = BrasaRex.Resources.FSSResources.first_name,
                Style = (Style)Application.Current.Resources["Style-Label-SubNavigation"],
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0, 0, 0, -5)
            };
            Children.Add(labelFirstName);

            // FirstName <EntryLineColor>
            firstNameEntry = new SyrorelEntryLineColor()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, -5, 0, 0),
            };
            firstNameEntry.txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBodyMedium");
            // Prepare Binding
            firstNameEntry.SetBinding(SyrorelEntryLineColor.TextProperty, "FirstName", BindingMode.TwoWay);
            // OneWayToSource: the entry pushes its own colour mode into FirstNameLineColor, and
            // that property's handler then repaints this entry's line and text.
            firstNameEntry.SetBinding(SyrorelEntryLineColor.ModeLineColorProperty, "FirstNameLineColor", BindingMode.OneWayToSource);
            // Makes the "FirstName" and "FirstNameLineColor" paths resolve against this layout
            // rather than an inherited page context.
            firstNameEntry.BindingContext = this;
            Children.Add(firstNameEntry);

            // LastName label
            Label labelLastName = new Label()
            {
                Text = BrasaRex.Resources.FSSResources.last_name,
                Style = (Style)Application.Current.Resources["Style-Label-SubNavigation"],
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0, 0, 0, -5)
            };
            Children.Add(labelLastName);

            // LastName <EntryLineColor>
            lastNameEntry = new SyrorelEntryLineColor()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, -5, 0, 7),
            };
            lastNameEntry.txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-MainBodyMedium");
            // Prepare Binding
            lastNameEntry.SetBinding(SyrorelEntryLineColor.TextProperty, "LastName", BindingMode.TwoWay);
            // Same arrangement as the first-name entry: the entry's mode flows out into
            // LastNameLineColor, whose handler repaints this entry.
            lastNameEntry.SetBinding(SyrorelEntryLineColor.ModeLineColorProperty, "LastNameLineColor", BindingMode.OneWayToSource);
            lastNameEntry.BindingContext = this;
            Children.Add(lastNameEntry);
        }

        /// <summary>
        /// Shrinks HeightRequest from the current rendered Height to 0 while fading opacity from
        /// 0.5 to 0 over 500 ms, ticking every 16 ms. It completes when the animation's finished
        /// callback fires. The block stays at height 0 and opacity 0 afterwards; nothing here
        /// restores it.
        /// </summary>
        public async Task Collaspe()
        {
            if (IsCollasping)
                return;

            IsCollasping = true;
            var tcs = new TaskCompletionSource<bool>();
            // The start value is read from Height once, when the animation is built. A block that
            // has not been laid out yet starts from its unmeasured height.
            var heightAnimation = new Animation(d => HeightRequest = d, Height, 0);
            // Opacity starts at 0.5 rather than the current value, so a fully opaque block steps
            // down to half opacity on the first frame.
            var opacityAnimation = new Animation(d => Opacity = d, 0.5, 0);
            var animation = new Animation();
            animation.Add(0, 1, heightAnimation);
            animation.Add(0, 1, opacityAnimation);
            // The finished callback completes the TaskCompletionSource, which turns the
            // callback-based Animation API into something the caller can await.
            animation.Commit(this, "Collaspe", 16, 500, null, (d, result) => { tcs.SetResult(result); });
            await tcs.Task;
            IsCollasping = false;
        }

        #region Declare BindableProperty (PersonNo)
        /// <summary>
        /// Default 0. Because the change handler runs only when the value differs, the number label
        /// stays empty until PersonNo is set to a non-zero value.
        /// </summary>
        public static readonly BindableProperty PersonNoProperty =
            BindableProperty.Create(nameof(PersonNo), typeof(int), typeof(FSSOtherPersonLayout), default(int),
                defaultBindingMode: BindingMode.TwoWay, validateValue: null, propertyChanged: OnPersonNoChanged);

        private static void OnPersonNoChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var fssOtherPersonLayout = bindable as FSSOtherPersonLayout;
                if (fssOtherPersonLayout != null)
                {
                    // The label reads the localized person_no prefix, a space, then the number,
                    // for example the prefix followed by " 2" for PersonNo 2.
                    fssOtherPersonLayout.personNoLabel.Text = BrasaRex.Resources.FSSResources.person_no + " " + fssOtherPersonLayout.PersonNo.ToString();
                }
            }
            catch (Exception) { }
        }
        #endregion

        #region Declare BindableProperty (TitleList)
        /// <summary>
        /// Setting a new list rebuilds the picker items and then reapplies the current
        /// TitleNameIndex against the new list.
        /// </summary>
        public static readonly BindableProperty TitleListProperty =
            BindableProperty.Create(nameof(TitleList), typeof(IEnumerable<string>), typeof(FSSOtherPersonLayout), default(IEnumerable<string>),
                defaultBindingMode: BindingMode.TwoWay, validateValue: null, propertyChanged: OnTitleListChanged);

        private static void OnTitleListChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var fssOtherPersonLayout = bindable as FSSOtherPersonLayout;
                if (fssOtherPersonLayout != null)
                {
                    // The please-select entry goes first, so list index n lands at picker row n +
                    // 1.
                    var tempList = new List<string>();

                    // ## Warning ##
                    // Add please select index as 0 in the front
                    // (Business rule)
                    if (IsTitleNamePickerAddPleaseSelect)
                    {
                        tempList.Add(BrasaRex.Resources.FSSResources.please_select);
                    }

                    // A null TitleList makes AddRange throw. The catch below then ends the handler
                    // before the picker or the guard flag is touched.
                    tempList.AddRange(fssOtherPersonLayout.TitleList);
                    // Raising the guard around the ItemsSource swap stops the picker's selection
                    // handler from writing a spurious TitleNameIndex or TitleName. The flag is
                    // cleared straight after so real user selections pass through again.
                    fssOtherPersonLayout.isPickerSourceChanging = true;
                    fssOtherPersonLayout.pickerTitle.ItemsSource = tempList;
                    fssOtherPersonLayout.isPickerSourceChanging = false;

                    // ## Warning ##
                    // Reset the TitleNameIndex and TitleName
                    // Trigger the event to update picker index and picker label
                    OnTitleNameIndexChanged(bindable, null, fssOtherPersonLayout.TitleNameIndex);
                }
            }
            catch (Exception) { }
        }
        #endregion

        #region Declare BindableProperty (TitleNameIndex)
        /// <summary>
        /// Default −1 means nothing selected. Negative values never touch the picker or TitleName,
        /// so the current selection is left as it is.
        /// </summary>
        public static readonly BindableProperty TitleNameIndexProperty =
            BindableProperty.Create(nameof(TitleNameIndex), typeof(int), typeof(FSSOtherPersonLayout), -1,
                defaultBindingMode: BindingMode.TwoWay, validateValue: null, propertyChanged: OnTitleNameIndexChanged);

        /// <summary>
        /// Selects TitleList[index] by writing TitleName first and then the picker row. Setting
        /// TitleName runs OnTitleNameChanged, which writes the index found by name back into
        /// TitleNameIndex. With three titles and index 5, index is clamped to 2, TitleName becomes
        /// the third title, TitleNameIndex is rewritten to 2 if that title is unique, and picker
        /// row 3 is selected.
        /// </summary>
        private static void OnTitleNameIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var fssOtherPersonLayout = bindable as FSSOtherPersonLayout;
                if (fssOtherPersonLayout != null)
                {
                    // Also called directly from OnTitleListChanged with the existing index, so a
                    // new list reselects the same position.
                    if (newValue is int index)
                    {
                        // ## Note ##
                        // Picker index 0 is reserved for "Please Select"
                        // TitleList index n => picker index n + 1

                        if (fssOtherPersonLayout.TitleList != null && index >= 0)
                        {
                            // An index past the end is pulled back to the last title. With an
                            // empty list this yields −1, ElementAt throws, and the catch leaves
                            // the selection unchanged.
                            if (index >= fssOtherPersonLayout.TitleList.Count())
                            {
                                index = fssOtherPersonLayout.TitleList.Count() - 1;
                            }

                            // ## Warning ##
                            // Change TitleName first
                            fssOtherPersonLayout.TitleName = fssOtherPersonLayout.TitleList.ElementAt(index);
                            // The +1 skips the please-select row at picker position 0.
                            fssOtherPersonLayout.pickerTitle.ctrPicker.SelectedIndex = index + 1;
                        }
                    }
                }
            }
            catch (Exception) { }
        }
        #endregion

        #region Declare BindableProperty (TitleName)
        /// <summary>
        /// Writing a title name looks it up in TitleList and moves TitleNameIndex to its position.
        /// That in turn reselects the picker row.
        /// </summary>
        public static readonly BindableProperty TitleNameProperty =
            BindableProperty.Create(nameof(TitleName), typeof(string), typeof(FSSOtherPersonLayout), default(string),
                defaultBindingMode: BindingMode.TwoWay, validateValue: null, propertyChanged: OnTitleNameChanged);

        private static void OnTitleNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Linear scan using the default string equality, which is ordinal and case-sensitive.
            // It returns the first matching position, so with duplicate titles the earliest one
            // wins. For ["Mr","Ms"] and "Ms" it returns 1, and for a missing title it returns −1.
            int FindTitleIndex(IEnumerable<string> titleList, string title)
            {
                // index = 0
                int index = 0;
                foreach (var luT in titleList)
                {
                    if (EqualityComparer<string>.Default.Equals(luT, title))
                    {
                        return index;
                    }
                    // index+1
                    index++;
                }

                return -1;
            }

            try
            {
                var fssOtherPersonLayout = bindable as FSSOtherPersonLayout;
                if (fssOtherPersonLayout != null)
                {
                    if (newValue is string title)
                    {
                        // A null title or a list that is not set yet leaves TitleNameIndex
                        // untouched.
                        if (fssOtherPersonLayout.TitleList != null && title != null)
                        {
                            int titleIndex = FindTitleIndex(fssOtherPersonLayout.TitleList, title);

                            // A missing title gives −1, which OnTitleNameIndexChanged ignores. The
                            // picker therefore keeps its current row while TitleNameIndex reads
                            // −1.
                            fssOtherPersonLayout.TitleNameIndex = titleIndex;
                        }
                    }
                }
            }
            catch (Exception) { }
        }
        #endregion

        #region Declare BindableProperty (TitleNameLineColor)
        /// <summary>
        /// Defaults to Gray, and its only link to the picker is the two-way binding set up in the
        /// constructor.
        /// </summary>
        public static readonly BindableProperty TitleNameLineColorProperty =
            BindableProperty.Create(nameof(TitleNameLineColor), typeof(ColorLineEntry), typeof(FSSOtherPersonLayout), ColorLineEntry.Gray,
                defaultBindingMode: BindingMode.TwoWay);
        #endregion

        #region Declare BindableProperty (FirstName)
        public static readonly BindableProperty FirstNameProperty =
            BindableProperty.Create(nameof(FirstName), typeof(string), typeof(FSSOtherPersonLayout), default(string),
                defaultBindingMode: BindingMode.TwoWay);
        #endregion

        #region Declare BindableProperty (FirstNameLineColor)
        /// <summary>
        /// Usually written by the first-name entry through its OneWayToSource binding, but a page
        /// may also set it. Either way the handler repaints the entry.
        /// </summary>
        public static readonly BindableProperty FirstNameLineColorProperty =
            BindableProperty.Create(nameof(FirstNameLineColor), typeof(ColorLineEntry), typeof(FSSOtherPersonLayout), ColorLineEntry.Gray,
                defaultBindingMode: BindingMode.TwoWay, validateValue: null, propertyChanged: OnFirstNameLineColorChanged);

        /// <summary>
        /// Yellow gives a yellow line with black text, Red colours both the line and the text red,
        /// and any other mode gives a gray line with black text. Unlike the other handlers, this
        /// one has no try/catch.
        /// </summary>
        private static void OnFirstNameLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var fssOtherPersonLayout = bindable as FSSOtherPersonLayout;
            if (fssOtherPersonLayout != null && newValue is ColorLineEntry firstNameLineColor)
            {
                switch (firstNameLineColor)
                {
                    case ColorLineEntry.Yellow:
                        fssOtherPersonLayout.firstNameEntry.lineColorEntry.Color = lineYellow;
                        fssOtherPersonLayout.firstNameEntry.txtBoxData.TextColor = blackColor;
                        break;
                    case ColorLineEntry.Red:
                        fssOtherPersonLayout.firstNameEntry.lineColorEntry.Color = lineRed;
                        fssOtherPersonLayout.firstNameEntry.txtBoxData.TextColor = lineRed;
                        break;
                    default:
                        // Equal Case ColorLineEntry.Gray & ColorLineEntry.KSEGray
                        fssOtherPersonLayout.firstNameEntry.lineColorEntry.Color = lineGray;
                        fssOtherPersonLayout.firstNameEntry.txtBoxData.TextColor = blackColor;
                        break;
                }
            }
        }
        #endregion

        #region Declare BindableProperty (LastName)
        public static readonly BindableProperty LastNameProperty =
            BindableProperty.Create(nameof(LastName), typeof(string), typeof(FSSOtherPersonLayout), default(string),
                defaultBindingMode: BindingMode.TwoWay);
        #endregion

        #region Declare BindableProperty (LastNameLineColor)
        public static readonly BindableProperty LastNameLineColorProperty =
            BindableProperty.Create(nameof(LastNameLineColor), typeof(ColorLineEntry), typeof(FSSOtherPersonLayout), ColorLineEntry.Gray,
                defaultBindingMode: BindingMode.TwoWay, validateValue: null, propertyChanged: OnLastNameLineColorChanged);

        /// <summary>
        /// Same colour mapping as OnFirstNameLineColorChanged, applied to the last-name entry.
        /// </summary>
        private static void OnLastNameLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var fssOtherPersonLayout = bindable as FSSOtherPersonLayout;
            if (fssOtherPersonLayout != null && newValue is ColorLineEntry lastNameLineColor)
            {
                switch (lastNameLineColor)
                {
                    case ColorLineEntry.Yellow:
                        fssOtherPersonLayout.lastNameEntry.lineColorEntry.Color = lineYellow;
                        fssOtherPersonLayout.lastNameEntry.txtBoxData.TextColor = blackColor;
                        break;
                    case ColorLineEntry.Red:
                        fssOtherPersonLayout.lastNameEntry.lineColorEntry.Color = lineRed;
                        fssOtherPersonLayout.lastNameEntry.txtBoxData.TextColor = lineRed;
                        break;
                    default:
                        // Equal Case ColorLineEntry.Gray & ColorLineEntry.KSEGray
                        fssOtherPersonLayout.lastNameEntry.lineColorEntry.Color = lineGray;
                        fssOtherPersonLayout.lastNameEntry.txtBoxData.TextColor = blackColor;
                        break;
                }
            }
        }
        #endregion

        #region Declare BindableProperty (ShowDeleteButton)
        /// <summary>
        /// One-way by default because the layout never writes this value itself. True, the default,
        /// matches the constructor, which attaches the tap recognizer.
        /// </summary>
        public static readonly BindableProperty ShowDeleteButtonProperty =
            BindableProperty.Create(nameof(ShowDeleteButton), typeof(bool), typeof(FSSOtherPersonLayout), true,
                defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: OnShowDeleteButtonChanged);

        /// <summary>
        /// Hiding sets opacity to 0, so the control keeps its space in the header. It also detaches
        /// the recognizer so taps no longer raise DeleteDataTapped. Showing restores opacity and
        /// reattaches the same recognizer.
        /// </summary>
        private static void OnShowDeleteButtonChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var fssOtherPersonLayout = bindable as FSSOtherPersonLayout;
                if (fssOtherPersonLayout != null && newValue is bool show)
                {
                    if (show)
                    {
                        fssOtherPersonLayout.deleteDataLayout.Opacity = 1;
                        // The Contains check stops the recognizer from being added a second time,
                        // which would otherwise make one tap raise the event twice.
                        if (!fssOtherPersonLayout.deleteDataLayout.GestureRecognizers.Contains(fssOtherPersonLayout.tapGestureDelete))
                        {
                            fssOtherPersonLayout.deleteDataLayout.GestureRecognizers.Add(fssOtherPersonLayout.tapGestureDelete);
                        }
                    }
                    else
                    {
                        fssOtherPersonLayout.deleteDataLayout.Opacity = 0;
                        fssOtherPersonLayout.deleteDataLayout.GestureRecognizers.Remove(fssOtherPersonLayout.tapGestureDelete);
                    }
                }
            }
            catch (Exception) { }
        }
        #endregion

        #region Image resource source
        /// <summary>
        /// Loaded from a resource embedded in the assembly and shared by every instance of this
        /// layout.
        /// </summary>
        private static readonly Xamarin.Forms.ImageSource deleteIconSource =
        Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.FSS.icon_delete.png");
        #endregion

        #region Application Resource Colors
        /// <summary>
        /// These are read once, when the type is first initialized, so Application.Current and
        /// these resource keys must already exist before the first FSSOtherPersonLayout is created,
        /// or type initialization fails.
        /// </summary>
        private static readonly Color lineYellow = (Color)Application.Current.Resources["YellowColor"];
        private static readonly Color lineGray = (Color)Application.Current.Resources["LightGrayColor"];
        private static readonly Color lineRed = (Color)Application.Current.Resources["RedColor"];
        private static readonly Color blackColor = (Color)Application.Current.Resources["BlackColor"];
        #endregion
    }
}
