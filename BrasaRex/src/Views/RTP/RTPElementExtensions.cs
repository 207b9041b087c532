using Xamarin.Forms;

namespace BrasaRex.Views.RTP
{
    /// <summary>
    /// Fluent SetDynamicResource, as the C# Markup helper of Xamarin.Forms 4.x offered it; used
    /// by RTPRow to style labels inside object initialisers. (Written for this build.)
    /// </summary>
    internal static class RTPElementExtensions
    {
        public static TElement DynamicResource<TElement>(this TElement element, BindableProperty property, string key)
            where TElement : Element
        {
            element.SetDynamicResource(property, key);
            return element;
        }
    }
}
