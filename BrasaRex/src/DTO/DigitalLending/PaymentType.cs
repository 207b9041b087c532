/*
 * Two payment modes; a zeroed or unset PaymentType value reads as MANUAL.
 */
namespace BrasaRex.DTO.DigitalLending
{
    public enum PaymentType
    {
        MANUAL,//0
        AUTO,//1
    }
}
