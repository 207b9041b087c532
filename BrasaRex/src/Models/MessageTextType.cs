namespace BrasaRex.Models
{
    /// <summary>
    /// Kinds of short message shown with PopupUtils.ShowToast.
    /// </summary>
    public enum MessageTextType
    {
        RequestFail
    }
}
