/*
 * A menu row like ListItemMenu but with only a text label: no separator line, no Command, no text
 * color and no automation id. Text, StyleText and HeightText are bindable, and their changed
 * callbacks update the label's text, style, height and layout bounds. A tap anywhere on the layout
 * raises Clicked and does nothing else. The StyleText default is read from
 * Application.Current.Resources when the type is first initialized, so the application and that
 * resource must be in place by then.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.UserProfile
{
    internal class ListItemMenuWithoutUnderLine : AbsoluteLayout
    {

        /// <summary>
        /// TwoWay by default; the empty default is never passed to OnTextChanged, so the label
        /// starts with the value copied in the constructor.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(propertyName: "Text",
                                                returnType: typeof(string),
                                                declaringType: typeof(ListItemMenuWithoutUnderLine),
                                                defaultValue: "",
                                                defaultBindingMode: BindingMode.TwoWay,
                                                propertyChanged: OnTextChanged);

        public static readonly BindableProperty StyleTextProperty = BindableProperty.Create(propertyName: "StyleText",
                                                               returnType: typeof(Style),
                                                               declaringType: typeof(ListItemMenuWithoutUnderLine),
                                                               defaultValue: Application.Current.Resources["Style-Label-MainBodyMedium"],
                                                               defaultBindingMode: BindingMode.TwoWay,
                                                               propertyChanged: OnStyleTextChanged);

        /// <summary>
        /// Row height in layout units, 50 by default; with no separator, it is the full height the
        /// label occupies.
        /// </summary>
        public static readonly BindableProperty HeightTextProperty = BindableProperty.Create(propertyName: "HeightText",
                                                                returnType: typeof(double),
                                                                declaringType: typeof(ListItemMenuWithoutUnderLine),
                                                                defaultValue: (double)50,
                                                                defaultBindingMode: BindingMode.TwoWay,
                                                                propertyChanged: OnHeightControlChanged);

        /// <summary>
        /// Created in the constructor and dereferenced by every changed callback, so it exists
        /// before any property can change.
        /// </summary>
        Label menuText;

        public string Text
        {
            set { SetValue(TextProperty, value); }
            get { return (string)GetValue(TextProperty); }
        }

        public double HeightText
        {
            set { SetValue(HeightTextProperty, value); }
            get { return (double)GetValue(HeightTextProperty); }
        }

        public Style StyleText
        {
            set { SetValue(StyleTextProperty, value); }
            get { return (Style)GetValue(StyleTextProperty); }
        }

        /// <summary>
        /// The label takes Text and HeightText while they still hold their defaults ("" and 50);
        /// later values reach it only through the changed callbacks.
        /// </summary>
        public ListItemMenuWithoutUnderLine()
        {
            this.BackgroundColor = Color.Transparent;
            this.Margin = new Thickness(0);
            this.Padding = new Thickness(0);

            // Create the Xamarin.Forms control
            this.menuText = new Label()
            {
                Text = this.Text,
                HeightRequest = this.HeightText,
                Margin = new Thickness(0, 0, 20, 0),
                VerticalTextAlignment = TextAlignment.Center
            };
            // Bound dynamically, so until StyleText is assigned, the label follows the current
            // "Style-Label-MainBodyMedium" resource.
            this.menuText.SetDynamicResource(StyleProperty, "Style-Label-MainBodyMedium");

            // Attached to the whole layout, so a tap anywhere within the row's bounds fires it.
            var tapped = new TapGestureRecognizer();
            tapped.Tapped += TappedEvent_Tapped;
            this.GestureRecognizers.Add(tapped);

            // Width 1 with WidthProportional spans the full layout width; height stays absolute at
            // HeightText.
            this.Children.Add(this.menuText, new Rectangle(x: 0, y: 0, width: 1, height: this.HeightText), AbsoluteLayoutFlags.WidthProportional);
        }

        public event EventHandler Clicked;

        void TappedEvent_Tapped(object sender, EventArgs e)
        {
            // With no subscribers the tap has no effect, because this row has no command to fall
            // back on.
            Clicked?.Invoke(this, e);
        }

        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // will be called when it changes
            var control = ((ListItemMenuWithoutUnderLine)bindable);
            var str = (string)newValue;

            control.menuText.Text = str;
        }

        private static void OnHeightControlChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var heightVal = (double)newValue;
            // will be called when it changes
            if (bindable != null)
            {
                if (bindable is ListItemMenuWithoutUnderLine)
                {
                    var control = (ListItemMenuWithoutUnderLine)bindable;
                    // HeightRequest alone does not resize the child inside the absolute layout, so
                    // its bounds are rewritten too; a new height of 70 gives (0, 0, 1, 70).
                    control.menuText.HeightRequest = heightVal;

                    AbsoluteLayout.SetLayoutBounds(control.menuText, new Rectangle(x: 0, y: 0, width: 1, height: heightVal));
                    AbsoluteLayout.SetLayoutFlags(control.menuText, AbsoluteLayoutFlags.WidthProportional);
                }
            }
        }

        private static void OnStyleTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Null or non-Style values are ignored, leaving the label's current style in place.
            if (bindable != null && bindable is ListItemMenuWithoutUnderLine && newValue != null && newValue is Style)
            {
                var style = (Style)newValue;
                var control = (Xamarin.Forms.View)((ListItemMenuWithoutUnderLine)bindable).menuText;

                control.Style = style;
            }
        }
    }
}
