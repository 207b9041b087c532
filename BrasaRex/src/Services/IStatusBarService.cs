namespace BrasaRex.Services
{
    public interface IStatusBarService
    {
        /// <summary>
        /// The style defaults to 0. GetStatusBarHeight gives the top offset for the layout.
        /// </summary>
        void SetStatusBarHidden(bool hidden);
        void SetStatusBarStyle(int __style = 0);
        /// <summary>
        /// Get safe area top offset for Android and iOS
        /// </summary>
        /// <returns></returns>
        float GetStatusBarHeight();
    }
}
