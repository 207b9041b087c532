/*
 * Builds a Xamarin.Forms ContentPage whose only content is a StackLayout holding one "Hello
 * ContentPage" label.
 */
using Xamarin.Forms;

namespace BrasaRex.DTO
{
    public class DirectPayEntity : ContentPage
    {
        public DirectPayEntity()
        {
            var DefOasStack = new StackLayout();
            DefOasStack.Children.Add(new Label { Text = "Hello ContentPage"});
            this.Content = DefOasStack;
        }
    }
}
