/*
 * Tap handlers for three collapsible sections; each flips its section's show flag and animates
 * that section's arrow image, turning it to 180 degrees on open and on to a full turn on close, so
 * closing continues the spin forward.
 */
#define Report

using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.ExceptionServices;
using BrasaRex.ViewModels;
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.Resources;

namespace BrasaRex.Views.DigitalLending.ESignature
{
	public partial class ESignatureApplicationReviewPage : ContentPage
	{
        private async void ImageFatcaPart1_Tapped(object sender, EventArgs e)
        {
            // Flipping first means the checks below act on the new state, so one tap both toggles
            // and picks the animation.
            IsShowPart1 = !IsShowPart1;

            bool flag = true;
            if (flag && IsShowPart1)
            {
                flag = await ImageFatcaPart1.RotateTo(180, 250);
            }

            if (flag && !IsShowPart1)
            {
                // After an open, Rotation is 180, so this adds 180 and ends at 360; a tap
                // mid-animation at 90 would add 270.
                var rotation = 360 - ImageFatcaPart1.Rotation;

                flag = await ImageFatcaPart1.RelRotateTo(rotation, 250);
            }
        }

        private async void ImageChageStatusPart2_Tapped(object sender, EventArgs e)
        {
            IsShowPart2 = !IsShowPart2;

            bool flag = true;
            if (flag && IsShowPart2)
            {
                flag = await ImageChageStatusPart2.RotateTo(180, 250);
            }

            if (flag && !IsShowPart2)
            {
                var rotation = 360 - ImageChageStatusPart2.Rotation;

                flag = await ImageChageStatusPart2.RelRotateTo(rotation, 250);
            }
        }

        private async void ImageOpenAccountInfoPart3_Tapped(object sender, EventArgs e)
        {
            IsShowPart3 = !IsShowPart3;

            bool flag = true;
            if (flag && IsShowPart3)
            {
                flag = await ImageOpenAccountInfoPart3.RotateTo(180, 250);
            }

            if (flag && !IsShowPart3)
            {
                // As above, closing spins forward to 360 rather than back to 0.
                var rotation = 360 - ImageOpenAccountInfoPart3.Rotation;

                flag = await ImageOpenAccountInfoPart3.RelRotateTo(rotation, 250);
            }
        }
    }
}
