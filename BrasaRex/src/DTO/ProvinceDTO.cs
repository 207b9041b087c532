/*
 * Models the province, district and sub-district hierarchy for address entry. A
 * ProvinceAlvavikEntity holds a DistrictAlvavikList, and each district in it holds a
 * TumbolAlvavikList. Each level adds JsonIgnore alias properties and a ToString that returns its
 * name, so pickers can show items and find them by text. Because the aliases are left out of JSON,
 * serialized data carries only the stored fields such as ProvinceCode and ProvinceName.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrasaRex.DTO
{
    public class ProvinceEntity
    {
        public string ProvinceCode { get; set; }
        public string ProvinceName { get; set; }
        public string ProvinceNameEnglish { get; set; }
        public int Status { get; set; }

        public string ZipCodeRM { get; set; }
        public string ProvinceCodeRM { get; set; }
    }

    /// <summary>
    /// Unlike the Alvavik list wrappers below, nothing creates Provinces, so it stays null until
    /// assigned.
    /// </summary>
    public class ProvinceList : TotalRecords
    {
        public List<ProvinceEntity> Provinces { get; set; }
    }

    public class ProvinceAlvavikList : TotalRecords
    {
        public List<ProvinceAlvavikEntity> Provinces { get; set; }

        public ProvinceAlvavikList()
        {
            Provinces = new List<ProvinceAlvavikEntity>();
        }
    }

    public class ProvinceAlvavikEntity : BaseEntity
    {
        public string ProvinceCode { get; set; }
        public string ProvinceName { get; set; }
        public string ProvinceNameEng { get; set; }
        public string NameDisplay { get; set; }
        public string ProvinceCodeRM { get; set; }

        /// <summary>
        /// Null when no district list is attached; Districts then returns null rather than an empty
        /// list.
        /// </summary>
        public DistrictAlvavikList District { get; set; }

        /// <summary>
        /// The names the address pickers use: ID is ProvinceCode, Name is ProvinceName and Districts
        /// the province's district list.
        /// </summary>
        [JsonIgnore]
        public string ID { get { return ProvinceCode; } set { ProvinceCode = value; } }
        [JsonIgnore]
        public string Name { get { return ProvinceName; } set { ProvinceName = value; } }
        /// <summary>
        /// Reads through the null-conditional operator, so a missing District yields null. The list
        /// returned is District's own list, so edits to it show up there.
        /// </summary>
        [JsonIgnore]
        public List<DistrictAlvavikEntity> Districts => District?.Districts;

        /// <summary>The address pickers show an item's text (its Name), and the code finds the item by that text.</summary>
        public override string ToString() => Name;
    }

    public class DistrictAlvavikList : TotalRecords
    {
        public List<DistrictAlvavikEntity> Districts { get; set; }

        public DistrictAlvavikList()
        {
            Districts = new List<DistrictAlvavikEntity>();
        }
    }

    public class DistrictAlvavikEntity : BaseEntity
    {
        public string ProvinceCode { get; set; }
        public string DistrictCode { get; set; }
        public string DistrictName { get; set; }
        public string DistrictNameEng { get; set; }
        public string NameDisplay { get; set; }

        /// <summary>
        /// Same rule as the province level: with no SubDistrict, Tumbols returns null.
        /// </summary>
        public TumbolAlvavikList SubDistrict { get; set; }

        /// <summary>
        /// Picker names: Name is DistrictName and Tumbols the district's sub-district list.
        /// </summary>
        [JsonIgnore]
        public string Name { get { return DistrictName; } set { DistrictName = value; } }
        [JsonIgnore]
        public List<TumbolAlvavikEntity> Tumbols => SubDistrict?.SubDistricts;

        /// <summary>
        /// Returns null when DistrictName is unset, so a picker would show no text for that item.
        /// </summary>
        public override string ToString() => Name;
    }

    public class TumbolAlvavikList : TotalRecords
    {
        public List<TumbolAlvavikEntity> SubDistricts { get; set; }

        public TumbolAlvavikList()
        {
            SubDistricts = new List<TumbolAlvavikEntity>();
        }
    }

    public class TumbolAlvavikEntity : BaseEntity
    {
        public string ProvinceCode { get; set; }
        public string DistrictCode { get; set; }
        public string TumbolCode { get; set; }
        public string TumbolName { get; set; }
        public string TumbolNameEng { get; set; }
        public string Postal_Code { get; set; }
        public string NameDisplay { get; set; }

        /// <summary>
        /// Picker names: Name is TumbolName; PostCodes starts as the one Postal_Code and can be
        /// replaced.
        /// </summary>
        [JsonIgnore]
        public string Name { get { return TumbolName; } set { TumbolName = value; } }
        /// <summary>
        /// Built on first read and cached. A null Postal_Code gives an empty list; otherwise the
        /// list holds just that one code. Example: with Postal_Code "10200", reading PostCodes
        /// gives ["10200"]. Setting Postal_Code to "10300" afterwards still leaves ["10200"].
        /// </summary>
        private List<string> _postCodes;
        [JsonIgnore]
        public List<string> PostCodes
        {
            get { return _postCodes ?? (_postCodes = Postal_Code == null ? new List<string>() : new List<string> { Postal_Code }); }
            // Assigning null clears the cache, so the next read rebuilds the list from the current
            // Postal_Code.
            set { _postCodes = value; }
        }

        public override string ToString() => Name;
    }
}
