// Stand-in for Rg.Plugins.Popup's PopupPage (Rg.Plugins.Popup.Pages): a page shown above the navigation
// stack by PopupNavigation. Only the members that BrasaRex calls or sets from XAML.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty HasSystemPaddingProperty =
            BindableProperty.Create(nameof(HasSystemPadding), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool HasSystemPadding
        {
            get => (bool)GetValue(HasSystemPaddingProperty);
            set => SetValue(HasSystemPaddingProperty, value);
        }

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        /// <summary>Called by PopupNavigation once the page is on the popup stack and shown.</summary>
        protected virtual void OnAppearingAnimationEnd()
        {
        }

        internal void SendAppearingAnimationEnd() => OnAppearingAnimationEnd();
    }
}
