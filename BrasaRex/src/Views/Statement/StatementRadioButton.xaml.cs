/*
 * Builds a radio button from two overlapping images and a text label, and keeps its checked state
 * in a two-way bindable property. A tap always checks the button and then raises Tapped, so an
 * owner such as a group can uncheck the other buttons. Any change to the state raises CheckChanged
 * and shows or hides the checked image. The label's text and margin are bound to the control's own
 * title properties, and the automation id given to the control is copied onto the label.
 */
using System;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.Statement
{
    public class StatementRadioButton : Grid
    {
        readonly Image uncheckButton;
        readonly Image checkButton;
        readonly Label label;

        /// <summary>
        /// Two-way by default, so a bound view model sees checks made by tapping; OnCheckChanged
        /// runs on each change to keep the image and the CheckChanged subscribers in step.
        /// </summary>
        public static BindableProperty IsCheckProperty =
            BindableProperty.Create(propertyName: nameof(IsCheck),
                                    returnType: typeof(bool),
                                    declaringType: typeof(StatementRadioButton),
                                    defaultValue: false,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: OnCheckChanged);

        public static BindableProperty TitleMarginProperty =
            BindableProperty.Create(propertyName: nameof(TitleMargin),
                                    returnType: typeof(Thickness),
                                    declaringType: typeof(StatementRadioButton),
                                    defaultValue: new Thickness(15, 0, 0, 0),
                                    defaultBindingMode: BindingMode.OneWay);

        public static BindableProperty TitleNameProperty =
            BindableProperty.Create(propertyName: nameof(TitleName),
                                    returnType: typeof(string),
                                    declaringType: typeof(StatementRadioButton),
                                    defaultValue: "",
                                    defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Holds any value the owner attaches to this option; the group's lookup compares it with
        /// object.Equals.
        /// </summary>
        public static BindableProperty SelectionValueProperty =
            BindableProperty.Create(propertyName: nameof(SelectionValue),
                                    returnType: typeof(Object),
                                    declaringType: typeof(StatementRadioButton),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty CustomAutomationIdProperty = BindableProperty.Create(propertyName: nameof(CustomAutomationId),
                                                                                                     returnType: typeof(string),
                                                                                                     declaringType: typeof(SyrorelRadioButton),
                                                                                                     defaultValue: default(string),
                                                                                                     propertyChanged: OnCustomAutomationIdChanged);

        public event EventHandler CheckChanged;
        public event EventHandler Tapped;

        public bool IsCheck
        {
            get => (bool)GetValue(IsCheckProperty);
            set => SetValue(IsCheckProperty, value);
        }

        public Thickness TitleMargin
        {
            get => (Thickness)GetValue(TitleMarginProperty);
            set => SetValue(TitleMarginProperty, value);
        }

        public string TitleName
        {
            get => (string)GetValue(TitleNameProperty);
            set => SetValue(TitleNameProperty, value);
        }

        public Object SelectionValue
        {
            get => GetValue(SelectionValueProperty);
            set => SetValue(SelectionValueProperty, value);
        }

        public string CustomAutomationId
        {
            get { return (string)GetValue(CustomAutomationIdProperty); }
            set { SetValue(CustomAutomationIdProperty, value); }
        }

        public StatementRadioButton()
        {
            // The empty circle stays visible at all times; only the checked image drawn over it is
            // shown or hidden.
            uncheckButton = new Image { Source = ImageSource.FromResource(@"BrasaRex.Images.Common.multiSelectCircle.png") ,
                WidthRequest = 19,
                HeightRequest = 19
            };
            checkButton = new Image { Source = ImageSource.FromResource(@"BrasaRex.Images.Common.radio_Button.png"),
                WidthRequest = 19,
                HeightRequest = 19
            };

            RowSpacing = 0;
            ColumnSpacing = 0;
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto }
            };
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = GridLength.Auto }
            };

            // Both resource keys must exist in the application's resources when the control is
            // constructed, or the dictionary indexer throws.
            label = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-SubNumber1"],
                TextColor = (Color)Application.Current.Resources["BlackColor"]
            };
            label.SetBinding(Label.TextProperty, nameof(TitleName), BindingMode.OneWay);
            label.SetBinding(Label.MarginProperty, nameof(TitleMargin), BindingMode.OneWay);

            // Points the label's two bindings at this control rather than at an inherited binding
            // context, so TitleName and TitleMargin drive the label wherever the control is
            // placed.
            label.BindingContext = this;

            var tap = new TapGestureRecognizer();
            // Tap event is observed so that user cannot deselect the radio button
            tap.Tapped += (sender, e) =>
            {
                // Tapped handlers run after the state is already true, so a group can clear the
                // other buttons while this one stays checked.
                IsCheck = true;
                Tapped?.Invoke(this, e);
            };
            GestureRecognizers.Add(tap);

            // Both images share column 0 and the checked one is added after the empty one, so it
            // draws on top; the label sits in column 1 to their right.
            Children.Add(uncheckButton);
            Children.Add(checkButton);
            Children.Add(label);
            SetColumn(uncheckButton, 0);
            SetColumn(checkButton, 0);
            SetColumn(label, 1);
            // Needed because propertyChanged does not fire for the default value; without this
            // call the checked image would start visible although IsCheck is false.
            UpdateButtonImage(this, IsCheck);
        }

        static void OnCheckChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (StatementRadioButton)bindable;
            // Subscribers are notified before the image is updated, so during CheckChanged the
            // checked image still shows the old state.
            view.CheckChanged?.Invoke(view, EventArgs.Empty);
            UpdateButtonImage(view, (bool)newValue);
        }

        static void UpdateButtonImage(StatementRadioButton view, bool isCheck)
        {
            view.checkButton.IsVisible = isCheck;
        }

        static void OnCustomAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var buttonView = (StatementRadioButton)bindable;
            if (buttonView.label != null)
            {
                // Copies the id onto the label, not onto this grid.
                buttonView.label.AutomationId = (string)newValue;
            }
        }
    }
}
