/*
 * Holds an application's identifiers and progress as plain data: reference numbers, an overall
 * state and status, and a date/status pair for each stage (apply, waiting for approval, vehicle
 * check, disbursement). Each stage date is nullable, so it can be absent while its status string
 * is set. The list wrapper starts with an empty list, so a new instance's applicationStatus is an
 * empty list, not null, until a caller assigns another list.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO.Car4Cash
{
    public class C4CApplicationStatusEntity : BaseEntity
    {
        public string fenlarexRefNo { get; set; }
        public string draftId { get; set; }
        public string clientReference { get; set; }
        public string channelRefId { get; set; }
        public string appState { get; set; }
        public string appStatus { get; set; }
        public DateTime? applyDate { get; set; }
        public string applyStatus { get; set; }
        public DateTime? waitApproveDate { get; set; }
        public string waitApproveStatus { get; set; }
        public DateTime? checkVehicleDate { get; set; }
        public string checkVehicleStatus { get; set; }
        public DateTime? disburedDate { get; set; }
        public string disburedStatus { get; set; }
    }

    public class C4CListApplicationStatus
    {
        private List<C4CApplicationStatusEntity> _appStatus;
        /// <summary>
        /// Starting with an empty list lets callers add entries or enumerate at once; the setter
        /// can still replace it with any list, including null.
        /// </summary>
        public C4CListApplicationStatus()
        {
            _appStatus = new List<C4CApplicationStatusEntity>();
        }

        public List<C4CApplicationStatusEntity> applicationStatus
        {
            get { return _appStatus; }
            set { _appStatus = value; }
        }
    }
}
