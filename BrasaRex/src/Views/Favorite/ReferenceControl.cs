/*
 * Shows one labelled reference input that is either a free-text entry or a picker, chosen by
 * ReferenceMode, and checks what the user entered. Bindable property callbacks push settings into
 * the inner entry1, picker1 and label1. Text and ReferenceText feed the entry and label,
 * SelectionList feeds the picker, the character-rule flags pick the keyboard, and MaxLengthValue
 * caps the entry. User input comes back through Entry1_TextChanged or
 * Picker1_SelectedIndexChanged, which write Text and re-raise TextChanged. Callers read Value for
 * the value to submit and await IsError, which runs the enabled rules in order and returns the
 * message of the first one that fails.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using BrasaRex.Resources;
using System.Linq;
using Xamarin.Forms;

namespace BrasaRex.Views.Favorite
{
    public class ReferenceControl : StackLayout
    {
        #region Type
        /// <summary>
        /// Chooses which inner control is visible and which rules IsError applies; any value other
        /// than SelectionList is handled as TextEntry.
        /// </summary>
        public enum ReferenceType
        {
            TextEntry,
            SelectionList
        }
        #endregion

        /// <summary>
        /// Inner text entry, shown and enabled in TextEntry mode and kept in step with Text in both
        /// directions.
        /// </summary>
        SyrorelEntryLineColor entry1;
        /// <summary>
        /// Inner picker fed from SelectionList; its selected index drives Value in SelectionList
        /// mode.
        /// </summary>
        SyrorelBindablePicker picker1;
        #region Bindable
        /// <summary>
        /// Setting Text copies the value into entry1 through OnTextChanged, and user typing writes
        /// it back here; in SelectionList mode it holds the chosen item's Label, not its Value.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
                        propertyName: "Text",
                        returnType: typeof(string),
                        declaringType: typeof(ReferenceControl),
                        defaultValue: string.Empty,
        defaultBindingMode: BindingMode.OneWay,
                        propertyChanged: OnTextChanged);
        /// <summary>
        /// The default of TextEntry matches the branch the constructor takes, so a control with no
        /// mode set starts as a text field.
        /// </summary>
        public static readonly BindableProperty ReferenceModeProperty = BindableProperty.Create(
            propertyName: "ReferenceMode",
            returnType: typeof(ReferenceType),
            declaringType: typeof(ReferenceControl),
            defaultValue: ReferenceType.TextEntry,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnReferenceModeChanged);
        public static readonly BindableProperty SelectionListProperty = BindableProperty.Create(
            propertyName: "SelectionList",
            returnType: typeof(PickerChoice[]),
            declaringType: typeof(ReferenceControl),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnSelectionListChanged);
        /// <summary>
        /// Changes are pushed straight into entry1.MaxLength, so the cap limits typing as well as
        /// validation.
        /// </summary>
        public static readonly BindableProperty MaxLengthValueProperty = BindableProperty.Create(
            propertyName: "MaxLengthValue",
            returnType: typeof(Nullable<Int32>),
            declaringType: typeof(ReferenceControl),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnMaxLengthChanged);
        /// <summary>
        /// Has no change callback and is read only by IsError; if the length rule is on while this
        /// is null, IsError throws internally and reports the field as failing.
        /// </summary>
        public static readonly BindableProperty MinLengthValueProperty = BindableProperty.Create(
            propertyName: "MinLengthValue",
            returnType: typeof(Nullable<Int32>),
            declaringType: typeof(ReferenceControl),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Names the field: it becomes the entry placeholder and the label text, and is formatted
        /// into every IsError message.
        /// </summary>
        public static readonly BindableProperty ReferenceTextProperty = BindableProperty.Create(
            propertyName: "ReferenceText",
            returnType: typeof(string),
            declaringType: typeof(ReferenceControl),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnReferenceTextChanged);
        /// <summary>
        /// When set, IsError fails on an empty or whitespace entry, or on a missing picker
        /// selection.
        /// </summary>
        public static readonly BindableProperty IsValidationRequireFieldProperty = BindableProperty.Create(
            propertyName: "IsValidationRequireField",
            returnType: typeof(bool),
            declaringType: typeof(ReferenceControl),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty IsValidationMinMaxLengthValueProperty = BindableProperty.Create(
            propertyName: "IsValidationMinMaxLengthValue",
            returnType: typeof(bool),
            declaringType: typeof(ReferenceControl),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// The four character-rule flags share OnValidationAllowCharChanged, which re-reads all of
        /// them together, so the order in which they are set does not change the chosen keyboard.
        /// </summary>
        public static readonly BindableProperty IsValidationAllowCharactorProperty = BindableProperty.Create(
            propertyName: "IsValidationAllowCharactor",
            returnType: typeof(bool),
            declaringType: typeof(ReferenceControl),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnValidationAllowCharChanged);
        public static readonly BindableProperty IsValidationAllowNumberProperty = BindableProperty.Create(
            propertyName: "IsValidationAllowNumberProperty",
            returnType: typeof(bool),
            declaringType: typeof(ReferenceControl),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnValidationAllowCharChanged);
        public static readonly BindableProperty IsValidationAllowBothProperty = BindableProperty.Create(
            propertyName: "IsValidationAllowBoth",
            returnType: typeof(bool),
            declaringType: typeof(ReferenceControl),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnValidationAllowCharChanged);
        public static readonly BindableProperty IsValidationMobileFormatProperty = BindableProperty.Create(
            propertyName: "IsValidationMobileFormat",
            returnType: typeof(bool),
            declaringType: typeof(ReferenceControl),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnValidationAllowCharChanged);
        #endregion
        #region Events
        /// <summary>
        /// Raised after Text has been updated, with the inner control as sender; for the picker the
        /// new value is the chosen Label.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;
        #endregion
        #region Properties
        /// <summary>
        /// The value to submit. In SelectionList mode it is the Value of the PickerChoice at the
        /// picker's selected index, or an empty string when no list is bound or nothing is
        /// selected. In TextEntry mode it is Text.
        /// </summary>
        public String Value
        {

            get
            {
                if (ReferenceMode == ReferenceType.SelectionList)
                {
                    if (SelectionList != null)
                    {
                        if (picker1.SelectedIndex >= 0)
                        {
                            return SelectionList[picker1.SelectedIndex].Value;
                        }
                        else
                        {
                            return "";
                        }
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return Text; ;
                }
            }
        }
        public String Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }
        public String ReferenceText
        {
            get
            {
                return (string)GetValue(ReferenceTextProperty);
            }
            set
            {
                SetValue(ReferenceTextProperty, value);
            }
        }
        public ReferenceType ReferenceMode
        {
            get
            {
                return (ReferenceType)GetValue(ReferenceModeProperty);
            }
            set
            {
                SetValue(ReferenceModeProperty, value);
            }
        }
        public PickerChoice[] SelectionList
        {
            get
            {
                return (PickerChoice[])GetValue(SelectionListProperty);
            }
            set
            {
                SetValue(SelectionListProperty, value);
            }
        }
        public bool IsValidationRequireField
        {
            get
            {
                return (bool)GetValue(IsValidationRequireFieldProperty);
            }
            set
            {
                SetValue(IsValidationRequireFieldProperty, value);
            }
        }
        public bool IsValidationMinMaxLengthValue
        {
            get
            {
                return (bool)GetValue(IsValidationMinMaxLengthValueProperty);
            }
            set
            {
                SetValue(IsValidationMinMaxLengthValueProperty, value);
            }
        }
        public bool IsValidationAllowCharactor
        {
            get
            {
                return (bool)GetValue(IsValidationAllowCharactorProperty);
            }
            set
            {
                SetValue(IsValidationAllowCharactorProperty, value);
            }
        }
        public bool IsValidationAllowNumber
        {
            get
            {
                return (bool)GetValue(IsValidationAllowNumberProperty);
            }
            set
            {
                SetValue(IsValidationAllowNumberProperty, value);
            }
        }
        public bool IsValidationAllowBoth
        {
            get
            {
                return (bool)GetValue(IsValidationAllowBothProperty);
            }
            set
            {
                SetValue(IsValidationAllowBothProperty, value);
            }
        }
        public bool IsValidationMobileFormat
        {
            get
            {
                return (bool)GetValue(IsValidationMobileFormatProperty);
            }
            set
            {
                SetValue(IsValidationMobileFormatProperty, value);
            }
        }
        public Nullable<Int32> MinLengthValue
        {
            get
            {
                return (Nullable<Int32>)GetValue(MinLengthValueProperty);
            }
            set
            {
                SetValue(MinLengthValueProperty, value);
            }
        }
        public Nullable<Int32> MaxLengthValue
        {
            get
            {
                return (Nullable<Int32>)GetValue(MaxLengthValueProperty);
            }
            set
            {
                SetValue(MaxLengthValueProperty, value);
            }
        }
        #endregion
        /// <summary>
        /// Bindable properties still hold their defaults here, so the switch below takes the
        /// TextEntry branch: the entry is shown and the picker and label are hidden. Later mode
        /// changes go through OnReferenceModeChanged.
        /// </summary>
        public ReferenceControl()
        {
            this.BackgroundColor = Color.Transparent;
            this.Margin = new Thickness(0);
            this.Padding = new Thickness(0);
            this.Spacing = 0;
            entry1 = new SyrorelEntryLineColor();
            picker1 = new SyrorelBindablePicker();
            // label1 is declared after the constructor but created here; it stays hidden in text
            // mode and shows above the picker in selection mode.
            label1 = new Label();
            label1.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            label1.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];

            #region SyrorelEntry Region
            // ReferenceText and SelectionList are still their defaults at this point; the real
            // values arrive later through OnReferenceTextChanged and OnSelectionListChanged.
            entry1.PlaceHolder = this.ReferenceText;
            entry1.IsEnableEntry = true;
            entry1.TextChanged += Entry1_TextChanged;
            entry1.ModeLineColor = ColorLineEntry.Gray;
            entry1.IsVisibleIcon = false;
            entry1.IsVisibleLine = true;
            #endregion
            #region SyrorelBindablePicker Region
            picker1.SelectedIndexChanged += Picker1_SelectedIndexChanged;
            picker1.ModeLineColor = ColorLineEntry.Gray;
            picker1.ItemsSource = this.SelectionList;
            picker1.IsVisibleIcon = true;
            picker1.IsVisibleLine = true;
            picker1.IsAddPleaseSelect = false;
            #endregion

            switch (ReferenceMode)
            {
                case ReferenceType.SelectionList:
                    #region SelectionList
                    if (picker1 != null)
                    {
                        picker1.IsVisible = true;
                        picker1.IsEnabled = true;
                    }
                    if (entry1 != null)
                    {
                        entry1.IsVisible = false;
                        entry1.IsEnabled = false;
                    }
                    if (label1 != null)
                    {
                        label1.IsVisible = true;
                    }
                    #endregion
                    break;
                default:
                    #region TextEntry
                    if (picker1 != null)
                    {
                        picker1.IsVisible = false;
                        picker1.IsEnabled = false;
                    }
                    if (entry1 != null)
                    {
                        entry1.IsVisible = true;
                        entry1.IsEnabled = true;
                    }
                    if (label1 != null)
                    {
                        label1.IsVisible = false;
                    }
                    #endregion

                    break;
            }
            // Child order fixes the vertical layout as label, entry, picker; only the controls
            // that match the mode are visible.
            this.Children.Add(label1);
            this.Children.Add(entry1);
            this.Children.Add(picker1);
        }
        Label label1;
        #region Properties Method
        /// <summary>
        /// Resolves to a ResultEntity whose Result is true with an empty ErrorMessage when the
        /// input passes, or false with the message of the failing rule. A hidden control always
        /// passes. Each rule is skipped once result is set, so only the first failure's message is
        /// kept.
        /// </summary>
        public async Task<ResultEntity> IsError()
        {
            // TempError is the message that is returned. tempError is the candidate message; each
            // rule overwrites it when entered, so the finally block reports whichever rule set
            // result.
            string TempError = "";
            var resultData = new TaskCompletionSource<ResultEntity>();
            ResultEntity resulTemp = new ResultEntity();
            bool result = false;
            string contentChar = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ,.() _-กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎๏";
            // This default message is used if an exception is thrown before any rule replaces it.
            string tempError = string.Format(FavoriteResources.Addbiller_error_require_text, ReferenceText);
            try
            {
                if (this.IsVisible)
                {
                    if (ReferenceMode == ReferenceType.SelectionList)
                    {
                        if (!result && IsValidationRequireField)
                        {
                            tempError = string.Format(FavoriteResources.Addbiller_error_require_select, ReferenceText);
                            // Selection mode has only this rule, with its own message; a null
                            // selected item, or one that is empty or whitespace as a string,
                            // counts as missing.
                            if (picker1.SelectedItem == null || (picker1.SelectedItem != null && ((string)picker1.SelectedItem).IsNullOrEmptyOrWhiteSpace()))
                            {
                                result = true;
                            }
                        }
                    }
                    else
                    {
                        // A null entry text is treated as empty, so the length and character
                        // checks below work on a non-null string.
                        string entryText = entry1.Text ?? "" ;
                        if (!result && IsValidationRequireField)
                        {
                            tempError = string.Format(FavoriteResources.Addbiller_error_require_text, ReferenceText);
                            if (entryText.IsNullOrEmptyOrWhiteSpace())
                            {
                                result = true;
                            }
                        }
                        // The length rule applies only to non-empty text, so an empty field that
                        // is not required passes. Both bounds must be set; a missing bound throws
                        // here, lands in the catch and marks the field as failing. Example: Min 5,
                        // Max 8 and 9 characters fails with the range message; Min 10, Max 10 and
                        // 9 characters fails with the single-length message.
                        if (!result && IsValidationMinMaxLengthValue && entryText.Length > 0)
                        {
                            if (!MinLengthValue.HasValue)
                            {
                                throw new System.NullReferenceException("MinLengthValue object reference null or empty");
                            }
                            if (!MaxLengthValue.HasValue)
                            {
                                throw new System.NullReferenceException("MaxLengthValue object reference null or empty");
                            }
                            if (!(entryText.Length >= MinLengthValue.Value && entryText.Length <= MaxLengthValue.Value))
                            {
                                if (MinLengthValue.Value == MaxLengthValue.Value)
                                {
                                    tempError = string.Format(FavoriteResources.Addbiller_error_length, ReferenceText, MinLengthValue);
                                }
                                else
                                {
                                    tempError = string.Format(FavoriteResources.Addbiller_error_length_range, ReferenceText, MinLengthValue, MaxLengthValue);
                                }
                                result = true;
                            }
                        }
                        // Each character is tested against every enabled flag in turn, so the
                        // flags narrow each other. With only AllowNumber set, "12a" fails at 'a'.
                        // With AllowBoth and AllowCharactor both set, a digit passes the AllowBoth
                        // test but must then also be in contentChar to pass the AllowCharactor
                        // test. An empty string passes.
                        if (!result && (IsValidationAllowBoth || IsValidationAllowCharactor || IsValidationAllowNumber))
                        {
                            tempError = string.Format(FavoriteResources.Addbiller_error_wrong, ReferenceText);
                            foreach (char item in entryText)
                            {
                                if (IsValidationAllowBoth && !contentChar.Contains(item.ToString()) && !char.IsNumber(item))
                                {
                                    result = true; break;

                                }
                                else if (IsValidationAllowCharactor && !contentChar.Contains(item.ToString()))
                                {
                                    result = true; break;
                                }
                                else if (IsValidationAllowNumber && !char.IsNumber(item))
                                {
                                    result = true; break;
                                }
                            }
                        }
                        // Runs only if every earlier rule passed. It awaits the remote check,
                        // where Result true means the number is valid, and treats a null response
                        // as passing.
                        if (!result && IsValidationMobileFormat)
                        {
                            tempError = string.Format(FavoriteResources.Addbiller_error_mobileformat, ReferenceText);
                            var CheckThaiFormat = await CheckMobileNoThaiFormat(entryText);
                            if (CheckThaiFormat != null)
                            {
                                result = !CheckThaiFormat.Result;
                            }
                            else
                            {
                                result = false;
                            }
                        }
                    }
                }
                else
                {
                    // A hidden control is not validated, so it cannot block a form.
                    result = false;
                    TempError = "";
                }
            }
            catch (Exception)
            {
                // Any exception, whether a missing length bound or a failed remote check, is
                // reported as a failure with the last candidate message.
                result = true;
            }
            finally
            {
                // Builds the one result for every path; the internal flag means "has error", so
                // the returned Result is its inverse.
                if (!result)
                {
                    TempError = "";
                }
                else
                {
                    TempError = tempError;
                }
                resulTemp.Result = !result;
                resulTemp.ErrorMessage = TempError;
                resultData.SetResult(resulTemp);
            }
            return await resultData.Task;
        }
        /// <summary>
        /// Passes the number to the shared connection's format check; IsError treats a null
        /// response as valid.
        /// </summary>
        async Task<ResultEntity> CheckMobileNoThaiFormat(string mobileNo)
        {
            return await PrinoMex.Current.Connection.CheckMobileNoThaiFormat(mobileNo);
        }
        #endregion
        #region Event Method
        /// <summary>
        /// Resolves the chosen PickerChoice by index when the event gives one. Otherwise it uses
        /// SelectedItem directly, or matches a string SelectedItem against each choice's Label. It
        /// then colours the line, stores the Label in Text and raises TextChanged with the previous
        /// Text. Any exception, such as a null ItemsSource, is swallowed and no event is raised.
        /// </summary>
        private void Picker1_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PickerChoice[] chosen = picker1.ItemsSource as PickerChoice[];
                string selectedValue = "";
                string selectedName = "";
                string oldValue = this.Text;
                PickerChoice currentItem = null;
                if (e.SelectedIndex >= 0)
                {
                    // Indexes the picker's ItemsSource, so the lookup follows whatever list the
                    // picker was last given.
                    currentItem = chosen[e.SelectedIndex];
                }
                else
                {
                    if (picker1.SelectedItem is PickerChoice)
                    {
                        currentItem = picker1.SelectedItem as PickerChoice;
                    }
                    else
                    {
                        if (picker1.SelectedItem is String)
                        {
                            var tempSelectedItem = picker1.SelectedItem as String;
                            foreach (PickerChoice itemData in chosen)
                            {
                                if (itemData.Label == tempSelectedItem)
                                {
                                    currentItem = itemData;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (currentItem != null)
                {
                    selectedValue = currentItem.Value;
                    selectedName = currentItem.Label;
                }
                // Gray marks an empty selection and yellow a chosen one, the same convention
                // Entry1_TextChanged uses.
                if (string.IsNullOrEmpty(selectedValue))
                {
                    entry1.ModeLineColor = ColorLineEntry.Gray;
                }
                else
                {
                    entry1.ModeLineColor = ColorLineEntry.Yellow;
                }
                // Text receives the Label for display, while Value reads PickerChoice.Value
                // through the picker index.
                this.Text = selectedName;
                TextChanged?.Invoke(sender, new TextChangedEventArgs(oldValue, selectedName));
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Colours the line gray when the text is empty and yellow otherwise, copies the new text
        /// into Text, then raises TextChanged. The raise sits outside the try, so it happens even
        /// if the cast or the update throws.
        /// </summary>
        private void Entry1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var entry = (SyrorelEntryLineColor)sender;
                var text = e.NewTextValue;
                if (string.IsNullOrEmpty(text))
                {
                    entry.ModeLineColor = ColorLineEntry.Gray;
                }
                else
                {
                    entry.ModeLineColor = ColorLineEntry.Yellow;
                }
                // Changing Text runs OnTextChanged, which writes the same string back to
                // entry1.Text.
                this.Text = text;
            }
            catch (Exception)
            {
            }
            TextChanged?.Invoke(sender, e);
        }
        /// <summary>
        /// Pushes Text into the inner entry, so binding Text pre-fills the field.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var validatorControl = (ReferenceControl)bindable;
            var text = (string)newValue;
            validatorControl.entry1.Text = text;
        }
        /// <summary>
        /// Keeps the placeholder and the label in step, so either mode shows the field name.
        /// </summary>
        private static void OnReferenceTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var validatorControl = (ReferenceControl)bindable;
            var text = (string)newValue;
            validatorControl.entry1.PlaceHolder = text;
            validatorControl.label1.Text = text;
        }
        /// <summary>
        /// Shows and enables one of entry1 and picker1 for the new mode, and shows the label only
        /// with the picker; a null value leaves the current layout as it is.
        /// </summary>
        private static void OnReferenceModeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var validatorControl = (ReferenceControl)bindable;
            if (newValue != null)
            {
                ReferenceType listType = (ReferenceType)newValue;
                switch (listType)
                {
                    case ReferenceType.SelectionList:
                        #region SelectionList
                        if (validatorControl.picker1 != null)
                        {
                            validatorControl.picker1.IsVisible = true;
                            validatorControl.picker1.IsEnabled = true;
                        }
                        if (validatorControl.entry1 != null)
                        {
                            validatorControl.entry1.IsVisible = false;
                            validatorControl.entry1.IsEnabled = false;
                        }
                        if (validatorControl.label1 != null)
                        {
                            validatorControl.label1.IsVisible = true;
                        }
                        #endregion
                        break;
                    default:
                        #region TextEntry
                        if (validatorControl.picker1 != null)
                        {
                            validatorControl.picker1.IsVisible = false;
                            validatorControl.picker1.IsEnabled = false;
                        }
                        if (validatorControl.entry1 != null)
                        {
                            validatorControl.entry1.IsVisible = true;
                            validatorControl.entry1.IsEnabled = true;
                        }
                        if (validatorControl.label1 != null)
                        {
                            validatorControl.label1.IsVisible = false;
                        }
                        #endregion
                        break;
                }
            }
        }
        /// <summary>
        /// A null or non-array value is ignored, and the picker keeps its previous items.
        /// </summary>
        private static void OnSelectionListChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var validatorControl = (ReferenceControl)bindable;
            if (newValue != null)
            {
                if (validatorControl.picker1 != null)
                {
                    if (newValue is PickerChoice[])
                    {
                        var list = (PickerChoice[])newValue;
                        validatorControl.picker1.ItemsSource = list;
                    }
                }
            }
        }
        /// <summary>
        /// Precedence is mobile format, then numbers only, then characters only, then default, so
        /// AllowBoth on its own gets the default keyboard. FilterData is 1 in the telephone and
        /// numeric cases and 0 otherwise.
        /// </summary>
        private static void OnValidationAllowCharChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var validatorControl = (ReferenceControl)bindable;
            if (validatorControl.IsValidationMobileFormat)
            {
                validatorControl.entry1.EntryKeyborad = Keyboard.Telephone;
                validatorControl.entry1.FilterData = 1;
            }
            else if (validatorControl.IsValidationAllowNumber)
            {
                validatorControl.entry1.EntryKeyborad = Keyboard.Numeric;
                validatorControl.entry1.FilterData = 1;
            }
            else if (validatorControl.IsValidationAllowCharactor)
            {
                validatorControl.entry1.EntryKeyborad = Keyboard.Text;
                validatorControl.entry1.FilterData = 0;
            }
            else
            {
                validatorControl.entry1.EntryKeyborad = Keyboard.Default;
                validatorControl.entry1.FilterData = 0;
            }
        }
        /// <summary>
        /// A null MaxLengthValue lifts the cap by setting int.MaxValue. A value of 10 limits typing
        /// to 10 characters, which IsError's length rule then checks against MinLengthValue.
        /// </summary>
        private static void OnMaxLengthChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var validatorControl = (ReferenceControl)bindable;
            if (validatorControl.MaxLengthValue.HasValue)
            {
                validatorControl.entry1.MaxLength = validatorControl.MaxLengthValue.Value;
            }
            else
            {
                validatorControl.entry1.MaxLength = int.MaxValue;
            }
        }
        #endregion
    }
}
