namespace BrasaRex.Views.OpenAccOnline
{
    /// <summary>
    /// The open-account pages' {zenderex_custom:Translate ...}: the app's TranslateExtension
    /// (BrasaRex.TranslateExtension) under the xmlns their XAML names.
    /// </summary>
    public class TranslateExtension : BrasaRex.TranslateExtension
    {
    }
}
