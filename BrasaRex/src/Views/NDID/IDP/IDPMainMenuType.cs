/*
 * Main menu choices List, Apply and Cancel, with List as default 0.
 */
namespace BrasaRex.Views.NDID.IDP
{
    public enum IDPMainMenuType {
        List,
        Apply,
        Cancel,
    }
}
