/*
 * Public fields hold one content category: Thai and English titles, an image path and a sequence
 * kept as text.
 */
namespace BrasaRex.DTO
{
    public class ContentCategory
    {
        public int CategoryID;
        public string TitleThai;
        public string TitleEnglish;
        public string Sequence;
        public string ImagePath;
        public ContentCategory()
        {

        }
    }
}
