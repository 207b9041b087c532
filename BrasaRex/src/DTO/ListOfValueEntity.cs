/*
 * Holds list-of-values entries and two containers for them. Each entry keeps names and
 * descriptions in several fields, and ValueName picks the Thai or the English one from
 * PrinoMex.Current.Language at each read. ListOfValueList is itself a List with error fields
 * attached. ListOfValueBusinessList holds its entries in a list property that starts empty.
 */
using BrasaRex.SAL;
using BrasaRex.Services;
using SQLite;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class ListOfValueEntity : BaseEntity
    {
        public string ListOfValueID { get; set; }
        public string ListOfValueType { get; set; }
        public string ListOfValueName { get; set; }
        public int Order { get; set; }
        public string Description { get; set; }
        public string ListOfValueNameTH { get; set; }
        public string ListOfValueNameString { get; set; }
        public string DescriptionString { get; set; }

        public string ValueNameTH { get; set; }
        public string ValueNameEN { get; set; }

        public string CategoryOcc { get; set; }
        public string ValueName
        {
            get
            {
                // Only the exact value "th" selects Thai; any other value, such as "TH" or null,
                // returns ValueNameEN. The result is null when the chosen field is unset.
                if (PrinoMex.Current.Language == "th")
                {
                    return this.ValueNameTH;
                }
                else
                {
                    return this.ValueNameEN;
                }
            }            
        }
        public bool PositionDepartment { get; set; }
        public int? LOVFlagAddress { get; set; }
        public int? LOVFlagType { get; set; }
    }

    public class ListOfValueList : List<ListOfValueEntity>
    {
        public string ErrorCode;
        public string ErrorMessage;

        public ListOfValueList()
        {
            List<ListOfValueEntity> listOfValueEntity = new List<ListOfValueEntity>();
        }
        
    }

    public class ListOfValueBusinessList : TotalRecords
    {
        public List<ListOfValueEntity> ListOfValues { get; set; }
        public ListOfValueBusinessList()
        {
            ListOfValues = new List<ListOfValueEntity>();
        }

        
    }

}
