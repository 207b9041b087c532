/*
 * A Xamarin.Forms page that holds four address sets (ID card, current, working and other) as
 * bindable string properties, each set with a full-address text, its parts, a province ID and an
 * int? flag. The constructor stores the customer, flip, lookup-data, full-address and account
 * objects it is given, hides the other-address section, and subscribes to the
 * "address-edit-address" message, which overwrites the current, working or other set from an
 * object array. OnAppearing posts a page view on every appearance but starts Loading only while
 * IsFirstLoad is true. Loading moves MainLoadForm onto the UI thread, then clears IsFirstLoad and
 * sets BindingContext again. The Txt setters store the value and then raise OnPropertyChanged; the
 * flag setters only store the value.
 */
using BrasaRex.DAO.DigitalLending;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.Request;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.Menus;
using BrasaRex.Views.MFAO.Select;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlipRegisterPage5Address : ContentPage
    {
        /// <summary>
        /// This stays true until the first Loading run reaches the UI thread.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;

        /// <summary>
        /// Null means no occupation flag has been set for this page.
        /// </summary>
        public int? OccupationFlagAddress { get; set; } = null;

        /// <summary>
        /// The ID-card group follows one pattern: the setter writes the backing field first and
        /// raises the notification second, so a binding that reacts to the notification reads the
        /// new value. The message handler never writes this group; it writes only the current,
        /// working and other groups.
        /// </summary>
        public string TxtAddressInIDcard
        {
            get => _txtAddressInIDcard;
            set
            {
                _txtAddressInIDcard = value;
                // The name is passed through nameof, so renaming the property keeps the
                // notification name in step; a mismatched string would leave the bound entry
                // showing the old text.
                OnPropertyChanged(nameof(TxtAddressInIDcard));
            }
        }

        /// <summary>
        /// Each part of the ID-card address has its own property, and setting one part does not
        /// rebuild or notify TxtAddressInIDcard, so the full text and its parts can disagree until
        /// both are set.
        /// </summary>
        public string TxtAddressInIDcardNo
        {
            get => _txtAddressInIDcardNo;
            set
            {
                _txtAddressInIDcardNo = value;
                OnPropertyChanged(nameof(TxtAddressInIDcardNo));
            }
        }

        public string TxtAddressInIDcardMoo
        {
            get => _txtAddressInIDcardMoo;
            set
            {
                _txtAddressInIDcardMoo = value;
                OnPropertyChanged(nameof(TxtAddressInIDcardMoo));
            }
        }

        public string TxtAddressInIDcardBuilding
        {
            get => _txtAddressInIDcardBuilding;
            set
            {
                _txtAddressInIDcardBuilding = value;
                OnPropertyChanged(nameof(TxtAddressInIDcardBuilding));
            }
        }

        public string TxtAddressInIDcardAlley
        {
            get => _txtAddressInIDcardAlley;
            set
            {
                _txtAddressInIDcardAlley = value;
                OnPropertyChanged(nameof(TxtAddressInIDcardAlley));
            }
        }

        public string TxtAddressInIDcardRoad
        {
            get => _txtAddressInIDcardRoad;
            set
            {
                _txtAddressInIDcardRoad = value;
                OnPropertyChanged(nameof(TxtAddressInIDcardRoad));
            }
        }

        /// <summary>
        /// The province text and TxtAddressInIDcardProvinceID are separate properties, and setting
        /// one never updates the other.
        /// </summary>
        public string TxtAddressInIDcardProvince
        {
            get => _txtAddressInIDcardProvince;
            set
            {
                _txtAddressInIDcardProvince = value;
                OnPropertyChanged(nameof(TxtAddressInIDcardProvince));
            }
        }

        public string TxtAddressInIDcardAmphur
        {
            get => _txtAddressInIDcardAmphur;
            set
            {
                _txtAddressInIDcardAmphur = value;
                OnPropertyChanged(nameof(TxtAddressInIDcardAmphur));
            }
        }

        public string TxtAddressInIDcardDistrict
        {
            get => _txtAddressInIDcardDistrict;
            set
            {
                _txtAddressInIDcardDistrict = value;
                OnPropertyChanged(nameof(TxtAddressInIDcardDistrict));
            }
        }

        public string TxtAddressInIDcardZipCode
        {
            get => _txtAddressInIDcardZipCode;
            set
            {
                _txtAddressInIDcardZipCode = value;
                OnPropertyChanged(nameof(TxtAddressInIDcardZipCode));
            }
        }

        /// <summary>
        /// The flag properties raise no change notification, so bindings to them do not refresh
        /// when they are set.
        /// </summary>
        public int? AddressInIDcardFlag
        {
            get => _addressInIDcardFlag;
            set
            {
                _addressInIDcardFlag = value;
            }
        }

        /// <summary>
        /// The province ID is kept as a string next to the province text, which is why the message
        /// payload carries it as a separate slot at index 11.
        /// </summary>
        public string TxtAddressInIDcardProvinceID
        {
            get => _txtAddressInIDcardProvinceID;
            set
            {
                _txtAddressInIDcardProvinceID = value;
                OnPropertyChanged(nameof(TxtAddressInIDcardProvinceID));
            }
        }

        /// <summary>
        /// These hold the province, amphur, district and zip code entity picks, in the same order
        /// as the text fields.
        /// </summary>
        private DGLProvinceEntity SelectObjProvince { get; set; }
        /// <summary>
        /// The message handler does not touch these entity picks, because it sends only text fields
        /// and a province ID, so a message can leave the text fields and the entity picks out of
        /// step.
        /// </summary>
        private DGLDistrictEntity SelectObjAmphur { get; set; }
        private DGLSubDistrictEntity SelectObjDistrict { get; set; }
        private DGLZipCodeEntity SelectObjZipCode { get; set; }

        /// <summary>
        /// In the message payload this full current-address text is index 10 of block 1, and its
        /// value decides whether RSAddressCurrentAddress is shown.
        /// </summary>
        public string TxtAddressCurrentAddress
        {
            get => _txtAddressCurrentAddress;
            set
            {
                _txtAddressCurrentAddress = value;
                OnPropertyChanged(nameof(TxtAddressCurrentAddress));
            }
        }

        /// <summary>
        /// The current-address house number comes from index 1 of a block-1 message.
        /// Convert.ToString turns a null slot into an empty string, so a received part is never
        /// null.
        /// </summary>
        public string TxtAddressCurrentNo
        {
            get => _txtAddressCurrentNo;
            set
            {
                _txtAddressCurrentNo = value;
                OnPropertyChanged(nameof(TxtAddressCurrentNo));
            }
        }

        public string TxtAddressCurrentMoo
        {
            get => _txtAddressCurrentMoo;
            set
            {
                _txtAddressCurrentMoo = value;
                OnPropertyChanged(nameof(TxtAddressCurrentMoo));
            }
        }

        public string TxtAddressCurrentBuilding
        {
            get => _txtAddressCurrentBuilding;
            set
            {
                _txtAddressCurrentBuilding = value;
                OnPropertyChanged(nameof(TxtAddressCurrentBuilding));
            }
        }

        public string TxtAddressCurrentAlley
        {
            get => _txtAddressCurrentAlley;
            set
            {
                _txtAddressCurrentAlley = value;
                OnPropertyChanged(nameof(TxtAddressCurrentAlley));
            }
        }

        public string TxtAddressCurrentRoad
        {
            get => _txtAddressCurrentRoad;
            set
            {
                _txtAddressCurrentRoad = value;
                OnPropertyChanged(nameof(TxtAddressCurrentRoad));
            }
        }

        public string TxtAddressCurrentProvince
        {
            get => _txtAddressCurrentProvince;
            set
            {
                _txtAddressCurrentProvince = value;
                OnPropertyChanged(nameof(TxtAddressCurrentProvince));
            }
        }

        /// <summary>
        /// The current amphur comes from index 6, ahead of the district at 7 and the province at 8,
        /// although the properties are declared province first.
        /// </summary>
        public string TxtAddressCurrentAmphur
        {
            get => _txtAddressCurrentAmphur;
            set
            {
                _txtAddressCurrentAmphur = value;
                OnPropertyChanged(nameof(TxtAddressCurrentAmphur));
            }
        }

        public string TxtAddressCurrentDistrict
        {
            get => _txtAddressCurrentDistrict;
            set
            {
                _txtAddressCurrentDistrict = value;
                OnPropertyChanged(nameof(TxtAddressCurrentDistrict));
            }
        }

        public string TxtAddressCurrentZipCode
        {
            get => _txtAddressCurrentZipCode;
            set
            {
                _txtAddressCurrentZipCode = value;
                OnPropertyChanged(nameof(TxtAddressCurrentZipCode));
            }
        }

        /// <summary>
        /// The handler never sets this flag, and because the setter raises no notification, a
        /// binding to it keeps the value it read at bind time.
        /// </summary>
        public int? AddressCurrentFlag
        {
            get => _addressCurrentFlag;
            set
            {
                _addressCurrentFlag = value;
            }
        }

        /// <summary>
        /// The current province ID is index 11 of block 1 and the last value the handler sets,
        /// after the full-address text.
        /// </summary>
        public string TxtAddressCurrentProvinceID
        {
            get => _txtAddressCurrentProvinceID;
            set
            {
                _txtAddressCurrentProvinceID = value;
                OnPropertyChanged(nameof(TxtAddressCurrentProvinceID));
            }
        }

        /// <summary>
        /// The working-address group is filled by block 2 of the message, with the same index
        /// layout as the current group, and index 10 sets this full text.
        /// </summary>
        public string TxtAddressWorkingAddress
        {
            get => _txtAddressWorkingAddress;
            set
            {
                _txtAddressWorkingAddress = value;
                OnPropertyChanged(nameof(TxtAddressWorkingAddress));
            }
        }

        /// <summary>
        /// The working house number comes from index 1 of a block-2 message.
        /// </summary>
        public string TxtAddressWorkingNo
        {
            get => _txtAddressWorkingNo;
            set
            {
                _txtAddressWorkingNo = value;
                OnPropertyChanged(nameof(TxtAddressWorkingNo));
            }
        }

        public string TxtAddressWorkingMoo
        {
            get => _txtAddressWorkingMoo;
            set
            {
                _txtAddressWorkingMoo = value;
                OnPropertyChanged(nameof(TxtAddressWorkingMoo));
            }
        }

        public string TxtAddressWorkingBuilding
        {
            get => _txtAddressWorkingBuilding;
            set
            {
                _txtAddressWorkingBuilding = value;
                OnPropertyChanged(nameof(TxtAddressWorkingBuilding));
            }
        }

        public string TxtAddressWorkingAlley
        {
            get => _txtAddressWorkingAlley;
            set
            {
                _txtAddressWorkingAlley = value;
                OnPropertyChanged(nameof(TxtAddressWorkingAlley));
            }
        }

        public string TxtAddressWorkingRoad
        {
            get => _txtAddressWorkingRoad;
            set
            {
                _txtAddressWorkingRoad = value;
                OnPropertyChanged(nameof(TxtAddressWorkingRoad));
            }
        }

        /// <summary>
        /// The working province comes from index 8, after the amphur at 6 and the district at 7.
        /// </summary>
        public string TxtAddressWorkingProvince
        {
            get => _txtAddressWorkingProvince;
            set
            {
                _txtAddressWorkingProvince = value;
                OnPropertyChanged(nameof(TxtAddressWorkingProvince));
            }
        }

        public string TxtAddressWorkingAmphur
        {
            get => _txtAddressWorkingAmphur;
            set
            {
                _txtAddressWorkingAmphur = value;
                OnPropertyChanged(nameof(TxtAddressWorkingAmphur));
            }
        }

        public string TxtAddressWorkingDistrict
        {
            get => _txtAddressWorkingDistrict;
            set
            {
                _txtAddressWorkingDistrict = value;
                OnPropertyChanged(nameof(TxtAddressWorkingDistrict));
            }
        }

        public string TxtAddressWorkingZipCode
        {
            get => _txtAddressWorkingZipCode;
            set
            {
                _txtAddressWorkingZipCode = value;
                OnPropertyChanged(nameof(TxtAddressWorkingZipCode));
            }
        }

        /// <summary>
        /// Like the other flags, it is not set by the message handler and raises no change
        /// notification.
        /// </summary>
        public int? AddressWorkingFlag
        {
            get => _addressWorkingFlag;
            set
            {
                _addressWorkingFlag = value;
            }
        }

        /// <summary>
        /// The working province ID is index 11 of block 2.
        /// </summary>
        public string TxtAddressWorkingProvinceID
        {
            get => _txtAddressWorkingProvinceID;
            set
            {
                _txtAddressWorkingProvinceID = value;
                OnPropertyChanged(nameof(TxtAddressWorkingProvinceID));
            }
        }

        /// <summary>
        /// The full other-address text comes from index 10 of a block-3 message. Receiving it does
        /// not make STAddressOther visible.
        /// </summary>
        public string TxtAddressOther
        {
            get => _txtAddressOther;
            set
            {
                _txtAddressOther = value;
                OnPropertyChanged(nameof(TxtAddressOther));
            }
        }

        public string TxtAddressOtherNo
        {
            get => _txtAddressOtherNo;
            set
            {
                _txtAddressOtherNo = value;
                OnPropertyChanged(nameof(TxtAddressOtherNo));
            }
        }

        public string TxtAddressOtherMoo
        {
            get => _txtAddressOtherMoo;
            set
            {
                _txtAddressOtherMoo = value;
                OnPropertyChanged(nameof(TxtAddressOtherMoo));
            }
        }

        public string TxtAddressOtherBuilding
        {
            get => _txtAddressOtherBuilding;
            set
            {
                _txtAddressOtherBuilding = value;
                OnPropertyChanged(nameof(TxtAddressOtherBuilding));
            }
        }

        /// <summary>
        /// Only the other group has a floor field, and the payload has no slot for it, so a block-3
        /// message leaves its earlier value in place.
        /// </summary>
        public string TxtAddressOtherFloor
        {
            get => _txtAddressOtherFloor;
            set
            {
                _txtAddressOtherFloor = value;
                OnPropertyChanged(nameof(TxtAddressOtherFloor));
            }
        }

        public string TxtAddressOtherAlley
        {
            get => _txtAddressOtherAlley;
            set
            {
                _txtAddressOtherAlley = value;
                OnPropertyChanged(nameof(TxtAddressOtherAlley));
            }
        }

        public string TxtAddressOtherRoad
        {
            get => _txtAddressOtherRoad;
            set
            {
                _txtAddressOtherRoad = value;
                OnPropertyChanged(nameof(TxtAddressOtherRoad));
            }
        }

        public string TxtAddressOtherProvince
        {
            get => _txtAddressOtherProvince;
            set
            {
                _txtAddressOtherProvince = value;
                OnPropertyChanged(nameof(TxtAddressOtherProvince));
            }
        }

        public string TxtAddressOtherAmphur
        {
            get => _txtAddressOtherAmphur;
            set
            {
                _txtAddressOtherAmphur = value;
                OnPropertyChanged(nameof(TxtAddressOtherAmphur));
            }
        }

        public string TxtAddressOtherDistrict
        {
            get => _txtAddressOtherDistrict;
            set
            {
                _txtAddressOtherDistrict = value;
                OnPropertyChanged(nameof(TxtAddressOtherDistrict));
            }
        }

        /// <summary>
        /// The other-address zip code is index 9 of a block-3 message.
        /// </summary>
        public string TxtAddressOtherZipCode
        {
            get => _txtAddressOtherZipCode;
            set
            {
                _txtAddressOtherZipCode = value;
                OnPropertyChanged(nameof(TxtAddressOtherZipCode));
            }
        }

        public int? AddressOtherFlag
        {
            get => _addressOtherFlag;
            set
            {
                _addressOtherFlag = value;
            }
        }

        /// <summary>
        /// The other-address province ID is index 11 of block 3.
        /// </summary>
        public string TxtAddressOtherProvinceID
        {
            get => _txtAddressOtherProvinceID;
            set
            {
                _txtAddressOtherProvinceID = value;
                OnPropertyChanged(nameof(TxtAddressOtherProvinceID));
            }
        }

        private bool IsCorrect;
        private string SubDistrictTextTH = "ตำบล";
        private string DistrictTextTH = "อำเภอ";
        private string Moo;
        private string Building;
        private string Soi;
        private string Road;
        private string District;
        private string Amphur;
        private string Province;
        private string _txtAddressInIDcard;
        private string _txtAddressInIDcardNo;
        private string _txtAddressInIDcardMoo;
        private string _txtAddressInIDcardBuilding;
        private string _txtAddressInIDcardAlley;
        private string _txtAddressInIDcardRoad;
        private string _txtAddressInIDcardProvince;
        private string _txtAddressInIDcardAmphur;
        private string _txtAddressInIDcardDistrict;
        private string _txtAddressInIDcardZipCode;
        private string _txtAddressInIDcardProvinceID;
        /// <summary>
        /// The flag backing fields start as null, matching the null default of
        /// OccupationFlagAddress.
        /// </summary>
        private int? _addressInIDcardFlag = null;
        private string _txtAddressCurrentAddress;
        private string _txtAddressCurrentNo;
        private string _txtAddressCurrentMoo;
        private string _txtAddressCurrentBuilding;
        private string _txtAddressCurrentAlley;
        private string _txtAddressCurrentRoad;
        private string _txtAddressCurrentProvince;
        private string _txtAddressCurrentAmphur;
        private string _txtAddressCurrentDistrict;
        private string _txtAddressCurrentZipCode;
        private string _txtAddressCurrentProvinceID;
        private int? _addressCurrentFlag = null;
        private string _txtAddressWorkingAddress;
        private string _txtAddressWorkingNo;
        private string _txtAddressWorkingMoo;
        private string _txtAddressWorkingBuilding;
        private string _txtAddressWorkingAlley;
        private string _txtAddressWorkingRoad;
        private string _txtAddressWorkingProvince;
        private string _txtAddressWorkingAmphur;
        private string _txtAddressWorkingDistrict;
        private string _txtAddressWorkingZipCode;
        private string _txtAddressWorkingProvinceID;
        private int? _addressWorkingFlag = null;
        private string _txtAddressOther;
        private string _txtAddressOtherNo;
        private string _txtAddressOtherMoo;
        private string _txtAddressOtherBuilding;
        private string _txtAddressOtherFloor;
        private string _txtAddressOtherAlley;
        private string _txtAddressOtherRoad;
        private string _txtAddressOtherProvince;
        private string _txtAddressOtherAmphur;
        private string _txtAddressOtherDistrict;
        private string _txtAddressOtherZipCode;
        private string _txtAddressOtherProvinceID;
        private int? _addressOtherFlag = null;
        /// <summary>
        /// This ID is set here and not changed anywhere in this file.
        /// </summary>
        private int transactionID = 7;
        public int code;
        /// <summary>
        /// These public fields receive the constructor arguments. They are plain fields and raise
        /// no change notification when replaced.
        /// </summary>
        public CustInfoBusEntity CustInfo;
        public AccountList AccountList;
        public FlipInfoEntity MFAOInfo;
        public MasterDataList LOVData;
        public MFAOFullAddress FullAddress;
        ResultEntity statusTransactionState;

        /// <summary>
        /// The constructor runs once per page instance, so the message subscription below is tied
        /// to this instance and its lambda writes to this instance's properties.
        /// </summary>
        public FlipRegisterPage5Address(CustInfoBusEntity CustInfo, FlipInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress, AccountList AccountList)
        {
            // InitializeComponent must run first, because STAddressOther, CFAddressOther and the
            // row and entry fields used below and in the handler are only set by it.
            InitializeComponent();
            // The navigation bar is hidden for this page only, through the attached NavigationPage
            // property.
            NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding source, so the XAML binds directly to the Txt
            // properties, which raise OnPropertyChanged when they change.
            BindingContext = this;

            // The this prefix is needed because the parameters share the field names. Without it
            // each line would assign a parameter to itself and the fields would stay null.
            this.CustInfo = CustInfo;
            this.MFAOInfo = MFAOInfo;
            this.LOVData = LOVData;
            this.FullAddress = FullAddress;
            this.AccountList = AccountList;

            // The other-address section starts hidden. Only the other-address block of the message
            // handler fills its fields, and it does not change this visibility.
            STAddressOther.IsVisible = false;
            // On iOS only, the other-address frame gets a fixed height of 140.
            if (Device.RuntimePlatform == Device.iOS)
            {
                CFAddressOther.HeightRequest = 140;
            }

            // The payload is an object array. Index 0 picks the block: 1 for the current address,
            // 2 for work, 3 for other. Indexes 1 to 11 are house number, moo, building, alley,
            // road, amphur, district, province, zip code, full address text and province ID.
            // Amphur comes before district and province, which is not the order of the properties,
            // so a sender must fill the slots in this order. Any other value at index 0 leaves
            // every field unchanged.
            MessagingCenter.Subscribe<object, object[]>(this, "address-edit-address", (page, data) =>
            {
                // Index 0 is converted again for each else-if, so an index-0 value that cannot be
                // converted throws on the first test, inside the subscriber.
                if (Convert.ToInt32(data[0]) == 1)
                {
                    // The array must hold at least 12 elements, because indexes up to 11 are read.
                    // A shorter array throws IndexOutOfRangeException partway through, after the
                    // earlier properties have already been changed.
                    TxtAddressCurrentNo = Convert.ToString(data[1]);
                    TxtAddressCurrentMoo = Convert.ToString(data[2]);
                    TxtAddressCurrentBuilding = Convert.ToString(data[3]);
                    TxtAddressCurrentAlley = Convert.ToString(data[4]);
                    TxtAddressCurrentRoad = Convert.ToString(data[5]);
                    TxtAddressCurrentAmphur = Convert.ToString(data[6]);
                    TxtAddressCurrentDistrict = Convert.ToString(data[7]);
                    TxtAddressCurrentProvince = Convert.ToString(data[8]);
                    TxtAddressCurrentZipCode = Convert.ToString(data[9]);
                    // The full address text is set after the parts, so the visibility test below
                    // reads the newly received value.
                    TxtAddressCurrentAddress = Convert.ToString(data[10]);
                    // The province ID is written last in each block. Before this line runs,
                    // bindings may already show the new parts and the full text with the previous
                    // ID.
                    TxtAddressCurrentProvinceID = Convert.ToString(data[11]);
                    // The current-address row is shown only when a full address text is present.
                    // When the row is shown, its line is reset to gray, which drops any earlier
                    // highlight.
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressCurrentAddress))
                    {
                        // A blank full-address text hides the row, even when the individual parts
                        // received in the same message are filled.
                        RSAddressCurrentAddress.IsVisible = false;
                    }
                    else
                    {
                        RSAddressCurrentAddress.IsVisible = true;
                        // The line color is reset only when the row is being shown, so a hidden
                        // row keeps whatever color it last had.
                        EntryAddressCurrentAddress.ModeLineColor = ColorLineEntry.Gray;
                    }
                }
                else if (Convert.ToInt32(data[0]) == 2)
                {
                    // Block 2 mirrors block 1 slot for slot, so a sender uses the same index order
                    // for the working address as for the current address.
                    TxtAddressWorkingNo = Convert.ToString(data[1]);
                    TxtAddressWorkingMoo = Convert.ToString(data[2]);
                    TxtAddressWorkingBuilding = Convert.ToString(data[3]);
                    TxtAddressWorkingAlley = Convert.ToString(data[4]);
                    TxtAddressWorkingRoad = Convert.ToString(data[5]);
                    TxtAddressWorkingAmphur = Convert.ToString(data[6]);
                    TxtAddressWorkingDistrict = Convert.ToString(data[7]);
                    TxtAddressWorkingProvince = Convert.ToString(data[8]);
                    TxtAddressWorkingZipCode = Convert.ToString(data[9]);
                    TxtAddressWorkingAddress = Convert.ToString(data[10]);
                    TxtAddressWorkingProvinceID = Convert.ToString(data[11]);
                    // Same rule as the current address: the row is shown only when there is a full
                    // address text.
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressWorkingAddress))
                    {
                        // Hiding the row does not clear the working fields, so their values stay
                        // in the properties.
                        RSAddressWorkingAddress.IsVisible = false;
                    }
                    else
                    {
                        RSAddressWorkingAddress.IsVisible = true;
                        // The reset to gray applies on each block-2 message that has a full
                        // address text, not only the first.
                        EntryAddressWorkingAddress.ModeLineColor = ColorLineEntry.Gray;
                    }
                }
                else if (Convert.ToInt32(data[0]) == 3)
                {
                    // The other-address block only copies values. It never changes row visibility
                    // or line color, and STAddressOther stays as the constructor left it.
                    TxtAddressOtherNo = Convert.ToString(data[1]);
                    TxtAddressOtherMoo = Convert.ToString(data[2]);
                    TxtAddressOtherBuilding = Convert.ToString(data[3]);
                    TxtAddressOtherAlley = Convert.ToString(data[4]);
                    TxtAddressOtherRoad = Convert.ToString(data[5]);
                    TxtAddressOtherAmphur = Convert.ToString(data[6]);
                    TxtAddressOtherDistrict = Convert.ToString(data[7]);
                    TxtAddressOtherProvince = Convert.ToString(data[8]);
                    TxtAddressOtherZipCode = Convert.ToString(data[9]);
                    // The other-address full text is set like the others, but no visibility test
                    // follows it here.
                    TxtAddressOther = Convert.ToString(data[10]);
                    TxtAddressOtherProvinceID = Convert.ToString(data[11]);
                }
            });
        }

        /// <summary>
        /// OnAppearing runs on each appearance, including a return from a page pushed on top. That
        /// return is why the load is guarded by IsFirstLoad.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                // The base call is made first, inside the try, so an exception from it is also
                // passed to Helper.DebugError.
                base.OnAppearing();
                // The page view is posted on every appearance, not only the first, so returning to
                // this page counts again.
                PrinoMex.Current.PostPageView("UpgradeMfConfirmAddress", "UpgradeMf");

                // IsFirstLoad is cleared only inside the queued main-thread work, so the form
                // loads once, on the first appearance, and not again when the page reappears after
                // a pushed screen is popped.
                if (IsFirstLoad)
                {
                    // Task.Run is started and not awaited, so OnAppearing returns at once and the
                    // form fills in after the page is shown.
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the base call, the page-view post or starting the task is
                // handed to Helper.DebugError, and OnAppearing still returns normally. Exceptions
                // from inside Loading do not reach this catch, because the task is not awaited.
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Loading
        /// </summary>
        private async Task Loading()
        {
            // BeginInvokeOnMainThread only queues the lambda and returns, so this outer catch sees
            // only failures in queuing. Failures while filling the form are caught by the inner
            // try on the UI thread.
            try
            {
                // Loading runs on a pool thread through Task.Run, and MainLoadForm touches views,
                // so the work is marshalled to the UI thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // MainLoadForm runs before IsFirstLoad is cleared. If it throws,
                        // IsFirstLoad stays true, so the next OnAppearing starts Loading again and
                        // retries the form.
                        MainLoadForm();
                        IsFirstLoad = false;
                        // BindingContext is set again after the form is filled so the XAML bindings
                        // read the values MainLoadForm set.
                        BindingContext = this;
                    }
                    catch (Exception ex)
                    {
                        // The lambda is async only so that this error dialog can be awaited. The
                        // dialog is shown from the UI thread, where the exception was caught.
                        await ErrorUtils.ShowErrorDialog(this, ex);
                    }
                });
            }
            catch (Exception e)
            {
                // This handler runs on the pool thread that Task.Run used, and it passes the error
                // on to ErrorUtils.ShowErrorDialog from there.
                await ErrorUtils.ShowErrorDialog(this, e);
            }
        }
    }
}
