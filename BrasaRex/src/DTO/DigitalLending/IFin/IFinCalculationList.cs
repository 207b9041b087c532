/*
 * Lists IFinCalculationEntity rows; Calculation stays null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending.IFin
{
    public class IFinCalculationList : TotalRecords
    {
        public List<IFinCalculationEntity> Calculation { get; set; }
    }
}
