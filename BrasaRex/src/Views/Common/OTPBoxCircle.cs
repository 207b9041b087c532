/*
 * An image that shows one of two embedded PIN dot pictures, switching whenever its bindable
 * Checked flag changes.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Common
{
    /// <summary>
    /// One OTP/PIN dot: shows the active PIN dot while Checked, the inactive one otherwise.
    /// </summary>
    public class OTPBoxCircle : Image
    {
        static readonly ImageSource icon_Inactive = ImageSource.FromResource("BrasaRex.Images.Common.utility_PINInactive.png");
        static readonly ImageSource icon_Active = ImageSource.FromResource("BrasaRex.Images.Common.utility_PINActive.png");

        public static readonly BindableProperty CheckedProperty =
            BindableProperty.Create("Checked", typeof(bool), typeof(OTPBoxCircle), false,
                propertyChanged: (bindable, oldValue, newValue) => ((OTPBoxCircle)bindable).Source = (bool)newValue ? icon_Active : icon_Inactive);

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }

        public OTPBoxCircle()
        {
            // The change callback fires only when Checked changes, so the default false never
            // triggers it and the inactive picture has to be set here.
            Source = icon_Inactive;
        }
    }
}
