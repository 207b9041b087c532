/*
 * Holds one IFinApplicationEntity in a static field that any code can read or replace.
 */
using BrasaRex.DTO.DigitalLending.IFin;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public class IFinFeedBackModel
    {
        public IFinFeedBackModel() {}
        /// <summary>
        /// 回访model
        /// </summary>
        public static IFinApplicationEntity FeedBackModel = new IFinApplicationEntity();
    }
}
