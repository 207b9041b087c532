/*
 * Status and step enums for the personal loan application, each starting at IDLE, value 0.
 */
namespace BrasaRex.Views.DigitalLending.PersonalLoan
{
    public enum APPLY_STATUS { IDLE, WAITING, SUCCESS, FAIL }
    public enum APPLY_STEP { IDLE, FIRST, SECOND, THIRD, FORTH }
}
