// Stand-in for Xamarin.Forms.Extended's KeyboardPage (Xamarin.Forms.BehaviorsPack): the view that holds a
// form which the on-screen keyboard may cover. This host has no on-screen keyboard, so it lays its content
// out as a plain ContentView.
namespace Xamarin.Forms.Extended
{
    public class KeyboardPage : ContentView
    {
    }
}
