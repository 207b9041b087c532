/*
 * Three person roles numbered from 0, so Main_borrower is the default value.
 */
namespace BrasaRex.DTO.DigitalLending
{
    public enum PersonalType
    {
        Main_borrower,//หลัก
        Referal,//อ้างอิง
        Third_person,//บุคคลที่3
    }
}
