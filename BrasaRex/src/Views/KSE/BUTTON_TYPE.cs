/*
 * Button codes 0 to 7 with BUTTON_NONE as the default; numbering differs from ACTION_TYPE.
 */
namespace BrasaRex.Views.KSE
{
    public enum BUTTON_TYPE
    {
        BUTTON_NONE = 0,
        BUTTON_SHARE = 1,
        BUTTON_CALLBANK = 2,
        BUTTON_EMAIL = 3,
        BUTTON_DETAIL = 4,
        BUTTON_APPLY = 5,
        BUTTON_REGISTER = 6,
        BUTTON_VIDEO = 7,
    }
}
