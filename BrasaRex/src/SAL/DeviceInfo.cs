/*
 * Holds facts about the device the app runs on in a mutable DeviceInfo object, shared through the
 * static Current property, and turns a raw hardware identifier into a known iOS model and a
 * display name. DeviceModelHardware is recomputed on every read from DeviceHardware. For simulator
 * identifiers it also reads DeviceModel and the screen fields, so those values must be set before
 * the model is read. DeviceModelHardwareString maps that result to text, and GetDeviceModel picks
 * either that text or the raw DeviceModel depending on the Xamarin.Forms runtime platform.
 * DeviceInfoObject is a flat JSON shape with fixed camel-case names, and FBExtendedDeviceInfo is a
 * separate bag of extra values hung off DeviceInfo.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace BrasaRex.SAL
{
	/// <summary>
	/// A plain bag of settable values with no validation, so every property holds whatever was last
	/// assigned.
	/// </summary>
	public class DeviceInfo
	{
		/// <summary>
		/// One process-wide instance. Nothing shown here creates it, so it stays null until
		/// something assigns it, and every reader has to allow for that.
		/// </summary>
		public static DeviceInfo Current { get; set; }
		/// <summary>
		/// Members are numbered from zero in declaration order, so inserting one in the middle
		/// shifts the number of every later member. Anything that keeps the number rather than the
		/// name would then read a different model. Unknown is the fallback result of
		/// DeviceModelHardware.
		/// </summary>
		public enum IOSHardware
		{
			iPhone = 0,
			iPhone3G,
			iPhone3GS,
			iPhone4,
			iPhone4S,
			iPhoneSimulator,
			iPhoneRetinaSimulator,
			iPhone5,
			iPhone5C,
			iPhone5S,
			iPhone6,
			iPhone6Plus,
			iPhone6S,
			iPhone6SPlus,
			iPhoneSE,
			iPhone7,
			iPhone7Plus,
			iPhone8,
			iPhone8Plus,
			iPhoneX,
			iPhoneXS,
			iPhoneXSMax,
			iPhoneXR,
			iPhone11,
			iPhone11Pro,
			iPhone11ProMax,
			iPhone12Mini,
			iPhone12,
			iPhone12Pro,
			iPhone12ProMax,
			iPhoneSE2,
			iPhone13Mini,
			iPhone13,
			iPhone13Pro,
			iPhone13ProMax,
			iPad,
			iPad2,
			iPad3,
			iPad4,
			iPad5,
			iPad8,
			iPad9,
			iPadAir,
			iPadAir2,
			iPadAir4,
			iPadMini,
			iPadMini2,
			iPadMini3,
			iPadMini4,
			iPadMini6,
			iPadPro,
			iPadProMini,
			iPadPro2,
			iPadPro2Mini,
			iPadPro4_12_9_inch,
			iPadPro4_11_inch,
			iPadPro5_12_9_inch,
			iPadPro5_11_inch,
			iPadSimulator,
			iPadRetinaSimulator,
			Unknown
		}
		/// <summary>
		/// Numbers are explicit here, and NotSupport (0) stays the value of DevicePlatform until it
		/// is set.
		/// </summary>
		public enum Platform
		{
			NotSupport = 0,
			iOS = 1,
			Android = 2
		}
		
		/// <summary>
		/// Each string property below starts as null, not empty, so code that reads them before
		/// they are filled must handle null.
		/// </summary>
		public string AppVersion {get;set;} = null;
		public string DeviceBrand {get;set;} = null;
		public string DeviceModel {get;set;} = null;
		public string DeviceOS {get;set;} = null;
		public string OSVersion {get;set;} = null;
		public string DeviceName {get;set;} = null;
		public string DeviceID {get;set;} = null;
		public string Operator {get;set;} = null;
		public string MacAddress {get;set;} = null;
		public string DeviceSerial {get;set;} = null;
		/// <summary>
		/// Bundle (package) id of the app, sent as Origin to the robo service.
		/// </summary>
		public string BundleID {get;set;} = null;
		public bool IsDeviceRooted {get;set;} = false;
		public string OSVersionCode {get;set;} = null;
		/// <summary>
		/// The pixel sizes are doubles, but DeviceModelHardware casts them to int before comparing,
		/// which drops any fraction: 1125.9 is treated as 1125.
		/// </summary>
		public double ScreenWidthPixels {get;set;} = 0;
		public double ScreenHeightPixels {get;set;} = 0;
		public double ScreenWidth {get;set;} = 0;
		public double ScreenHeight {get;set;} = 0;
		/// <summary>
		/// DeviceModelHardware compares this against 1.5 for simulators. A scale of 2 or 3 picks
		/// the Retina simulator value, while 1 or the default 0 picks the plain one.
		/// </summary>
		public float ScreenScale {get;set;} = 0;
		/// <summary>
		/// Nullable so that null can mean "not yet known", separate from a real true or false
		/// answer.
		/// </summary>
		public bool? IsPhotoLibraryAuthorizationStatus { get; set; } = null;
		public bool? IsCameraAuthorizationStatus { get; set; } = null;
		public bool IsCameraSupport {get;set;} = false;
		/// <summary>
		/// No initializer; the constructor sets both of these to false, which is also the bool
		/// default.
		/// </summary>
		public bool IsTouchIDSupport {get;set;}
		public bool IsTouchIDPasscodeEnable {get;set;}

		/// <summary>
		/// Stays NotSupport (0) until assigned.
		/// </summary>
		public Platform DevicePlatform {get;set;} = Platform.NotSupport;
		public int MajorVersion {get;set;} = 0;
		public int MinorVersion {get;set;} = 0;
		public string DeviceToken {get;set;} = null;
		public bool IsEnableUsbDebug { get; set; } = false;

        /// <summary>
        /// Computed afresh on each read with no caching. Exact, case-sensitive string comparisons
        /// against DeviceHardware run in order and the first hit returns. For example, "iPhone9,3"
        /// fails every earlier check and matches the iPhone 7 line. A new identifier needs its own
        /// line, and no identifier may appear in two lines, or the earlier line silently wins.
        /// </summary>
        public IOSHardware DeviceModelHardware
        {
            get
            {
                if (DeviceHardware == "iPhone1,1") return IOSHardware.iPhone; //iPhone 1
                if (DeviceHardware == "iPhone1,2") return IOSHardware.iPhone3G; //iPhone 3G
                if (DeviceHardware == "iPhone2,1") return IOSHardware.iPhone3GS; //iPhone 3GS
                if (DeviceHardware == "iPhone3,1" || DeviceHardware == "iPhone3,2" || DeviceHardware == "iPhone3,3") return IOSHardware.iPhone4; //iPhone 4
                if (DeviceHardware == "iPhone4,1") return IOSHardware.iPhone4S; //iPhone 4S
                if (DeviceHardware == "iPhone5,1" || DeviceHardware == "iPhone5,2") return IOSHardware.iPhone5; //iPhone 5
                if (DeviceHardware == "iPhone5,3" || DeviceHardware == "iPhone5,4") return IOSHardware.iPhone5C; //iPhone 5C
                if (DeviceHardware == "iPhone6,1" || DeviceHardware == "iPhone6,2") return IOSHardware.iPhone5S; //iPhone 5S
                if (DeviceHardware == "iPhone7,1") return IOSHardware.iPhone6Plus; //iPhone 6 Plus
                if (DeviceHardware == "iPhone7,2") return IOSHardware.iPhone6; //iPhone 6
                if (DeviceHardware == "iPhone8,1") return IOSHardware.iPhone6S; //iPhone 6S
                if (DeviceHardware == "iPhone8,2") return IOSHardware.iPhone6SPlus; //iPhone 6S Plus
                if (DeviceHardware == "iPhone8,4") return IOSHardware.iPhoneSE; //iPhone SE
                if (DeviceHardware == "iPhone9,1" || DeviceHardware == "iPhone9,3") return IOSHardware.iPhone7; //iPhone 7
                if (DeviceHardware == "iPhone9,2" || DeviceHardware == "iPhone9,4") return IOSHardware.iPhone7Plus; //iPhone 7 Plus
                if (DeviceHardware == "iPhone10,1" || DeviceHardware == "iPhone10,4") return IOSHardware.iPhone8; //iPhone 8
                if (DeviceHardware == "iPhone10,2" || DeviceHardware == "iPhone10,5") return IOSHardware.iPhone8Plus; //iPhone 8 Plus
                if (DeviceHardware == "iPhone10,3" || DeviceHardware == "iPhone10,6") return IOSHardware.iPhoneX; //iPhone X
                if (DeviceHardware == "iPhone11,2") return IOSHardware.iPhoneXS; //iPhone XS
                if (DeviceHardware == "iPhone11,4" || DeviceHardware == "iPhone11,6") return IOSHardware.iPhoneXSMax; //iPhone XS Max
                if (DeviceHardware == "iPhone11,8") return IOSHardware.iPhoneXR; //iPhone XR;
                if (DeviceHardware == "iPhone12,1") return IOSHardware.iPhone11; //iPhone 11; 
                if (DeviceHardware == "iPhone12,3") return IOSHardware.iPhone11Pro; //iPhone 11 Pro;
                if (DeviceHardware == "iPhone12,5") return IOSHardware.iPhone11ProMax; //iPhone 11 Pro Max;
                if (DeviceHardware == "iPhone13,1") return IOSHardware.iPhone12Mini; //iPhone 12 Mini;
                if (DeviceHardware == "iPhone13,2") return IOSHardware.iPhone12; //iPhone 12;
                if (DeviceHardware == "iPhone13,3") return IOSHardware.iPhone12Pro; //iPhone 12 Pro;
                if (DeviceHardware == "iPhone13,4") return IOSHardware.iPhone12ProMax; //iPhone 12 Pro Max;
                if (DeviceHardware == "iPhone14,2") return IOSHardware.iPhone13Pro; //iPhone 13 Pro;
                if (DeviceHardware == "iPhone14,3") return IOSHardware.iPhone13ProMax; //iPhone 13 Pro Max;
                if (DeviceHardware == "iPhone14,4") return IOSHardware.iPhone13Mini; //iPhone 13 Mini;
                if (DeviceHardware == "iPhone14,5") return IOSHardware.iPhone13; //iPhone 13;
                
                // iPad identifiers are tested with small arrays and LINQ Contains, which compares
                // each element for equality, and each read allocates these arrays anew. The sets
                // do not overlap, so the order of these lines does not change the result. A null
                // or empty DeviceHardware, the latter being the default, matches nothing here and
                // ends as Unknown.
                if (new[] { "iPad1,1", "iPad1,2" }.Contains(DeviceHardware)) return IOSHardware.iPad; //iPad 1
                if (new[] { "iPad2,1", "iPad2,2", "iPad2,3", "iPad2,4" }.Contains(DeviceHardware)) return IOSHardware.iPad2; //iPad 2
                if (new[] { "iPad2,5", "iPad2,6", "iPad2,7" }.Contains(DeviceHardware)) return IOSHardware.iPadMini; //iPad Mini
                if (new[] { "iPad3,1", "iPad3,2", "iPad3,3" }.Contains(DeviceHardware)) return IOSHardware.iPad3; //iPad 3
                if (new[] { "iPad3,4", "iPad3,5", "iPad3,6" }.Contains(DeviceHardware)) return IOSHardware.iPad4; //iPad 4
                if (new[] { "iPad4,1", "iPad4,2", "iPad4,3" }.Contains(DeviceHardware)) return IOSHardware.iPadAir;//iPad Air
                if (new[] { "iPad5,3", "iPad5,4" }.Contains(DeviceHardware)) return IOSHardware.iPadAir2;//iPad Air 2
                if (new[] { "iPad6,11", "iPad6,12" }.Contains(DeviceHardware)) return IOSHardware.iPad5; //iPad 5
                if (new[] { "iPad4,4", "iPad4,5", "iPad4,6" }.Contains(DeviceHardware)) return IOSHardware.iPadMini2;//iPad Mini 2
                if (new[] { "iPad4,7", "iPad4,8", "iPad4,9" }.Contains(DeviceHardware)) return IOSHardware.iPadMini3;//iPad Mini 3
                if (new[] { "iPad5,1", "iPad5,2" }.Contains(DeviceHardware)) return IOSHardware.iPadMini4;//iPad Mini 4
                if (new[] { "iPad6,3", "iPad6,4" }.Contains(DeviceHardware)) return IOSHardware.iPadPro;//iPad Pro
                if (new[] { "iPad6,7", "iPad6,8" }.Contains(DeviceHardware)) return IOSHardware.iPadProMini;//iPad Pro Mini
                if (new[] { "iPad7,1", "iPad7,2" }.Contains(DeviceHardware)) return IOSHardware.iPadPro2;//iPad Pro 2
                if (new[] { "iPad7,3", "iPad7,4" }.Contains(DeviceHardware)) return IOSHardware.iPadPro2Mini;//iPad Pro 2 Mini
                if (new[] { "iPad8,11", "iPad8,12" }.Contains(DeviceHardware)) return IOSHardware.iPadPro4_12_9_inch;//iPad Pro 4 (12.9 inch)
                if (new[] { "iPad8,9", "iPad8,10" }.Contains(DeviceHardware)) return IOSHardware.iPadPro4_11_inch;//iPad Pro 4 (11 inch)
                if (new[] { "iPad11,6", "iPad11,7" }.Contains(DeviceHardware)) return IOSHardware.iPad8; //iPad 8
                if (new[] { "iPad12,1", "iPad12,2" }.Contains(DeviceHardware)) return IOSHardware.iPad9; //iPad 9
                if (new[] { "iPad13,1" }.Contains(DeviceHardware)) return IOSHardware.iPadAir4;//iPad Air 4
                if (new[] { "iPad13,8", "iPad13,9", "iPad13,10", "iPad13,11" }.Contains(DeviceHardware)) return IOSHardware.iPadPro5_12_9_inch; //iPad Pro 5 (12.9 inch)
                if (new[] { "iPad13,4", "iPad13,5", "iPad13,6", "iPad13,7" }.Contains(DeviceHardware)) return IOSHardware.iPadPro5_11_inch; //iPad Pro 5 (11 inch)
                if (new[] { "iPad14,1", "iPad14,2" }.Contains(DeviceHardware)) return IOSHardware.iPadMini6;//iPad Mini 6

                // Simulator identifiers say nothing about the model, so the model is inferred from
                // DeviceModel and the screen. DeviceModel is read only in this branch, so it needs
                // a value whenever DeviceHardware is i386 or x86_64.
                if ((DeviceHardware == "i386" || DeviceHardware == "x86_64"))
                {
                    if (DeviceModel.Contains("iPhone"))
                    {
                        // Width and height must both match exactly and in this order. A 2436 by
                        // 1125 pair skips every size line and falls to the scale test. For
                        // example, 1170 by 2532 returns iPhone12, while 750 by 1334 at scale 2
                        // returns iPhoneRetinaSimulator.
                        if ((int)ScreenWidthPixels == 1125 && (int)ScreenHeightPixels == 2436) return IOSHardware.iPhoneX; //iPhone X;
                        if ((int)ScreenWidthPixels == 1242 && (int)ScreenHeightPixels == 2688) return IOSHardware.iPhoneXSMax;//iPhone XS Max;
                        if ((int)ScreenWidthPixels == 828 && (int)ScreenHeightPixels == 1792) return IOSHardware.iPhoneXR;//iPhone XR;
                        if ((int)ScreenWidthPixels == 1080 && (int)ScreenHeightPixels == 2340) return IOSHardware.iPhone12Mini;//iPhone 12 Mini;
                        if ((int)ScreenWidthPixels == 1170 && (int)ScreenHeightPixels == 2532) return IOSHardware.iPhone12; //iPhone 12;
                        // Any size not listed falls back on scale alone, so the result can only
                        // say Retina or not, never a specific model.
                        if (ScreenScale > 1.5) return IOSHardware.iPhoneRetinaSimulator; //Retina Simulator
                        return IOSHardware.iPhoneSimulator; //Simulator
                    }
                    // string.Contains is ordinal and case-sensitive, so a model such as "iphone"
                    // matches neither test. A model containing neither word drops out and returns
                    // Unknown.
                    if (DeviceModel.Contains("iPad"))
                    {
                        if (ScreenScale > 1.5) return IOSHardware.iPadRetinaSimulator; //Retina Simulator
                        return IOSHardware.iPadSimulator; //Simulator
                    }
                }
                return IOSHardware.Unknown; //Unknown
            }
        }
        /// <summary>
        /// The raw identifier that drives DeviceModelHardware. It starts empty, and the constructor
        /// sets it empty again, which maps to Unknown.
        /// </summary>
        public string DeviceHardware {get;set;} = "";
        /// <summary>
        /// Recomputes DeviceModelHardware on each read and turns it into text, with Unknown
        /// becoming "Other Device". Every current IOSHardware member has a case. A member added to
        /// the enum without one here would leave the initial empty string as the result.
        /// </summary>
        public string DeviceModelHardwareString
        {
            get
            {
                string modelHardware = "";
                switch (DeviceModelHardware)
                {
                    case IOSHardware.iPhone: modelHardware = "iPhone"; break;
                    case IOSHardware.iPhone3G: modelHardware = "iPhone 3G"; break;
                    case IOSHardware.iPhone3GS: modelHardware = "iPhone 3GS"; break;
                    case IOSHardware.iPhone4: modelHardware = "iPhone 4"; break;
                    case IOSHardware.iPhone4S: modelHardware = "iPhone 4S"; break;
                    case IOSHardware.iPhoneSimulator: modelHardware = "iPhone Simulator"; break;
                    case IOSHardware.iPhoneRetinaSimulator: modelHardware = "iPhone Retina Simulator"; break;
                    case IOSHardware.iPhone5: modelHardware = "iPhone 5"; break;
                    case IOSHardware.iPhone5C: modelHardware = "iPhone 5C"; break;
                    case IOSHardware.iPhone5S: modelHardware = "iPhone 5S"; break;
                    case IOSHardware.iPhone6: modelHardware = "iPhone 6"; break;
                    case IOSHardware.iPhone6Plus: modelHardware = "iPhone 6 Plus"; break;
                    case IOSHardware.iPhone6S: modelHardware = "iPhone 6S"; break;
                    case IOSHardware.iPhone6SPlus: modelHardware = "iPhone 6S Plus"; break;
                    case IOSHardware.iPhoneSE: modelHardware = "iPhone SE"; break;
                    case IOSHardware.iPhone7: modelHardware = "iPhone 7"; break;
                    case IOSHardware.iPhone7Plus: modelHardware = "iPhone 7 Plus"; break;
                    case IOSHardware.iPhone8: modelHardware = "iPhone 8"; break;
                    case IOSHardware.iPhone8Plus: modelHardware = "iPhone 8 Plus"; break;
                    case IOSHardware.iPhoneX: modelHardware = "iPhone X"; break;
                    case IOSHardware.iPhoneXS: modelHardware = "iPhone XS"; break;
                    case IOSHardware.iPhoneXSMax: modelHardware = "iPhone XS Max"; break;
                    case IOSHardware.iPhoneXR: modelHardware = "iPhone XR"; break;
                    case IOSHardware.iPhone11: modelHardware = "iPhone 11"; break;
                    case IOSHardware.iPhone11Pro: modelHardware = "iPhone 11 Pro"; break;
                    case IOSHardware.iPhone11ProMax: modelHardware = "iPhone 11 Pro Max"; break;
                    case IOSHardware.iPhone12Mini: modelHardware = "iPhone 12 Mini"; break;
                    case IOSHardware.iPhone12: modelHardware = "iPhone 12"; break;
                    case IOSHardware.iPhone12Pro: modelHardware = "iPhone 12 Pro"; break;
                    case IOSHardware.iPhone12ProMax: modelHardware = "iPhone 12 Pro Max"; break;
                    case IOSHardware.iPhone13Mini: modelHardware = "iPhone 13 Mini"; break;
                    case IOSHardware.iPhone13: modelHardware = "iPhone 13"; break;
                    case IOSHardware.iPhone13Pro: modelHardware = "iPhone 13 Pro"; break;
                    case IOSHardware.iPhone13ProMax: modelHardware = "iPhone 13 Pro Max"; break;
                    case IOSHardware.iPhoneSE2: modelHardware = "iPhone SE 2"; break;
                    case IOSHardware.iPad: modelHardware = "iPad"; break;
                    case IOSHardware.iPad2: modelHardware = "iPad 2"; break;
                    case IOSHardware.iPad3: modelHardware = "iPad 3"; break;
                    case IOSHardware.iPad4: modelHardware = "iPad 4"; break;
                    case IOSHardware.iPad5: modelHardware = "iPad 5"; break;
                    case IOSHardware.iPad8: modelHardware = "iPad 8"; break;
                    case IOSHardware.iPad9: modelHardware = "iPad 9"; break;
                    case IOSHardware.iPadAir: modelHardware = "iPad Air"; break;
                    case IOSHardware.iPadAir2: modelHardware = "iPad Air 2"; break;
                    case IOSHardware.iPadAir4: modelHardware = "iPad Air 4"; break;
                    case IOSHardware.iPadMini: modelHardware = "iPad Mini"; break;
                    case IOSHardware.iPadMini2: modelHardware = "iPad Mini 2"; break;
                    case IOSHardware.iPadMini3: modelHardware = "iPad Mini 3"; break;
                    case IOSHardware.iPadMini4: modelHardware = "iPad Mini 4"; break;
                    case IOSHardware.iPadMini6: modelHardware = "iPad Mini 6"; break;
                    case IOSHardware.iPadPro: modelHardware = "iPad Pro (12.9 inch)"; break;
                    case IOSHardware.iPadProMini: modelHardware = "iPad Pro (9.7 inch)"; break;
                    case IOSHardware.iPadPro2: modelHardware = "iPad Pro 2 (12.9 inch)"; break;
                    case IOSHardware.iPadPro2Mini: modelHardware = "iPad Pro 2 (10.5 inch)"; break;
                    case IOSHardware.iPadPro4_11_inch: modelHardware = "iPad Pro 4 (11 inch)"; break;
                    case IOSHardware.iPadPro4_12_9_inch: modelHardware = "iPad Pro 4 (12.9 inch)"; break;
                    case IOSHardware.iPadPro5_11_inch: modelHardware = "iPad Pro 5 (11 inch)"; break;
                    case IOSHardware.iPadPro5_12_9_inch: modelHardware = "iPad Pro 5 (12.9 inch)"; break;
                    case IOSHardware.iPadSimulator: modelHardware = "iPad Simulator"; break;
                    case IOSHardware.iPadRetinaSimulator: modelHardware = "iPad Retina Simulator"; break;
                    case IOSHardware.Unknown: modelHardware = "Other Device"; break;
                }
                return modelHardware;
            }
        }
        /// <summary>
        /// Optional extra data that stays null until assigned, so readers must check before using
        /// its fields.
        /// </summary>
        public FBExtendedDeviceInfo FBExtendedDeviceInfo {get;set;} = null;

		/// <summary>
		/// Sets the Touch ID flags and DeviceHardware explicitly. Everything else keeps its
		/// property initializer.
		/// </summary>
		public DeviceInfo ()
		{
			IsTouchIDSupport = false;
			IsTouchIDPasscodeEnable = false;
            DeviceHardware = "";
		}
        /// <summary>
        /// No initializer, so it reads false until set.
        /// </summary>
        public bool IsGooglePlayServiceAvailable { get; set; }

        /// <summary>
        /// The platform test uses the Xamarin.Forms runtime value, not DevicePlatform. On iOS an
        /// Unknown model returns the enum member name "iPhone" rather than "Other Device", so
        /// callers never see the Unknown text from this method. On every other platform the raw
        /// DeviceModel is returned unchanged and may still be null.
        /// </summary>
        public string GetDeviceModel()
        {
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
            {
                if(DeviceModelHardware == IOSHardware.Unknown)
                {
                    return IOSHardware.iPhone.ToString();
                }
                return DeviceModelHardwareString;
            }
            else
            {
                return DeviceModel;
            }
        }

    }
    
    /// <summary>
    /// A wire shape for Newtonsoft.Json. The JsonProperty strings fix the JSON names, so renaming a
    /// C# property leaves the JSON unchanged, but editing an attribute string changes what is
    /// written and read. Nothing here copies values from DeviceInfo into it; each field must be set
    /// by whoever builds it.
    /// </summary>
    public class DeviceInfoObject
    {
        [JsonProperty("deviceID")]
        public string DeviceID { get; set; }
        [JsonProperty("pageCode")]
        public string PageCode { get; set; }
        [JsonProperty("opercarrier")]
        public string Opercarrier { get; set; }
        [JsonProperty("macAddress")]
        public string MacAddress { get; set; }
        [JsonProperty("deviceSerialNo")]
        public string DeviceSerialNo { get; set; }
        [JsonProperty("deviceOS")]
        public string DeviceOS { get; set; }
        [JsonProperty("deviceOSVersion")]
        public string DeviceOSVersion { get; set; }
        [JsonProperty("appVersion")]
        public string AppVersion { get; set; }
        [JsonProperty("language")]
        public string Language { get; set; }
        /// <summary>
        /// Like the other fields, this is a plain string with no format check, so whatever is
        /// assigned is serialized as is.
        /// </summary>
        [JsonProperty("myDeviceGuid")]
        public string MyDeviceGuid { get; set; }
        [JsonProperty("deviceModel")]
        public string DeviceModel { get; set; }
        [JsonProperty("deviceHardware")]
        public string DeviceHardware { get; set; }
        /// <summary>
        /// Defaults to null, and with default serializer settings a null is written as a JSON null
        /// rather than omitted.
        /// </summary>
        [JsonProperty("deviceToken")]
        public string DeviceToken { get; set; }
    }
    
    /// <summary>
    /// Sizes and counts here are long, unlike the double screen fields of DeviceInfo, so values
    /// copied from there must be converted. Numbers default to zero and strings to null, so zero
    /// may mean "not set" rather than a measured value.
    /// </summary>
    public class FBExtendedDeviceInfo
	{
		public string ShortVersion {get;set;} = null;
		public string OSVersion {get;set;} = null;
		public string Locale {get;set;} = null;
		public string TimezoneAbbreviation {get;set;} = null;
		/// <summary>
		/// Whole pixel counts only. A fractional pixel value from DeviceInfo has to be rounded or
		/// truncated by the code that copies it.
		/// </summary>
		public long ScreenWidthPixels {get;set;} = 0;
		public long ScreenHeightPixels {get;set;} = 0;
		public string ScreenDensity {get;set;} = null;
		public long CpuCores {get;set;} = 0;
		/// <summary>
		/// Whole gigabytes only, so a device with less than one gigabyte free can only be recorded
		/// as zero, the same as the unset default.
		/// </summary>
		public long ExternalStorageSizeGB {get;set;} = 0;
		public long FreeSpaceOnExternalStorageSizeGB {get;set;} = 0;
		/// <summary>
		/// A separate field from TimezoneAbbreviation. Both start null and are set independently,
		/// so one can be filled while the other is not.
		/// </summary>
		public string DeviceTimezone {get;set;} = null;
	}
}
