/*
 * Holds a terms-and-conditions entry's URL, version and language as strings; SubType and
 * ContentType default to 0.
 */
namespace BrasaRex.DTO
{
    public class TermsCondsBusEntity : BaseEntity
    {
        public string FullURL { get; set; }
        public string TCVersion { get; set; }
        public string Language { get; set; }
        public int SubType { get; set; }
        public int ContentType { get; set; }
    }
}
