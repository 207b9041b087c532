/*
 * SelectContact returns nothing, while ContactRequestAccess answers synchronously with a bool.
 */
namespace BrasaRex.Services
{
	public interface IContactService
	{
		void SelectContact();

		bool ContactRequestAccess();
	}
}
