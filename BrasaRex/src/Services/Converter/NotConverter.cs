namespace BrasaRex.Services.Converter
{
    /// <summary>
    /// The app-wide name of the bool-inverting converter (App.xaml and the pages' "converter"
    /// namespace); it is the one written for the privilege pages.
    /// </summary>
    public class NotConverter : BrasaRex.Views.KSE.NotConverter
    {
    }
}
