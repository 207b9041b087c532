using BrasaRex.DTO.Car4Cash;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    /// <summary>
    /// The application picked in the Car4Cash application list, read by the status and photo
    /// pages; the Car4Cash counterpart of IFinFeedBackModel.
    /// </summary>
    public class Car4CashFeedBackModel
    {
        public static C4CApplicationEntity FeedBackModel = new C4CApplicationEntity();
    }
}
