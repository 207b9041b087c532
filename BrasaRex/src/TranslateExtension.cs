/*
 * Gives XAML markup a localized string looked up by key in an embedded resource set of this
 * assembly. The resource set is chosen by ClassName. If the key is not found, the key itself is
 * shown.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        readonly CultureInfo ci;
        const string ResourcePath = "Resources";
        const string DefaultResource = "StringResources";
        public TranslateExtension()
        {
            // The culture is captured when the extension is created. If no default UI culture is
            // set it is null, and ResourceManager then uses the thread's current UI culture.
            ci = CultureInfo.DefaultThreadCurrentUICulture;
        }
        public string Text { get; set; }
        public string ClassName { get; set; }

        public object ProvideValue(System.IServiceProvider serviceProvider)
        {
            var ns = typeof(TranslateExtension).Namespace;
            var className = string.IsNullOrEmpty(ClassName) ? DefaultResource : ClassName;
            // With the default ClassName this gives "BrasaRex.Resources.StringResources".
            var resourcePath = ns + "." + ResourcePath + "." + className;
            if (Text == null)
                return "";
            // A new ResourceManager is built for each lookup, so any ClassName resolves without
            // shared state.
            var t = new ResourceManager(resourcePath, typeof(TranslateExtension).GetTypeInfo().Assembly).GetString(Text, ci);
            if (t == null)
            {
                t = Text;
            }
            return t;
        }
    }
}
