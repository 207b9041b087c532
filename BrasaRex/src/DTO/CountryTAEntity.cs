/*
 * Country record with Thai and English names, a sort value per language, flag and default image
 * paths, a continent and a click flag. Every property is a plain get and set over its private
 * backing field, with no checks or derived values.
 */
namespace BrasaRex.DTO {
    public class CountryTAEntity : BaseEntity {
        private string _countryCode;
        private string _countryNameTH;
        private string _countryNameEN;
        /// <summary>
        /// Sort values are strings, so sorting them as text puts "10" before "9"; callers that need
        /// numeric order must parse them first.
        /// </summary>
        private string _countryOrderTH;
        private string _countryOrderEN;
        private string _flagImgPath;
        /// <summary>
        /// A bool field, so CheckClick reads false until set.
        /// </summary>
        private bool _checkclick;
        private string _defualtImg;
        private string _continent;

        public string CountryCode {
            get { return _countryCode; }
            set { _countryCode = value; }
        }
        public string CountryNameTH {
            get
            {
                return _countryNameTH;
            }
            set
            {
                _countryNameTH = value;
            }
        }
        public string CountryNameEN {
            get
            {
                return _countryNameEN;
            }
            set
            {
                _countryNameEN = value;
            }
        }
        public string CountryOrderTH {
            get
            {
                return _countryOrderTH;
            }
            set
            {
                _countryOrderTH = value;
            }
        }
        public string CountryOrderEN {
            get
            {
                return _countryOrderEN;
            }
            set
            {
                _countryOrderEN = value;
            }
        }
        public string FlagImgPath {
            get
            {
                return _flagImgPath;
            }
            set
            {
                _flagImgPath = value;
            }
        }
        public bool CheckClick {
            get
            {
                return _checkclick;
            }
            set
            {
                _checkclick = value;
            }
        }
        public string DefualtImg {
            get
            {
                return _defualtImg;
            }
            set
            {
                _defualtImg = value;
            }
        }
        public string Continent {
            get
            {
                return _continent;
            }
            set
            {
                _continent = value;
            }
        }
    }
}
