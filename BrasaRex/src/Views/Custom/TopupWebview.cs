/*
 * A WebView subclass that carries a bindable Uri string, a single callback that takes a string,
 * and a LoadFinish event. Callers register the callback with RegisterAction, pass data to it
 * through InvokeAction, and clear it with Cleanup, while OnLoadFinish raises LoadFinish with a
 * URL.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class TopupWebview : WebView
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(
            propertyName: "Uri",
            returnType: typeof(string),
            declaringType: typeof(TopupWebview),
            defaultValue: default(string));

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        private Action<string> action;
        public event EventHandler<string> LoadFinish;

        /// <summary>
        /// Replaces any earlier callback, because only one is held at a time.
        /// </summary>
        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        public void Cleanup()
        {
            action = null;
        }

        public void InvokeAction(string data)
        {
            // Skips the call when no callback is registered, for example after Cleanup, or when
            // data is null.
            if (action == null || data == null)
            {
                return;
            }
            action(data);
        }

        public void OnLoadFinish(string url)
        {
            try
            {
                LoadFinish?.Invoke(this, url);
            } catch (Exception ex)
            {
            }
        }
    }
}
