/*
 * StartIDCardOCR is void, so results come back only through the delegate. They arrive as card and
 * head image bytes plus the citizen ID, English names, and date of birth in English and Thai.
 */
namespace BrasaRex.Services
{
    public delegate void IDCardOCRServiceDelegate(byte[] cardImageData, byte[] headImageData, string citizenID, string firstNameEN, string lastNameEN, string dateOfBirthEN, string dateOfBirthTH);

    public interface IIDCardOCRService
    {
        void StartIDCardOCR(string language, IDCardOCRServiceDelegate result);
    }
}
