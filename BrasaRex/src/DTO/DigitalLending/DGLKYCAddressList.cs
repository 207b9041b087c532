/*
 * Holds KYC addresses in a list that starts empty, so it is not null on a new instance.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLKYCAddressList : TotalRecords
    {
        public List<DGLKYCAddressEntity> Address { get; set; } = new List<DGLKYCAddressEntity>();
    }
}
