/*
 * Zooming is driven by pinch events on the container that rewrite Content's Scale and Translation.
 * Started records the current scale and pins the anchor to the top-left; Running grows the scale
 * and shifts the content; Completed saves the translation as xOffset and yOffset, which the next
 * gesture starts from.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Holds one view and lets the user pinch it between its own size and four times that size,
    /// zooming about the pinch point and keeping the view inside the container.
    /// </summary>
    public class PinchToZoomContainer : ContentView
    {
        private double currentScale = 1;
        private double startScale = 1;
        private double xOffset;
        private double yOffset;

        public PinchToZoomContainer()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);
        }

        private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (Content == null)
                return;

            if (e.Status == GestureStatus.Started)
            {
                startScale = Content.Scale;
                Content.AnchorX = 0;
                Content.AnchorY = 0;
            }
            else if (e.Status == GestureStatus.Running)
            {
                // e.Scale is the change since the last update, so scale accumulates: starting at 1
                // with startScale 1, updates of 1.1 then 1.2 give 1.1 then 1.3, always clamped to
                // the range 1 to 4.
                currentScale = Math.Max(1, Math.Min(4, currentScale + (e.Scale - 1) * startScale));

                // The pinch point, in content coordinates, stays under the fingers.
                double renderedX = Content.X + xOffset;
                double deltaX = renderedX / Width;
                double deltaWidth = Width / (Content.Width * startScale);
                double originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;

                double renderedY = Content.Y + yOffset;
                double deltaY = renderedY / Height;
                double deltaHeight = Height / (Content.Height * startScale);
                double originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;

                double targetX = xOffset - (originX * Content.Width) * (currentScale - startScale);
                double targetY = yOffset - (originY * Content.Height) * (currentScale - startScale);

                // Translation stays between -size*(scale-1) and 0: at scale 2 with content 100
                // wide, X lies in -100..0, so the scaled content always covers its original area.
                Content.TranslationX = Math.Min(0, Math.Max(targetX, -Content.Width * (currentScale - 1)));
                Content.TranslationY = Math.Min(0, Math.Max(targetY, -Content.Height * (currentScale - 1)));
                Content.Scale = currentScale;
            }
            else if (e.Status == GestureStatus.Completed)
            {
                xOffset = Content.TranslationX;
                yOffset = Content.TranslationY;
            }
        }
    }
}
