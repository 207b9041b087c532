/*
 * Holds one consent action. Unlike the OpenAccOnline version, Product is nullable here.
 */
namespace BrasaRex.DTO.PDPA
{
    public class ConsentActionEntity
    {
        public string ConsentTypeCode { get; set; }

        public string Action { get; set; }

        public int? Product { get; set; }
    }
}
