/*
 * Describes a vehicle by its wheel count and a free-text subtype.
 */
namespace BrasaRex.DTO.Car4Cash
{
    public class C4CCarType
    {
        public int NumberOfWheels { get; set; }
        public string SubType { get; set; }
    }
}
