/*
 * Backs an address-confirmation page that binds to itself. The constructor keeps the customer,
 * account, lookup and address objects passed in, then listens on MessagingCenter for
 * "address-edit-address" messages whose payload overwrites one of three address blocks: current,
 * working or other. Each text property raises OnPropertyChanged under its own name so XAML
 * bindings refresh, while the four nullable flag properties store their values silently. A fourth
 * block for the registered address has the same properties, but the message handler never writes
 * it. OnAppearing reports a page view and, only while IsFirstLoad is true, queues Loading, which
 * moves onto the UI thread to run MainLoadForm, clear IsFirstLoad and rebind.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.SAL;
using System.Threading.Tasks;
using BrasaRex.Views.Custom;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Services;
namespace BrasaRex.Views.MFAO
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MFAOInfo3Address : ContentPage
	{
		public int? OccupationFlagAddress { get; set; }

		private bool IsCorrect=false;
		private string Moo,Building,Soi,Road,District,Amphur,Province;
		/// <summary>
		/// InitializeComponent must run first so that the named XAML controls (STAddressOther,
		/// CFAddressOther and the RS and Entry controls used below) exist before anything touches
		/// them. BindingContext is set to the page itself, so bindings resolve against the Txt
		/// properties declared further down.
		/// </summary>
		public MFAOInfo3Address (CustInfoBusEntity CustInfo,
								 MFAOInfoEntity MFAOInfo,
								 MasterDataList LOVData,
								 MFAOFullAddress FullAddress,
								 AccountList AccountList)
		{
			InitializeComponent ();
			NavigationPage.SetHasNavigationBar(this, false);
			this.BindingContext = this;

			this.CustInfo = CustInfo;
			this.MFAOInfo = MFAOInfo;
			this.LOVData = LOVData;
			this.FullAddress = FullAddress;
			this.AccountList = AccountList;

			// The other-address section starts hidden, and the slot-3 branch of the message
			// handler below does not change its visibility.
			this.STAddressOther.IsVisible = false;
			// Only on iOS is the other-address control given a fixed height request of 140; other
			// platforms keep whatever height they already had.
			if (Device.RuntimePlatform == "iOS")
			{
				CFAddressOther.HeightRequest = 140;
			}


			// Payload layout: data[0] picks the block (1 current, 2 working, 3 other), and data[1]
			// to data[11] carry, in order, number, Moo, building, alley, road, Amphur, District,
			// province, zip code, address text and province ID. Any other selector, including a
			// null one that Convert.ToInt32 turns into 0, leaves every property unchanged. Once
			// the selector is 1, 2 or 3 the array needs at least 12 entries, or indexing throws
			// inside the callback. For example, a payload starting {2, "12", ...} fills only the
			// TxtAddressWorking properties.
			MessagingCenter.Subscribe<object, object[]>(this, "address-edit-address", (page, data) =>
			{
				if (Convert.ToInt32(data[0]) == 1)
				{
					// Convert.ToString turns a null entry into an empty string, so a property
					// assigned here is never null, though it may be blank.
					this.TxtAddressCurrentNo = Convert.ToString(data[1]);
					this.TxtAddressCurrentMoo = Convert.ToString(data[2]);
					this.TxtAddressCurrentBuilding = Convert.ToString(data[3]);
					this.TxtAddressCurrentAlley = Convert.ToString(data[4]);
					this.TxtAddressCurrentRoad = Convert.ToString(data[5]);
					this.TxtAddressCurrentAmphur = Convert.ToString(data[6]);
					this.TxtAddressCurrentDistrict = Convert.ToString(data[7]);
					this.TxtAddressCurrentProvince = Convert.ToString(data[8]);
					this.TxtAddressCurrentZipCode = Convert.ToString(data[9]);
					this.TxtAddressCurrentAddress = Convert.ToString(data[10]);
					this.TxtAddressCurrentProvinceID = Convert.ToString(data[11]);
					// Non-blank address text reveals RSAddressCurrentAddress and sets the entry
					// line to gray. Blank text hides that control again, so resending the message
					// with empty text undoes the reveal, but the line color stays as it was last
					// set.
					if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressCurrentAddress))
					{
						this.RSAddressCurrentAddress.IsVisible = true;
						this.EntryAddressCurrentAddress.ModeLineColor = ColorLineEntry.Gray;
					}
					else
					{
						this.RSAddressCurrentAddress.IsVisible = false;
					}
				}
				else if (Convert.ToInt32(data[0]) == 2)
				{
					this.TxtAddressWorkingNo = Convert.ToString(data[1]);
					this.TxtAddressWorkingMoo = Convert.ToString(data[2]);
					this.TxtAddressWorkingBuilding = Convert.ToString(data[3]);
					this.TxtAddressWorkingAlley = Convert.ToString(data[4]);
					this.TxtAddressWorkingRoad = Convert.ToString(data[5]);
					this.TxtAddressWorkingAmphur = Convert.ToString(data[6]);
					this.TxtAddressWorkingDistrict = Convert.ToString(data[7]);
					this.TxtAddressWorkingProvince = Convert.ToString(data[8]);
					this.TxtAddressWorkingZipCode = Convert.ToString(data[9]);
					this.TxtAddressWorkingAddress = Convert.ToString(data[10]);
					this.TxtAddressWorkingProvinceID = Convert.ToString(data[11]);

					// Applies the same reveal rule as slot 1, this time to the working-address
					// controls and based on the working address text.
					if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressWorkingAddress))
					{
						this.RSAddressWorkingAddress.IsVisible = true;
						this.EntryAddressWorkingAddress.ModeLineColor = ColorLineEntry.Gray;
					}
					else
					{
						this.RSAddressWorkingAddress.IsVisible = false;
					}
				}
				else if (Convert.ToInt32(data[0]) == 3)
				{
					// Slot 3 only copies values. It touches no control and leaves
					// TxtAddressOtherFloor as it was, because the payload has no slot for a floor.
					this.TxtAddressOtherNo = Convert.ToString(data[1]);
					this.TxtAddressOtherMoo = Convert.ToString(data[2]);
					this.TxtAddressOtherBuilding = Convert.ToString(data[3]);
					this.TxtAddressOtherAlley = Convert.ToString(data[4]);
					this.TxtAddressOtherRoad = Convert.ToString(data[5]);
					this.TxtAddressOtherAmphur = Convert.ToString(data[6]);
					this.TxtAddressOtherDistrict = Convert.ToString(data[7]);
					this.TxtAddressOtherProvince = Convert.ToString(data[8]);
					this.TxtAddressOtherZipCode = Convert.ToString(data[9]);
					this.TxtAddressOther = Convert.ToString(data[10]);
					this.TxtAddressOtherProvinceID = Convert.ToString(data[11]);
				}

			});
		}

		public int code = 0;
		public CustInfoBusEntity CustInfo;
		public AccountList AccountList;
		public MFAOInfoEntity MFAOInfo;
		public MasterDataList LOVData;
		public MFAOFullAddress FullAddress;
		private ResultEntity statusTransactionState;

		#region ตำแหน่งตามทะเบียนบ้าน
		/// <summary>
		/// Registered-address block, shaped like the blocks below; the address-edit-address handler
		/// never assigns any of these properties.
		/// </summary>
		private string _txtAddressInIDcard;
		/// <summary>
		/// Every Txt property follows the same pattern: store the value, then raise
		/// OnPropertyChanged with the property name as a literal string. If a property is renamed
		/// without changing that string, its XAML binding stops refreshing.
		/// </summary>
		public string TxtAddressInIDcard
		{
			get { return _txtAddressInIDcard; }
			set
			{
				_txtAddressInIDcard = value;
				OnPropertyChanged("TxtAddressInIDcard");
			}
		}

		private string _txtAddressInIDcardNo;
		public string TxtAddressInIDcardNo
		{
			get { return _txtAddressInIDcardNo; }
			set
			{
				_txtAddressInIDcardNo = value;
				OnPropertyChanged("TxtAddressInIDcardNo");
			}
		}

		private string _txtAddressInIDcardMoo;
		public string TxtAddressInIDcardMoo
		{
			get { return _txtAddressInIDcardMoo; }
			set
			{
				_txtAddressInIDcardMoo = value;
				OnPropertyChanged("TxtAddressInIDcardMoo");
			}
		}

		private string _txtAddressInIDcardBuilding;
		public string TxtAddressInIDcardBuilding
		{
			get { return _txtAddressInIDcardBuilding; }
			set
			{
				_txtAddressInIDcardBuilding = value;
				OnPropertyChanged("TxtAddressInIDcardBuilding");
			}
		}

		private string _txtAddressInIDcardAlley;
		public string TxtAddressInIDcardAlley
		{
			get { return _txtAddressInIDcardAlley; }
			set
			{
				_txtAddressInIDcardAlley = value;
				OnPropertyChanged("TxtAddressInIDcardAlley");
			}
		}

		private string _txtAddressInIDcardRoad;
		public string TxtAddressInIDcardRoad
		{
			get { return _txtAddressInIDcardRoad; }
			set
			{
				_txtAddressInIDcardRoad = value;
				OnPropertyChanged("TxtAddressInIDcardRoad");
			}
		}

		private string _txtAddressInIDcardProvince;
		public string TxtAddressInIDcardProvince
		{
			get { return _txtAddressInIDcardProvince; }
			set
			{
				_txtAddressInIDcardProvince = value;
				OnPropertyChanged("TxtAddressInIDcardProvince");
			}
		}

		private string _txtAddressInIDcardAmphur;
		public string TxtAddressInIDcardAmphur
		{
			get { return _txtAddressInIDcardAmphur; }
			set
			{
				_txtAddressInIDcardAmphur = value;
				OnPropertyChanged("TxtAddressInIDcardAmphur");
			}
		}

		private string _txtAddressInIDcardDistrict;
		public string TxtAddressInIDcardDistrict
		{
			get { return _txtAddressInIDcardDistrict; }
			set
			{
				_txtAddressInIDcardDistrict = value;
				OnPropertyChanged("TxtAddressInIDcardDistrict");
			}
		}
		private string _txtAddressInIDcardZipCode;
		public string TxtAddressInIDcardZipCode
		{
			get { return _txtAddressInIDcardZipCode; }
			set
			{
				_txtAddressInIDcardZipCode = value;
				OnPropertyChanged("TxtAddressInIDcardZipCode");
			}
		}

		/// <summary>
		/// Unlike the Txt properties, this flag setter raises no change notification, so a bound
		/// view does not see later changes to it. The same holds for AddressCurrentFlag,
		/// AddressWorkingFlag and AddressOtherFlag.
		/// </summary>
		private int? _addressInIDcardFlag = null;
		public int? AddressInIDcardFlag
		{
			get { return _addressInIDcardFlag; }
			set
			{
				_addressInIDcardFlag = value;
			}
		}
		/// <summary>
		/// The province ID is kept as a string exactly as given, with no parsing into a number; in
		/// the other blocks it comes from payload slot 11.
		/// </summary>
		private string _txtAddressInIDcardProvinceID;
		public string TxtAddressInIDcardProvinceID
		{
			get { return _txtAddressInIDcardProvinceID; }
			set
			{
				_txtAddressInIDcardProvinceID = value;
				OnPropertyChanged("TxtAddressInIDcardProvinceID");
			}
		}
		private DGLProvinceEntity SelectObjProvince { get; set; }
		private DGLDistrictEntity SelectObjAmphur { get; set; }
		private DGLSubDistrictEntity SelectObjDistrict { get; set; }
		private DGLZipCodeEntity SelectObjZipCode { get; set; }
		#endregion

		#region ตำแหน่งปัจจุบัน
		/// <summary>
		/// Current-address block. Every Txt property here is written by the slot-1 branch of the
		/// message handler, and TxtAddressCurrentAddress also decides whether
		/// RSAddressCurrentAddress is visible.
		/// </summary>
		private string _txtAddressCurrentAddress;
		public string TxtAddressCurrentAddress
		{
			get { return _txtAddressCurrentAddress; }
			set
			{
				_txtAddressCurrentAddress = value;
				OnPropertyChanged("TxtAddressCurrentAddress");
			}
		}

		private string _txtAddressCurrentNo;
		public string TxtAddressCurrentNo
		{
			get { return _txtAddressCurrentNo; }
			set
			{
				_txtAddressCurrentNo = value;
				OnPropertyChanged("TxtAddressCurrentNo");
			}
		}

		private string _txtAddressCurrentMoo;
		public string TxtAddressCurrentMoo
		{
			get { return _txtAddressCurrentMoo; }
			set
			{
				_txtAddressCurrentMoo = value;
				OnPropertyChanged("TxtAddressCurrentMoo");
			}
		}

		private string _txtAddressCurrentBuilding;
		public string TxtAddressCurrentBuilding
		{
			get { return _txtAddressCurrentBuilding; }
			set
			{
				_txtAddressCurrentBuilding = value;
				OnPropertyChanged("TxtAddressCurrentBuilding");
			}
		}

		private string _txtAddressCurrentAlley;
		public string TxtAddressCurrentAlley
		{
			get { return _txtAddressCurrentAlley; }
			set
			{
				_txtAddressCurrentAlley = value;
				OnPropertyChanged("TxtAddressCurrentAlley");
			}
		}

		private string _txtAddressCurrentRoad;
		public string TxtAddressCurrentRoad
		{
			get { return _txtAddressCurrentRoad; }
			set
			{
				_txtAddressCurrentRoad = value;
				OnPropertyChanged("TxtAddressCurrentRoad");
			}
		}

		private string _txtAddressCurrentProvince;
		public string TxtAddressCurrentProvince
		{
			get { return _txtAddressCurrentProvince; }
			set
			{
				_txtAddressCurrentProvince = value;
				OnPropertyChanged("TxtAddressCurrentProvince");
			}
		}

		private string _txtAddressCurrentAmphur;
		public string TxtAddressCurrentAmphur
		{
			get { return _txtAddressCurrentAmphur; }
			set
			{
				_txtAddressCurrentAmphur = value;
				OnPropertyChanged("TxtAddressCurrentAmphur");
			}
		}

		private string _txtAddressCurrentDistrict;
		public string TxtAddressCurrentDistrict
		{
			get { return _txtAddressCurrentDistrict; }
			set
			{
				_txtAddressCurrentDistrict = value;
				OnPropertyChanged("TxtAddressCurrentDistrict");
			}
		}
		private string _txtAddressCurrentZipCode;
		public string TxtAddressCurrentZipCode
		{
			get { return _txtAddressCurrentZipCode; }
			set
			{
				_txtAddressCurrentZipCode = value;
				OnPropertyChanged("TxtAddressCurrentZipCode");

			}
		}
		/// <summary>
		/// Stays null unless a caller assigns it, because the message handler leaves the flag
		/// untouched.
		/// </summary>
		private int? _addressCurrentFlag = null;
		public int? AddressCurrentFlag
		{
			get { return _addressCurrentFlag; }
			set
			{
				_addressCurrentFlag = value;
			}
		}
		/// <summary>
		/// Filled from payload slot 11 as the string form of whatever object the sender placed
		/// there.
		/// </summary>
		private string _txtAddressCurrentProvinceID;
		public string TxtAddressCurrentProvinceID
		{
			get { return _txtAddressCurrentProvinceID; }
			set
			{
				_txtAddressCurrentProvinceID = value;
				OnPropertyChanged("TxtAddressCurrentProvinceID");
			}
		}
		#endregion

		#region ตำแหน่งที่ทำงาน
		/// <summary>
		/// Working-address block. Every Txt property here is written by the slot-2 branch of the
		/// handler, and TxtAddressWorkingAddress controls whether RSAddressWorkingAddress is shown.
		/// </summary>
		private string _txtAddressWorkingAddress;
		public string TxtAddressWorkingAddress
		{
			get { return _txtAddressWorkingAddress; }
			set
			{
				_txtAddressWorkingAddress = value;
				OnPropertyChanged("TxtAddressWorkingAddress");
			}
		}

		private string _txtAddressWorkingNo;
		public string TxtAddressWorkingNo
		{
			get { return _txtAddressWorkingNo; }
			set
			{
				_txtAddressWorkingNo = value;
				OnPropertyChanged("TxtAddressWorkingNo");
			}
		}

		private string _txtAddressWorkingMoo;
		public string TxtAddressWorkingMoo
		{
			get { return _txtAddressWorkingMoo; }
			set
			{
				_txtAddressWorkingMoo = value;
				OnPropertyChanged("TxtAddressWorkingMoo");
			}
		}

		private string _txtAddressWorkingBuilding;
		public string TxtAddressWorkingBuilding
		{
			get { return _txtAddressWorkingBuilding; }
			set
			{
				_txtAddressWorkingBuilding = value;
				OnPropertyChanged("TxtAddressWorkingBuilding");
			}
		}

		private string _txtAddressWorkingAlley;
		public string TxtAddressWorkingAlley
		{
			get { return _txtAddressWorkingAlley; }
			set
			{
				_txtAddressWorkingAlley = value;
				OnPropertyChanged("TxtAddressWorkingAlley");
			}
		}

		private string _txtAddressWorkingRoad;
		public string TxtAddressWorkingRoad
		{
			get { return _txtAddressWorkingRoad; }
			set
			{
				_txtAddressWorkingRoad = value;
				OnPropertyChanged("TxtAddressWorkingRoad");
			}
		}

		private string _txtAddressWorkingProvince;
		public string TxtAddressWorkingProvince
		{
			get { return _txtAddressWorkingProvince; }
			set
			{
				_txtAddressWorkingProvince = value;
				OnPropertyChanged("TxtAddressWorkingProvince");
			}
		}

		private string _txtAddressWorkingAmphur;
		public string TxtAddressWorkingAmphur
		{
			get { return _txtAddressWorkingAmphur; }
			set
			{
				_txtAddressWorkingAmphur = value;
				OnPropertyChanged("TxtAddressWorkingAmphur");
			}
		}

		private string _txtAddressWorkingDistrict;
		public string TxtAddressWorkingDistrict
		{
			get { return _txtAddressWorkingDistrict; }
			set
			{
				_txtAddressWorkingDistrict = value;
				OnPropertyChanged("TxtAddressWorkingDistrict");
			}
		}

		private string _txtAddressWorkingZipCode;
		public string TxtAddressWorkingZipCode
		{
			get { return _txtAddressWorkingZipCode; }
			set
			{
				_txtAddressWorkingZipCode = value;
				OnPropertyChanged("TxtAddressWorkingZipCode");
			}
		}
		/// <summary>
		/// Like the other flags, this one keeps its value without notifying bindings, and the
		/// slot-2 branch does not set it.
		/// </summary>
		private int? _addressWorkingFlag = null;
		public int? AddressWorkingFlag
		{
			get { return _addressWorkingFlag; }
			set
			{
				_addressWorkingFlag = value;
			}
		}
		private string _txtAddressWorkingProvinceID;
		public string TxtAddressWorkingProvinceID
		{
			get { return _txtAddressWorkingProvinceID; }
			set
			{
				_txtAddressWorkingProvinceID = value;
				OnPropertyChanged("TxtAddressWorkingProvinceID");
			}
		}
		#endregion

		#region ตำแหน่งอื่นๆ
		/// <summary>
		/// Other-address block, written by the slot-3 branch of the handler. TxtAddressOther
		/// receives payload slot 10, which the other blocks store in their ...Address property, and
		/// TxtAddressOtherFloor gets no value from the payload.
		/// </summary>
		private string _txtAddressOther;
		public string TxtAddressOther
		{
			get { return _txtAddressOther; }
			set
			{
				_txtAddressOther = value;
				OnPropertyChanged("TxtAddressOther");
			}
		}

		private string _txtAddressOtherNo;
		public string TxtAddressOtherNo
		{
			get { return _txtAddressOtherNo; }
			set
			{
				_txtAddressOtherNo = value;
				OnPropertyChanged("TxtAddressOtherNo");
			}
		}

		private string _txtAddressOtherMoo;
		public string TxtAddressOtherMoo
		{
			get { return _txtAddressOtherMoo; }
			set
			{
				_txtAddressOtherMoo = value;
				OnPropertyChanged("TxtAddressOtherMoo");
			}
		}

		private string _txtAddressOtherBuilding;
		public string TxtAddressOtherBuilding
		{
			get { return _txtAddressOtherBuilding; }
			set
			{
				_txtAddressOtherBuilding = value;
				OnPropertyChanged("TxtAddressOtherBuilding");
			}
		}

		private string _txtAddressOtherFloor;
		public string TxtAddressOtherFloor
		{
			get { return _txtAddressOtherFloor; }
			set
			{
				_txtAddressOtherFloor = value;
				OnPropertyChanged("TxtAddressOtherFloor");
			}
		}

		private string _txtAddressOtherAlley;
		public string TxtAddressOtherAlley
		{
			get { return _txtAddressOtherAlley; }
			set
			{
				_txtAddressOtherAlley = value;
				OnPropertyChanged("TxtAddressOtherAlley");
			}
		}

		private string _txtAddressOtherRoad;
		public string TxtAddressOtherRoad
		{
			get { return _txtAddressOtherRoad; }
			set
			{
				_txtAddressOtherRoad = value;
				OnPropertyChanged("TxtAddressOtherRoad");
			}
		}

		private string _txtAddressOtherProvince;
		public string TxtAddressOtherProvince
		{
			get { return _txtAddressOtherProvince; }
			set
			{
				_txtAddressOtherProvince = value;
				OnPropertyChanged("TxtAddressOtherProvince");
			}
		}

		private string _txtAddressOtherAmphur;
		public string TxtAddressOtherAmphur
		{
			get { return _txtAddressOtherAmphur; }
			set
			{
				_txtAddressOtherAmphur = value;
				OnPropertyChanged("TxtAddressOtherAmphur");
			}
		}

		private string _txtAddressOtherDistrict;
		public string TxtAddressOtherDistrict
		{
			get { return _txtAddressOtherDistrict; }
			set
			{
				_txtAddressOtherDistrict = value;
				OnPropertyChanged("TxtAddressOtherDistrict");
			}
		}

		private string _txtAddressOtherZipCode;
		public string TxtAddressOtherZipCode
		{
			get { return _txtAddressOtherZipCode; }
			set
			{
				_txtAddressOtherZipCode = value;
				OnPropertyChanged("TxtAddressOtherZipCode");
			}
		}
		private int? _addressOtherFlag = null;
		public int? AddressOtherFlag
		{
			get { return _addressOtherFlag; }
			set
			{
				_addressOtherFlag = value;
			}
		}
		private string _txtAddressOtherProvinceID;
		public string TxtAddressOtherProvinceID
		{
			get { return _txtAddressOtherProvinceID; }
			set
			{
				_txtAddressOtherProvinceID = value;
				OnPropertyChanged("TxtAddressOtherProvinceID");
			}
		}

		#endregion


		/// <summary>
		/// Starts true and is cleared only inside the UI-thread callback in Loading, so appearances
		/// after that callback has run skip the load.
		/// </summary>
		private bool IsFirstLoad { get; set; } = true;
		/// <summary>
		/// Thai words for sub-district and district, held as plain string fields.
		/// </summary>
		private string SubDistrictTextTH = "ตำบล";
		private string DistrictTextTH = "อำเภอ";
		private int transactionID = 7;


		/// <summary>
		/// Xamarin.Forms calls this each time the page is shown. The page view is posted on every
		/// appearance, while loading is started on a pool thread with Task.Run and is not awaited,
		/// so OnAppearing returns before the form is filled. The catch only sees exceptions thrown
		/// synchronously in this method.
		/// </summary>
		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();
				PrinoMex.Current.PostPageView("ApplyMfConfirmAddress", "ApplyMf");

				if (IsFirstLoad)
				{
					Task.Run(async () => { await Loading();});
				}
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}

		}

		/// <summary>
		/// Does its work through Device.BeginInvokeOnMainThread, so MainLoadForm and the rebinding
		/// run on the UI thread even though Loading itself is started from a pool thread. The
		/// try/catch covers only the queuing call; the lambda runs later on the UI thread, so
		/// exceptions from MainLoadForm are raised there and do not reach
		/// ErrorUtils.ShowErrorDialog.
		/// </summary>
		private async Task Loading()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					MainLoadForm();
					// Runs only after MainLoadForm returns. If MainLoadForm throws, this line is
					// skipped and IsFirstLoad stays true.
					IsFirstLoad = false;
					// Assigns the page as its own binding context a second time, now that
					// MainLoadForm has run.
					this.BindingContext = this;
				});
			}
			catch (Exception ex)
			{
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
		}




	}
}
