/*
 * Code-behind for a content view whose constructor only loads its compiled XAML layout and adds no
 * other behaviour.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CustomView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullWaitingProcessingView : ContentView
    {
        public FullWaitingProcessingView()
        {
            InitializeComponent();
        }
    }
}
