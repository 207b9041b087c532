/*
 * A completion view built on AbsoluteLayout whose bindable properties hold an image, a title, a
 * detail message and an optional form block with a username and a ticket. Each property that has a
 * changed callback pushes its new value into a child control kept in a field: the image, one of
 * the two message labels, or the form grid and its labels. The form flag also switches the label
 * margins between two sets, so the text spacing changes when the form grid is shown. The
 * image-size and style properties only store values, because no callback acts on them.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class SyrorelFlowComplatedNew : AbsoluteLayout
    {
        /// <summary>
        /// Margins for the default layout: the title and the detail each sit 12 units below the
        /// element above them.
        /// </summary>
        Thickness marginMsgTitle = new Thickness(0, 12, 0, 0);
        Thickness marginMsgDetail = new Thickness(0, 12, 0, 0);
        /// <summary>
        /// Margins used while IsFlowAppform is true: the title gets 21 on top and the detail gets
        /// none.
        /// </summary>
        Thickness marginMsgTitle_Form = new Thickness(0, 21, 0, 0);
        Thickness marginMsgDetail_Form = new Thickness(0);
        Thickness marginGrid_Form = new Thickness(0, 12, 0, 0);

        Image imageFlowPage;
        CustomLabel lblMessageTitle;
        Label lblMessageDetail;
        Grid gridAppForm;
        Grid gridMainContent;
        Label lblDataUsername;
        Label lblDataTicket;
        /// <summary>
        /// OnImageFlowChanged falls back to this same oval icon resource when a null is set, so
        /// setting the property to null does not leave the image empty.
        /// </summary>
        public static readonly BindableProperty ImageFlowProperty = BindableProperty.Create("ImageFlow",
            typeof(ImageSource), typeof(SyrorelFlowComplatedNew), ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_oval.png"), BindingMode.TwoWay, propertyChanged: OnImageFlowChanged);
        public static readonly BindableProperty MessageTitleProperty = BindableProperty.Create("MessageTitle",
            typeof(string), typeof(SyrorelFlowComplatedNew), null, BindingMode.TwoWay, propertyChanged: OnMessageTitleChanged);
        public static readonly BindableProperty MessageDetailProperty = BindableProperty.Create("MessageDetail",
            typeof(string), typeof(SyrorelFlowComplatedNew), null, BindingMode.TwoWay, propertyChanged: OnMessageDetailChanged);

        /// <summary>
        /// Both default to 116 and have no changed callback, so setting them does not resize
        /// imageFlowPage from within this class.
        /// </summary>
        public static readonly BindableProperty WidthRequestImageProperty = BindableProperty.Create("WidthRequestImage",
            typeof(double), typeof(SyrorelFlowComplatedNew), 116.0, BindingMode.TwoWay, null, propertyChanged: null);
        public static readonly BindableProperty HeightRequestImageProperty = BindableProperty.Create("HeightRequestImage",
            typeof(double), typeof(SyrorelFlowComplatedNew), 116.0, BindingMode.TwoWay, null, propertyChanged: null);

        /// <summary>
        /// These defaults are read from Application.Current.Resources while the static fields are
        /// initialized, on first use of the type. Application.Current and both style keys must
        /// already exist at that point, or type initialization fails.
        /// </summary>
        public static readonly BindableProperty StyleTitleProperty = BindableProperty.Create("StyleTitle",
            typeof(Style), typeof(SyrorelFlowComplatedNew), (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubMain"], BindingMode.TwoWay, null, propertyChanged: null);
        public static readonly BindableProperty StyleDetailProperty = BindableProperty.Create("StyleDetail",
            typeof(Style), typeof(SyrorelFlowComplatedNew), (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-MainBody"], BindingMode.TwoWay, null, propertyChanged: null);
        public static readonly BindableProperty IsFlowAppformProperty = BindableProperty.Create("IsFlowAppform",
            typeof(bool), typeof(SyrorelFlowComplatedNew), false, BindingMode.TwoWay, propertyChanged: OnIsFlowAppformChanged);
        public static readonly BindableProperty TicketAppformProperty = BindableProperty.Create("TicketAppform",
            typeof(string), typeof(SyrorelFlowComplatedNew), null, BindingMode.TwoWay, propertyChanged: OnTicketAppformChanged);
        public static readonly BindableProperty UsernameAppformProperty = BindableProperty.Create("UsernameAppform",
            typeof(string), typeof(SyrorelFlowComplatedNew), null, BindingMode.TwoWay, propertyChanged: OnUsernameAppformChanged);

        /// <summary>
        /// Shows or hides the form grid and picks the matching margin set. For example, setting
        /// true makes the grid visible and sets the title top margin to 21 and the detail margin to
        /// 0. Setting false hides the grid and puts both margins back to 12 on top.
        /// </summary>
        private static void OnIsFlowAppformChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (SyrorelFlowComplatedNew)bindable;
            bool newValue_bool = (bool)newValue;
            if(newValue_bool)
            {
                view.gridAppForm.IsVisible = true;
                view.lblMessageTitle.Margin = view.marginMsgTitle_Form;
                view.lblMessageDetail.Margin = view.marginMsgDetail_Form;
                return;
            }
            view.gridAppForm.IsVisible = false;
            view.lblMessageTitle.Margin = view.marginMsgTitle;
            view.lblMessageDetail.Margin = view.marginMsgDetail;
        }

        /// <summary>
        /// Copies the ticket string into its label as it is, so a null value clears the label text.
        /// </summary>
        private static void OnTicketAppformChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (SyrorelFlowComplatedNew)bindable;
            string newValue_string = (string)newValue;
            view.lblDataTicket.Text = newValue_string;
        }

        /// <summary>
        /// Same as the ticket callback, but for the username label.
        /// </summary>
        private static void OnUsernameAppformChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (SyrorelFlowComplatedNew)bindable;
            string newValue_string = (string)newValue;
            view.lblDataUsername.Text = newValue_string;
        }

        /// <summary>
        /// The cast lets null through, so clearing MessageTitle blanks the title label.
        /// </summary>
        private static void OnMessageTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (SyrorelFlowComplatedNew)bindable;
            string newValue_string = (string)newValue;
            view.lblMessageTitle.Text = newValue_string;
        }
        private static void OnMessageDetailChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (SyrorelFlowComplatedNew)bindable;
            string newValue_string = (string)newValue;
            view.lblMessageDetail.Text = newValue_string;
        }
        /// <summary>
        /// Starts from the oval icon and replaces it only when the new value is a non-null
        /// ImageSource. Nothing is assigned if the bindable is not this view type.
        /// </summary>
        private static void OnImageFlowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageSource newvalue = ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_oval.png");
            if (bindable != null && bindable is SyrorelFlowComplatedNew)
            {
                SyrorelFlowComplatedNew view = bindable as SyrorelFlowComplatedNew;
                if (newValue != null && newValue is ImageSource)
                {
                    newvalue = (ImageSource)newValue;
                }

                view.imageFlowPage.Source = newvalue;
            }
        }

        /// <summary>
        /// Wrapper over IsFlowAppformProperty; the visibility and margin changes happen in
        /// OnIsFlowAppformChanged, not in this setter.
        /// </summary>
        public bool IsFlowAppform
        {
            get { return (bool)GetValue(IsFlowAppformProperty); }
            set { SetValue(IsFlowAppformProperty, value); }
        }

        /// <summary>
        /// Reading this returns the stored value, which can be null even though the displayed image
        /// then shows the fallback icon.
        /// </summary>
        public ImageSource ImageFlow
        {
            get { return (ImageSource)GetValue(ImageFlowProperty); }
            set { SetValue(ImageFlowProperty, value); }
        } 
        
        public double WidthRequestImage
        {
            get { return (double)GetValue(WidthRequestImageProperty); }
            set { SetValue(WidthRequestImageProperty, value); }
        }
        public double HeightRequestImage
        {
            get { return (double)GetValue(HeightRequestImageProperty); }
            set { SetValue(HeightRequestImageProperty, value); }
        }

        public string MessageTitle
        {
            get { return (string)GetValue(MessageTitleProperty); }
            set { SetValue(MessageTitleProperty, value); }
        }

        public string MessageDetail
        {
            get { return (string)GetValue(MessageDetailProperty); }
            set { SetValue(MessageDetailProperty, value); }
        }

        /// <summary>
        /// Held for bindings only; no callback applies this style to lblMessageTitle.
        /// </summary>
        public Style StyleTitle
        {
            get { return (Style)GetValue(StyleTitleProperty); }
            set { SetValue(StyleTitleProperty, value); }
        }
        public Style StyleDetail
        {
            get { return (Style)GetValue(StyleDetailProperty); }
            set { SetValue(StyleDetailProperty, value); }
        }

        /// <summary>
        /// Setting this updates lblDataUsername even while the form grid is hidden, so the text is
        /// already there when IsFlowAppform turns true.
        /// </summary>
        public string UsernameAppform
        {
            get { return (string)GetValue(UsernameAppformProperty); }
            set { SetValue(UsernameAppformProperty, value); }
        }
        public string TicketAppform
        {
            get { return (string)GetValue(TicketAppformProperty); }
            set { SetValue(TicketAppformProperty, value); }
        }


        public SyrorelFlowComplatedNew()
        {
            Style detail = StyleDetail;
            Style title = StyleTitle;

            // Zeroing the margin and padding lets the layout fill the space its parent gives it,
            // with no extra spacing around it.
            Margin = new Thickness(0);
            Padding = new Thickness(0);
        }
    }
}
