/*
 * Describes one state with Thai and English names and gives the icon twice, as text and as
 * NDIDStateIconType; nothing keeps the two in step.
 */
namespace BrasaRex.DTO.NDID
{
    public class StateEntity : BaseEntity
    {
        public int StateID { get; set; }
        public int OptionID { get; set; }
        public string StateNameTH { get; set; }
        public string StateNameEN { get; set; }
        public string IconTypeStr { get; set; }
        public NDIDStateIconType IconType { get; set; }
        public bool? ActiveStatus { get; set; }
    }
}
