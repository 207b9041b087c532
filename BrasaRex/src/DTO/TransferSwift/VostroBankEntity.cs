namespace BrasaRex.DTO.TransferSwift
{
    /// <summary>
    /// A correspondent (vostro) bank a THB transfer can go through.
    /// </summary>
    public class VostroBankEntity : BaseEntity
    {
        public int VostroBankID { get; set; }
        public string VostroBankName { get; set; }
        public bool Status { get; set; }
    }
}
