/*
 * Plain data holder for one country entry: an image reference, two name strings, a continent and a
 * code, each kept in a private backing field and set without validation.
 */
namespace BrasaRex.Views.TA
{
    public class TACountryModel
    {
        private string image;
        private string name;
        private string nameEng;
        private string _continent;
        private string _code;

        public string Image { get => image; set => image = value; }
        public string Name { get => name; set => name = value; }
        public string NameEng { get => nameEng; set => nameEng = value; }
        public string Continent { get => _continent; set => _continent = value; }
        public string Code { get => _code; set => _code = value; }
    }
}
