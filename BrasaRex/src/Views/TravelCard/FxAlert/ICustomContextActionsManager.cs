/*
 * isForDestructive defaults to false, so calls without it apply to the non-destructive action; the
 * color parameter of SetCustomView takes a View.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard.FxAlert
{
    public interface ICustomContextActionsManager
    {
        void RestoreContextActionsViews();
        void SetCustomBackgroundColor(Color color, bool isForDestructive = false);
        void SetCustomView(View color, bool isForDestructive = false);
    }
}
