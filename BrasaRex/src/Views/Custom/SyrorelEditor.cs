using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Multi-line text box of the profile pages; IsEnable turns editing on or off.
    /// </summary>
    public class SyrorelEditor : Editor
    {
        public static readonly BindableProperty IsEnableProperty = BindableProperty.Create("IsEnable", typeof(bool), typeof(SyrorelEditor), true,
            propertyChanged: (b, o, n) => ((SyrorelEditor)b).IsEnabled = (bool)n);

        public bool IsEnable
        {
            get => (bool)GetValue(IsEnableProperty);
            set => SetValue(IsEnableProperty, value);
        }
    }
}
