namespace BrasaRex.Views.KSE.Feature
{
    /// <summary>
    /// A row of the KSE main menu list (MainPage.ItemDisplay); the menu reads no members of it.
    /// </summary>
    public class Item
    {
    }
}
