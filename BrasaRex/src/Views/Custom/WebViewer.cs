/*
 * A WebView subclass that exposes a bindable EvaluateJavascript delegate, which takes a script
 * string and returns a task with a string result. Its default OneWayToSource mode pushes a
 * delegate set on the view back to the bound source property.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class WebViewer : WebView
    {
        public static BindableProperty EvaluateJavascriptProperty = BindableProperty.Create(
            propertyName: "EvaluateJavascript",
            returnType: typeof(Func<string, Task<string>>),
            declaringType: typeof(WebViewer),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWayToSource);

        public Func<string, Task<string>> EvaluateJavascript
        {
            get { return (Func<string, Task<string>>)GetValue(EvaluateJavascriptProperty); }
            set { SetValue(EvaluateJavascriptProperty, value); }
        }
    }
}
