/*
 * Three IdentityProvideEntity lists and a service list, none initialised, so each is null until
 * assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class IdentityProvideList : TotalRecords
    {

        public List<IdentityProvideEntity> Idps { get; set; }

        public List<IdentityProvideEntity> IdpsByIden { get; set; }

        public List<IdentityProvideEntity> IdpsAgent { get; set; }        

        public List<ServiceOperationEntity> Service { get; set; }
    }
}
