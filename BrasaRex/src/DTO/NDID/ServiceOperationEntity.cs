/*
 * Names one service and one operation by ID, name and description, with a nested ASList that stays
 * null until set.
 */
namespace BrasaRex.DTO.NDID
{
    public class ServiceOperationEntity : BaseEntity
    {
        public string ServiceID { get; set; }
        public string ServiceName { get; set; }
        public string ServiceDescription { get; set; }
        public string OperationID { get; set; }
        public string OperationName { get; set; }
        public string OperationDescription { get; set; }
        public AuthoritativeSourceList ASList { get; set; }
    }
}
