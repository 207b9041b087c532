/*
 * Extends IdentityProvideList with an IdpsByAgent list that stays null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class NDIDv5IdentityProvideList : IdentityProvideList
    {
        public List<IdentityProvideEntity> IdpsByAgent { get; set; }
    }
}
