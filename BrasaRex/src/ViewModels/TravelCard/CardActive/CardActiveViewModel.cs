/*
 * Holds no state or behaviour, and its constructor does nothing.
 */
namespace BrasaRex.ViewModels.TravelCard.CardActive
{
    public class CardActiveViewModel
    {
        public CardActiveViewModel()
        {
        }
    }
}
