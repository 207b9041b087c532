/*
 * A Xamarin.Forms view for one address item under KYC review, with a header label, a message
 * label, an action button and a colored line. The Header, Message, IsEditable and LineColor
 * bindable properties pass their new values through static change callbacks into CLR properties,
 * which write straight into the named XAML controls. Whether the message is blank picks the wide
 * "add" or the narrow "edit" button and the line's top margin. Editability shows or hides the
 * button and swaps the message style, text color and line color. A click turns the line yellow and
 * raises ButtonClicked.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Resources;

namespace BrasaRex.Views.KYCReview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KYCAddressView : ContentView
    {
        #region Properties

        /// <summary>
        /// Each color is read from Application.Current.Resources once per instance, when the view
        /// is created.
        /// </summary>
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];

        public Color LabelGray = (Color)Application.Current.Resources["WarmGrayColor"];
        public Color LabelBlack = (Color)Application.Current.Resources["BlackColor"];

        /// <summary>
        /// The Header and Message CLR wrappers below read and write the labels directly rather than
        /// using GetValue or SetValue. A bound value therefore reaches the label only through its
        /// change callback.
        /// </summary>
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
            "Header", typeof(string), typeof(KYCAddressView), null, BindingMode.TwoWay,
            propertyChanged: OnHeaderChanged);

        public static readonly BindableProperty MessageProperty = BindableProperty.Create(
            "Message", typeof(string), typeof(KYCAddressView), null, BindingMode.TwoWay,
            propertyChanged: OnMessageChanged);

        /// <summary>
        /// Change callbacks run only when the value actually changes. With a default of true, the
        /// styling in OnIsEditableChanged is applied only after a different value has been set.
        /// </summary>
        public static readonly BindableProperty IsEditableProperty = BindableProperty.Create(
            "IsEditable", typeof(bool), typeof(KYCAddressView), true, BindingMode.TwoWay,
            propertyChanged: OnIsEditableChanged);

        /// <summary>
        /// OnModeLineColorChanged returns early on a null new value, leaving the line unchanged.
        /// </summary>
        public static readonly BindableProperty LineColorProperty = BindableProperty.Create(
            "LineColor", typeof(Color), typeof(KYCAddressView), null, BindingMode.TwoWay,
            propertyChanged: OnModeLineColorChanged);

        public string Header
        {
            get => HeaderLbl.Text;
            set => HeaderLbl.Text = value;
        }

        public string Message
        {
            get => MessageLbl.Text;
            set => MessageLbl.Text = value;
        }

        public Style MessageStyle
        {
            get => MessageLbl.Style;
            set => MessageLbl.Style = value;
        }

        public Color MessageColor
        {
            get => MessageLbl.TextColor;
            set => MessageLbl.TextColor = value;
        }

        public string ButtonText
        {
            get => Button.Text;
            set => Button.Text = value;
        }

        public double ButtonWidth
        {
            get => Button.WidthRequest;
            set => Button.WidthRequest = value; 
        }

        public bool ButtonIsVisible
        {
            get => Button.IsVisible;
            set => Button.IsVisible = value;
        }

        public Color LineColor
        {
            get => Line.BackgroundColor;
            set => Line.BackgroundColor = value;
        }

        /// <summary>
        /// Unlike the other wrappers, this goes through the bindable store, so setting it from code
        /// also runs OnIsEditableChanged.
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }
        #endregion


        public event EventHandler<EventArgs> ButtonClicked;

        /// <summary>
        /// These values match the blank-message branch of OnMessageChanged, because a freshly built
        /// view has no message yet.
        /// </summary>
        public KYCAddressView()
        {
            InitializeComponent();

            ButtonWidth = 68;
            ButtonText = KYCReviewResources.kyc_add;
            Line.Margin = new Thickness(0, 27, 0, 0);
        }

        /// <summary>
        /// The line is recolored before handlers are invoked, so a handler can still set a
        /// different LineColor.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            LineColor = LineYellow;
            ButtonClicked?.Invoke(sender, e);
        }

        private static void OnHeaderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var kycInfoView = (KYCAddressView)bindable;
            var header = (newValue as string);

            kycInfoView.Header = header;
        }

        private static void OnMessageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var kycInfoView = (KYCAddressView)bindable;
            var message = (newValue as string);

            kycInfoView.Message = message;

            // A message of spaces gives width 68, the add text and a top margin of 27. A message
            // with any visible text gives width 42, the edit text and a top margin of 10.
            if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(kycInfoView.Message))
            {
                kycInfoView.ButtonWidth = 68;
                kycInfoView.ButtonText = KYCReviewResources.kyc_add;
                kycInfoView.Line.Margin = new Thickness(0, 27, 0, 0);
            }
            else
            {
                kycInfoView.ButtonWidth = 42;
                kycInfoView.ButtonText = KYCReviewResources.kyc_edit;
                kycInfoView.Line.Margin = new Thickness(0, 10, 0, 0);
            }
        }

        private static void OnIsEditableChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var kycAddressView = ((KYCAddressView)bindable);
            // A null new value counts as editable.
            var isEditable = (bool)(newValue ?? true);

            kycAddressView.ButtonIsVisible = isEditable;

            if (isEditable)
            {
                // Editable uses the main-body style, black text and a yellow line. Read-only uses
                // the navigation style, warm gray text and a light gray line.
                kycAddressView.MessageStyle = (Style)Application.Current.Resources["Style-Label-MainBody"];
                kycAddressView.MessageColor = kycAddressView.LabelBlack;
                kycAddressView.LineColor = kycAddressView.LineYellow;
            }
            else 
            {
                kycAddressView.MessageStyle = (Style)Application.Current.Resources["Style-Label-Navigation"];
                kycAddressView.MessageColor = kycAddressView.LabelGray;
                kycAddressView.LineColor = kycAddressView.LineGray;
            }
        }

        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == null)
            {
                return;
            }
            var kycAddressView = ((KYCAddressView)bindable);
            var lineColor = (Color)newValue;

            kycAddressView.LineColor = (Color)lineColor;
        }
    }
}
