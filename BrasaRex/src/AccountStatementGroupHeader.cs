/*
 * Draws a 34-unit-high white header row holding one date, turned into text by the
 * ToDateStringGroupStatementFormat extension and shown in warm gray. The label sits 20 units in
 * and 18 down and stretches across the full row width.
 */
using System;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex
{
    public class AccountStatementGroupHeader : AbsoluteLayout
    {
        public AccountStatementGroupHeader(DateTime dateTime)
        {
            HeightRequest = 34;

            BackgroundColor = Color.White;

            var label = new Label
            {
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                Text = dateTime.ToDateStringGroupStatementFormat(),
                AutomationId = "lblStatementGroupHeader"
            };

            label.SetDynamicResource(StyleProperty, "Style-Label-SubNavigation");
            Children.Add(label, new Rectangle(20, 18, 1, 20),
                AbsoluteLayoutFlags.WidthProportional);
        }
    }
}
