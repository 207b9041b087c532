namespace BrasaRex.DTO.TransferSwift
{
    /// <summary>
    /// One purpose of transfer the sender can pick.
    /// </summary>
    public class TransferObjectiveSwiftEntity : BaseEntity
    {
        public int ObjID { get; set; }
        public string ObjTH { get; set; }
        public string ObjEN { get; set; }
        public string ObjOrder { get; set; }
    }
}
