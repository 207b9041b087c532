/*
 * A tappable menu row built as an absolute layout that holds a text label with a one-unit
 * separator line directly beneath it. Bindable properties carry the text, label style, row height,
 * text color, command and automation id. Each changed callback pushes its new value onto the inner
 * label, or for height moves both children. A tap first raises Clicked and then runs Command if it
 * can execute. The static StyleText default reads the application resources when the type is
 * initialized, so Application.Current and its "Style-Label-MainBodyMedium" entry must exist before
 * the first row is created.
 */
using Xamarin.Forms;
using System;

namespace BrasaRex.Views.UserProfile
{
    public class ListItemMenu : AbsoluteLayout
    {
        /// <summary>
        /// TwoWay by default, so a binding on Text also writes back to its source; the empty
        /// default never reaches OnTextChanged, which runs only on an actual change.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(propertyName: "Text",
            returnType: typeof(string),
            declaringType: typeof(ListItemMenu),
            defaultValue: "",
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnTextChanged);

        /// <summary>
        /// The default never passes through OnStyleTextChanged, so until StyleText is set the
        /// label's look comes from the dynamic resource assigned in the constructor.
        /// </summary>
        public static readonly BindableProperty StyleTextProperty = BindableProperty.Create(propertyName: "StyleText",
                                                               returnType: typeof(Style),
                                                               declaringType: typeof(ListItemMenu),
                                                               defaultValue: Application.Current.Resources["Style-Label-MainBodyMedium"],
                                                               defaultBindingMode: BindingMode.TwoWay,
                                                               propertyChanged: OnStyleTextChanged);

        /// <summary>
        /// Row height in layout units, and also the separator's vertical offset: with the default
        /// 50 the label spans y 0 to 50 and the line y 50 to 51.
        /// </summary>
        public static readonly BindableProperty HeightTextProperty = BindableProperty.Create(propertyName: "HeightText",
                                                                returnType: typeof(double),
                                                                declaringType: typeof(ListItemMenu),
                                                                defaultValue: (double)50,
                                                                defaultBindingMode: BindingMode.TwoWay,
                                                                propertyChanged: OnHeightControlChanged);

        /// <summary>
        /// Nullable with no default, so an unset color leaves whatever color the label's style
        /// gives; only a non-null value is copied to the label.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(propertyName: "TextColor",
                                                                        returnType: typeof(Color?),
                                                                        declaringType: typeof(ListItemMenu),
                                                                        propertyChanged: OnTextColorChanged);

        /// <summary>
        /// Run with a null parameter after Clicked on each tap, and only when CanExecute(null)
        /// returns true.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(propertyName: "Command",
                                                                        returnType: typeof(System.Windows.Input.ICommand),
                                                                        declaringType: typeof(ListItemMenu),
                                                                        defaultValue: null);

        /// <summary>
        /// Forwarded to the inner label rather than kept on this layout, so automation tooling
        /// finds the text element itself by this id.
        /// </summary>
        public static readonly BindableProperty LabelAutomationIdProperty = BindableProperty.Create(propertyName: "LabelAutomationId",
                                                                        returnType: typeof(string),
                                                                        declaringType: typeof(ListItemMenu),
                                                                        defaultValue: null,
                                                                        propertyChanged: OnLabelAutomationIdChanged);

        /// <summary>
        /// Its color is read once from the "LineSeparatorColor" resource by direct lookup, so it
        /// does not follow later changes to that resource.
        /// </summary>
        BoxView lineColor;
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

        public Color TextColor
        {
            set { SetValue(TextColorProperty, value); }
            get { return (Color)GetValue(TextColorProperty); }
        }

        public System.Windows.Input.ICommand Command
        {
            set { SetValue(CommandProperty, value); }
            get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
        }

        public string LabelAutomationId
        {
            set { SetValue(LabelAutomationIdProperty, value); }
            get { return (string)GetValue(LabelAutomationIdProperty); }
        }

        /// <summary>
        /// Text and HeightText still hold their defaults ("" and 50) here; later values arrive
        /// through the changed callbacks, which dereference menuText and lineColor and so rely on
        /// both being created in this constructor.
        /// </summary>
        public ListItemMenu()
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
            // Bound dynamically, so replacing the named application resource at runtime restyles
            // the label.
            this.menuText.SetDynamicResource(StyleProperty, "Style-Label-MainBodyMedium");

            this.lineColor = new BoxView()
            {
                Color = (Color)Application.Current.Resources["LineSeparatorColor"],
                HeightRequest = 1,
                Margin = new Thickness(0)
            };

            // Attached to the whole layout, so a tap anywhere in the row's bounds fires it, not
            // only on the text.
            var tapped = new TapGestureRecognizer();
            tapped.Tapped += TappedEvent_Tapped;
            this.GestureRecognizers.Add(tapped);

            // WidthProportional makes width 1 mean the full layout width, while x, y and height
            // stay absolute units.
            this.Children.Add(this.menuText, new Rectangle(x: 0, y: 0, width: 1, height: this.HeightText), AbsoluteLayoutFlags.WidthProportional);
            // Placed at y = HeightText so it touches the label's bottom edge;
            // OnHeightControlChanged has to move it whenever the height changes.
            this.Children.Add(this.lineColor, new Rectangle(x: 0, y: this.HeightText, width: 1, height: 1), AbsoluteLayoutFlags.WidthProportional);

        }

        public event EventHandler Clicked;

        /// <summary>
        /// Clicked subscribers run before the command, so they see every tap even when Command is
        /// null or cannot execute.
        /// </summary>
        void TappedEvent_Tapped(object sender, EventArgs e)
        {
            Clicked?.Invoke(this, e);
            if (this.Command != null && this.Command.CanExecute(null))
            {
                this.Command.Execute(null);
            }
        }

        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // will be called when it changes
            var control = ((ListItemMenu)bindable);
            var str = (string)newValue;

            control.menuText.Text = str;
        }

        private static void OnHeightControlChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var heightVal = (double)newValue;
            // will be called when it changes
            if (bindable != null)
            {
                if (bindable is ListItemMenu)
                {
                    var control = (ListItemMenu)bindable;
                    // HeightRequest alone does not move the children, because the absolute layout
                    // sizes them from their layout bounds, so both are rewritten below.
                    control.menuText.HeightRequest = heightVal;

                    // For a new height of 80 the label gets bounds (0, 0, 1, 80) and the separator
                    // (0, 80, 1, 1), keeping the line flush under the text.
                    AbsoluteLayout.SetLayoutBounds(control.menuText, new Rectangle(x: 0, y: 0, width: 1, height: heightVal));
                    AbsoluteLayout.SetLayoutFlags(control.menuText, AbsoluteLayoutFlags.WidthProportional);
                    AbsoluteLayout.SetLayoutBounds(control.lineColor, new Rectangle(x: 0, y: heightVal, width: 1, height: 1));
                    AbsoluteLayout.SetLayoutFlags(control.lineColor, AbsoluteLayoutFlags.WidthProportional);
                }   
            }
        }

        private static void OnStyleTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Null or non-Style values are ignored, leaving the label's current style in place.
            if (bindable != null && bindable is ListItemMenu && newValue != null && newValue is Style)
            {
                var style = (Style)newValue;
                var control = (Xamarin.Forms.View)((ListItemMenu)bindable).menuText;

                control.Style = style;

           }
        }

        private static void OnTextColorChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            Color? newColor = (Color?)newValue;
            // A null value, such as an explicit reset to null, leaves the label's current color
            // unchanged.
            if(newColor.HasValue)
            {
                ((ListItemMenu)bindable).menuText.TextColor = newColor.Value;
            }
        }

        private static void OnLabelAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as ListItemMenu;

            if (view != null)
            {
                view.menuText.AutomationId = (string)newValue;
            }
        }
    }
}
