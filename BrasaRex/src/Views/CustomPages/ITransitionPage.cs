using Xamarin.Forms;

namespace BrasaRex.Views.CustomPages
{
    /// <summary>
    /// Use MoveToView instead of Navigation.PushAsync so the push runs on the main thread. This
    /// matters in callbacks started from Task.Run.
    /// </summary>
    public interface ITransitionPage
    {
        /// <summary>
        /// Instead of using Navigation.PushAsync, you want to push page by this method.
        /// The reason for this is using main thread together with Device.InvokeOnMainThreadAsync method.
        /// In case we using in callback method that using Task.Run() and not call main thread.
        /// Add page as a sub page (red line): ZENVARO Withdrawal -> Error Message
        /// Add page as main page (green line): Linking to OPDC -> Session Timeout -> OverView
        /// </summary>
        /// <param name="page"></param>
        void MoveToView(Page page);

        /// <summary>
        /// Change main page by tapping a button with tab-bar. When finish loading page before animation is removed and button clickable.
        /// </summary>
        /// <param name="page"></param>
        void TransitionWithButton(Page page, Button button);
    }
}
