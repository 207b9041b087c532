using Newtonsoft.Json;

namespace BrasaRex.Views.RENVILIA.Feature.Model
{
    /// <summary>
    /// One privilege card (an airport lounge, an annual privilege ...): its id, title, short
    /// detail and banner image. HasSubContent says whether tapping it opens a further list.
    /// </summary>
    public class PrivilegeBanner
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("header")]
        public string Header { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("detail")]
        public string Detail { get; set; }

        [JsonProperty("image_url")]
        public string ImageUrl { get; set; }

        [JsonProperty("has_sub_content")]
        public bool HasSubContent { get; set; }
    }
}
