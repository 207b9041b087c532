/*
 * Page renderer that keeps the base context and has a helper to play a circular reveal across a
 * view group. The reveal starts at a given point and grows until it covers the whole view.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BrasaRex.Droid.Views.Custom
{
    public class TransitionPageRenderer : PageRenderer
    {
        /// <summary>
        /// CONTEXT
        /// </summary>
        private Context _context;

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        public TransitionPageRenderer() : base()
        {
            _context = base.Context;
            new Android.Views.ViewGroup.LayoutParams(300, 300);
            new ToggleButton(_context);
        }

        /// <summary>
        /// Circular animation to the activity
        /// </summary>
        /// <param name="viewRoot"></param>
        /// <param name="color"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private Animator AnimateRevealColorFromCoordinates(Android.Views.ViewGroup viewRoot, int color, int x, int y)
        {
            // The diagonal reaches every corner from any start point inside the view; a 300x400
            // view gives 500.
            float finalRadius = (float)Java.Lang.Math.Hypot(viewRoot.Width, viewRoot.Height);

            // The circle grows from radius 0 at (x, y) over 500 ms, speeding up and then slowing
            // down, and starts at once.
            Android.Animation.Animator anim = Android.Views.ViewAnimationUtils.CreateCircularReveal(viewRoot, x, y, 0, finalRadius);
            viewRoot.SetBackgroundColor(Android.Graphics.Color.ParseColor("#33b5e5"));
            anim.SetDuration(500);
            anim.SetInterpolator(new AccelerateDecelerateInterpolator());
            anim.Start();
            return anim;
        }
    }
}
