/*
 * Application status with WAIT where the personal loan enum of the same name uses WAITING.
 */
namespace BrasaRex.Views.Lending.component
{
    public enum APPLY_STATUS { IDLE, WAIT, SUCCESS, FAIL }
}
