namespace BrasaRex.Constants
{
    /// <summary>
    /// What a content item's action slot (ActionType1..3 with ActionURL1..3) does when tapped:
    /// 2 opens the web page of ActionURL, 3 the detail of a product code, 4 the application form
    /// whose numeric identifier ActionURL holds (for example "34" NDID, "56" JHW).
    /// </summary>
    public enum ActionType
    {
        WebPage = 2,
        ProductCode = 3,
        AppliationForm = 4,
    }
}
