/*
 * Extra control kind: None 0, Radio 1, DropDown 2, with None as default.
 */
namespace BrasaRex.Views.RegisterPromptPay
{

    public enum ADDITIONALCONTROL
    {
        None = 0, Radio = 1, DropDown = 2
    }
}
