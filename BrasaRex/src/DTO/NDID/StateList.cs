/*
 * Holds StateEntity rows plus an optional current state ID.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class StateList : TotalRecords
    {
        public List<StateEntity> States { get; set; }
        public int? CurrentStateID { get; set; }
    }
}
