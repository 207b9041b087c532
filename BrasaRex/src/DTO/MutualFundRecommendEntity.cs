/*
 * Holds an icon path, headline and subtitle for a recommendation, each in Thai and English, with
 * no base type and no logic.
 */
namespace BrasaRex.DTO
{
    public class MutualFundRecommendEntity
    {
        public string ICON_PATH_TH { get; set; }
        public string ICON_PATH_EN { get; set; }
        public string HEADLINE_TH { get; set; }
        public string HEADLINE_EN { get; set; }
        public string SUBTITLE_TH { get; set; }
        public string SUBTITLE_EN { get; set; }

    }
}
