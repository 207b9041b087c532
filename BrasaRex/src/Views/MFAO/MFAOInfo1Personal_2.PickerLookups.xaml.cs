/*
 * Holds the selected code strings for the personal-info pickers and defines predicates that match
 * a ListOfValueEntity against them: by ListOfValueID, by Description against CategoryOcc, or by
 * Order against the numeric group value. Each predicate reads the property when it runs, so the
 * properties must be set before matching.
 */
using BrasaRex.Control;
using BrasaRex.DTO;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Views.MFAO
{
    public partial class MFAOInfo1Personal_2 : ContentPage
    {
        public string TxtPersonalStatus { get; set; }
        public string TxtPersonalOccupation { get; set; }
        public string TxtPersonalTypeOfBiz { get; set; }
        public string TxtPersonalGroupOfWorkPlaceBusiness { get; set; }
        public string TxtPersonalWorkPlaceBusiness { get; set; }
        public string TxtPersonalCountryOfIncome { get; set; }
        public string TxtPersonalSourceOfIncome { get; set; }
        public MFAOInfoEntity MFAOInfo;

        /// <summary>
        /// Compared with Description rather than an ID, so a match needs exactly the same
        /// case-sensitive text.
        /// </summary>
        public string CategoryOcc { get; set; }

        private bool FindPickerStatus(ListOfValueEntity x) => x.ListOfValueID == TxtPersonalStatus;
        private bool FindPickerAllOccupation(ListOfValueEntity x) => x.ListOfValueID == TxtPersonalOccupation;
        private bool FindPickerOccupation(ListOfValueEntity x) => x.Description == CategoryOcc;
        /// <summary>
        /// Reads MFAOInfo.Position, so MFAOInfo must be assigned before this predicate runs or it
        /// throws.
        /// </summary>
        private bool FindPickerPositionName(ListOfValueEntity x) => x.ListOfValueID == MFAOInfo.Position;

        private bool FindPickerTypeOfBiz(ListOfValueEntity x) => x.ListOfValueID == TxtPersonalTypeOfBiz;
        private bool FindPickerGroupOfWorkPlaceBusiness(ListOfValueEntity x) => x.ListOfValueID == TxtPersonalGroupOfWorkPlaceBusiness;
        /// <summary>
        /// Converts the group ID to an int and compares it with Order: a group of "3" matches items
        /// with Order 3; a null group gives 0, and non-numeric text throws FormatException.
        /// </summary>
        private bool FindPickerWorkPlaceBusiness(ListOfValueEntity x) => x.Order == Convert.ToInt32(TxtPersonalGroupOfWorkPlaceBusiness);
        private bool FindPickerWorkPlaceBusiness2(ListOfValueEntity x) => x.ListOfValueID == TxtPersonalWorkPlaceBusiness;

        private bool FindPickerCountryOfIncome(ListOfValueEntity x) => x.ListOfValueID == TxtPersonalCountryOfIncome;
        private bool FindPickerSourceOfIncome(ListOfValueEntity x) => x.ListOfValueID == TxtPersonalSourceOfIncome;
        private bool FindPickerAllOfIncome(ListOfValueEntity x) => x.ListOfValueID == TxtPersonalSourceOfIncome;

        private bool FindPickerOccupation2(ListOfValueEntity x) => x.Description == CategoryOcc;
        private bool FindPickerOccupation3(ListOfValueEntity x) => x.Order == Convert.ToInt32(TxtPersonalGroupOfWorkPlaceBusiness);
    }
}
