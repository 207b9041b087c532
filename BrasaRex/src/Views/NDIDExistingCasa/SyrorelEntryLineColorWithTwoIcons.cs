/*
 * Adds a second, tappable icon in an extra grid column to the line-colour entry. Three bindable
 * properties (the icon's image, its visibility and its automation ID) each pass their new value
 * straight to the private iconImage2 through a static change callback. A tap on the icon is raised
 * again as IconImage2Tapped. The callbacks dereference iconImage2, which the constructor creates.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.NDIDExistingCasa
{
    public class SyrorelEntryLineColorWithTwoIcons : BrasaRex.Views.Custom.SyrorelEntryLineColor
    {
        /// <summary>
        /// Default values do not fire the change callback, so until IconImage2 is set the icon
        /// keeps the Source it was given in the constructor.
        /// </summary>
        public static readonly BindableProperty IconImage2Property =
            BindableProperty.Create(
                propertyName: "IconImage2",
                returnType: typeof(ImageSource),
                declaringType: typeof(SyrorelEntryLineColorWithTwoIcons),
                defaultValue: null,
                propertyChanged: OnIconImage2Changed);

        /// <summary>
        /// The constructor copies the default of true into the icon directly, because a default
        /// never reaches OnIsVisibleIcon2Changed.
        /// </summary>
        public static readonly BindableProperty IsVisibleIcon2Property =
           BindableProperty.Create(
               propertyName: "IsVisibleIcon2",
               returnType: typeof(bool),
               declaringType: typeof(SyrorelEntryLineColorWithTwoIcons),
               defaultValue: true,
               propertyChanged: OnIsVisibleIcon2Changed);

        public static readonly BindableProperty IconImage2AutomationIdProperty =
             BindableProperty.Create(
                propertyName: "IconImage2AutomationId",
                returnType: typeof(string),
                declaringType: typeof(Custom.SyrorelEntryLineColor),
                defaultValue: string.Empty,
                propertyChanged: OnIconImage2AutomationIdChanged);

        Image iconImage2;

        public event EventHandler<TappedEventArgs> IconImage2Tapped;

        public ImageSource IconImage2
        {
            get { return (ImageSource)GetValue(IconImage2Property); }
            set { SetValue(IconImage2Property, value); }
        }

        public bool IsVisibleIcon2
        {
            get { return (bool)GetValue(IsVisibleIcon2Property); }
            set { SetValue(IsVisibleIcon2Property, value); }
        }

        public string IconImage2AutomationId
        {
            get { return (string)GetValue(IconImage2AutomationIdProperty); }
            set { SetValue(IconImage2AutomationIdProperty, value); }
        }

        Thickness _marginIcon2 = new Thickness(0, 0, 20, 0);
        public SyrorelEntryLineColorWithTwoIcons()
        {
            // The icon goes into column 2 below, and the entry is set to span three columns from
            // its own column, which overlaps the icon's column.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Source starts as the base IconImage value read at this moment, and IsVisible starts
            // as the IsVisibleIcon2 default. Later changes arrive only through the callbacks.
            iconImage2 = new Image
            {
                Source = IconImage,
                WidthRequest = 18,
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.Fill,
                Margin = _marginIcon2,
                IsVisible = IsVisibleIcon2,
            };

            Children.Add(iconImage2, 2, 0);
            Grid.SetColumnSpan(lineColorEntry, 3);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
            iconImage2.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// The sender passed on is the image itself, not this control. The original EventArgs is
        /// wrapped as the TappedEventArgs parameter.
        /// </summary>
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            IconImage2Tapped?.Invoke(sender, new TappedEventArgs(e));
        }

        private static void OnIsVisibleIcon2Changed(BindableObject bindable, object oldValue, object newValue)
        {
            var source = (SyrorelEntryLineColorWithTwoIcons)bindable;
            bool isVisible = (bool)newValue;
            source.iconImage2.IsVisible = isVisible;
        }

        /// <summary>
        /// A null new value clears the icon's image.
        /// </summary>
        private static void OnIconImage2Changed(BindableObject bindable, object oldValue, object newValue)
        {
            var source = (SyrorelEntryLineColorWithTwoIcons)bindable;
            ImageSource imageSource = (ImageSource)newValue;
            source.iconImage2.Source = imageSource;
        }

        private static void OnIconImage2AutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var source = (SyrorelEntryLineColorWithTwoIcons)bindable;
            string automationId = (string)newValue;
            source.iconImage2.AutomationId = automationId;
        }
    }
}
