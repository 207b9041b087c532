/*
 * Holds the app's session and settings state in one shared instance, which Init creates and
 * Current exposes. Settings are kept in Application.Current.Properties. Most getters read that
 * dictionary on every call, some use a field that the constructor loads, and setters that persist
 * hand the write to SaveProperty, which runs on the main thread. The constructor restores language
 * and mode, applies the culture through SyncLanguage, then initialises SyrorelIdentity; the mode
 * chooses the server URLs for the lazily built Connection. Page-view, event and element methods
 * gather device, location and IP data into payloads that PostTag sends in the background. The
 * circuit-breaker methods check menu ids against BreakerMenuList.
 */
using System;
using Xamarin.Forms;
using System.Resources;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.Services;
using System.Threading.Tasks;
using BrasaRex.DTO.NDID;
using Newtonsoft.Json;
using System.Text;
using BrasaRex.Resources;
using System.Net.Http;
using BrasaRex.Views.NDID;
using System.Runtime.CompilerServices;
using BrasaRex.DTO.D4V;
using System.Globalization;
using System.Security.Cryptography;
using Xamarin.Essentials;
using BrasaRex.DTO.OpenAccOnline;
using System.IO;
namespace BrasaRex.SAL
{
	public class PrinoMex
	{

		/// <summary>
		/// Language codes accepted by the Language setter and passed directly to new CultureInfo in
		/// SyncLanguage and GetCultureThai, so they must stay valid culture names.
		/// </summary>
		public const string Thai = "th";
        public const string English = "en";

		/// <summary>
		/// Mode values. The active mode is appended to the resource keys in GetServerURL and
		/// GetServerExtendURL, so "MicroUAT18" looks up "ServerURL.MicroUAT18", and it also appears
		/// in the App_Version analytics field. A mode with no matching resource falls back to the
		/// generic URL.
		/// </summary>
		public const string Production = "prod";

		public const string Development = "dev";
		public const string Development1 = "dev1";
		public const string Development2 = "dev2";
		public const string Development3 = "dev3";
		public const string Development4 = "dev4";
		public const string FenlarexSyrorelDev4 = "baykmadev4";
		public const string DevelopmentSit = "devsit";
		public const string DevelopmentTVC = "devtvc";
		public const string DevelopmentSYROREL1 = "devkma1";
		public const string DevelopmentSYROREL2 = "devkma2";

		public const string SIT = "sit";
		public const string UAT = "uat";

		public const string SIT1 = "sit1";
		public const string UAT1 = "uat1";

		public const string SIT3 = "sit3";
		public const string UAT3 = "uat3";

		public const string SIT5 = "sit5";
		public const string UAT5 = "uat5";

		public const string SIT6 = "sit6";
		public const string UAT6 = "uat6";

		public const string UATInternet = "uatinternet";
		public const string FixProd = "fixprod";

		/// <summary>
		/// In this mode PostTag drops every analytics tag before it is sent, though the payload is
		/// still built and serialised.
		/// </summary>
		public const string Simulation = "sim";
		public const string SIT2 = "sit2";
		public const string UAT2 = "uat2";
		public const string SIT4 = "sit4";
		public const string UAT4 = "uat4";

		public const string SIT7 = "sit7";
		/// <summary>
		/// Unlike most modes these two are uppercase. Mode strings are used verbatim in resource
		/// keys and analytics, so their exact case is part of the value.
		/// </summary>
		public const string SIT17 = "SIT17";
		public const string UAT7 = "uat7";
		public const string UAT17 = "UAT17";
		public const string ROBOSIT = "robosit";
		public const string ROBOUAT = "robouat";
		public const string MICRODEV1 = "MicroDev1";
		public const string MICROUAT1 = "MicroUAT1";
		public const string MICROSIT1 = "MicroSIT1";
		public const string MICRODEV3 = "MicroDev3";
		public const string MICROUAT3 = "MicroUAT3";
		public const string MICROSIT3 = "MicroSIT3";
		public const string MICRODEV4 = "MicroDev4";
		public const string MICROUAT4 = "MicroUAT4";
		public const string MICROSIT4 = "MicroSIT4";
		public const string MICRODEV5 = "MicroDev5";
		public const string MICROUAT5 = "MicroUAT5";
		public const string MICROSIT5 = "MicroSIT5";
		public const string MICROUAT6 = "MicroUAT6";
		public const string MICROSIT6 = "MicroSIT6";
		public const string MICROUAT7 = "MicroUAT7";
		public const string MICROSIT7 = "MicroSIT7";
		public const string MICROUAT8 = "MicroUAT8";
		public const string MICROSIT8 = "MicroSIT8";
		public const string MICROSIT10 = "MicroSIT10";
		public const string MICROUAT10 = "MicroUAT10";
		public const string MICROUAT11 = "MicroUAT11";
		public const string MICROSIT11 = "MicroSIT11";
		public const string MICROUAT14 = "MicroUAT14";
		public const string MICROSIT14 = "MicroSIT14";
		public const string MICROUAT15 = "MicroUAT15";
		public const string MICROSIT15 = "MicroSIT15";
		public const string MICROUAT16 = "MicroUAT16";
		public const string MICROSIT16 = "MicroSIT16";
		public const string MICROUAT17 = "MicroUAT17";
		public const string MICROSIT17 = "MicroSIT17";
		public const string MICROUAT18 = "MicroUAT18";
		public const string MICROSIT18 = "MicroSIT18";
		public const string MICROUAT19 = "MicroUAT19";
		public const string MICROSIT19 = "MicroSIT19";
		public const string MICROUAT20 = "MicroUAT20";
		public const string MICROSIT20 = "MicroSIT20";
		public const string MICROUAT23 = "MicroUAT23";
		public const string MICROSIT23 = "MicroSIT23";
		public const string MICROUAT24 = "MicroUAT24";
		public const string MICROSIT24 = "MicroSIT24";
		public const string MICROUAT25 = "MicroUAT25";
		public const string MICROSIT25 = "MicroSIT25";
		public const string MOCROSIT25 = "MicroSIT25";
		public const string FixProd2 = "fixprod2";
		public const string MICROFixProd = "fixprodmicro";
		public const string MICRODEVProd = "MicroDevProd";
		public const string MICRODEV2 = "MicroDev2";
		public const string MICROSIT2 = "MicroSIT2";
		public const string MICROUAT2 = "MicroUAT2";

		public const string WEALTH1 = "Wealth1";

		public const string MICROUATAA = "MicroUATAA";
		public const string MICROSITAA = "MicroSITAA";
		public const string NewTech = "NewTech";
		public const string CaptainMarvel = "CaptainMarvel";
		public const string Thanos = "Thanos";
		public const string SCARLET = "Scarlet";
		public const string GROOT = "Groot";
		public const string MAINREGULAR = "Mainregular";
		public const string MAINREGULAR2 = "Mainregular2";     ///use mainregular for f2f (mutual fund vdo call)
		public const string MAINREGULAR3 = "Mainregular3";

		public const string Wealth2 = "Wealth2";
		public const string WEALTH1S = "Wealth1s";

		public const string POCFED = "POCFED";

		public const string MICROUAT12 = "MicroUAT12";
		public const string MICROSIT12 = "MicroSIT12";

		public const string MICROUAT21 = "MicroUAT21";
		public const string MICROSIT21 = "MicroSIT21";

		public const string MICROUAT9 = "MicroUAT9";
		public const string MICROSIT9 = "MicroSIT9";

		public const string MICROUAT22 = "MicroUAT22";
        
        public const string MK01 = "MK01";
        
        /// <summary>
        /// Status strings for the Facebook Pay result. FBClearAndCloseApp forwards whatever string
        /// it receives to PaymentStatusFacebookPay and does not check it against these.
        /// </summary>
        public const string FBPAY_STATUS_SUCCESS = "success";
		public const string FBPAY_STATUS_FAILURE = "failure";
		public const string FBPAY_STATUS_CANCEL = "user_cancel";
        // Scan QR
		public const string SELECT_GALLERY_FOR_SCANQR = "select_gallery_for_scanQR";
		public const string SELECTING_GALLERY_FOR_SCANQR = "selecting_gallery_for_scanQR";
		public const string SELECTED_GALLERY_WITH_SCANQR = "select_gallery_with_scanQR";

		/// <summary>
		/// Make-a-pay result strings, with the same values as the Facebook Pay set.
		/// MakeAPayClearAndCloseApp forwards the status only when a partner callback URL exists.
		/// </summary>
		public const string MAKEAPAY_STATUS_SUCCESS = "success";
		public const string MAKEAPAY_STATUS_FAILURE = "failure";
		public const string MAKEAPAY_STATUS_CANCEL = "user_cancel";

		public const string MICROUATSI = "MicroUATSI";
		public const string MICROSITSI = "MicroSITSI";

		/// <summary>
		/// Direct-pay result strings, forwarded by DirectPayClearAndCloseApp when it is given a
		/// non-blank callback URL.
		/// </summary>
		public const string DIRECTPAY_STATUS_SUCCESS = "success";
		public const string DIRECTPAY_STATUS_FAILURE = "failure";
		public const string DIRECTPAY_STATUS_CANCEL = "user_cancel";

		/// <summary>
		/// The shared instance. Init assigns it once and nothing in this class replaces it, so
		/// Current stays null until Init has run.
		/// </summary>
		private static PrinoMex _current;
		/// <summary>
		/// Static, although it is written through the instance Mode property and the constructor.
		/// GetAppVersion and the Connection getter both read it.
		/// </summary>
		private static string _mode;
		/// <summary>
		/// Validated only by the Language setter. The constructor copies the stored value in
		/// without that check.
		/// </summary>
		private string _language;
		private static bool _isFirstSetupDevice;
		/// <summary>
		/// Built on demand by the Connection getter under lockObject and set back to null by the
		/// Mode setter, so the next read builds one for the new mode.
		/// </summary>
		private SyrorelConnection _connection;


		/// <summary>
		/// The logged-in customer's profile, or null when none is set. SetProfileAccount fills it
		/// and RemoveProfileAccount clears it. While it is null the customer getters below return
		/// an empty string or false.
		/// </summary>
		private CustInfoBusEntity _custInfo;
		private bool _mask;
		private bool _listV2;

		private bool _isMaskV2;
		/// <summary>
		/// Nullable, so IsJoint can hold a third, unset state. Null is saved as it is.
		/// </summary>
		private bool? _joint;
		private bool _isEntryNo;

		private bool _isHistory;
		private bool _isTouchID;

		private string _loginBackgroundImageUrl;

		/// <summary>
		/// Persisted as a JSON string under "accountList", but the constructor does not read that
		/// key, so after a restart this stays null until AccountList is set again.
		/// </summary>
		private List<DstatementAccountEntity> _accountList;
		private bool _enlargeFont;

		/// <summary>
		/// Lower-case D4V result strings. D4VCloseApp lowercases whatever status it receives before
		/// the partner callback, so callers may pass any case.
		/// </summary>
		public const string D4V_STATUS_UNSUCCESS = "unsuccess";
		public const string D4V_STATUS_SUCCESS = "success";
		public const string D4V_STATUS_PENDING = "pending";

		/// <summary>
		/// Properties key for the device GUID, written by SetMyDeviceGUID and RemoveMyDeviceGUID.
		/// The constructor does not read it, so MyDeviceGUID starts null each launch.
		/// </summary>
		public const string __KEY_MY_DEVICE_GUID = "mydeviceguid";
		public const int __RETRY_MY_DEVICE_GUID = 3;

		private string _linkPrivilegeDetechLogin;
		private string _linkPrivilegeDetechLogin2;
		private bool _check;
		internal static object connection;

		public static float? CurrentLightSensorValue { get; set; } // lux sensor value
		public static float LightSensorValue { get; set; }  //tone control
		public static bool AutoTurnOn { get; set; }         //using on process background
		/// <summary>
		/// Null until Init runs. Many members of this class reach state through Current rather than
		/// this, so they also need Init to have completed.
		/// </summary>
		public static PrinoMex Current
		{
			get { return _current; }
		}

		/// <summary>
		/// Fire-and-forget persistence. The in-memory Properties entry is written and
		/// SavePropertiesAsync is called on the main thread, so the caller does not learn when or
		/// whether the value was saved. Failures are only logged through Connection, which is built
		/// on first use if needed.
		/// </summary>
		private void SaveProperty(string propertyName, object val)
		{
			// The dictionary write happens inside the queued action too. A getter that reads the
			// same key right after this returns can therefore still see the old value until the
			// main thread runs the action.
			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					Application.Current.Properties[propertyName] = val;
					await Application.Current.SavePropertiesAsync();
				}
				catch (Exception e)
				{
					var exceptionMessage = "PrinoMex: error occurs while saving property : " + e.GetType().Name + " " + e;

					Current.Connection.MobileLogException(exceptionMessage);
				}
			});
		}

		/// <summary>
		/// Awaitable overload. With awaitable false it falls back to fire-and-forget and reports
		/// true right away. Otherwise the task completes true after the save, or false if writing
		/// or saving threw. It never faults.
		/// </summary>
		private Task<bool> SaveProperty(string propertyName, object val, bool awaitable)
		{
			// The caller gets a completed true task even though the save has only been queued and
			// may still fail later.
			if (!awaitable)
			{
				SaveProperty(propertyName, val);
				return Task.FromResult(true);
			}

			// The TaskCompletionSource lets the caller await a save that runs inside the
			// main-thread callback. Its task completes only when SetResult runs there.
			TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					Application.Current.Properties[propertyName] = val;
					await Application.Current.SavePropertiesAsync();
					tcs.SetResult(true);
				}
				catch (Exception e)
				{
					var exceptionMessage = "PrinoMex: error occurs while saving property : " + e.GetType().Name + " " + e;
					Current.Connection.MobileLogException(exceptionMessage);

					tcs.SetResult(false);
				}
			});

			return tcs.Task;
		}

		public string FacebookTokenId { get; set; }

		public bool IsFacebookPayMode { get; set; }

		public TransFacebookPayEntity TransFacebookPayEntity { get; set; }

		public string CheckTermInsuranceInfo { get; set; }

		public string MakeAPayTokenId { get; set; }

		public bool IsMakeAPayMode { get; set; }
		public bool IsPushPaymentMode { get; set; }
		public bool IsNotiPaymentMode { get; set; }
		public TransMakeAPayEntity TransMakeAPayEntity { get; set; }
		public TransMakeAPayEntity DirectPayEntity { get; set; }
		public string DirectPayTokenId { get; set; }
		public bool IsDirectPayMode { get; set; }

		public string MobileNo { get; set; }
		public string custID { get; set; }
		public string TransactionUtilAfterLogin { get; set; }

		// Datalogic Parameter
		public string EPayAuthenType { get; set; }
		public string EPayQrRefKey { get; set; }

		public bool IsBillAlertPushMode { get; set; }
		// Bill Alert Out of Volatile
		public string D4VTokenId { get; set; }
		public D4VEntity D4VData { get; set; }

		/// <summary>
		/// Changing mode drops the cached connection, so the next Connection access builds one for
		/// the new server URLs. The constructor reads the stored mode only in non-production
		/// builds.
		/// </summary>
		public string Mode
		{
			get
			{
				return _mode;
			}
			set
			{
				// The mode is stored first and the cached connection is dropped next, so the next
				// Connection read builds one from the new mode. Callers that already hold the old
				// SyrorelConnection keep using it.
				_mode = value;
				_connection = null;
				SaveProperty("mode", value);

				if (IsWriteLog)
				{ }
			}
		}


		/// <summary>
		/// Only Thai and English are accepted; anything else throws before any state changes. The
		/// culture and every resource culture are re-applied right away.
		/// </summary>
		public string Language
		{
			get
			{
				return _language;
			}
			set
			{
				// The check is an exact, case-sensitive match on "th" and "en", so a value such as
				// "TH" or "en-US" throws.
				if (value != Thai && value != English)
					throw new ArgumentException("Unknown language : " + value);

				// _language is assigned before SyncLanguage runs because SyncLanguage builds its
				// culture from the field, not from value.
				_language = value;
				SaveProperty("language", value);

				SyncLanguage();
			}
		}

		/// <summary>
		/// Read-only here. The "lastuser" key is written elsewhere.
		/// </summary>
		public string LastUsername
		{
			get
			{
				// Each read goes to the Properties dictionary, and the cast expects a string under
				// "lastuser".
				if (Application.Current.Properties.ContainsKey("lastuser"))
				{
					return (string)Application.Current.Properties["lastuser"];
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// SetProfileAccount stores the output of EncryptName here. The value read back is
		/// therefore encrypted and must go through SyrorelIdentity.Current.DecryptName before use,
		/// as SetProfileAccount does when it compares. LastFirstNameTH works the same way.
		/// </summary>
		public string LastFirstNameEN
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("lastfirstnameen"))
				{
					return (string)Application.Current.Properties["lastfirstnameen"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("lastfirstnameen", value);
			}
		}

		public string LastFirstNameTH
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("lastfirstnameth"))
				{
					return (string)Application.Current.Properties["lastfirstnameth"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("lastfirstnameth", value);
			}
		}

		/// <summary>
		/// Remembers the KSE flag of the last profile set. RemoveProfileAccount resets it to false,
		/// and an unset key also reads false.
		/// </summary>
		public bool LastKSE
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("lastkse"))
				{
					return (bool)Application.Current.Properties["lastkse"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("lastkse", value);
			}
		}

		// Prime update 005
		public bool LastPB
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("lastpb"))
				{
					return (bool)Application.Current.Properties["lastpb"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("lastpb", value);
			}
		}

		/// <summary>
		/// Like LastPB, this mirrors the segment getter as it was when SetProfileAccount last ran.
		/// The value survives a restart, whereas IsCE itself needs a loaded profile.
		/// </summary>
		public bool LastCE
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("lastce"))
				{
					return (bool)Application.Current.Properties["lastce"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("lastce", value);
			}
		}


		public string LastImageProfileUrl
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("lastimageprofileurl"))
				{
					return (string)Application.Current.Properties["lastimageprofileurl"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("lastimageprofileurl", value);
			}
		}

		public string CustomMenuString
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("customMenu"))
				{
					return (string)Application.Current.Properties["customMenu"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("customMenu", value);
			}
		}

		/// <summary>
		/// The key carries a year. Switching to a new key makes every install read false again, so
		/// the walkthrough shows once more. HasShownJailBreak uses the same pattern.
		/// </summary>
		public bool HasShownWalkThrough
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("walkthrough2019"))
				{
					return (bool)Application.Current.Properties["walkthrough2019"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("walkthrough2019", value);
			}
		}

		public bool HasShownJailBreak
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jailbreak2020"))
				{
					return (bool)Application.Current.Properties["jailbreak2020"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("jailbreak2020", value);
			}
		}

		/// <summary>
		/// This defaults to true when the key has never been stored, unlike HasShownJailBreak which
		/// defaults to false.
		/// </summary>
		public bool ShownJailBreak
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("showjailbreak"))
				{
					return (bool)Application.Current.Properties["showjailbreak"];
				}
				else
				{
					return true;
				}
			}
			set
			{
				SaveProperty("showjailbreak", value);
			}
		}

		/// <summary>
		/// When no date is stored (or it is null), this returns midnight yesterday rather than
		/// null. Code comparing against today therefore treats a missing date as already in the
		/// past.
		/// </summary>
		public DateTime? DateOfJailBreak
		{
			// Example: read at 09:15 on day D with nothing stored, Now minus one day is 09:15 on
			// day D-1, and Date trims that to 00:00 on day D-1.
			get
			{
				if (Application.Current.Properties.ContainsKey("datejailbreak") && Application.Current.Properties["datejailbreak"] != null)
				{
					return (DateTime)Application.Current.Properties["datejailbreak"];
				}
				else
				{
					var zeroTime = DateTime.Now;
					zeroTime = zeroTime.AddDays(-1);
					return zeroTime.Date;
				}
			}
			set
			{
				SaveProperty("datejailbreak", value);
			}
		}

		/// <summary>
		/// The field is static but is restored by the constructor from "isfirstsetupDevice" when
		/// that key exists.
		/// </summary>
		public bool IsFirstSetupDevice
		{
			get
			{
				return _isFirstSetupDevice;
			}
			set
			{
				_isFirstSetupDevice = value;
				SaveProperty("isfirstsetupDevice", value);

				if (IsWriteLog)
				{ }
			}
		}

		/// <summary>
		/// Guards only the lazy build in the Connection getter.
		/// </summary>
		private readonly object lockObject = new object();

		/// <summary>
		/// The connection is built lazily under a lock from the current mode. Setting Mode clears
		/// it, so it is rebuilt for the new environment.
		/// </summary>
		public SyrorelConnection Connection
		{
			get
			{
				lock (lockObject)
				{
					if (_connection == null)
					{
						// The URLs are fixed when the connection is built. For mode "sit" they
						// come from "ServerURL.sit" and "ServerExtendURL.sit", or from the generic
						// keys when those are missing or empty.
						_connection = new SyrorelConnection(_mode, GetServerURL(_mode), GetServerExtendURL(_mode));
					}

					return _connection;
				}
			}
		}

		/// <summary>
		/// Fallback order follows the language: in Thai the order is TH, then EN, then the generic
		/// name; in English it is EN, then TH, then generic. With no profile it returns an empty
		/// string, never null.
		/// </summary>
		public string CustomerFirstName
		{
			get
			{
				// Present here means not null and not exactly "", so a whitespace-only name counts
				// as present. The TH and EN variants below use IsNullOrWhiteSpace instead. The
				// final fallback, FirstName, may itself be null.
				if (_custInfo == null)
					return "";

				if (Current.Language == Thai)
				{
					if (_custInfo.FirstNameTH != null && _custInfo.FirstNameTH != "")
						return _custInfo.FirstNameTH;
					if (_custInfo.FirstNameEN != null && _custInfo.FirstNameEN != "")
						return _custInfo.FirstNameEN;
					return _custInfo.FirstName;
				}

				if (Current.Language == English)
				{
					if (_custInfo.FirstNameEN != null && _custInfo.FirstNameEN != "")
						return _custInfo.FirstNameEN;
					if (_custInfo.FirstNameTH != null && _custInfo.FirstNameTH != "")
						return _custInfo.FirstNameTH;
					return _custInfo.FirstName;
				}

				// Reached when Language holds neither code. This can happen because the
				// constructor restores a stored language without validating it.
				return _custInfo.FirstName;
			}
		}

		public string CustomerLastName
		{
			get
			{
				if (_custInfo == null)
					return "";

				if (Current.Language == Thai)
				{
					if (_custInfo.LastNameTH != null && _custInfo.LastNameTH != "")
						return _custInfo.LastNameTH;
					if (_custInfo.LastNameEN != null && _custInfo.LastNameEN != "")
						return _custInfo.LastNameEN;
					return _custInfo.LastName;
				}

				if (Current.Language == English)
				{
					if (_custInfo.LastNameEN != null && _custInfo.LastNameEN != "")
						return _custInfo.LastNameEN;
					if (_custInfo.LastNameTH != null && _custInfo.LastNameTH != "")
						return _custInfo.LastNameTH;
					return _custInfo.LastName;
				}

				return _custInfo.LastName;
			}
		}

		/// <summary>
		/// The last name is appended only when it is non-empty, trimmed and separated by one space.
		/// The first name is trimmed only in that case.
		/// </summary>
		public string CustomerFullName
		{
			get
			{
				if (_custInfo == null)
					return "";

				// Example: first name "X " and last name " Y" give "X Y". With an empty last name
				// the first name is returned untrimmed, as "X ".
				var fullName = CustomerFirstName;
				var lastName = CustomerLastName;
				if (lastName != null && lastName != "")
				{
					fullName = fullName.Trim() + " " + lastName.Trim();
				}
				return fullName;
			}
		}

		public string CustomerFirstNameTH
		{
			get
			{
				if (_custInfo == null)
					return "";
				// Whitespace-only values count as missing here, so a TH name of " " falls back to
				// the generic FirstName.
				if (!string.IsNullOrWhiteSpace(_custInfo.FirstNameTH))
					return _custInfo.FirstNameTH;
				return _custInfo.FirstName;
			}
		}

		public string CustomerFirstNameEN
		{
			get
			{
				if (_custInfo == null)
					return "";
				if (!string.IsNullOrWhiteSpace(_custInfo.FirstNameEN))
					return _custInfo.FirstNameEN;
				return _custInfo.FirstName;
			}
		}

		public string CustomerLastNameTH
		{
			get
			{
				if (_custInfo == null)
					return "";
				if (!string.IsNullOrWhiteSpace(_custInfo.LastNameTH))
					return _custInfo.LastNameTH;
				return _custInfo.LastName;
			}
		}

		public string CustomerLastNameEN
		{
			get
			{
				if (_custInfo == null)
					return "";
				if (!string.IsNullOrWhiteSpace(_custInfo.LastNameEN))
					return _custInfo.LastNameEN;
				return _custInfo.LastName;
			}
		}

		/// <summary>
		/// Returns the field itself, so changes made in place by SetProfileAccountForChangeMobile
		/// are seen by anyone holding this reference.
		/// </summary>
		public CustInfoBusEntity CustomerProfile
		{
			get { return _custInfo; }
		}

		public string MobileNoOTP
		{
			get
			{
				if (_custInfo == null)
					return "";
				return _custInfo.MobileNoOTP;
			}
		}

		public string Email
		{
			get
			{
				if (_custInfo == null)
					return "";
				return _custInfo.Email;
			}
		}

		public ImageSource CustomerImageProfile
		{
			// RegisterHelper is called again on every read, and _custInfo is passed as it is,
			// including null.
			get { return BrasaRex.Views.Register.RegisterHelper.GetImageProfile(_custInfo); }
		}

		/// <summary>
		/// The static Force flag overrides the profile. With no profile loaded the result is false.
		/// IsPB and IsCE follow the same rule.
		/// </summary>
		public bool IsKSE
		{
			get
			{
				if (ForceKSE)
					return true;
				if (_custInfo == null)
					return false;
				// Each segment getter tests one AccountCustType: VIP for IsKSE, PRIVATE for IsPB
				// and PRIME for IsCE.
				return _custInfo.UserCustType == AccountCustType.VIP;
			}
		}

		public bool IsPB
		{
			get
			{
				if (ForcePB)
					return true;
				if (_custInfo == null)
					return false;
				return _custInfo.UserCustType == AccountCustType.PRIVATE;
			}
		}

		public bool IsCE
		{
			get
			{
				if (ForceCE)
					return true;
				if (_custInfo == null)
					return false;
				return _custInfo.UserCustType == AccountCustType.PRIME;
			}
		}

		public string CitizenId
		{
			get
			{
				if (_custInfo == null)
					return "";
				return _custInfo.CitizenID;
			}
		}

		/// <summary>
		/// Saved on each set, but the constructor does not read "ismask" back. The same holds for
		/// IsListV2, IsMaskV2, IsJoint and IsEntryNo, so after a restart their fields start at
		/// false, or null for IsJoint, until set again.
		/// </summary>
		public bool IsMask
		{
			get
			{
				return _mask;
			}
			set
			{
				_mask = value;
				SaveProperty("ismask", value);
			}
		}

		public bool IsListV2
		{
			get
			{
				return _listV2;
			}
			set
			{
				_listV2 = value;
				SaveProperty("islistv2", value);
			}
		}

		public bool IsMaskV2
		{
			get
			{
				return _isMaskV2;
			}
			set
			{
				_isMaskV2 = value;
				SaveProperty("ismaskv2", value);
			}
		}

		public bool? IsJoint
		{
			get
			{
				return _joint;
			}
			set
			{
				_joint = value;
				SaveProperty("isjoint", value);
			}
		}

		public bool IsEntryNo
		{
			get
			{
				return _isEntryNo;
			}
			set
			{
				_isEntryNo = value;
				SaveProperty("isEntryNo", value);
			}
		}

		/// <summary>
		/// Not persisted, unlike the neighbouring flags. The value lasts only while the process
		/// runs.
		/// </summary>
		public bool IsHistory
		{
			get
			{
				return _isHistory;
			}
			set
			{
				_isHistory = value;
			}
		}

		public string CIFID
		{
			get
			{
				if (_custInfo == null)
					return "";
				return _custInfo.CIFID;
			}
		}

		/// <summary>
		/// These auto-properties live only in memory. Because the app uses one shared instance,
		/// they act as app-wide flow state between pages and are lost on restart.
		/// </summary>
		public int CacheUnreadNotiMessage { get; set; }
		public bool IsGotoPrivilege { get; set; }
		public string PrivilegeQueryString { get; set; }
		public bool IsNewOverviewGridPage { get; set; }
		public bool IsCheckClearOtherPage { get; set; }
		public int IsFlowPushBannerNotiID { get; set; }
		public bool IsFlowPushBannerDetail { get; set; }
		public string PushBannerLeadRefNo { get; set; }
		public string PushBannerProductCode { get; set; }
		/// <summary>
		/// A separate property from IsFacebookPayMode. CloseApp resets only IsFacebookPayMode and
		/// leaves this one as it was.
		/// </summary>
		public bool isFacebookPayMode { get; set; }
		public string GoToMenuAfterLogin { get; set; }
		public string MKP_TokenId { get; set; }
		public string MKP_NextPage { get; set; }
		public string MKP_From_Account_No { get; set; }
		public string TopupFromAccountID { get; set; }
		public string DVPToken { get; set; }
		public string DVPPartnerName { get; set; }
		public bool IsLoginToOverviewPage { get; set; }
		public string IDPRefNo { get; set; }
		public string ReferenceID { get; set; }
		public string Topup_TokenId { get; set; }

		/// <summary>
		/// Fixed to false, so IsWriteLog is false as well and the debug dialog in SetMyDeviceGUID
		/// is not shown.
		/// </summary>
		public bool IsDebugMode
		{
			get { return false; }
		}

		public bool IsWriteLog
		{
			get { return IsDebugMode; }
		}

		/// <summary>
		/// Skips only the CustomerID check. A null profile still throws.
		/// </summary>
		public void SetProfileAccountWithoutCustId(CustInfoBusEntity custInfo)
		{
			SetProfileAccount(custInfo, false);
		}

		public void SetProfileAccount(CustInfoBusEntity custInfo)
		{
			SetProfileAccount(custInfo, true);
		}

		/// <summary>
		/// Null profiles are rejected; clearing goes through RemoveProfileAccount. checkCustId
		/// additionally rejects an empty CustomerID. The stored names are kept encrypted and are
		/// compared after decrypting, so they are rewritten only when they changed.
		/// </summary>
		private void SetProfileAccount(CustInfoBusEntity custInfo, bool checkCustId)
		{
			if (custInfo == null)
				throw ErrorUtils.LogExceptionToDebugConsole(new NotSupportedException("Can't set custInfo to null by this method. (To Remove custInfo, use RemoveProfileAccount method.)"));

			if (checkCustId && ExtentionStaticClass.IsNullOrEmpty(custInfo.CustomerID))
				throw ErrorUtils.LogExceptionToDebugConsole(new NotSupportedException("Can't set CustomerID to null or empty by this method."));

			_custInfo = custInfo;

			// Each changed value is saved through its own SaveProperty call, so the updates are
			// queued separately and are not awaited.
			if (SyrorelIdentity.Current.DecryptName(LastFirstNameTH) != custInfo.FirstNameTH)
				LastFirstNameTH = SyrorelIdentity.Current.EncryptName(custInfo.FirstNameTH);

			if (SyrorelIdentity.Current.DecryptName(LastFirstNameEN) != custInfo.FirstNameEN)
				LastFirstNameEN = SyrorelIdentity.Current.EncryptName(custInfo.FirstNameEN);

			// A null IsKSE on the profile counts as false.
			if (LastKSE != custInfo.IsKSE.GetValueOrDefault())
				LastKSE = custInfo.IsKSE.GetValueOrDefault();

			// This runs after _custInfo is assigned, so IsPB and IsCE already reflect the new
			// profile. LastKSE instead uses the profile's IsKSE flag, not IsKSE.
			if (LastPB != Current.IsPB)
				LastPB = Current.IsPB;

			if (LastCE != Current.IsCE)
				LastCE = Current.IsCE;

			// Reading Connection builds it here if it does not exist yet, using the current mode.
			Connection.CustomerIDBZB = custInfo.Username;
			// The customer type is sent as the enum's hash code, which for an enum is its
			// underlying integer value.
			Connection.CustomerType = custInfo.UserCustType.GetHashCode().ToString();
		}

		/// <summary>
		/// Only the mobile fields are copied, and only when both profiles are present. Otherwise
		/// nothing changes.
		/// </summary>
		public void SetProfileAccountForChangeMobile(CustInfoBusEntity custInfo)
		{
			if (_custInfo != null && custInfo != null)
			{
				_custInfo.MobileCountryCode = custInfo.MobileCountryCode;
				_custInfo.MobileCountryID = custInfo.MobileCountryID;
				_custInfo.MobileNoOTP = custInfo.MobileNoOTP;
			}
		}

		/// <summary>
		/// Clears the in-memory profile and resets the persisted last-login name and segment flags.
		/// </summary>
		public void RemoveProfileAccount()
		{
			// Only this object's profile state is reset. Connection.CustomerIDBZB,
			// Connection.CustomerType and LastImageProfileUrl keep their values.
			_custInfo = null;
			LastFirstNameTH = null;
			LastFirstNameEN = null;
			LastKSE = false;
			LastPB = false;
			LastCE = false;
		}

		/// <summary>
		/// Unlike IsMask, this value is restored by the constructor and defaults to false when the
		/// key is absent.
		/// </summary>
		public bool IsTouchID
		{
			get
			{
				return _isTouchID;
			}
			set
			{
				_isTouchID = value;
				SaveProperty("isTouchID", value);
			}
		}

		/// <summary>
		/// Restored by the constructor when the key exists, otherwise null.
		/// </summary>
		public string LoginBackgroundImageUrl
		{
			get
			{
				return _loginBackgroundImageUrl;
			}
			set
			{
				_loginBackgroundImageUrl = value;
				SaveProperty("loginBackgroundImageUrl", value);
			}
		}

		/// <summary>
		/// JsonConvert serialises a null list to the text "null", so setting null stores that
		/// string rather than removing the key.
		/// </summary>
		public List<DstatementAccountEntity> AccountList
		{
			get
			{
				return _accountList;
			}
			set
			{
				_accountList = value;
				SaveProperty("accountList", JsonConvert.SerializeObject(value));
			}
		}

		public BackgroundImageEntity OverviewBackgroundImage { get; set; }

		/// <summary>
		/// The flag is persisted first. The font styles are then refreshed on the main thread and
		/// "font-size-updated" is broadcast so views can re-measure.
		/// </summary>
		public bool EnlargeFont
		{
			get
			{
				return _enlargeFont;
			}
			set
			{
				// Restored by the constructor. The style refresh and the message are queued on the
				// main thread, so views are notified only after this setter has returned.
				_enlargeFont = value;
				SaveProperty("enlargeFont", value);

				Device.BeginInvokeOnMainThread(() =>
				{
					FontUtils.UpdateFontStyles();
					FontTvcUtils.UpdateFontStyles();
					FontSwiftUtils.UpdateFontStyles();
					MessagingCenter.Send<object>(this, "font-size-updated");
				});
			}
		}

		/// <summary>
		/// Starts null each launch. It is set only through SetMyDeviceGUID and cleared by
		/// RemoveMyDeviceGUID.
		/// </summary>
		public string MyDeviceGUID { get; private set; }

		/// <summary>
		/// Returns true without saving when the GUID is unchanged. A null or whitespace GUID throws
		/// inside the try, so it ends up logged and returns false. The save is awaitable, so
		/// callers can tell when it has reached storage.
		/// </summary>
		public Task<bool> SetMyDeviceGUID(string newGuid)
		{
			try
			{
				// The equality check comes before validation, so passing null while MyDeviceGUID
				// is already null returns true without throwing or saving.
				if (MyDeviceGUID == newGuid)
					return Task.FromResult(true);

				if (ExtentionStaticClass.IsNullOrWhiteSpace(newGuid))
					throw new ArgumentException("newGuid must not be null or whitespace!");

				MyDeviceGUID = newGuid;
				// The property is updated before the save completes, so MyDeviceGUID shows the new
				// value even if the returned task later yields false.
				return SaveProperty(__KEY_MY_DEVICE_GUID, newGuid, true);
			}
			catch (Exception ex)
			{
				try
				{
					// The doubled braces leave a "{0}" placeholder in logData, which the second
					// Format fills with the serialized device info. The debug dialog shows the
					// version without device info.
					var logData = string.Format("#SetMyDeviceGUID error: newGuid={0}, Lastuser={1}, MyDeviceGUID={2}, device={{0}}, exceptionMessage={3}, exception={4}", newGuid, LastUsername, MyDeviceGUID, ex.Message, ex);
					var logDataFull = string.Format(logData, JsonConvert.SerializeObject(DeviceInfo.Current));

					// Logging is pushed to a background task, and the method returns a completed
					// false task without waiting for it.
					Task.Run(() => Connection.MobileLogException(logDataFull));

					if (IsDebugMode)
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							await ErrorUtils.ShowErrorDialogOnMainPage(logData);
						});
					}
				}
				catch (Exception)
				{
				}

				return Task.FromResult(false);
			}
		}

		/// <summary>
		/// Stores null under the key rather than removing it, so ContainsKey stays true for that
		/// key afterwards.
		/// </summary>
		public Task<bool> RemoveMyDeviceGUID()
		{
			MyDeviceGUID = null;
			return SaveProperty(__KEY_MY_DEVICE_GUID, null, true);
		}

		/// <summary>
		/// Restored by the constructor. LinkPrivilegeDetechLogin2 is not, so it starts null after a
		/// restart.
		/// </summary>
		public string LinkPrivilegeDetechLogin
		{
			get
			{
				return _linkPrivilegeDetechLogin;
			}
			set
			{
				_linkPrivilegeDetechLogin = value;
				SaveProperty("linkprivilegedetechlogin", value);
			}
		}

		public string LinkPrivilegeDetechLogin2
		{
			get
			{
				return _linkPrivilegeDetechLogin2;
			}
			set
			{
				_linkPrivilegeDetechLogin2 = value;
				SaveProperty("linkprivilegedetechlogin2", value);
			}
		}

		/// <summary>
		/// Reads null both when the key is absent and when null was stored.
		/// </summary>
		public DateTime? NextRemindUpdate
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("nextremindupdate") && Application.Current.Properties["nextremindupdate"] != null)
				{
					return (DateTime)Application.Current.Properties["nextremindupdate"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("nextremindupdate", value);
			}
		}

		public bool? IsForceShowUpdateApp { get; set; }

		/// <summary>
		/// An unset date defaults to 2012-01-01, so any staleness check treats the data as outdated
		/// and refreshes it. LastUpdateATM, LastUpdateCardFace and UpdateBioDate use the same
		/// default.
		/// </summary>
		public DateTime LastUpdateBranch
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("lastupdatebranch"))
				{
					return (DateTime)Application.Current.Properties["lastupdatebranch"];
				}
				else
				{
					return new DateTime(2012, 01, 01);
				}
			}
			set
			{
				SaveProperty("lastupdatebranch", value);
			}
		}

		public DateTime LastUpdateATM
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("lastupdateatm"))
				{
					return (DateTime)Application.Current.Properties["lastupdateatm"];
				}
				else
				{
					return new DateTime(2012, 01, 01);
				}
			}
			set
			{
				SaveProperty("lastupdateatm", value);
			}
		}

		/// <summary>
		/// This defaults to true, so a clear runs on first launch until it is explicitly set false.
		/// IsClearTouchID behaves the same way.
		/// </summary>
		public bool IsClearLocationDB
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("isclearlocationdb"))
				{
					return (bool)Application.Current.Properties["isclearlocationdb"];
				}
				else
				{
					return true;
				}
			}
			set
			{
				SaveProperty("isclearlocationdb", value);
			}
		}

		public bool IsClearTouchID
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("iscleartouchid"))
				{
					return (bool)Application.Current.Properties["iscleartouchid"];
				}
				else
				{
					return true;
				}
			}
			set
			{
				SaveProperty("iscleartouchid", value);
			}
		}

		/// <summary>
		/// From here on, the NDID and JHW properties have no backing field. Each get reads
		/// Properties directly and each set saves, so values survive restarts until ClearNDIDData
		/// or ClearJHWData resets them.
		/// </summary>
		public string NDIDGuidTransactionID
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidguidtransactionid"))
				{
					return (string)Application.Current.Properties["ndidguidtransactionid"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ndidguidtransactionid", value);
			}
		}

		public string NDIDKycID
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidkycid"))
				{
					return (string)Application.Current.Properties["ndidkycid"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ndidkycid", value);
			}
		}

		/// <summary>
		/// The int? cast accepts a stored int or a stored null, and null is what ClearNDIDData
		/// writes here.
		/// </summary>
		public int? NDIDTransactionID
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidtransactionid"))
				{
					return (int?)Application.Current.Properties["ndidtransactionid"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ndidtransactionid", value);
			}
		}

		public DateTime? NDIDStartDateTime
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidstartdatetime"))
				{
					return (DateTime?)Application.Current.Properties["ndidstartdatetime"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ndidstartdatetime", value);
			}
		}

		public DateTime? NDIDExpireDateTime
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidexpiredatetime"))
				{
					return (DateTime?)Application.Current.Properties["ndidexpiredatetime"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ndidexpiredatetime", value);
			}
		}

		/// <summary>
		/// An absent key reads null, but after ClearNDIDData it reads 0.
		/// </summary>
		public int? NDIDExpireCount
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidexpirecount"))
				{
					return (int?)Application.Current.Properties["ndidexpirecount"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ndidexpirecount", value);
			}
		}

		public string NDIDSelectedIDP
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidselectedidp"))
				{
					return (string)Application.Current.Properties["ndidselectedidp"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ndidselectedidp", value);
			}
		}

		public string NDIDSelectedIDPNameEN
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidselectedidpnameen"))
				{
					return (string)Application.Current.Properties["ndidselectedidpnameen"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ndidselectedidpnameen", value);
			}
		}

		/// <summary>
		/// In memory only; nothing persists it.
		/// </summary>
		public bool Check
		{
			get
			{
				return _check;
			}
			set
			{
				_check = value;
			}
		}

		public string NDIDSelectedIDPNameTH
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidselectedidpnameth"))
				{
					return (string)Application.Current.Properties["ndidselectedidpnameth"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ndidselectedidpnameth", value);
			}
		}

		public string NDIDRPReferenceNumber
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidrprefno"))
				{
					return (string)Application.Current.Properties["ndidrprefno"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ndidrprefno", value);
			}
		}

		public int? NDIDOption
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidoption"))
				{
					return (int?)Application.Current.Properties["ndidoption"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ndidoption", value);
			}
		}

		public int? NDIDProductID
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidproductid"))
				{
					return (int?)Application.Current.Properties["ndidproductid"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ndidproductid", value);
			}
		}

		public int? JHWTransactionID
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwtransactionid"))
				{
					return (int?)Application.Current.Properties["jhwtransactionid"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("jhwtransactionid", value);
			}
		}

		public string JHWGuidTransactionID
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwguidtransactionid"))
				{
					return (string)Application.Current.Properties["jhwguidtransactionid"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("jhwguidtransactionid", value);
			}
		}

		public string JHWKycID
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwkycid"))
				{
					return (string)Application.Current.Properties["jhwkycid"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("jhwkycid", value);
			}
		}

		public int? JHWProductID
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwproductid"))
				{
					return (int?)Application.Current.Properties["jhwproductid"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("jhwproductid", value);
			}
		}

		public DateTime? JHWStartDateTime
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwstartdatetime"))
				{
					return (DateTime?)Application.Current.Properties["jhwstartdatetime"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("jhwstartdatetime", value);
			}
		}

		public DateTime? JHWExpireDateTime
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwexpiredatetime"))
				{
					return (DateTime?)Application.Current.Properties["jhwexpiredatetime"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("jhwexpiredatetime", value);
			}
		}

		public int? JHWExpireCount
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwexpirecount"))
				{
					return (int?)Application.Current.Properties["jhwexpirecount"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("jhwexpirecount", value);
			}
		}

		public string JHWSelectedIDP
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwselectedidp"))
				{
					return (string)Application.Current.Properties["jhwselectedidp"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("jhwselectedidp", value);
			}
		}

		public string JHWSelectedIDPNameEN
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwselectedidpnameen"))
				{
					return (string)Application.Current.Properties["jhwselectedidpnameen"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("jhwselectedidpnameen", value);
			}
		}

		public string JHWSelectedIDPNameTH
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwselectedidpnameth"))
				{
					return (string)Application.Current.Properties["jhwselectedidpnameth"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("jhwselectedidpnameth", value);
			}
		}

		public string JHWRPReferenceNumber
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwrprefno"))
				{
					return (string)Application.Current.Properties["jhwrprefno"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("jhwrprefno", value);
			}
		}

		public int? JHWOption
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwoption"))
				{
					return (int?)Application.Current.Properties["jhwoption"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("jhwoption", value);
			}
		}

		/// <summary>
		/// Not reset by ClearJHWData, so it keeps its value across JHW sessions until it is set
		/// explicitly.
		/// </summary>
		public bool JHWAltTrustSource
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwalttrustsource"))
				{
					return (bool)Application.Current.Properties["jhwalttrustsource"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("jhwalttrustsource", value);
			}
		}

		public string JHWRefCode
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwrefcode"))
				{
					return (string)Application.Current.Properties["jhwrefcode"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("jhwrefcode", value);
			}
		}

		/// <summary>
		/// Unlike LastUpdateBranch and LastUpdateATM, a key that holds null also yields the fixed
		/// default here.
		/// </summary>
		public DateTime LastUpdateCardFace
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("lastupdatecardface") && Application.Current.Properties["lastupdatecardface"] != null)
				{
					return (DateTime)Application.Current.Properties["lastupdatecardface"];
				}
				else
				{
					return new DateTime(2012, 01, 01);
				}
			}
			set
			{
				SaveProperty("lastupdatecardface", value);
			}
		}

		public string MKPVersion
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("mkpversion"))
				{
					return (string)Application.Current.Properties["mkpversion"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("mkpversion", value);
			}
		}

		/// <summary>
		/// Three states: null when the key is absent or null was stored, otherwise the stored bool.
		/// </summary>
		public bool? IsOfficeAddressSameIDCardAddress
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("isofficeaddresssameidcardaddress"))
				{
					return (bool?)Application.Current.Properties["isofficeaddresssameidcardaddress"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("isofficeaddresssameidcardaddress", value);
			}
		}

		/// <summary>
		/// The page-view methods read this to decide whether Deep_Link_TranId goes into the
		/// payload.
		/// </summary>
		public bool IsDeferredDeepLink
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("isdeferreddeeplink"))
				{
					return (bool)Application.Current.Properties["isdeferreddeeplink"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("isdeferreddeeplink", value);
			}
		}

		public bool? IsCurrentAddressSameIDCardAddress
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("iscurrentaddresssameidcardaddress"))
				{
					return (bool?)Application.Current.Properties["iscurrentaddresssameidcardaddress"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("iscurrentaddresssameidcardaddress", value);
			}
		}

		/// <summary>
		/// Sent in page views only while IsDeferredDeepLink is true.
		/// </summary>
		public string DeepLinkTranID
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("deeplinktranid"))
				{
					return (string)Application.Current.Properties["deeplinktranid"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("deeplinktranid", value);
			}
		}

		/// <summary>
		/// In memory only; not persisted.
		/// </summary>
		public bool IsNfcPassportPage { get; set; }
		public string NfcPassportBirthDay { get; set; }
		public string NfcPassportExpireDay { get; set; }
		public string NfcPassportDocumentNo { get; set; }

		public bool IsOverviewPage
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("isoverviewpage"))
				{
					return (bool)Application.Current.Properties["isoverviewpage"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("isoverviewpage", value);
			}
		}

        /// <summary>
        /// Pageview analytics. A call is dropped when the current page and page name both match the
        /// last call that was posted, so a page that reappears sends one view. The dedup fields are
        /// only updated after posting, so two overlapping calls for the same page can both post.
        /// </summary>
        public async Task PostPageView(string pageName, string currentFlow)
        {
            // Pages are compared by reference with the one recorded by the last posted call. A new
            // instance of the same page type is a different object and posts again.
            if (NavigationUtils.GetCurrentPage() == previousPageView && previousPageName == pageName)
            {
                return;
            }

            var info = DeviceInfo.Current;

            // The timestamp is taken before the awaits, so Created_Date is the call time, not the
            // time of sending.
            var now = DateTime.Now;

            Xamarin.Essentials.Location position = null;

            // Geolocation is queried on the main thread. The cached fix is tried first and a fresh
            // fix is requested only when none is cached. Any failure, including denied permission,
            // leaves position null and the latitude and longitude go out as empty strings.
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    position = await Geolocation.GetLastKnownLocationAsync();

                    if (position == null)
                    {
                        position = await Geolocation.GetLocationAsync();
                    }
                }
                catch (Exception)
                {
                }
            });

            // When an NDID transaction GUID is stored, the payload also carries the NDID
            // transaction GUID, transaction id and customer id. The deep-link transaction id is
            // added only when the deferred-deep-link flag is set.
            if (!string.IsNullOrEmpty(Current.NDIDGuidTransactionID))
            {
                // Awaited on this path, so when the external IP service is used the caller can
                // wait up to its 10 second timeout before the tag is posted.
                var ipAddress = await GetIPAddress();

                if (Current.IsDeferredDeepLink)
                {
                    // The Screen_Resolution field carries the IP address, not a screen size.
                    // Analytics consumers read this key as it is, so renaming it changes what they
                    // receive.
                    PostTag(new
                    {
                        Type = "pageview",
                        Session_Id = AnalyticSessionId,
                        Login_Session_Id = AnalyticUserLoginSessionId,
                        Cust_MD5 = GetAnalyticCustMD5(SyrorelIdentity.Current.LastUser),
                        Page_Name = pageName,
                        Flow_Id = currentFlow,
                        Mobile_Network = info.Operator,
                        Device_Serial = info.DeviceSerial,
                        Device_OS = info.DeviceOS,
                        OS_Version = info.OSVersion,
                        Device_Model = info.DeviceModel,
                        Device_Vendor = info.DeviceHardware,
                        App_Version = GetAppVersion(),
                        App_Language = Language,
                        Screen_Resolution = ipAddress,
                        Latitude = position != null ? Convert.ToString(position.Latitude) : "",
                        Longitude = position != null ? Convert.ToString(position.Longitude) : "",
                        Created_Date = now,
                        Deep_Link_TranId = Current.DeepLinkTranID,
                        NDID_TranGUID = Current.NDIDGuidTransactionID,
                        NDID_TranId = Current.NDIDTransactionID.ToString(),
                        NDID_CustomerID = NDIDUtils.NDIDCustID
                    }, 1);
                }
                else
                {
                    // Nullable ToString returns an empty string when NDIDTransactionID has no
                    // value, so NDID_TranId is then "" rather than null.
                    PostTag(new
                    {
                        Type = "pageview",
                        Session_Id = AnalyticSessionId,
                        Login_Session_Id = AnalyticUserLoginSessionId,
                        Cust_MD5 = GetAnalyticCustMD5(SyrorelIdentity.Current.LastUser),
                        Page_Name = pageName,
                        Flow_Id = currentFlow,
                        Mobile_Network = info.Operator,
                        Device_Serial = info.DeviceSerial,
                        Device_OS = info.DeviceOS,
                        OS_Version = info.OSVersion,
                        Device_Model = info.DeviceModel,
                        Device_Vendor = info.DeviceHardware,
                        App_Version = GetAppVersion(),
                        App_Language = Language,
                        Screen_Resolution = ipAddress,
                        Latitude = position != null ? Convert.ToString(position.Latitude) : "",
                        Longitude = position != null ? Convert.ToString(position.Longitude) : "",
                        Created_Date = now,
                        NDID_TranGUID = Current.NDIDGuidTransactionID,
                        NDID_TranId = Current.NDIDTransactionID.ToString(),
                        NDID_CustomerID = NDIDUtils.NDIDCustID
                    }, 1);
                }
            }
            else
            {
                // Awaited before the background task starts, so the caller still waits for the IP
                // lookup even though the post itself runs in the background.
                var ipAddress = await GetIPAddress();

                // Without an NDID transaction the tag is posted from a background task, so this
                // method can return before PostTag has been called.
                _ = Task.Run(async () =>
                {
                    // The payload is built when the background task runs. Values such as Language
                    // and AnalyticUserLoginSessionId are read at that moment, not when the method
                    // was called.
                    PostTag(new
                    {
                        Type = "pageview",
                        Session_Id = AnalyticSessionId,
                        Login_Session_Id = AnalyticUserLoginSessionId,
                        Cust_MD5 = GetAnalyticCustMD5(SyrorelIdentity.Current.LastUser),
                        Page_Name = pageName,
                        Flow_Id = currentFlow,
                        Mobile_Network = info.Operator,
                        Device_Serial = info.DeviceSerial,
                        Device_OS = info.DeviceOS,
                        OS_Version = info.OSVersion,
                        Device_Model = info.DeviceModel,
                        Device_Vendor = info.DeviceHardware,
                        App_Version = GetAppVersion(),
                        App_Language = Language,
                        Screen_Resolution = ipAddress,
                        Latitude = position != null ? Convert.ToString(position.Latitude) : "",
                        Longitude = position != null ? Convert.ToString(position.Longitude) : "",
                        Created_Date = now
                    }, 1);
                });
            }

            // The dedup state is recorded after posting. A call that returns early above leaves it
            // unchanged.
            previousPageView = NavigationUtils.GetCurrentPage();
            previousPageName = pageName;
        }
        
        /// <summary>
        /// Same as PostPageView, except that Device_Serial is taken from DeviceID. Outside an NDID
        /// transaction it also adds the deep-link transaction id when the deferred-deep-link flag
        /// is set.
        /// </summary>
        public async Task PostPageViewIFin(string pageName, string currentFlow)
        {
            // Shares previousPageView and previousPageName with PostPageView, so a page and name
            // posted through either method suppress the same pair in the other.
            if (NavigationUtils.GetCurrentPage() == previousPageView && previousPageName == pageName)
            {
                return;
            }

            var info = DeviceInfo.Current;

            var now = DateTime.Now;

            Xamarin.Essentials.Location position = null;

            // The same cached-then-fresh location order as PostPageView. A fresh fix may take
            // time, and the caller waits for it.
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    position = await Geolocation.GetLastKnownLocationAsync();

                    if (position == null)
                    {
                        position = await Geolocation.GetLocationAsync();
                    }
                }
                catch (Exception)
                {
                }
            });

            // The same branch structure as PostPageView, with DeviceID in place of DeviceSerial
            // throughout.
            if (!string.IsNullOrEmpty(Current.NDIDGuidTransactionID))
            {
                var ipAddress = await GetIPAddress();

                if (Current.IsDeferredDeepLink)
                {
                    PostTag(new
                    {
                        Type = "pageview",
                        Session_Id = AnalyticSessionId,
                        Login_Session_Id = AnalyticUserLoginSessionId,
                        Cust_MD5 = GetAnalyticCustMD5(SyrorelIdentity.Current.LastUser),
                        Page_Name = pageName,
                        Flow_Id = currentFlow,
                        Mobile_Network = info.Operator,
                        Device_Serial = info.DeviceID,
                        Device_OS = info.DeviceOS,
                        OS_Version = info.OSVersion,
                        Device_Model = info.DeviceModel,
                        Device_Vendor = info.DeviceHardware,
                        App_Version = GetAppVersion(),
                        App_Language = Language,
                        Screen_Resolution = ipAddress,
                        Latitude = position != null ? Convert.ToString(position.Latitude) : "",
                        Longitude = position != null ? Convert.ToString(position.Longitude) : "",
                        Created_Date = now,
                        Deep_Link_TranId = Current.DeepLinkTranID,
                        NDID_TranGUID = Current.NDIDGuidTransactionID,
                        NDID_TranId = Current.NDIDTransactionID.ToString(),
                        NDID_CustomerID = NDIDUtils.NDIDCustID
                    }, 1);
                }
                else
                {
                    PostTag(new
                    {
                        Type = "pageview",
                        Session_Id = AnalyticSessionId,
                        Login_Session_Id = AnalyticUserLoginSessionId,
                        Cust_MD5 = GetAnalyticCustMD5(SyrorelIdentity.Current.LastUser),
                        Page_Name = pageName,
                        Flow_Id = currentFlow,
                        Mobile_Network = info.Operator,
                        Device_Serial = info.DeviceID,
                        Device_OS = info.DeviceOS,
                        OS_Version = info.OSVersion,
                        Device_Model = info.DeviceModel,
                        Device_Vendor = info.DeviceHardware,
                        App_Version = GetAppVersion(),
                        App_Language = Language,
                        Screen_Resolution = ipAddress,
                        Latitude = position != null ? Convert.ToString(position.Latitude) : "",
                        Longitude = position != null ? Convert.ToString(position.Longitude) : "",
                        Created_Date = now,
                        NDID_TranGUID = Current.NDIDGuidTransactionID,
                        NDID_TranId = Current.NDIDTransactionID.ToString(),
                        NDID_CustomerID = NDIDUtils.NDIDCustID
                    }, 1);
                }
            }
            else
            {
                // Here the deferred-deep-link flag is read inside the background task, so a change
                // made after this method returns can still affect the payload.
                var ipAddress = await GetIPAddress();

                _ = Task.Run(async () =>
                {
                    if (Current.IsDeferredDeepLink)
                    {
                        PostTag(new
                        {
                            Type = "pageview",
                            Session_Id = AnalyticSessionId,
                            Login_Session_Id = AnalyticUserLoginSessionId,
                            Cust_MD5 = GetAnalyticCustMD5(SyrorelIdentity.Current.LastUser),
                            Page_Name = pageName,
                            Flow_Id = currentFlow,
                            Mobile_Network = info.Operator,
                            Device_Serial = info.DeviceID,
                            Device_OS = info.DeviceOS,
                            OS_Version = info.OSVersion,
                            Device_Model = info.DeviceModel,
                            Device_Vendor = info.DeviceHardware,
                            App_Version = GetAppVersion(),
                            App_Language = Language,
                            Screen_Resolution = ipAddress,
                            Latitude = position != null ? Convert.ToString(position.Latitude) : "",
                            Longitude = position != null ? Convert.ToString(position.Longitude) : "",
                            Created_Date = now,
                            Deep_Link_TranId = Current.DeepLinkTranID
                        }, 1);
                    }
                    else
                    {
                        PostTag(new
                        {
                            Type = "pageview",
                            Session_Id = AnalyticSessionId,
                            Login_Session_Id = AnalyticUserLoginSessionId,
                            Cust_MD5 = GetAnalyticCustMD5(SyrorelIdentity.Current.LastUser),
                            Page_Name = pageName,
                            Flow_Id = currentFlow,
                            Mobile_Network = info.Operator,
                            Device_Serial = info.DeviceID,
                            Device_OS = info.DeviceOS,
                            OS_Version = info.OSVersion,
                            Device_Model = info.DeviceModel,
                            Device_Vendor = info.DeviceHardware,
                            App_Version = GetAppVersion(),
                            App_Language = Language,
                            Screen_Resolution = ipAddress,
                            Latitude = position != null ? Convert.ToString(position.Latitude) : "",
                            Longitude = position != null ? Convert.ToString(position.Longitude) : "",
                            Created_Date = now
                        }, 1);
                    }
                });
            }

            previousPageView = NavigationUtils.GetCurrentPage();
            previousPageName = pageName;
        }

        /// <summary>
        /// Same as PostPageView, but keyed on the JHW transaction. The JHW values are sent under
        /// the NDID_* field names, so both flows use one payload shape.
        /// </summary>
        public async Task PostPageViewJadhai(string pageName, string currentFlow)
        {
            if (NavigationUtils.GetCurrentPage() == previousPageView && previousPageName == pageName)
            {
                return;
            }

            var info = DeviceInfo.Current;

            var now = DateTime.Now;

            Xamarin.Essentials.Location position = null;

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    position = await Geolocation.GetLastKnownLocationAsync();

                    if (position == null)
                    {
                        position = await Geolocation.GetLocationAsync();
                    }
                }
                catch (Exception)
                {
                }
            });

            // Only the JHW GUID selects the payload that carries transaction data; NDID values are
            // not consulted in this method.
            if (!string.IsNullOrEmpty(Current.JHWGuidTransactionID))
            {
                var ipAddress = await GetIPAddress();

                if (Current.IsDeferredDeepLink)
                {
                    PostTag(new
                    {
                        Type = "pageview",
                        Session_Id = AnalyticSessionId,
                        Login_Session_Id = AnalyticUserLoginSessionId,
                        Cust_MD5 = GetAnalyticCustMD5(SyrorelIdentity.Current.LastUser),
                        Page_Name = pageName,
                        Flow_Id = currentFlow,
                        Mobile_Network = info.Operator,
                        Device_Serial = info.DeviceSerial,
                        Device_OS = info.DeviceOS,
                        OS_Version = info.OSVersion,
                        Device_Model = info.DeviceModel,
                        Device_Vendor = info.DeviceHardware,
                        App_Version = GetAppVersion(),
                        App_Language = Language,
                        Screen_Resolution = ipAddress,
                        Latitude = position != null ? Convert.ToString(position.Latitude) : "",
                        Longitude = position != null ? Convert.ToString(position.Longitude) : "",
                        Created_Date = now,
                        Deep_Link_TranId = Current.DeepLinkTranID,
                        NDID_TranGUID = Current.JHWGuidTransactionID,
                        NDID_TranId = Current.JHWTransactionID.ToString(),
                        NDID_CustomerID = BrasaRex.Views.OpenAccOnline.New.JHWUtils.JHWCustID
                    }, 1);
                }
                else
                {
                    PostTag(new
                    {
                        Type = "pageview",
                        Session_Id = AnalyticSessionId,
                        Login_Session_Id = AnalyticUserLoginSessionId,
                        Cust_MD5 = GetAnalyticCustMD5(SyrorelIdentity.Current.LastUser),
                        Page_Name = pageName,
                        Flow_Id = currentFlow,
                        Mobile_Network = info.Operator,
                        Device_Serial = info.DeviceSerial,
                        Device_OS = info.DeviceOS,
                        OS_Version = info.OSVersion,
                        Device_Model = info.DeviceModel,
                        Device_Vendor = info.DeviceHardware,
                        App_Version = GetAppVersion(),
                        App_Language = Language,
                        Screen_Resolution = ipAddress,
                        Latitude = position != null ? Convert.ToString(position.Latitude) : "",
                        Longitude = position != null ? Convert.ToString(position.Longitude) : "",
                        Created_Date = now,
                        NDID_TranGUID = Current.JHWGuidTransactionID,
                        NDID_TranId = Current.JHWTransactionID.ToString(),
                        NDID_CustomerID = BrasaRex.Views.OpenAccOnline.New.JHWUtils.JHWCustID
                    }, 1);
                }
            }
            else
            {
                var ipAddress = await GetIPAddress();

                _ = Task.Run(async () =>
                {
                    PostTag(new
                    {
                        Type = "pageview",
                        Session_Id = AnalyticSessionId,
                        Login_Session_Id = AnalyticUserLoginSessionId,
                        Cust_MD5 = GetAnalyticCustMD5(SyrorelIdentity.Current.LastUser),
                        Page_Name = pageName,
                        Flow_Id = currentFlow,
                        Mobile_Network = info.Operator,
                        Device_Serial = info.DeviceSerial,
                        Device_OS = info.DeviceOS,
                        OS_Version = info.OSVersion,
                        Device_Model = info.DeviceModel,
                        Device_Vendor = info.DeviceHardware,
                        App_Version = GetAppVersion(),
                        App_Language = Language,
                        Screen_Resolution = ipAddress,
                        Latitude = position != null ? Convert.ToString(position.Latitude) : "",
                        Longitude = position != null ? Convert.ToString(position.Longitude) : "",
                        Created_Date = now
                    }, 1);
                });
            }

            previousPageView = NavigationUtils.GetCurrentPage();
            previousPageName = pageName;
        }

        /// <summary>
        /// Shared dedup state for all four page-view methods. PostPageViewModal compares and
        /// updates only this field, not previousPageName.
        /// </summary>
        private Page previousPageView;
		private string previousPageName;
        
        /// <summary>
        /// Modal variant. The top of the modal stack counts as the current page, and only the page
        /// is compared, not the page name. Afterwards previousPageView is set from NavigationUtils
        /// rather than from the modal page that was compared, so the two may differ.
        /// </summary>
        public async Task PostPageViewModal(string pageName, string currentFlow)
		{
			// The top of the modal stack replaces MainPage when any modal page is open, so a modal
			// shown over the main page counts as a page of its own.
			var currentPage = Application.Current.MainPage;

			if (currentPage.Navigation.ModalStack != null && currentPage.Navigation.ModalStack.Count > 0)
			{
				currentPage = currentPage.Navigation.ModalStack[currentPage.Navigation.ModalStack.Count - 1];
			}

			// Unlike the other variants, the page name is not compared, so the same modal page
			// under a different page name is still dropped.
			if (currentPage == previousPageView)
			{
				return;
			}

			var info = DeviceInfo.Current;

			var now = DateTime.Now;

			Xamarin.Essentials.Location position = null;

			// The same cached-then-fresh location lookup. It is awaited before the background task
			// is started.
			await MainThread.InvokeOnMainThreadAsync(async () =>
			{
				try
				{
					position = await Geolocation.GetLastKnownLocationAsync();

					if (position == null)
					{
						position = await Geolocation.GetLocationAsync();
					}
				}
				catch (Exception)
				{
				}
			});

			// The IP lookup is done inside the background task here, so the caller never waits on
			// it.
			_ = Task.Run(async () =>
			{
				var ipAddress = await GetIPAddress();

				PostTag(new
				{
					Type = "pageview",
					Session_Id = AnalyticSessionId,
					Login_Session_Id = AnalyticUserLoginSessionId,
					Cust_MD5 = GetAnalyticCustMD5(SyrorelIdentity.Current.LastUser),
					Page_Name = pageName,
					Flow_Id = currentFlow,
					Mobile_Network = info.Operator,
					Device_Serial = info.DeviceSerial,
					Device_OS = info.DeviceOS,
					OS_Version = info.OSVersion,
					Device_Model = info.DeviceModel,
					Device_Vendor = info.DeviceHardware,
					App_Version = GetAppVersion(),
					App_Language = Language,
					Screen_Resolution = ipAddress,
					Latitude = position != null ? Convert.ToString(position.Latitude) : "",
					Longitude = position != null ? Convert.ToString(position.Longitude) : "",
					Created_Date = now
				}, 1);
			});

			previousPageView = NavigationUtils.GetCurrentPage();
		}

		/// <summary>
		/// Events use PostTag's default of 0 retries, and Result is serialised as null when it is
		/// not given.
		/// </summary>
		public void PostEvent(string flowId, string eventName, string result = null)
		{
			PostTag(new
			{
				Type = "event",
				Session_Id = AnalyticSessionId,
				Login_Session_Id = AnalyticUserLoginSessionId,
				Cust_MD5 = GetAnalyticCustMD5(SyrorelIdentity.Current.LastUser),
				Flow_Id = flowId,
				Event_Name = eventName,
				Result = result,
				Created_Date = DateTime.Now
			});
		}

		/// <summary>
		/// The same shape as PostEvent, with Element_Id in place of Event_Name.
		/// </summary>
		public void PostElement(string flowId, string elementId, string result = null)
		{
			PostTag(new
			{
				Type = "element",
				Session_Id = AnalyticSessionId,
				Login_Session_Id = AnalyticUserLoginSessionId,
				Cust_MD5 = GetAnalyticCustMD5(SyrorelIdentity.Current.LastUser),
				Flow_Id = flowId,
				Element_Id = elementId,
				Result = result,
				Created_Date = DateTime.Now
			});
		}
		/// <summary>
		/// All analytics tags pass through here. Nothing is sent in Simulation mode or when
		/// serialization yields an empty string. Sending runs on a background task, and maxRetry is
		/// handed to EventHubService unchanged (0 by default for events and elements, 1 for page
		/// views).
		/// </summary>
		private void PostTag(object val, int maxRetry = 0)
		{
			// Serialising on the caller's thread fixes the payload before the background send.
			var messageString = JsonConvert.SerializeObject(val);

			if (String.IsNullOrEmpty(messageString))
				return;

			// The mode check comes after serialisation, so in Simulation mode the payload is built
			// but nothing is sent.
			if (Current.Mode == Simulation)
				return;

			// The task is neither awaited nor observed, so a failure inside
			// EventHubService.PostTag does not reach the caller.
			Task.Run(() =>
			{
				EventHubService.PostTag(messageString, maxRetry);
			});
		}
		/// <summary>
		/// Builds the device block for event-hub payloads. Unlike the page-view methods, it hashes
		/// Connection.CustomerID rather than SyrorelIdentity's last user, and it reads the IP
		/// synchronously from the platform service.
		/// </summary>
		public async Task<dynamic> GetEventHubDeviceInfo()
		{
			var info = DeviceInfo.Current;

			// This path does not consult UseExternalPublicIPAddressService and goes straight to
			// the platform service.
			var ipAddress = DependencyService.Get<IIPAddressService>().GetIpAddress();

			Xamarin.Essentials.Location position = null;

			await MainThread.InvokeOnMainThreadAsync(async () =>
			{
				try
				{
					position = await Geolocation.GetLastKnownLocationAsync();

					if (position == null)
					{
						position = await Geolocation.GetLocationAsync();
					}
				}
				catch (Exception)
				{
				}
			});


			// Reading Connection here builds it if needed. The result is typed dynamic, so callers
			// reach the properties below by name with no compile-time check.
			return new
			{
				Session_Id = AnalyticSessionId,
				Login_Session_Id = AnalyticUserLoginSessionId,
				Cust_MD5 = GetAnalyticCustMD5(Connection.CustomerID),
				Mobile_Network = info.Operator,
				Device_Serial = info.DeviceID,
				Device_OS = info.DeviceOS,
				OS_Version = info.OSVersion,
				Device_Model = info.DeviceModel,
				Device_Vendor = info.DeviceHardware,
				App_Version = GetAppVersion(),
				App_Language = Language,
				Screen_Resolution = ipAddress,
				Latitude = position != null ? Convert.ToString(position.Latitude) : "",
				Longitude = position != null ? Convert.ToString(position.Longitude) : ""
			};
		}

        
        public void ClearPrivilegeDetail()
        {
            Current.PrivilegeQueryString = "";
            Current.IsGotoPrivilege = false;
        }
        //
        //  Facebook Pay
        //
        public void FBClearAndCloseApp(string status)
        {
            // The status is sent with the current FacebookTokenId before CloseApp clears it.
            // Reversing the two calls would send a null token.
            DependencyService.Get<IApplicationManagementService>().PaymentStatusFacebookPay(status, FacebookTokenId);
            CloseApp();
        }

        public void CloseApp()
        {
            Current.FacebookTokenId = null;
            Current.IsFacebookPayMode = false;

            DependencyService.Get<IApplicationManagementService>().CloseApp();
        }

        /// <summary>
        /// The partner callback is sent only when a make-a-pay entity with a callback URL exists.
        /// The token and mode are always cleared before the app closes.
        /// </summary>
        public void MakeAPayClearAndCloseApp(string status)
        {
            // The callback runs before MakeAPayCloseApp, which clears MakeAPayTokenId, so this
            // order keeps the token in the callback.
            if (TransMakeAPayEntity != null && !Current.TransMakeAPayEntity.CallBackPartnerUrl.IsNullOrEmptyOrWhiteSpace())
            {
                DependencyService.Get<IApplicationManagementService>().PaymentStatusMakeAPay(status, MakeAPayTokenId, Current.TransMakeAPayEntity.CallBackPartnerUrl);
            }

            MakeAPayCloseApp();
        }

        public void MakeAPayCloseApp()
        {
            Current.MakeAPayTokenId = null;
            Current.IsMakeAPayMode = false;

            DependencyService.Get<IApplicationManagementService>().CloseApp();
        }

        /// <summary>
        /// Unlike MakeAPay, this takes the callback URL as a parameter and does not clear the
        /// direct-pay token or mode before closing.
        /// </summary>
        public void DirectPayClearAndCloseApp(string CallBackPartnerUrl, string status)
        {
            // The app is closed even when no callback URL is given.
            if (!CallBackPartnerUrl.IsNullOrEmptyOrWhiteSpace())
            {
                DependencyService.Get<IApplicationManagementService>().DirectPayCallBackPartner(status, DirectPayTokenId, CallBackPartnerUrl);
            }

            DependencyService.Get<IApplicationManagementService>().CloseApp();
        }

        /// <summary>
        /// This leaves IsMakeAPayMode unchanged, while MAPModeClear also resets it.
        /// </summary>
        public void PushPaymentClear()
        {
            Current.IsPushPaymentMode = false;
            Current.IsNotiPaymentMode = false;
            Current.MakeAPayTokenId = null;
        }

        public void MAPModeClear()
        {
            Current.IsPushPaymentMode = false;
            Current.IsNotiPaymentMode = false;

            Current.IsMakeAPayMode = false;
            Current.MakeAPayTokenId = null;
        }

        /// <summary>
        /// Resets the NDID session. The expire count becomes 0, not null, so a later read returns
        /// 0. The flow helper is reset to its default.
        /// </summary>
        public void ClearNDIDData()
        {
            // Each assignment below triggers its own queued save, eleven in all. NDIDOption,
            // NDIDProductID, NDIDAltTrustSource, NDIDIsIDPAgent and NDIDMenuID are not reset.
            NDIDStartDateTime = null;
            NDIDExpireDateTime = null;
            NDIDExpireCount = 0;
            NDIDTransactionID = null;
            NDIDGuidTransactionID = null;
            NDIDSelectedIDP = null;
            NDIDSelectedIDPNameEN = null;
            NDIDSelectedIDPNameTH = null;
            NDIDRPReferenceNumber = null;
			NDIDKycID = null;
			NDIDRefCode = null;
			NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.Default;
        }

		public bool NDIDAltTrustSource
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidalttrustsource"))
				{
					return (bool)Application.Current.Properties["ndidalttrustsource"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("ndidalttrustsource", value);
			}
		}

		/// <summary>
		/// The stored value is an int. When it is unset, 2 is returned, and CurrentFlowNameALTTS
		/// returns 3.
		/// </summary>
		public int CurrentFlowName
		{
			// The cast expects an int. Stored values follow CFName, for example 1 for
			// ApplyMoreAcc.
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidflowname"))
				{
					return (int)Application.Current.Properties["ndidflowname"];
				}
				else
				{
					return 2;
				}
			}
			set
			{
				SaveProperty("ndidflowname", value);
			}
		}

		/// <summary>
		/// CurrentFlowName values: 1 is an existing customer applying for another account with
		/// NDID, 2 a new user applying (the default). CFName gives them as ints, FlowName as an
		/// enum.
		/// </summary>
		public static class CFName
		{
			public const int ApplyMoreAcc = 1;
			public const int NewUser = 2;
		}

		/// <summary>
		/// Uses the same numbers as CFName, so casting CurrentFlowName to FlowName converts the
		/// stored value; 2 maps to ApplyNewUser.
		/// </summary>
		public enum FlowName
		{
			ApplyNewAccountWithNdid = 1,
			ApplyNewUser = 2,
		}

		/// <summary>
		/// Analytics names of the NCB consent steps of the new-customer e-signature flow.
		/// </summary>
		public enum NDType
		{
			NCBConsent,
			NCBConsentNotAccept,
			AcceptConsentInformationDisclosureNext,
			DisAgreeConsentInformationDisclosureNext,
		}

		/// <summary>
		/// Set at log-in from the "TURNONLIGHT" auto-approve setting.
		/// </summary>
		public bool IsTurnOnLight { get; set; }

		/// <summary>
		/// Set while the log-in runs for a managed (MDM) device.
		/// </summary>
		public bool IsMDMLoginFlow { get; set; }

		/// <summary>
		/// Number of decimals of a travel card exchange rate (FX alert rates are entered with
		/// 2 up to this many).
		/// </summary>
		public int TravelCardRateDps { get; set; } = 4;

		/// <summary>
		/// Defaults to 3, a value that appears in neither CFName nor FlowName.
		/// </summary>
		public int CurrentFlowNameALTTS
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("alttsflowname"))
				{
					return (int)Application.Current.Properties["alttsflowname"];
				}
				else
				{
					return 3;
				}
			}
			set
			{
				SaveProperty("alttsflowname", value);
			}
		}

		public bool FlagFlowNew
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("flagndidflownew"))
				{
					return (bool)Application.Current.Properties["flagndidflownew"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("flagndidflownew", value);
			}
		}

		/// <summary>
		/// The status is lowercased before it is sent to the partner callback. The app closes
		/// whether or not a callback URL is present.
		/// </summary>
		public void D4VCloseApp(string status)
		{
			if (Current.D4VData != null && !Current.D4VData.callBackAppPartner.IsNullOrEmptyOrWhiteSpace())
			{
				// Example: a status of "SUCCESS" is sent as "success", which is the value of
				// D4V_STATUS_SUCCESS.
				DependencyService.Get<IApplicationManagementService>().VerifyStatusD4V(status.ToLower(), D4VTokenId, Current.D4VData.callBackAppPartner);
			}

			DependencyService.Get<IApplicationManagementService>().CloseApp();
		}

		/// <summary>
		/// The JHW counterpart of ClearNDIDData. Flow helper state and JHWRefCode are not touched
		/// here.
		/// </summary>
		public void ClearJHWData()
		{
			// Ten queued saves. JHWOption, JHWProductID, JHWAltTrustSource and JHWIsIDPAgent keep
			// their values.
			JHWStartDateTime = null;
			JHWExpireDateTime = null;
			JHWExpireCount = 0;
			JHWTransactionID = null;
			JHWGuidTransactionID = null;
			JHWSelectedIDP = null;
			JHWSelectedIDPNameEN = null;
			JHWSelectedIDPNameTH = null;
			JHWRPReferenceNumber = null;
			JHWKycID = null;
		}
		
		/// <summary>
		/// A new GUID is made for each PrinoMex instance. Because Init creates one instance,
		/// this is in practice one id per app process.
		/// </summary>
		public string AnalyticSessionId { get; } = Guid.NewGuid().ToString();
		/// <summary>
		/// Set from outside this class. Until then it is null and goes into every payload as null.
		/// </summary>
		public string AnalyticUserLoginSessionId { get; set; }
		/// <summary>
		/// Analytics id of the app install, sent to the robo service as IAPID; null until the
		/// analytics service gives one.
		/// </summary>
		public Guid? AnalyticGuid { get; set; }
		/// <summary>
		/// Firebase authentication token, sent to the robo service as REFID when set.
		/// </summary>
		public string FireBaseAuthToken { get; set; }
		/// <summary>
		/// Returns an uppercase hex MD5 with no separators, for example 32 hex characters for any
		/// non-empty input. Null maps to null and an empty string maps to an empty string, so
		/// neither is hashed.
		/// </summary>
		private string HashToHex(string str)
		{
			if (str == null)
				return null;
			if (str == "")
				return "";
			using (var md5 = MD5.Create())
			{
				var hashBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
				// BitConverter writes the 16 hash bytes as 32 hex digits joined by 15 dashes, such
				// as "0A-1B-…", and Replace then strips the dashes.
				return BitConverter.ToString(hashBytes).Replace("-", String.Empty);
			}
		}
		

		/// <summary>
		/// The username is uppercased before hashing, so "abc" and "ABC" give the same Cust_MD5.
		/// </summary>
		private string GetAnalyticCustMD5(string username)
		{
		    if (username == null)
                return null;
            // Null is returned early because ToUpper on null would throw.
            return HashToHex(username.ToUpper());
		}

		/// <summary>
		/// Gives platform, mode and version joined by underscores, for example
		/// "android_prod_3.17.8" in production mode.
		/// </summary>
		private string GetAppVersion()
		{
			string os;
			// On iOS the idiom picks "iphone" or "ipad", and any other iOS idiom gives "ios".
			// Platforms other than iOS and Android give "other".
			if (Device.RuntimePlatform == Device.iOS)
				if (Device.Idiom == TargetIdiom.Phone)
					os = "iphone";
				else if (Device.Idiom == TargetIdiom.Tablet)
					os = "ipad";
				else
					os = "ios";
			else if (Device.RuntimePlatform == Device.Android)
				os = "android";
			else
				os = "other";

			// The mode is inserted as stored, so mode "MicroUAT18" on an iPhone gives
			// "iphone_MicroUAT18_3.17.8".
			return os + "_" + _mode + "_" + Version;
		}

		private bool UseExternalPublicIPAddressService;
		/// <summary>
		/// When the external flag is set, the public IP is fetched over HTTP with a 10 second
		/// timeout, and any failure returns an empty string. Otherwise the address comes from the
		/// platform IIPAddressService.
		/// </summary>
		private async Task<string> GetIPAddress()
		{
			if (UseExternalPublicIPAddressService)
			{
				try
				{
					// A new HttpClient is created on each call.
					var response = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
					var responseText = await response.GetStringAsync("https://api.ipify.org/");
					// Trim removes surrounding whitespace, such as a trailing newline, from the
					// response body.
					return responseText.Trim();
				}
				catch (Exception)
				{
					return "";
				}
			}

			// The platform implementation is resolved again on each call.
			return DependencyService.Get<BrasaRex.Services.IIPAddressService>().GetIpAddress();
		}

		public static bool IsCR004_02 { get; }= true;
        
		/// <summary>
		/// While this is true, the constructor ignores any stored mode and starts in Production.
		/// </summary>
		public static bool IsProductionBuild { get; } = true;

        public static string BuildVersionInfo { get; }= "Release/2022Feb_HotfixWebview";
        
        /// <summary>
        /// GetAppVersion uses this as the last part of the App_Version analytics string.
        /// </summary>
        public static string Version { get; }= "3.17.8";

        public static bool CertificatePinning = true;

		public static bool IsCheckUsbDebug { get; } = false;

		public static bool IsCheckWifiOnLogin { get; } = false;

		/// <summary>
		/// While these three are false, IsKSE, IsPB and IsCE depend only on the loaded profile.
		/// </summary>
		public static bool ForceKSE { get; } = false;

		public static bool ForcePB { get; } = false;

		public static bool ForceCE { get; } = false;

		public static bool CRLoanWithDrawEnabled { get; } = true;

		/// <summary>
		/// Together with IsUseLinking, this makes SyncLanguage and GetCultureThai swap the en-AU
		/// date format into the Thai culture.
		/// </summary>
		public bool IsReleaseMode = true;

		public static bool IsEnablePush { get; }= true;
        
		public static bool IsWriteLogFile = false;

		public static bool IsEnableScanQRMobileATM { get; } = false;
        
		public static bool IsEnableMobileATM { get; } = true;

		public static bool IsEnableAO { get; }= true;

		public static bool IsEnableFingerPrintAndroid { get; }= true;

		public static bool IsUseNewMainPage { get; } = true;

		/// <summary>
		/// Static and settable, unlike most of the flags around it.
		/// </summary>
		public static bool IsOpenNDIDFlag { get; set; } = true;

		public static string[] domainPinningCert = new string[] { "www.bankapp.example" , "uat.bankapp.example"};
		public static string RouteToMutualFund { get; set; } = null;

        public static string DEFAULT_TIME_CHECK = "10000";

        public static bool IsUseExtension = true;

        public static bool IsUseMultiNavigation = true;

        public static bool HasChatPage = false;
        public static bool IsUseNewOverviewGridPage = true;

        public bool IsUseLinking = true;

        public TransactionType[] KYCReviewTranTypes = new TransactionType[] {
			TransactionType.TransferOwner,  // Internal account transfer
			TransactionType.TransferFenlarex3rd, // Transfer to other account within the bank
			TransactionType.TransferORFT3rd,
			TransactionType.TransferP2PCitizen, // Promptpay id tax
			TransactionType.TransferP2PMobile, // Promptpay mobile
			TransactionType.TransferP2PCitizenOnUs, // Promptpay id tax
			TransactionType.TransferP2PMobileOnUs, // Promptpay mobile
			TransactionType.TransferP2PCitizenOffUs, // Promptpay id tax
			TransactionType.TransferP2PMobileOffUs, // Promptpay mobile
		};

		/// <summary>
		/// Restores the persisted state. When the NDID language-change flag is set, the stored
		/// language is overridden with English. When no language is stored, it is taken from the
		/// system locale, and any locale other than Thai maps to English.
		/// </summary>
		public PrinoMex()
		{
			CacheUnreadNotiMessage = 0;

			// When "language" is present, its value is used without validation against Thai and
			// English.
			if (Application.Current.Properties.ContainsKey("language"))
			{
				var lang = Application.Current.Properties["language"] as string;
				if (IsWriteLog)
				{ }
				// The English override is not saved back. "language" keeps its stored value, and
				// the override applies again on each launch while the flag is set.
				if (IsChangeLanguage == true)
				{
					lang = English;
				}
				_language = lang;
			}
			else
			{
				// Only an exact "th" maps to Thai. Any other string, including one with a region
				// suffix, maps to English.
				var currentLocale = DependencyService.Get<ILocalize>().GetSystemLanguage();

				if (IsWriteLog)
				{ }

				if (currentLocale == Thai)
				{
					_language = Thai;
				}
				else
				{
					_language = English;
				}
			}

			if (IsWriteLog)
			{ }

			// The culture is applied here, before the mode and the other settings are restored.
			SyncLanguage();

			// Production builds always start in Production mode and ignore any stored mode. Other
			// builds use the stored mode, or MICROUAT18 if none is stored.
			if (!IsProductionBuild && Application.Current.Properties.ContainsKey("mode"))
			{
				var mode = Application.Current.Properties["mode"] as string;
				if (IsWriteLog)
				{ }
				_mode = mode;
			}
			else
			{
				// Non-production builds with no stored mode start in MicroUAT18.
				var mode = IsProductionBuild ? Production : MICROUAT18;

				if (IsWriteLog)
				{ }

				_mode = mode;
			}

			if (IsWriteLog)
			{ }

			// Is touch ID
			if (Application.Current.Properties.ContainsKey("isTouchID"))
			{
				var isTouchID = (bool)Application.Current.Properties["isTouchID"];
				if (IsWriteLog)
				{ }
				_isTouchID = isTouchID;
			}
			else
			{
				var isTouchID = false;
				if (IsWriteLog)
				{ }
				_isTouchID = isTouchID;
			}

			if (IsWriteLog)
			{ }

			// Login background image
			if (Application.Current.Properties.ContainsKey("loginBackgroundImageUrl"))
			{
				// Left null when the key is absent.
				_loginBackgroundImageUrl = (string)Application.Current.Properties["loginBackgroundImageUrl"];
			}

			if (IsWriteLog)
			{ }

			// Font size
			if (Application.Current.Properties.ContainsKey("enlargeFont"))
			{
				_enlargeFont = (bool)Application.Current.Properties["enlargeFont"];
			}

			if (IsWriteLog)
			{ }

			// First setup device
			if (Application.Current.Properties.ContainsKey("isfirstsetupDevice"))
			{
				_isFirstSetupDevice = (bool)Application.Current.Properties["isfirstsetupDevice"];
			}
			
			if (IsWriteLog)
			{ }

			if (Application.Current.Properties.ContainsKey("linkprivilegedetechlogin"))
			{
				_linkPrivilegeDetechLogin = (string)Application.Current.Properties["linkprivilegedetechlogin"];
				if (IsWriteLog)
				{ }
			}

			// Identity is initialised last because SetProfileAccount and the other methods rely on
			// SyrorelIdentity.Current.
			SyrorelIdentity.Init();
		}

		/// <summary>
		/// Creates the singleton once. Current is null until this runs, and the constructor needs
		/// Application.Current.Properties to be available.
		/// </summary>
		public static void Init()
		{
			// A second call keeps the existing instance, so Properties is not read again.
			if (_current == null)
			{
				_current = new PrinoMex();
			}
		}

		/// <summary>
		/// The "ServerURL.&lt;mode&gt;" resource is tried first, for example "ServerURL.uat", and
		/// the generic "ServerURL" is used when that entry is missing or empty. GetServerExtendURL
		/// follows the same rule.
		/// </summary>
		private static string GetServerURL(string mode)
		{
			var serverURLKey = "ServerURL." + mode;
			var val = ServerResources.ResourceManager.GetString(serverURLKey);
			if (val != null && val.Length > 0)
			{
				return val;
			}

			// Returns null when the generic key is missing too.
			return ServerResources.ResourceManager.GetString("ServerURL");
		}

		private static string GetServerExtendURL(string mode)
		{
			var serverURLKey = "ServerExtendURL." + mode;
			var val = ServerResources.ResourceManager.GetString(serverURLKey);
			if (val != null && val.Length > 0)
			{
				return val;
			}

			return ServerResources.ResourceManager.GetString("ServerExtendURL");
		}

        //
        //  LANGUAGE
        //

        private void SyncLanguage()
		{
			if (IsWriteLog)
			{ }

			CultureInfo ci = null;

			try
			{
				ci = new CultureInfo(_language);
			}
			catch (Exception ex)
			{
				// Any failure creating the culture is rethrown wrapped, so callers see a plain
				// Exception with the cause as InnerException.
				throw new Exception("Error new culture,", ex);
			}

			try
			{
				if (_language == Thai)
				{

					if (IsReleaseMode && IsUseLinking)
					{
						try
						{
							// The assignment brings en-AU's day and month names along with its
							// patterns. The Thai arrays set below overwrite the names, while the
							// en-AU patterns stay.
							ci.DateTimeFormat = new CultureInfo("en-AU").DateTimeFormat;
							ci.DateTimeFormat.AMDesignator = ""; // do not convert 24 hr to AM/PM
							ci.DateTimeFormat.PMDesignator = "";
							// The en-AU format brings its own calendar, so the Thai culture's
							// calendar is assigned back onto it.
							ci.DateTimeFormat.Calendar = ci.Calendar;
						}
						catch
						{
							// Ignore
						}
					}

					// The Thai names below are applied whether or not the en-AU swap ran.
					if (ci.DateTimeFormat == null)
					{
						if (IsWriteLog)
						{ }
						ci.DateTimeFormat = new DateTimeFormatInfo();
					}

					if (ci.DateTimeFormat != null)
					{
						if (IsWriteLog)
						{ }

						// Day-name arrays must have exactly seven entries, Sunday first, or the
						// setter throws.
						ci.DateTimeFormat.AbbreviatedDayNames = new string[] {
							"อา.",
							"จ.",
							"อ.",
							"พ.",
							"พฤ.",
							"ศ.",
							"ส.",
						};
						// Month-name arrays must hold 13 entries, the last one empty, or the
						// DateTimeFormatInfo setter throws.
						ci.DateTimeFormat.AbbreviatedMonthGenitiveNames = new string[] {
							"ม.ค.",
							"ก.พ.",
							"มี.ค.",
							"เม.ย.",
							"พ.ค.",
							"มิ.ย.",
							"ก.ค.",
							"ส.ค.",
							"ก.ย.",
							"ต.ค.",
							"พ.ย.",
							"ธ.ค.",
							"",
						};
						ci.DateTimeFormat.AbbreviatedMonthNames = new string[] {
							"ม.ค.",
							"ก.พ.",
							"มี.ค.",
							"เม.ย.",
							"พ.ค.",
							"มิ.ย.",
							"ก.ค.",
							"ส.ค.",
							"ก.ย.",
							"ต.ค.",
							"พ.ย.",
							"ธ.ค.",
							"",
						};
						ci.DateTimeFormat.DayNames = new string[] {
							"อาทิตย์",
							"จันทร์",
							"อังคาร",
							"พุธ",
							"พฤหัสบดี",
							"ศุกร์",
							"เสาร์",
						};
						ci.DateTimeFormat.MonthGenitiveNames = new string[] {
							"มกราคม",
							"กุมภาพันธ์",
							"มีนาคม",
							"เมษายน",
							"พฤษภาคม",
							"มิถุนายน",
							"กรกฎาคม",
							"สิงหาคม",
							"กันยายน",
							"ตุลาคม",
							"พฤศจิกายน",
							"ธันวาคม",
							"",
						};
						ci.DateTimeFormat.MonthNames = new string[] {
							"มกราคม",
							"กุมภาพันธ์",
							"มีนาคม",
							"เมษายน",
							"พฤษภาคม",
							"มิถุนายน",
							"กรกฎาคม",
							"สิงหาคม",
							"กันยายน",
							"ตุลาคม",
							"พฤศจิกายน",
							"ธันวาคม",
							"",
						};
						ci.DateTimeFormat.ShortestDayNames = new string[] {
							"อ",
							"จ",
							"อ",
							"พ",
							"พ",
							"ศ",
							"ส",
						};

						if (IsWriteLog)
						{ }
					}
				}
				else
				{
					if (IsWriteLog)
					{ }
				}
			}
			catch (Exception)
			{
				// If customising fails partway, a fresh culture is created so a half-modified
				// format is never applied.
				ci = new CultureInfo(_language);
			}

			// These set the default culture for threads that have not chosen their own. Each
			// resource class below also receives ci, so its strings resolve in the chosen
			// language.
			CultureInfo.DefaultThreadCurrentCulture = ci;
			CultureInfo.DefaultThreadCurrentUICulture = ci;
			ApplyResources.Culture = ci;
			BELNERIOResources.Culture = ci;
			CreditCardResources.Culture = ci;
			FavoriteResources.Culture = ci;
			KSEResources.Culture = ci;
			QUAVARIAResources.Culture = ci;
			LandingResources.Culture = ci;
			NewLoanResources.Culture = ci;
			LoginResources.Culture = ci;
			MoreResources.Culture = ci;
			MutualFundResources.Culture = ci;
			OverviewResources.Culture = ci;
			RegisterPromptPayResources.Culture = ci;
			RegisterResources.Culture = ci;
			ScheduleListResource.Culture = ci;
			ServerResources.Culture = ci;
			StringResources.Culture = ci;
			TransferResources.Culture = ci;
			UserProfileResources.Culture = ci;
			YellowPointsResources.Culture = ci;
			NDIDResources.Culture = ci;
			MFAOResources.Culture = ci;
            RTPResources.Culture = ci;
            DigitalLendingResources.Culture = ci;
            DigitalLendingCreditCardResources.Culture = ci;
            EWalletResource.Culture = ci;

			RoboResources.Culture = ci;
			IFinResources.Culture = ci;
			Car4CashResources.Culture = ci;
		}

		public bool IsReturning()
		{
			if (IsWriteLog)
			{ }

			// A returning user is one with a non-blank CustIdMd5 on SyrorelIdentity; no profile
			// has to be loaded.
			return !String.IsNullOrWhiteSpace(SyrorelIdentity.Current.CustIdMd5);
		}

		/// <summary>
		/// The key is "coachmarks_" followed by the name. A name never stored reads as not shown.
		/// </summary>
		public bool HasShownCoachmarks(string name)
		{
			// Example: the name "home" uses the key "coachmarks_home".
			var key = "coachmarks_" + name;
			if (!Application.Current.Properties.ContainsKey(key))
				return false;
			return (bool)Application.Current.Properties[key];
		}

		public void SetShownCoachmarks(string name, bool shown = true)
		{
			var key = "coachmarks_" + name;
			// The save is queued, so HasShownCoachmarks called straight after can still return
			// false until the queued write runs.
			SaveProperty(key, shown);
		}

		/// <summary>
		/// The key is "whatnewmenu_" followed by the name. A name never stored reads as not
		/// clicked.
		/// </summary>
		public bool HasClickedWhatNewMenu(string name)
		{
			var key = "whatnewmenu_" + name;
			if (!Application.Current.Properties.ContainsKey(key))
				return false;
			return (bool)Application.Current.Properties[key];
		}

		public void SetClickedWhatNewMenu(string name, bool clicked = true)
		{
			var key = "whatnewmenu_" + name;
			// As with coachmarks, the write is queued, so an immediate HasClickedWhatNewMenu can
			// still read false.
			SaveProperty(key, clicked);
		}

		//
		//  ANALYTICS
		//

		public void SendAnalyticsScreen(string screenName)
		{
			// Every screen view carries the current language code along with the screen name.
			DependencyService.Get<IAnalyticsService>().SendEvent("syrorel_screen_view", new Dictionary<string, string>
			{
				{ "syrorel_screen_name", screenName },
				{ "syrorel_screen_language", Language },
			});
		}

		public void SendAnalyticsEvent(string category, string action, string label)
		{
			// The category is used as the event name, with action and label as its parameters.
			DependencyService.Get<IAnalyticsService>().SendEvent(category, new Dictionary<string, string>
			{
				{ "syrorel_action", action },
				{ "syrorel_label", label },
			});
		}

		public void SendFbAnalyticsEvent(string category, string action, string label)
		{
			FacebookApiUtils.SendFbAnalyticsEvent(category, action, label);
		}

		public void FirePageView(string pageId, string category, params string[] attributes)
		{
		}

		public void FireElement(string elementId, string category, params string[] attributes)
		{
		}

		public void FireRegistration(string customerId, string email, string customerCity, string customerState, string customerZip, params string[] attributes)
		{
		}

		//-----DirectPaymentUtil---------

		public static CultureInfo GetCultureThai()
		{
			// Builds the same Thai customisation as SyncLanguage but only returns it, changing no
			// thread or resource culture. It reads Current, so Init must have run.
			CultureInfo ci = null;

			try
			{
				ci = new CultureInfo(Thai);
			}
			catch (Exception ex)
			{
				throw new Exception("Error new culture,", ex);
			}

			try
			{

				if (Current.IsReleaseMode && Current.IsUseLinking)
				{
					try
					{
						ci.DateTimeFormat = new CultureInfo("en-AU").DateTimeFormat;
						ci.DateTimeFormat.AMDesignator = ""; // do not convert 24 hr to AM/PM
						ci.DateTimeFormat.PMDesignator = "";
						ci.DateTimeFormat.Calendar = ci.Calendar;
					}
					catch
					{
						// Ignore
					}
				}

				if (ci.DateTimeFormat == null)
				{
					ci.DateTimeFormat = new DateTimeFormatInfo();
				}

				if (ci.DateTimeFormat != null)
				{
					ci.DateTimeFormat.AbbreviatedDayNames = new string[] {
						"อา.",
						"จ.",
						"อ.",
						"พ.",
						"พฤ.",
						"ศ.",
						"ส.",
					};
					ci.DateTimeFormat.AbbreviatedMonthGenitiveNames = new string[] {
						"ม.ค.",
						"ก.พ.",
						"มี.ค.",
						"เม.ย.",
						"พ.ค.",
						"มิ.ย.",
						"ก.ค.",
						"ส.ค.",
						"ก.ย.",
						"ต.ค.",
						"พ.ย.",
						"ธ.ค.",
						"",
					};
					ci.DateTimeFormat.AbbreviatedMonthNames = new string[] {
						"ม.ค.",
						"ก.พ.",
						"มี.ค.",
						"เม.ย.",
						"พ.ค.",
						"มิ.ย.",
						"ก.ค.",
						"ส.ค.",
						"ก.ย.",
						"ต.ค.",
						"พ.ย.",
						"ธ.ค.",
						"",
					};
					ci.DateTimeFormat.DayNames = new string[] {
						"อาทิตย์",
						"จันทร์",
						"อังคาร",
						"พุธ",
						"พฤหัสบดี",
						"ศุกร์",
						"เสาร์",
					};
					ci.DateTimeFormat.MonthGenitiveNames = new string[] {
						"มกราคม",
						"กุมภาพันธ์",
						"มีนาคม",
						"เมษายน",
						"พฤษภาคม",
						"มิถุนายน",
						"กรกฎาคม",
						"สิงหาคม",
						"กันยายน",
						"ตุลาคม",
						"พฤศจิกายน",
						"ธันวาคม",
						"",
					};
					ci.DateTimeFormat.MonthNames = new string[] {
						"มกราคม",
						"กุมภาพันธ์",
						"มีนาคม",
						"เมษายน",
						"พฤษภาคม",
						"มิถุนายน",
						"กรกฎาคม",
						"สิงหาคม",
						"กันยายน",
						"ตุลาคม",
						"พฤศจิกายน",
						"ธันวาคม",
						"",
					};
					ci.DateTimeFormat.ShortestDayNames = new string[] {
						"อ",
						"จ",
						"อ",
						"พ",
						"พ",
						"ศ",
						"ส",
					};
				}
			}
			catch (Exception)
			{
				// On any failure, a fresh Thai culture is returned in place of a half-customised
				// one.
				ci = new CultureInfo(Thai);
			}

			return ci;
		}


		//-----CircuitBreakerUtils---------

		public BreakerMenuList BreakerMenuList { get; set; }
		public BreakerMenuList JointBreakerMenuList { get; set; }

		/// <summary>
		/// Returns false when the menu is blocked, and shows the localized alert on the main thread
		/// when alert is set. For the "MENU" category, an inactive "EAI" entry with the same id is
		/// checked first. The category argument is compared in upper case, and with no breaker list
		/// nothing is blocked.
		/// </summary>
		public Boolean isCircuitBreaker(string _menu, Page page, Boolean alert = true, string _category = "MENU")
		{

			var result = true;

			// Ids are compared as strings, so id 65 matches "65" but not "065". Entry categories
			// are compared with the argument in upper case, so "menu" becomes "MENU".
			var _breakerSelected = BreakerMenuList?.BreakerMenus?.Find(item => item.ID.ToString() == _menu && item.Category == _category.ToUpper());
			BreakerMenuEntity breakerMenuEAI = null;

			// For the MENU category, an EAI entry with Is_Active other than 0 does not block on
			// its own; the method then falls back to the MENU entry.
			if (_category.ToUpper() == "MENU")
			{
				breakerMenuEAI = BreakerMenuList?.BreakerMenus?.Find(item => (item.ID.ToString() == _menu && item.Category == "EAI"));


				if (breakerMenuEAI != null && breakerMenuEAI.Is_Active == 0)
				{
					// The alert is queued on the main thread, so the method returns false before
					// the alert appears.
					if (alert)
						Device.BeginInvokeOnMainThread(async () =>
						{
							// Any language other than Thai shows the English message.
							await page.DisplayAlert(null, Current.Language == Thai ? breakerMenuEAI.Alert_msg_TH : breakerMenuEAI.Alert_msg_EN, StringResources.button_ok);
						});

					result = false;
				}
				else if (_breakerSelected != null)
				{
					if (alert)
						Device.BeginInvokeOnMainThread(async () =>
						{
							await page.DisplayAlert(null, Current.Language == Thai ? _breakerSelected.Alert_msg_TH : _breakerSelected.Alert_msg_EN, StringResources.button_ok);
						});

					result = false;
				}
			}
			else if (_breakerSelected != null)
			{
				if (alert)
					Device.BeginInvokeOnMainThread(async () =>
					{
						await page.DisplayAlert(null, Current.Language == Thai ? _breakerSelected.Alert_msg_TH : _breakerSelected.Alert_msg_EN, StringResources.button_ok);
					});

				result = false;
			}

			return result;
		}





		/// <summary>
		/// Any entry whose id matches blocks the menu, whatever its category. No alert is shown.
		/// </summary>
		public Boolean isCircuitBreaker(string _menu, View view)
		{
			var result = true;

			// Blocks on any matching id, including an EAI entry whatever its Is_Active value.
			var _breakerSelected = BreakerMenuList?.BreakerMenus?.Find(item => item.ID.ToString() == _menu);

			if (_breakerSelected != null)
			{
				result = false;
			}

			return result;
		}

		public Boolean isCircuitBreaker(string catID, string _menu, Page page, Boolean alert = true)
		{
			var result = true;

			// catID is compared exactly, without upper-casing, unlike the category overload above.
			var _breakerSelected = BreakerMenuList?.BreakerMenus?.Find(item => item.ID.ToString() == _menu && item.Category == catID);

			if (_breakerSelected != null)
			{
				if (alert)
					Device.BeginInvokeOnMainThread(async () =>
					{
						await page.DisplayAlert(null, Current.Language == Thai ? _breakerSelected.Alert_msg_TH : _breakerSelected.Alert_msg_EN, StringResources.button_ok);
					});

				result = false;
			}

			return result;
		}

		/// <summary>
		/// Note the argument order: the category is passed as catID and the id as the menu.
		/// </summary>
		public bool IsBlockedByCircuitBreaker(string category, string id)
		{
			// alert is false, so the page from NavigationUtils is passed but no dialog is shown.
			return !isCircuitBreaker(category, id, NavigationUtils.GetCurrentPage(), false);
		}

		public bool isSchedule { get; set; } = false;


		/// <summary>
		/// NDID Related
		/// </summary>

		public string NDIDRefCode
		{
			// Reset to null by ClearNDIDData.
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidrefcode"))
				{
					return (string)Application.Current.Properties["ndidrefcode"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ndidrefcode", value);
			}
		}

		public DateTime? ForceDeleteTokenDate
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ForceDeleteTokenDate"))
				{
					return (DateTime?)Application.Current.Properties["ForceDeleteTokenDate"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ForceDeleteTokenDate", value);
			}
		}

		/// <summary>
		/// An unset key reads as "" rather than null.
		/// </summary>
		public string ForceDeletedTokenAppVersion
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ForceDeletedTokenAppVersion"))
				{
					return (string)Application.Current.Properties["ForceDeletedTokenAppVersion"];
				}
				else
				{
					return "";
				}
			}
			set
			{
				SaveProperty("ForceDeletedTokenAppVersion", value);
			}
		}

		public BrasaRex.DTO.TravelCard.CircuitBreakerListEntity TVCCircuitBreakers { get; set; }

		public bool IsAnnouncedIFin
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("IsAnnouncedIFin"))
				{
					return (bool)Application.Current.Properties["IsAnnouncedIFin"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("IsAnnouncedIFin", value);
			}
		}
		/// <summary>
		/// Like IsAnnouncedIFin's neighbours, these IFin message strings read "" rather than null
		/// when unset.
		/// </summary>
		public string AnnouncedIFinMessageAlertNotification
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("AnnouncedIFinMessageAlertNotification"))
				{
					return (string)Application.Current.Properties["AnnouncedIFinMessageAlertNotification"];
				}
				else
				{
					return "";
				}
			}
			set
			{
				SaveProperty("AnnouncedIFinMessageAlertNotification", value);
			}
		}
		public string IFinMessageCloseMenu
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("IFinMessageCloseMenu"))
				{
					return (string)Application.Current.Properties["IFinMessageCloseMenu"];
				}
				else
				{
					return "";
				}
			}
			set
			{
				SaveProperty("IFinMessageCloseMenu", value);
			}
		}
		//iFin band
		public string IFinMessageAlertMenu
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("IFinMessageAlertMenu"))
				{
					return (string)Application.Current.Properties["IFinMessageAlertMenu"];
				}
				else
				{
					return "";
				}
			}
			set
			{
				SaveProperty("IFinMessageAlertMenu", value);
			}
		}

		/// <summary>
		/// Stored as a plain bool, so null written through the setter is stored as null and reads
		/// back through the ContainsKey branch.
		/// </summary>
		public bool? BiometricStatus
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("biometricStatus"))
				{
					return (bool?)Application.Current.Properties["biometricStatus"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("biometricStatus", value);
			}
		}


		/// <summary>
		/// Kept as a string, so the date format is whatever the writing code stored.
		/// </summary>
		public string LastKYCReviewCheckedDate
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("LastKYCReviewCheckedDate"))
				{
					return (string)Application.Current.Properties["LastKYCReviewCheckedDate"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("LastKYCReviewCheckedDate", value);
			}
		}


		public DateTime UpdateBioDate
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("updatebiodate"))
				{
					return (DateTime)Application.Current.Properties["updatebiodate"];
				}
				else
				{
					return new DateTime(2012, 01, 01);
				}
			}
			set
			{
				SaveProperty("updatebiodate", value);
			}
		}

		/// <summary>
		/// The constructor reads this to force English when a stored language exists.
		/// </summary>
		public bool IsChangeLanguage
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidlanguage"))
				{
					return (bool)Application.Current.Properties["ndidlanguage"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("ndidlanguage", value);
			}
		}

		public bool IsNDIDFlow
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("isndidflow"))
				{
					return (bool)Application.Current.Properties["isndidflow"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("isndidflow", value);
			}
		}


		public string NDIDMenuID
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidmenuid"))
				{
					return (string)Application.Current.Properties["ndidmenuid"];
				}
				else
				{
					return null;
				}
			}
			set
			{
				SaveProperty("ndidmenuid", value);
			}
		}
		//Bankerlife JHW
		public bool IsJHWChangeLanguage
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwlanguage"))
				{
					return (bool)Application.Current.Properties["jhwlanguage"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("jhwlanguage", value);
			}
		}

		public bool isFormNewAccFlow
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("isformnewaccflow"))
				{
					return (bool)Application.Current.Properties["isformnewaccflow"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("isformnewaccflow", value);
			}
		}

		/// <summary>
		/// Defaults to 1 when unset.
		/// </summary>
		public int JHWFlow
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("JHWFlow"))
				{
					return (int)Application.Current.Properties["JHWFlow"];
				}
				else
				{
					return 1;
				}
			}
			set
			{
				SaveProperty("JHWFlow", value);
			}
		}

		public bool isGotoCloseAccount
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("isGotoCloseAccount"))
				{
					return (bool)Application.Current.Properties["isGotoCloseAccount"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("isGotoCloseAccount", value);
			}
		}
		
		public bool IsReplaceDCardFlow
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("IsReplaceDCardFlow"))
				{
					return (bool)Application.Current.Properties["IsReplaceDCardFlow"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("IsReplaceDCardFlow", value);
			}
		}

		public CircuitBreakerDCardListEntity DCardCircuitBreakers { get; set; }

		/// <summary>
		/// Saved on each set but not restored by the constructor, so _primeId starts at 0 after a
		/// restart. PrimeMenuName behaves the same way and starts null.
		/// </summary>
		public int PrimeId
		{
			get
			{
				return _primeId;
			}
			set
			{
				_primeId = value;
				SaveProperty("primeId", value);
			}
		}

		public string PrimeMenuName
		{
			get
			{
				return _primeMenuName;
			}
			set
			{
				_primeMenuName = value;
				SaveProperty("primeMenuName", value);
			}
		}

		public bool NDIDIsIDPAgent
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("ndidisidpagent"))
				{
					return (bool)Application.Current.Properties["ndidisidpagent"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("ndidisidpagent", value);
			}
		}

		int _primeId = 0;
		string _primeMenuName;

		/// <summary>
		/// Matches on id alone, in any category, and shows no alert. EvdemexEvent uses it for menu
		/// "65".
		/// </summary>
		public bool isCircuitBreakerMenu(string _menu)
		{
			var result = true;

			var _breakerSelected = BreakerMenuList?.BreakerMenus?.Find(item => item.ID.ToString() == _menu);

			if (_breakerSelected != null)
			{
				result = false;
			}

			return result;
		}


		/// <summary>
		/// The Evdemex values and IsSwInitialize are cached and saved but not restored by the
		/// constructor, so after a restart they are null or false until set again.
		/// </summary>
		public string EvdemexAndroidAppID
		{
			get
			{
				return _evdemexAndroidAppID;
			}
			set
			{
				_evdemexAndroidAppID = value;
				SaveProperty("evdemexAndroidAppID", value);
			}
		}

		public string EvdemexAndroidApikey
		{
			get
			{
				return _evdemexAndroidApiKey;
			}
			set
			{
				_evdemexAndroidApiKey = value;
				SaveProperty("evdemexAndroidApiKey", value);
			}
		}

		public string EvdemexIosAppID
		{
			get
			{
				return _evdemexIosAppID;
			}
			set
			{
				_evdemexIosAppID = value;
				SaveProperty("evdemexIosAppID", value);
			}
		}

		public string EvdemexIosApiKey
		{
			get
			{
				return _evdemexIosApiKey;
			}
			set
			{
				_evdemexIosApiKey = value;
				SaveProperty("evdemexIosApiKey", value);
			}
		}



		public string EvdemexEnableAndroid
		{
			get
			{
				return _evdemexEnableAndroid;
			}
			set
			{
				_evdemexEnableAndroid = value;
				SaveProperty("evdemexEnableAndroid", value);
			}
		}

		public string EvdemexEnableIos
		{
			get
			{
				return _evdemexEnableIos;
			}
			set
			{
				_evdemexEnableIos = value;
				SaveProperty("evdemexEnableIos", value);
			}
		}
		public bool IsSwInitialize
		{
			get
			{
				return _isSwInitialize;
			}
			set
			{
				_isSwInitialize = value;
				SaveProperty("IsSwInitialize", value);
			}
		}

		string _evdemexAndroidAppID = null;
		string _evdemexAndroidApiKey = null;
		string _evdemexIosAppID = null;
		string _evdemexIosApiKey = null;
		string _evdemexEnableAndroid = null;
		string _evdemexEnableIos = null;
		bool _isSwInitialize = false;



		/// <summary>
		/// Evdemex events are sent only when menu "65" is not blocked by the breaker list.
		/// </summary>
		public void EvdemexEvent(string eventName, string type, string status, string message, DateTime dateTime)
		{
			if (Current.isCircuitBreakerMenu("65"))
			{ 
				DependencyService.Get<IEvdemexService>().Event(eventName, type, status, message, dateTime);
			}

		}

		/// <summary>
		/// TTBConfig and isTTB are saved but not restored by the constructor, so they start null
		/// and false after a restart.
		/// </summary>
		public string TTBConfig
        {
            get
            {
				return _TTBConfig;
            }
            set
            {
				_TTBConfig = value;
				SaveProperty("TTBConfig",value);
            }
        }
		public bool isTTB {
			get
			{
				return _isTTB;
			}
			set
			{
				_isTTB = value;
				SaveProperty("isTTB", value);
			}
		}
		string _TTBConfig;
		bool _isTTB;

		/// <summary>
		/// Not reset by ClearJHWData.
		/// </summary>
		public bool JHWIsIDPAgent
		{
			get
			{
				if (Application.Current.Properties.ContainsKey("jhwisidpagent"))
				{
					return (bool)Application.Current.Properties["jhwisidpagent"];
				}
				else
				{
					return false;
				}
			}
			set
			{
				SaveProperty("jhwisidpagent", value);
			}
		}

    }
}
