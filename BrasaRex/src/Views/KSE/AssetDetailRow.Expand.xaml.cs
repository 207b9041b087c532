/*
 * Animates the row open over 250 ms, linearly raising spacing from 0 to 20, height from current
 * height minus 20 to expandedHeight, and expanded opacity from 0 to 1; the animating flag ignores
 * calls while a run is active.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    public partial class AssetDetailRow : Grid
    {
        private void Expand()
        {
            if (animating)
            {
                return;
            }

            animating = true;

            Animation a = new Animation(d =>

            {
                SpacingHeight = d;
            }, 0, 20, Easing.Linear);
            Animation b = new Animation(d =>

            {
                HeightRequest = d;
            }, Height - 20, expandedHeight, Easing.Linear);

            Animation c = new Animation(d =>

            {
                ExpOpacity = d;
            }, 0, 1, Easing.Linear);

            Animation g = new Animation();
            g.Add(0, 1, a);
            g.Add(0, 1, b);
            g.Add(0, 1, c);
            // Only the finished callback sets IsExpand and clears animating, so another call is
            // accepted only after this run ends.
            g.Commit(this, "collapse", length: 250, finished: (d, e) => { IsExpand = true; animating = false; });
        }
    }
}
