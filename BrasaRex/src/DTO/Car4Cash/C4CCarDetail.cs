using System.Collections.Generic;

namespace BrasaRex.DTO.Car4Cash
{
    /// <summary>
    /// The car rate detail per year that the car price service returns as JSON text under result
    /// id "8". It is kept whole, key by key, so it goes back into the draft exactly as received.
    /// </summary>
    public class C4CCarDetail : Dictionary<string, object>
    {
    }
}
