/*
 * Describes one registered device of a customer, with identifiers, token, hardware and OS details,
 * a nullable primary flag and status, and two UI fields, and wraps a set of them in
 * DeviceManagementList with an optional device limit. Each data property reads and writes its own
 * private field with no checks, so values are stored exactly as set.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class DeviceManagementEntity : BaseEntity
    {
        private string _guiddeviceid;
        private string _custid;
        private string _devicetype;
        private bool? _primarydevice;
        private string _devicetoken;
        private string _operatorcarrier;
        private string _macaddress;
        private string _imei;
        private string _devicemobileno;
        private string _deviceserialno;
        private string _devicemodel;
        private string _deviceos;
        private string _devicedetail;        
        private int? _status;

        

        public string GuidDeviceID
        {
            get { return _guiddeviceid; }
            set { _guiddeviceid = value; }
        }

        public string CustID
        {
            get { return _custid; }
            set { _custid = value; }
        }

        public string DeviceType
        {
            get { return _devicetype; }
            set { _devicetype = value; }
        }

        /// <summary>
        /// Nullable bool gives three states: true, false, and null when no primary setting was
        /// supplied.
        /// </summary>
        public bool? PrimaryDevice
        {
            get { return _primarydevice; }
            set { _primarydevice = value; }
        }

        public string DeviceToken
        {
            get { return _devicetoken; }
            set { _devicetoken = value; }
        }

        public string OperatorCarrier
        {
            get { return _operatorcarrier; }
            set { _operatorcarrier = value; }
        }

        public string MacAddress
        {
            get { return _macaddress; }
            set { _macaddress = value; }
        }

        public string Imei
        {
            get { return _imei; }
            set { _imei = value; }
        }

        public string DeviceMobileNo
        {
            get { return _devicemobileno; }
            set { _devicemobileno = value; }
        }

        public string DeviceSerialNo
        {
            get { return _deviceserialno; }
            set { _deviceserialno = value; }
        }

        public string DeviceModel
        {
            get { return _devicemodel; }
            set { _devicemodel = value; }
        }

        public string DeviceOS
        {
            get { return _deviceos; }
            set { _deviceos = value; }
        }

        public string DeviceDetail
        {
            get { return _devicedetail; }
            set { _devicedetail = value; }
        }

        public int? Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// ShowDataTimeLable and ShowImageCurrent are auto-properties beside the backed fields, a
        /// string and a flag that default to null and false.
        /// </summary>
        public string ShowDataTimeLable { get; set; }

        public bool ShowImageCurrent { get; set; }
    }

    public class DeviceManagementList : TotalRecords
    {
        private List<DeviceManagementEntity> _DeviceManagement;

        public DeviceManagementList()
        {
            // The list starts empty, so DeviceManagement is non-null after construction unless a
            // caller sets it to null.
            _DeviceManagement = new List<DeviceManagementEntity>();
        }

        public List<DeviceManagementEntity> DeviceManagement
        {
            get { return _DeviceManagement; }
            set { _DeviceManagement = value; }
        }

        /// <summary>
        /// Null when no limit was supplied; nothing in this class compares the list length against
        /// it.
        /// </summary>
        public int? MaximumDevice { get; set; }
    }
}
