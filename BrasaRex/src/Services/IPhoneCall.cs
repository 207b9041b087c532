/*
 * Single void call that dials the given phone number string.
 */
namespace BrasaRex.Services
{
    public interface IPhoneCall
    {
        void MakeCall(string phoneNumber);
    }
}
