/*
 * Code-behind for a XAML-defined ContentView; its constructor only loads the compiled XAML layout
 * through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard.FxAlert
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteContextActionView : ContentView
    {
        public DeleteContextActionView()
        {
            InitializeComponent();
        }
    }
    
}
