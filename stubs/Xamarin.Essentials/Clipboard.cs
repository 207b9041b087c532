// Stand-in for Xamarin.Essentials' Clipboard: the device clipboard, here the text the app last placed on
// it during this run of the host.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        static readonly object gate = new object();
        static string text;

        public static Task SetTextAsync(string value)
        {
            lock (gate)
                text = value;
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync()
        {
            lock (gate)
                return Task.FromResult(text);
        }
    }
}
