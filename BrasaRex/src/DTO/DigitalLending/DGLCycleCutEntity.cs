/*
 * Describes one cycle cut option for a BusClassId, with Thai and English due-date labels and two
 * integer cycle values.
 */
using BrasaRex.Helpers;
using BrasaRex.Helpers.Exceptions;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLCycleCutEntity : BaseEntity
    {
        public string BusClassId { get; set; }
        public string DisplayDueDateTh { get; set; }
        public string DisplayDueDateEn { get; set; }
        public int ShowDueDate { get; set; }
        public int ValueCycleDate { get; set; }

        //Extra
        public string DisplayDueDate
        {
            get
            {
                // A Thai-only registration overrides the language, so DisplayDueDateTh is returned
                // even in English mode; otherwise the language picks the label.
                if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current != null)
                {
                    if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current.IsThaiOnly == true)
                    {
                        return DisplayDueDateTh;
                    }
                }
                return BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? DisplayDueDateEn : DisplayDueDateTh;
            }
        }
    }
}
