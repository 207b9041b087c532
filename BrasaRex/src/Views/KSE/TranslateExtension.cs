namespace BrasaRex.Views.KSE
{
    /// <summary>
    /// The KSE pages' {kse:Translate ...}: the app's TranslateExtension (BrasaRex.TranslateExtension)
    /// under the KSE xmlns their XAML names.
    /// </summary>
    public class TranslateExtension : BrasaRex.TranslateExtension
    {
    }
}
