/*
 * Builds a centred completion panel: a Grid whose Auto-sized middle row holds a vertical stack of
 * an image, a title label, a detail label and a two-by-two grid of caption and value labels, with
 * star-sized spacer rows above and below. The constructor reads each bindable property's current
 * value once to create those child views. Afterwards each property's change callback copies a new
 * value straight into the matching child. IsFlowAppform is the one property that reshapes the
 * layout: it shows or hides the caption grid, swaps the title and detail margins and flips the
 * spacer rows' star ratio. The file also declares a small event-args class that carries an old and
 * a new nullable date.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Event arguments holding the date before and after a change; either side may be null, and
    /// both are fixed at construction.
    /// </summary>
    public class NullableDateChangedEventArgs : EventArgs
    {
        public NullableDateChangedEventArgs(DateTime? oldDate, DateTime? newDate)
        {
            OldDate = oldDate;
            NewDate = newDate;
        }

        public DateTime? NewDate { get; }

        public DateTime? OldDate { get; }
    }

    /// <summary>
    /// Vertically centred grid of one star column and three rows, where only row 1 holds content
    /// and rows 0 and 2 act as proportional spacers.
    /// </summary>
    public class SyrorelFlowComplated : Grid
    {
        /// <summary>
        /// Child views created once in the constructor; the change callbacks below write straight
        /// into these fields rather than rebuilding anything.
        /// </summary>
        private Image imageFlowPage;
        private CustomLabel lblMessageTitle;
        private Label lblMessageDetail;
        private Grid gridAppForm;
        private Label lblDataUsername;
        private Label lblDataTicket;
        private Label lblCaptionUsername;
        private Label lblCaptionTicket;

        /// <summary>
        /// Margin pairs swapped by OnIsFlowAppformChanged: the plain ones when the caption grid is
        /// hidden, the _Form ones when it is shown; marginGrid_Form is applied only at
        /// construction.
        /// </summary>
        private Thickness marginMsgTitle = new Thickness(0, 12, 0, 0);
        private Thickness marginMsgDetail = new Thickness(0, 12, 0, 0);
        private Thickness marginMsgTitle_Form = new Thickness(0, 21, 0, 0);
        private Thickness marginMsgDetail_Form = new Thickness(0);
        private Thickness marginGrid_Form = new Thickness(0, 12, 0, 0);

        #region properties

        /// <summary>
        /// When true, the username and ticket grid is shown and the content moves lower in the
        /// panel; see OnIsFlowAppformChanged.
        /// </summary>
        public bool IsFlowAppform
        {
            get { return (bool)GetValue(IsFlowAppformProperty); }
            set { SetValue(IsFlowAppformProperty, value); }
        }
        /// <summary>
        /// True to show image, false to hide image
        /// </summary>
        public bool IsShowImage
        {
            get { return (bool)GetValue(IsShowImageProperty); }
            set { SetValue(IsShowImageProperty, value); }
        }

        /// <summary>
        /// Source of image
        /// </summary>
        public ImageSource ImageFlow
        {
            get { return (ImageSource)GetValue(ImageFlowProperty); }
            set { SetValue(ImageFlowProperty, value); }
        }

        /// <summary>
        /// Widh Request of image
        /// </summary>
        public double WidthRequestImage
        {
            get { return (double)GetValue(WidthRequestImageProperty); }
            set { SetValue(WidthRequestImageProperty, value); }
        }

        /// <summary>
        /// Height Request of image
        /// </summary>
        public double HeightRequestImage
        {
            get { return (double)GetValue(HeightRequestImageProperty); }
            set { SetValue(HeightRequestImageProperty, value); }
        }

        /// <summary>
        /// Label title
        /// </summary>
        public string MessageTitle
        {
            get { return (string)GetValue(MessageTitleProperty); }
            set { SetValue(MessageTitleProperty, value); }
        }

        /// <summary>
        /// Label detail
        /// </summary>
        public string MessageDetail
        {
            get { return (string)GetValue(MessageDetailProperty); }
            set { SetValue(MessageDetailProperty, value); }
        }

        /// <summary>
        /// Style of title
        /// </summary>
        public Style StyleTitle
        {
            get { return (Style)GetValue(StyleTitleProperty); }
            set { SetValue(StyleTitleProperty, value); }
        }

        /// <summary>
        /// Style of detail
        /// </summary>
        public Style StyleDetail
        {
            get { return (Style)GetValue(StyleDetailProperty); }
            set { SetValue(StyleDetailProperty, value); }
        }

        /// <summary>
        /// Value text shown under the username caption in column 0 of the caption grid.
        /// </summary>
        public string UsernameAppform
        {
            get { return (string)GetValue(UsernameAppformProperty); }
            set { SetValue(UsernameAppformProperty, value); }
        }

        /// <summary>
        /// Value text shown under the ticket caption in column 1 of the caption grid.
        /// </summary>
        public string TicketAppform
        {
            get { return (string)GetValue(TicketAppformProperty); }
            set { SetValue(TicketAppformProperty, value); }
        }

        /// <summary>
        /// Caption above the username value; defaults to the resource string registered on
        /// CaptionUsernameProperty.
        /// </summary>
        public string CaptionUsername
        {
            get { return (string)GetValue(CaptionUsernameProperty); }
            set { SetValue(CaptionUsernameProperty, value); }
        }

        public string CaptionTicket
        {
            get { return (string)GetValue(CaptionTicketProperty); }
            set { SetValue(CaptionTicketProperty, value); }
        }

        /// <summary>
        /// Automation id of title element
        /// </summary>
        public string AutomationIdTitle
        {
            get => (string)GetValue(AutomationIdTitleProperty);
            set => SetValue(AutomationIdTitleProperty, value);
        }

        /// <summary>
        /// Automation id of detail element
        /// </summary>
        public string AutomationIdDetail
        {
            get => (string)GetValue(AutomationIdDetailProperty);
            set => SetValue(AutomationIdDetailProperty, value);
        }

        /// <summary>
        /// Automation id of image flow element
        /// </summary>
        public string AutomationIdImageFlow
        {
            get => (string)GetValue(AutomationIdImageFlowProperty);
            set => SetValue(AutomationIdImageFlowProperty, value);
        }

        #endregion

        #region action changed

        /// <summary>
        /// Switches between the two layouts; the visibility, both margins and both spacer rows
        /// always change together, so a new layout variant must set all five.
        /// </summary>
        private static void OnIsFlowAppformChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Hard cast is sound because this callback is registered only on a property owned by
            // this type.
            var flow = (SyrorelFlowComplated)bindable;
            if ((bool)newValue)
            {
                flow.gridAppForm.IsVisible = true;
                flow.lblMessageTitle.Margin = flow.marginMsgTitle_Form;
                flow.lblMessageDetail.Margin = flow.marginMsgDetail_Form;
                // Replaces the definitions at indexes 0 and 2 rather than editing them, which
                // needs the three rows the constructor adds. Example: with 80 units of spare
                // height, 5* over 3* leaves 50 above the content row and 30 below, so the content
                // sits lower to make room for the caption grid.
                flow.RowDefinitions[0] = new RowDefinition { Height = new GridLength(5, GridUnitType.Star) };
                flow.RowDefinitions[2] = new RowDefinition { Height = new GridLength(3, GridUnitType.Star) };
            }
            else
            {
                flow.gridAppForm.IsVisible = false;
                flow.lblMessageTitle.Margin = flow.marginMsgTitle;
                flow.lblMessageDetail.Margin = flow.marginMsgDetail;
                // Back to 3* over 5*: the same 80 spare units become 30 above and 50 below,
                // lifting the content above centre.
                flow.RowDefinitions[0] = new RowDefinition { Height = new GridLength(3, GridUnitType.Star) };
                flow.RowDefinitions[2] = new RowDefinition { Height = new GridLength(5, GridUnitType.Star) };
            }
        }

        /// <summary>
        /// Hiding the image removes it from the stack layout's measure, so the title moves up
        /// rather than leaving a gap.
        /// </summary>
        private static void OnIsShowImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var flow = (SyrorelFlowComplated)bindable;
            bool isShowImage = (bool)newValue;
            flow.imageFlowPage.IsVisible = isShowImage;
        }

        private static void OnTicketAppformChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var flow = (SyrorelFlowComplated)bindable;
            string text = (string)newValue;
            flow.lblDataTicket.Text = text;
        }

        private static void OnUsernameAppformChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var flow = (SyrorelFlowComplated)bindable;
            string text = (string)newValue;
            flow.lblDataUsername.Text = text;
        }

        /// <summary>
        /// Sets Text only; the title's style, margin and alignment are left as they are.
        /// </summary>
        private static void OnMessageTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var flow = (SyrorelFlowComplated)bindable;
            string text = (string)newValue;
            flow.lblMessageTitle.Text = text;
        }

        private static void OnMessageDetailChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var flow = (SyrorelFlowComplated)bindable;
            string text = (string)newValue;
            flow.lblMessageDetail.Text = text;
        }

        /// <summary>
        /// Assigns the given style directly, so the black text colour the constructor adds through
        /// its BasedOn wrapper is no longer applied unless the new style sets it.
        /// </summary>
        private static void OnStyleTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var flow = (SyrorelFlowComplated)bindable;
            flow.lblMessageTitle.Style = (Style)newValue;
        }

        private static void OnStyleDetailChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var flow = (SyrorelFlowComplated)bindable;
            flow.lblMessageDetail.Style = (Style)newValue;
        }

        /// <summary>
        /// Resolves the image to show: the embedded resource is the fallback whenever the new value
        /// is null or not an ImageSource, so clearing ImageFlow restores the default picture
        /// instead of leaving the image empty.
        /// </summary>
        private static void OnImageFlowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageSource imageFlow = ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_oval.png");
            // Unlike the other callbacks, this one checks the type first and does nothing for any
            // other bindable object.
            if (bindable != null && bindable is SyrorelFlowComplated)
            {
                var flow = bindable as SyrorelFlowComplated;
                if (newValue != null && newValue is ImageSource)
                {
                    imageFlow = (ImageSource)newValue;
                }
                flow.imageFlowPage.Source = imageFlow;
            }
        }

        private static void OnCaptionUsernameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var flow = (SyrorelFlowComplated)bindable;
            string text = (string)newValue;
            flow.lblCaptionUsername.Text = text;
        }

        private static void OnCaptionTicketChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var flow = (SyrorelFlowComplated)bindable;
            string text = (string)newValue;
            flow.lblCaptionTicket.Text = text;
        }

        private static void OnAutomationIdImageFlowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var flow = (SyrorelFlowComplated)bindable;
            string automationIdImageFlow = (string)newValue;
            flow.imageFlowPage.AutomationId = automationIdImageFlow;
        }

        private static void OnAutomationIdDetailChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var flow = (SyrorelFlowComplated)bindable;
            string automationIdDetail = (string)newValue;
            flow.lblMessageDetail.AutomationId = automationIdDetail;
        }

        private static void OnAutomationIdTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var flow = (SyrorelFlowComplated)bindable;
            string automationIdTitle = (string)newValue;
            flow.lblMessageTitle.AutomationId = automationIdTitle;
        }

        /// <summary>
        /// WidthRequest and HeightRequest are independent; changing one does not rescale the other,
        /// so the aspect follows how the Image control fits its source.
        /// </summary>
        private static void OnWidthRequestImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var flow = (SyrorelFlowComplated)bindable;
            double widthRequestImage = (double)newValue;
            flow.imageFlowPage.WidthRequest = widthRequestImage;
        }

        private static void OnHeightRequestImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var flow = (SyrorelFlowComplated)bindable;
            double heightRequestImage = (double)newValue;
            flow.imageFlowPage.HeightRequest = heightRequestImage;
        }

        #endregion
        #region bindableproperties

        /// <summary>
        /// Source of image
        /// </summary>
        public static readonly BindableProperty ImageFlowProperty =
            BindableProperty.Create("ImageFlow", typeof(ImageSource), typeof(SyrorelFlowComplated),
                ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_oval.png"),
                BindingMode.OneWay, null, OnImageFlowChanged);
        /// <summary>
        /// Text of title
        /// </summary>
        public static readonly BindableProperty MessageTitleProperty =
            BindableProperty.Create("MessageTitle", typeof(string), typeof(SyrorelFlowComplated),
                null, BindingMode.OneWay, null, OnMessageTitleChanged);
        /// <summary>
        /// Text of detail
        /// </summary>
        public static readonly BindableProperty MessageDetailProperty =
            BindableProperty.Create("MessageDetail", typeof(string), typeof(SyrorelFlowComplated),
                null, BindingMode.OneWay, null, OnMessageDetailChanged);
        /// <summary>
        /// Width Request of image
        /// </summary>
        public static readonly BindableProperty WidthRequestImageProperty =
            BindableProperty.Create("WidthRequestImage", typeof(double), typeof(SyrorelFlowComplated),
                116.0, BindingMode.OneWay, null, OnWidthRequestImageChanged);

        /// <summary>
        /// Height Request of image
        /// </summary>
        public static readonly BindableProperty HeightRequestImageProperty =
            BindableProperty.Create("HeightRequestImage", typeof(double), typeof(SyrorelFlowComplated),
                116.0, BindingMode.OneWay, null, OnHeightRequestImageChanged);

        /// <summary>
        /// Style of title
        /// </summary>
        public static readonly BindableProperty StyleTitleProperty =
            BindableProperty.Create("StyleTitle", typeof(Style), typeof(SyrorelFlowComplated),
                (Style)Application.Current.Resources["Style-Label-SubMain"], BindingMode.OneWay, null, OnStyleTitleChanged);

        /// <summary>
        /// Style of detail
        /// </summary>
        public static readonly BindableProperty StyleDetailProperty =
            BindableProperty.Create("StyleDetail", typeof(Style), typeof(SyrorelFlowComplated),
                (Style)Application.Current.Resources["Style-Label-MainBody"], BindingMode.OneWay, null, OnStyleDetailChanged);

        /// <summary>
        /// True to show username and ticket
        /// </summary>
        public static readonly BindableProperty IsFlowAppformProperty =
            BindableProperty.Create("IsFlowAppform", typeof(bool), typeof(SyrorelFlowComplated), false, BindingMode.OneWay, null, OnIsFlowAppformChanged);
        /// <summary>
        /// true to show image, false to hide image
        /// </summary>
        public static readonly BindableProperty IsShowImageProperty =
            BindableProperty.Create("IsShowImage", typeof(bool), typeof(SyrorelFlowComplated), true, BindingMode.OneWay, null, OnIsShowImageChanged);

        /// <summary>
        /// Ticket and username values default to null, so their labels start empty until a value is
        /// bound.
        /// </summary>
        public static readonly BindableProperty TicketAppformProperty =
            BindableProperty.Create("TicketAppform", typeof(string), typeof(SyrorelFlowComplated), null, BindingMode.OneWay, null, OnTicketAppformChanged);

        public static readonly BindableProperty UsernameAppformProperty =
            BindableProperty.Create("UsernameAppform", typeof(string), typeof(SyrorelFlowComplated), null, BindingMode.OneWay, null, OnUsernameAppformChanged);

        /// <summary>
        /// Defaults come from the string resources; the constructor also falls back to the same
        /// strings when the caption is null or empty.
        /// </summary>
        public static readonly BindableProperty CaptionUsernameProperty =
            BindableProperty.Create("CaptionUsernameAppform", typeof(string), typeof(SyrorelFlowComplated), BrasaRex.Resources.StringResources.Form_label_username, BindingMode.OneWay, null, OnCaptionUsernameChanged);

        public static readonly BindableProperty CaptionTicketProperty =
            BindableProperty.Create("CaptionTicketAppform", typeof(string), typeof(SyrorelFlowComplated), BrasaRex.Resources.StringResources.Form_label_ticket, BindingMode.OneWay, null, OnCaptionTicketChanged);

        /// <summary>
        /// Automation id of image flow element
        /// </summary>
        public static readonly BindableProperty AutomationIdImageFlowProperty =
            BindableProperty.Create("AutomationIdImageFlow", typeof(string), typeof(SyrorelFlowComplated), null, BindingMode.TwoWay, null, OnAutomationIdImageFlowChanged);

        /// <summary>
        /// Automation id of title element
        /// </summary>
        public static readonly BindableProperty AutomationIdTitleProperty =
            BindableProperty.Create("AutomationIdTitle", typeof(string), typeof(SyrorelFlowComplated), null, BindingMode.TwoWay, null, OnAutomationIdTitleChanged);
        /// <summary>
        /// Automation id of detail element
        /// </summary>
        public static readonly BindableProperty AutomationIdDetailProperty =
            BindableProperty.Create("AutomationIdDetail", typeof(string), typeof(SyrorelFlowComplated), null, BindingMode.TwoWay, null, OnAutomationIdDetailChanged);

        #endregion

        /// <summary>
        /// Builds the whole child tree from the property values present at construction; later
        /// property changes are applied through the callbacks above instead of running this code
        /// again.
        /// </summary>
        public SyrorelFlowComplated()
        {
            // Captured before anything else so that the wrapper styles below start from the
            // current StyleDetail and StyleTitle values, which are the defaults taken from the
            // application resources.
            var styleDetail = StyleDetail;
            var styleTitle = StyleTitle;
            // Zero spacing, margin and padding leave all placement to the spacer rows and the
            // inner stack's own margin.
            RowSpacing = 0;
            ColumnSpacing = 0;
            Margin = new Thickness(0);
            Padding = new Thickness(0);
            VerticalOptions = LayoutOptions.Center;

            // Rows 0 and 2 are star spacers around the Auto row 1; with 3* over 5*, 80 spare units
            // split 30 above and 50 below, placing the content above centre.
            if (IsFlowAppform)
            {
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            else
            {
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(3, GridUnitType.Star) });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            }
            // One star column so the inner stack can be centred horizontally across the full
            // width.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Side margins of 20 keep wrapped title and detail text off the panel edges; centring
            // on both axes keeps the stack in the middle of row 1.
            var mainHeadingsStackLayout = new StackLayout
            {
                Margin = new Thickness(20, 0, 20 , 0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };

            // Takes its source and size from the bindable defaults: the embedded oval icon at 116
            // by 116 unless values are set later.
            imageFlowPage = new Image
            {
                Source = ImageFlow,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = WidthRequestImage,
                HeightRequest = HeightRequestImage

            };

            // Builds new styles based on those returned by StyleDetail and StyleTitle, each with a
            // black text colour setter added. These are the objects the labels below then use.
            styleDetail = new Style(styleDetail.TargetType) { BasedOn = styleDetail };
            // TargetType is read from the captured styles, so both style defaults must be non-null
            // when the constructor runs.
            styleTitle = new Style(styleTitle.TargetType) { BasedOn = styleTitle };
            // A setter on the wrapper overrides TextColor from the BasedOn style while every other
            // setter is inherited; the colour must exist as BlackColor in the application
            // resources.
            styleDetail.Setters.Add(Label.TextColorProperty, (Color)Application.Current.Resources["BlackColor"]);
            styleTitle.Setters.Add(Label.TextColorProperty, (Color)Application.Current.Resources["BlackColor"]);

            // Title and detail labels take a fixed Style object, unlike the caption and value
            // labels below, which follow dynamic resources.
            lblMessageDetail = new Label()
            {
                Text = MessageDetail,
                Style = styleDetail,
                Margin = marginMsgDetail,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            lblMessageTitle = new CustomLabel()
            {
                Text = MessageTitle,
                Margin = marginMsgTitle,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = styleTitle
            };

            // Starts hidden because IsFlowAppform holds its default false here;
            // OnIsFlowAppformChanged shows it later.
            gridAppForm = new Grid
            {
                Margin = marginGrid_Form,
                Padding = new Thickness(0),
                IsVisible = IsFlowAppform,
                RowSpacing = 0
            };
            // Two Auto rows, one for the captions and one for the values, and two equal star
            // columns, so the username and ticket halves always share the width evenly.
            gridAppForm.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridAppForm.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridAppForm.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gridAppForm.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Fallback to the resource strings when the caption is null or empty; the caption
            // labels created next read the result.
            if (string.IsNullOrEmpty(CaptionUsername))
            {
                CaptionUsername = BrasaRex.Resources.StringResources.Form_label_username;
            }
            if (string.IsNullOrEmpty(CaptionTicket))
            {
                CaptionTicket = BrasaRex.Resources.StringResources.Form_label_ticket;
            }
            lblCaptionUsername = new Label
            {
                Text = CaptionUsername,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // A dynamic resource follows later replacement of that style key in the resources,
            // which a plain Style assignment would not.
            lblCaptionUsername.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            lblCaptionTicket = new Label
            {
                Text = CaptionTicket,
                HorizontalTextAlignment = TextAlignment.Center
            };
            lblCaptionTicket.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

            // Value labels use the bold body style so the data stands out from the captions above
            // it.
            lblDataUsername = new Label
            {
                Text = UsernameAppform,
                HorizontalTextAlignment = TextAlignment.Center
            };
            lblDataUsername.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            lblDataTicket = new Label
            {
                Text = TicketAppform,
                HorizontalTextAlignment = TextAlignment.Center
            };
            lblDataTicket.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            // Grid.Children.Add takes column then row: captions go in row 0, values in row 1,
            // username on the left and ticket on the right.
            gridAppForm.Children.Add(lblCaptionUsername, 0, 0);
            gridAppForm.Children.Add(lblCaptionTicket, 1, 0);
            gridAppForm.Children.Add(lblDataUsername, 0, 1);
            gridAppForm.Children.Add(lblDataTicket, 1, 1);

            // Insertion order sets the vertical order of the stack: image, title, detail, then the
            // caption grid.
            mainHeadingsStackLayout.Children.Add(imageFlowPage);
            mainHeadingsStackLayout.Children.Add(lblMessageTitle);
            mainHeadingsStackLayout.Children.Add(lblMessageDetail);
            mainHeadingsStackLayout.Children.Add(gridAppForm);
            // Places the stack in column 0, row 1, the Auto row, so the star rows above and below
            // decide its vertical position.
            Children.Add(mainHeadingsStackLayout, 0, 1);
        }

    }
}
