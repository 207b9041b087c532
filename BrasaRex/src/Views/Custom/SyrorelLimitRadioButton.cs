/*
 * Draws one selectable account row: a tick or empty circle beside an account number and name. The
 * number of ticked rows is capped through one static counter that every instance shares. Bindable
 * properties push AccountNo, AccountName and AccountColor into the labels, and they swap the two
 * overlaid images whenever Checked changes. A tap on the circle compares the shared CountSelect
 * with this row's Limit, updates the count, sets Checked and raises CheckChanged with a Request
 * that describes the tap. A "Gray" message from DStatementRequestPage recolours the account number
 * of unticked rows.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using BrasaRex.Helpers;
using BrasaRex.Views.NDID.DStatement;
using static BrasaRex.Views.NDID.DStatement.DStatementRequestPage;


namespace BrasaRex.Views.Custom
{
    public class SyrorelLimitRadioButton : Grid
    {
        // Create fields for labels
        Label lblAccountNo;
        Label lblAccountName;

        Grid LayoutCheckbox;

        /// <summary>
        /// The two images share one cell of the checkbox grid and overlap; OnCheckedChanged keeps
        /// exactly one of them visible.
        /// </summary>
        Image MyCheckbox;
        Image MyUnCheckbox;

        /// <summary>
        /// Rebuilt on every tap and passed to CheckChanged handlers as the sender, in place of the
        /// control itself.
        /// </summary>
        Request SelectAccount;

        /// <summary>
        /// When false, a tap on a ticked row leaves it ticked and CountSelect unchanged.
        /// </summary>
        public bool EnableUncheck { get; set; } = true;

        /// <summary>
        /// Raised only when a tap actually changes Checked. Setting Checked from code or through a
        /// binding never raises it.
        /// </summary>
        public event EventHandler CheckChanged;
        /// <summary>
        /// Static, so one count is shared by all instances in the process. A tap that ticks a row
        /// adds one, and an accepted untick removes one. Setting Checked from code or a binding
        /// leaves it unchanged, so it only tracks ticks made by tapping.
        /// </summary>
        public static int CountSelect = 0;

        /// <summary>
        /// Read once by the constructor as the two images' Source; the image source callbacks below
        /// replace these fields later.
        /// </summary>
        ImageSource imgCheck = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircleTick.png");
        ImageSource imgUnCheck = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");

        // Create BindableProperty for the UnCheckedImage with default image
        public static readonly BindableProperty UnCheckedImageSourceProperty =
            BindableProperty.Create(
                "UnCheckedImageSource",
                typeof(ImageSource),
                typeof(SyrorelLimitRadioButton),
                ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png"),
                BindingMode.TwoWay,
                propertyChanged: OnUnCheckedImageSourceChanged);

        // Declare the property using the BindableProperty
        public ImageSource UnCheckedImageSource
        {
            get { return (ImageSource)GetValue(UnCheckedImageSourceProperty); }
            set { SetValue(UnCheckedImageSourceProperty, value); }
        }

        /// <summary>
        /// Copies the new source into imgUnCheck. Assigning UnCheckedImageSource inside its own
        /// callback stores the value it already holds, so the callback does not run again.
        /// </summary>
        private static void OnUnCheckedImageSourceChanged(
            BindableObject bindable, object oldValue, object newValue)
        {
            // Convert from the BindableObject to the SyrorelRadioButton that will use
            var control = (SyrorelLimitRadioButton)bindable;
            ImageSource image = (ImageSource)newValue;
            control.UnCheckedImageSource = image;
            control.imgUnCheck = image;
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////
        // Create BindableProperty for the CheckedImage with default image
        public static readonly BindableProperty CheckedImageSourceProperty =
            BindableProperty.Create(
                "CheckedImageSource",
                typeof(ImageSource),
                typeof(SyrorelLimitRadioButton),
                ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircleTick.png"),
                BindingMode.TwoWay,
                propertyChanged: OnCheckedImageSourceChanged);

        // Declare the property using the BindableProperty
        public ImageSource CheckedImageSource
        {
            get { return (ImageSource)GetValue(CheckedImageSourceProperty); }
            set { SetValue(CheckedImageSourceProperty, value); }
        }

        /// <summary>
        /// Same pattern as the unchecked image: the new source is copied into imgCheck, and the
        /// self-assignment stores an equal value.
        /// </summary>
        private static void OnCheckedImageSourceChanged(
            BindableObject bindable, object oldValue, object newValue)
        {
            // Convert from the BindableObject to the SyrorelRadioButton that will use
            var control = (SyrorelLimitRadioButton)bindable;
            ImageSource image = (ImageSource)newValue;
            control.CheckedImageSource = image;
            control.imgCheck = image;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////

        // Create BindableProperty that controls the Checked property for access
        // From the outside. BindableProperty's default to BindingMode.OneWay
        // It's also set to BindingMode.TwoWay in order for it to push values
        // From the inside back out
        public static readonly BindableProperty CheckedProperty =
           BindableProperty.Create(
               "Checked",
               typeof(bool),
               typeof(SyrorelLimitRadioButton),
               false,
               BindingMode.TwoWay,
               propertyChanged: OnCheckedChanged);

        // Declare the property using the BindableProperty
        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }

        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(
                "Value",
                typeof(object),
                typeof(SyrorelLimitRadioButton),
                false,
                BindingMode.TwoWay
                );

        // Declare the property using the BindableProperty
        public object Value
        {
            get { return (object)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        ////////////////////////////////////////////////////////////////////////////////

        // Create BindableProperty for the AccountNo
        public static readonly BindableProperty AccountNoProperty =
            BindableProperty.Create(
                "AccountNo",
                typeof(string),
                typeof(SyrorelLimitRadioButton),
                null,
                BindingMode.TwoWay,
                propertyChanged: OnAccountNoChanged);

        // Declare the property using the BindableProperty
        public string AccountNo
        {
            get { return (string)GetValue(AccountNoProperty); }
            set { SetValue(AccountNoProperty, value); }
        }

        /// <summary>
        /// Writes straight into lblAccountNo. The constructor's Text = AccountNo only reads the
        /// null default, so the label shows a number only once this callback runs.
        /// </summary>
        private static void OnAccountNoChanged(
            BindableObject bindable, object oldValue, object newValue)
        {
            // Convert from the BindableObject to the SyrorelRadioButton that will use
            var control = (SyrorelLimitRadioButton)bindable;
            string text = (string)newValue;
            control.lblAccountNo.Text = text;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////

        // Create BindableProperty for the AccountName
        public static readonly BindableProperty AccountNameProperty =
            BindableProperty.Create(
                "AccountName",
                typeof(string),
                typeof(SyrorelLimitRadioButton),
                null,
                BindingMode.TwoWay,
                propertyChanged: OnAccountNameChanged);

        // Declare the property using the BindableProperty
        public string AccountName
        {
            get { return (string)GetValue(AccountNameProperty); }
            set { SetValue(AccountNameProperty, value); }
        }

        /// <summary>
        /// Same pattern as AccountNo, but for the second, smaller label under the account number.
        /// </summary>
        private static void OnAccountNameChanged(
            BindableObject bindable, object oldValue, object newValue)
        {
            // Convert from the BindableObject to the SyrorelRadioButton that will use
            var control = (SyrorelLimitRadioButton)bindable;
            string text = (string)newValue;
            control.lblAccountName.Text = text;

        }
        //////////////////////////////////////////////////////////////////////////////////////////////////

        // Create BindableProperty for the AccountColor
        public static readonly BindableProperty AccountColorProperty =
            BindableProperty.Create(
                "AccountColor",
                typeof(Color),
                typeof(SyrorelLimitRadioButton),
                Color.Black,
                BindingMode.TwoWay,
                propertyChanged: OnAccountColorChanged);

        // Declare the property using the BindableProperty
        public Color AccountColor
        {
            get { return (Color)GetValue(AccountColorProperty); }
            set { SetValue(AccountColorProperty, value); }
        }

        /// <summary>
        /// Only the account number label takes this colour; lblAccountName keeps the GrayColor
        /// resource it was given in the constructor. ChangeColor drives this callback through the
        /// AccountColor property.
        /// </summary>
        private static void OnAccountColorChanged(
            BindableObject bindable, object oldValue, object newValue)
        {
            // Convert from the BindableObject to the SyrorelRadioButton that will use
            var control = (SyrorelLimitRadioButton)bindable;
            Color color = (Color)newValue;
            control.lblAccountNo.TextColor = color;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////

        // Create BindableProperty for the SetObject
        public static readonly BindableProperty SetObjectProperty =
            BindableProperty.Create(
                "SetObject",
                typeof(object),
                typeof(SyrorelLimitRadioButton),
                null,
                BindingMode.TwoWay,
                propertyChanged: OnSetObjectChanged);

        // Declare the property using the BindableProperty
        public object SetObject
        {
            get { return (object)GetValue(SetObjectProperty); }
            set { SetValue(SetObjectProperty, value); }
        }
        private static void OnSetObjectChanged(
            BindableObject bindable, object oldValue, object newValue)
        {
            // Convert from the BindableObject to the SyrorelRadioButton that will use
            var control = (SyrorelLimitRadioButton)bindable;
            object _object = (object)newValue;
            control.SetObject = _object;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////


        // Create BindableProperty for the Limit
        public static readonly BindableProperty LimitProperty =
            BindableProperty.Create(
                "Limit",
                typeof(int),
                typeof(SyrorelLimitRadioButton),
                int.MaxValue,
                BindingMode.TwoWay,
                propertyChanged: OnSetLimitChanged);

        // Declare the property using the BindableProperty
        public int Limit
        {
            // Defaults to int.MaxValue, so a row without a bound Limit never blocks a tick at the
            // cap test in TapEvent_Tapped. Each row compares its own Limit with the shared count.
            get { return (int)GetValue(LimitProperty); }
            set { SetValue(LimitProperty, value); }
        }

        private static void OnSetLimitChanged(
            BindableObject bindable, object oldValue, object newValue)
        {
            // Convert from the BindableObject to the SyrorelRadioButton that will use
            var control = (SyrorelLimitRadioButton)bindable;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////

        // Create BindableProperty for the Id
        public static readonly BindableProperty IdProperty =
            BindableProperty.Create(
                "Id",
                typeof(object),
                typeof(SyrorelLimitRadioButton),
                false,
                BindingMode.TwoWay);

        // Declare the property using the BindableProperty
        public object Id
        {
            get { return (object)GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////

        public SyrorelLimitRadioButton()
        {
            // Every initial value here comes from property defaults: AccountNo and AccountName are
            // null, AccountColor is black and Checked is false, so the empty circle shows until
            // values are set. The style and colour keys are looked up in
            // Application.Current.Resources and must exist there.
            lblAccountNo = new Label
            {
                Margin = new Thickness(0),
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Text = AccountNo,
                TextColor = AccountColor
            };

            lblAccountName = new Label
            {
                Margin = new Thickness(0, -5, 0, 0),
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Text = AccountName,
                TextColor = (Color)Application.Current.Resources["GrayColor"]
            };

            // Both images start from Checked's default of false, so only the empty circle is
            // visible at first.
            MyCheckbox = new Image
            {
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 21,
                HeightRequest = 21,
                Source = imgCheck,
                IsVisible = Checked,
                Margin = new Thickness(0, 5, 0, 0)
            };

            MyUnCheckbox = new Image
            {
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 21,
                HeightRequest = 21,
                IsVisible = !Checked,
                Source = imgUnCheck,
                Margin = new Thickness(0, 5, 0, 0)
            };

            Grid LayoutCheckbox = new Grid
            {
                RowDefinitions = {
                                new RowDefinition { }
                            },
                ColumnDefinitions = {
                                new ColumnDefinition { }
                            },
                Children = { MyCheckbox, MyUnCheckbox },
                Padding = new Thickness(0, 0, 5, 0)
            };

            StackLayout labelStackLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 20, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End,
                Children = { lblAccountNo, lblAccountName }
            };

            StackLayout gridStackLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 20, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End,
                Children = { LayoutCheckbox, labelStackLayout }
            };

            // The whole row sits in cell 0,0 of this Grid.
            Children.Add(gridStackLayout, 0, 0);

            // Bring  clickability 
            TapGestureRecognizer tapEvent = new TapGestureRecognizer();
            tapEvent.Tapped += TapEvent_Tapped;
            // The recognizer is attached to the checkbox grid only, so taps on the labels do not
            // toggle the row.
            LayoutCheckbox.GestureRecognizers.Add(tapEvent);

            // Each instance subscribes with itself as the subscriber. The bool payload says
            // whether unticked rows should be shown in gray.
            MessagingCenter.Subscribe<DStatementRequestPage, bool>(this, "Gray", (e, isGray) =>
            {
                ChangeColor(isGray);
            });
        }


        /// <summary>
        /// Worked case with Limit 2. With CountSelect at 1, tapping an unticked row passes the
        /// test: CountSelect becomes 2, Checked turns true and CheckChanged fires. Tapping another
        /// unticked row then finds CountSelect equal to Limit with newValue true, so nothing
        /// changes and no event fires. Tapping a ticked row still passes, and with EnableUncheck it
        /// drops the count back to 1.
        /// </summary>
        private void TapEvent_Tapped(object sender, EventArgs e)
        {
            bool oldValue = Checked;
            bool newValue = !Checked;

            // Count records the shared total before this tap is applied. The (int) unboxing
            // requires Id to hold an int; the default boxed false would throw
            // InvalidCastException.
            SelectAccount = new Request() { Id = (int)Id, Checked = newValue, Count = CountSelect };

            // Passes while the count differs from Limit, or when it has reached Limit and the tap
            // is an untick. Convert.ToInt32 leaves both int values unchanged.
            if ((Convert.ToInt32(CountSelect) != Convert.ToInt32(Limit)) || ((Convert.ToInt32(CountSelect) == Convert.ToInt32(Limit) && newValue == false)))
            {
                if (newValue == true)
                { CountSelect++; }
                // Guard keeps the shared count from going below zero; a refused untick keeps it.
                if (newValue == false && CountSelect > 0 && EnableUncheck)
                { CountSelect--; }


                // A refused untick skips this assignment, which leaves Checked equal to oldValue
                // and so suppresses the event below.
                if (EnableUncheck || newValue == true)
                    Checked = newValue;


                // Comparing with oldValue, not newValue, means the event fires only when the state
                // really moved.
                if (Checked != oldValue)
                    CheckChanged?.Invoke(SelectAccount, e);
            }

        }

        /// <summary>
        /// Runs on every change of Checked, whether it comes from a tap, from code or from a
        /// binding, and shows exactly one of the two images. It neither touches CountSelect nor
        /// raises CheckChanged. The re-assignment of Checked stores the value already held, so this
        /// callback does not fire again.
        /// </summary>
        private static void OnCheckedChanged(
            BindableObject bindable, object oldValue, object newValue)
        {
            // Convert from the BindableObject to the SyrorelRadioButton that will use
            var control = (SyrorelLimitRadioButton)bindable;
            bool @bool = (bool)newValue;
            control.Checked = @bool;

            //---------for check/uncheck image--------
            if (@bool == true)
            {
                control.MyCheckbox.IsVisible = true;
                control.MyUnCheckbox.IsVisible = false;
            }
            else
            {
                control.MyCheckbox.IsVisible = false;
                control.MyUnCheckbox.IsVisible = true;
            }
        }

        /// <summary>
        /// Gray applies only to unticked rows; a ticked row, or any row when isGray is false, gets
        /// BlackTwoColor. The colour reaches lblAccountNo through OnAccountColorChanged. A row
        /// ticked after the message keeps its earlier colour until the next message arrives.
        /// </summary>
        private void ChangeColor(bool isGray)
        {
            if (isGray == true && Checked == false)
            {
                AccountColor = (Color)Application.Current.Resources["GrayColor"];
            }
            else
            {
                AccountColor = (Color)Application.Current.Resources["BlackTwoColor"];
            }
        }

    }
}
