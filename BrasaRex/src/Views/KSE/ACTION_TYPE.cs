/*
 * Action codes numbered 1 to 10; default(ACTION_TYPE) is 0, which has no name, so an unset field
 * matches no action.
 */
using BrasaRex.DTO.KSE;

namespace BrasaRex.Views.KSE
{
    public enum ACTION_TYPE
    {
        APPLY_NOW = 1,
        MORE_DETAIL = 2,
        EMAIL_TO_BANK = 3,
        EMAIL_TO_FRIEND = 4,
        COMMENT_US = 5,
        REGISTER_NOW = 6,
        SHARE = 7,
        FIND_OUR_BRANCH = 8,
        WATCH_VIDEO = 9,
        CALL_TO_BANK = 10,
    }
}
