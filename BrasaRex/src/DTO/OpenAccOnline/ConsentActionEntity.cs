/*
 * Records one consent action: a type code, action text and an integer Product that is 0 when
 * unset.
 */
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.OpenAccOnline 
{
    public class ConsentActionEntity 
    {
        public string ConsentTypeCode { get; set; }

        public string Action { get; set; }

        public int Product { get; set; }
    }
}
