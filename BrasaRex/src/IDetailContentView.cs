/*
 * Callbacks a detail content view implements for appearing, disappearing, selection, scroll-to-top
 * and background preparation.
 */
namespace BrasaRex
{
    public interface IDetailContentView
    {
        void OnAppearing();
        void OnDisappearing();
        void OnSelected();
        void ScrollToTop(bool animate);
        void PrepareBackgroundImage();
    }
}
