/*
 * Groups the application list and the disbursement request list that come back together, with the
 * count fields from TotalRecords.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLApplicationList : TotalRecords
    {
        public List<DGLApplicationEntity> Application { get; set; }
        public List<DGLRequestDisburseEntity> RequestDisburse { get; set; }

        public DGLApplicationList()
        {
            // Both lists start empty, so callers can add to them or loop over them without a null
            // check.
            Application = new List<DGLApplicationEntity>();
            RequestDisburse = new List<DGLRequestDisburseEntity>();
        }
    }
}
