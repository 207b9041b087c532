/*
 * Builds a labelled field as a Grid, stacking a grey heading, a placeholder label in the caller's
 * style and a one-unit divider line in three rows, with colours and the heading style read from
 * application resources.
 */
using BrasaRex.ViewModels.MFAO;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
    public partial class MFAOEditAddress : ContentPage
    {
    }

    public class MFAOEntry : Grid
    {
        private string text;
        /// <summary>
        /// Text only stores a value; setting it changes neither label.
        /// </summary>
        public string Text { get => text; set => text = value; }
        public MFAOEntry(string headText,string placeHolderText, Style labelStyle,Color? lineColor= null, bool isEnable_Line = true,string automationID =null)
        {
            // A null lineColor falls back to the app's WhiteThreeColor resource.
            Color color = lineColor ?? (Color)Application.Current.Resources["WhiteThreeColor"];
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = 1 });

            // With a null automationID the heading's id is just "ttitle", since concatenating null
            // adds nothing.
            var headLabel = new Label { Style = (Style)Application.Current.Resources["Style-Label-SubBody"], Text = headText,TextColor = (Color)Application.Current.Resources["WarmGrayColor"],AutomationId = "ttitle"+automationID };
            XamarinHelper.AddChild(this, headLabel, 0, 0, 1, 1);
            var placeHolderLabel = new Label { Style = labelStyle, Text = placeHolderText ,VerticalOptions = LayoutOptions.End,Margin = new Thickness(0,0,20,0),AutomationId = automationID};
            XamarinHelper.AddChild(this, placeHolderLabel, 1, 0, 1, 1);
            // Hiding the line with isEnable_Line still leaves its one-unit row in place.
            var line = new BoxView { Color = color ,HeightRequest = 1,IsVisible = isEnable_Line};
            XamarinHelper.AddChild(this, line, 2, 0, 1, 1);
           
        }
    }
}
