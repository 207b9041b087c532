/*
 * Hosts the Xamarin.Forms application and connects it to Android: startup, deep links, push
 * extras, NFC, the light sensor and activity results all pass through this activity. OnCreate
 * reads push extras into PushNotificationInfo.Current, collects DeviceInfo.Current, and picks the
 * first page from the deep-link host before calling LoadApplication. Most routing results are
 * stored on the shared PrinoMex.Current object for pages to read later. Shared pages request
 * gallery, camera and crop work by MessagingCenter messages, and get answers the same way.
 * OnActivityResult copies each picked or captured image into an app file, corrects its EXIF
 * orientation with getOrientation, and replies by message.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.Android.DeskClock;
using Com.ViewPagerIndicator;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

using Java.IO;
using System.Globalization;
using Java.Security;
using Android.Util;
using Android.Gms.Common;
using Android.Net;
using Android.Nfc;
using Android.Provider;
using Android.Hardware;
using Android.Database;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

using Plugin.CurrentActivity;
using Plugin.Permissions;

using BrasaRex.DTO;

using BrasaRex.Services;

using BrasaRex.SAL;
using Environment = Android.OS.Environment;
using IOFile = Java.IO.File;
using Stream = System.IO.Stream;
using MemoryStream = System.IO.MemoryStream;

using Bitmap = Android.Graphics.Bitmap;
using BitmapFactory = Android.Graphics.BitmapFactory;

namespace BrasaRex.Droid
{
    // Portrait only. Orientation and screen-size changes are declared as handled, so rotation does
    // not recreate the activity or rerun OnCreate. The three intent filters accept VIEW links on
    // three custom schemes, each with its own list of hosts. OnCreate then chooses a behaviour by
    // comparing Intent.Data.Host against these host names. A new host added here does nothing
    // until OnCreate has a matching branch. The NFC meta-data points the TECH_DISCOVERED action at
    // an XML tech filter resource.
    [Activity(
        Icon="@mipmap/ic_launcher",
        Label = "SYROREL",
        MainLauncher = true,
        Theme = "@style/LaunchTheme",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize
        )]
    [IntentFilter(
        new[] { Intent.ActionView }, 
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "dalviro-syrorel",
        DataPathPrefix ="",
        DataHosts = new[] {
            "facebook.payment" ,
            "map.payment" ,
            "dgl.ifin" ,
            "travel-insurance-simple-sure" ,
            "openpage-landing",
            "d4v.verify",
            "map.register",
            "d-saving-online",
            "d-saving-online-new",
            "epayment.service"
        },
        AutoVerify = true
        )]
    [IntentFilter(
        new[] { Intent.ActionView }, 
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "dalviro-ndid",
        DataPathPrefix ="",
        DataHosts = new [] { "ndid-register", "dvp" },
        AutoVerify = true
        )]
    [IntentFilter(
        new[] { Intent.ActionView }, 
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "dalviro-mkp",
        DataPathPrefix ="",
        DataHost = "mkp-advertise",
        AutoVerify = true
        )]
    [MetaData("android.nfc.action.TECH_DISCOVERED", Resource = "@xml/nfc_tech_filter")]
    public class MainActivity : FormsAppCompatActivity ,ISensorEventListener
    {
        // Base64 SHA-256 digests, URL-safe and without padding, of signing certificates accepted
        // for the FB pay deep link. OnCreate hashes the calling package's single signature the
        // same way and looks the result up here. Matching is exact string equality, so the
        // encoding flags used in OnCreate must match the form these entries were stored in.
        private static HashSet<string> TRUSTED_FB_HASHES = new HashSet<string> {
            "-sYXRdwJA3hvue3mKpYrOZ9zSPC7b4mbgzJmdZEDO5w", 
            "4_nh4M-Z0OVqBVumXiQbM5n3zqUkMmsM3W7BMn7Q_cE"
        };
        private ImageView _hiddenView;
        private AlertDialog.Builder _dialog;
        #region Sensor
        // Set in OnCreate, where this activity is registered as the listener for the default light
        // sensor. OnSensorChanged uses it again to fetch that sensor.
        private SensorManager sensorService;
        // Last value read from the light sensor. It is mirrored into
        // PrinoMex.CurrentLightSensorValue on every sensor event.
        private float lightSensorValue;
        #endregion Sensor
        // True only when the global ADB setting is exactly 1. The setting defaults to 0 when
        // absent. GetDeviceInfo stores this as IsEnableUsbDebug.
        public bool getUsbDebug() => Settings.Global.GetInt(ContentResolver, Settings.Global.AdbEnabled, 0) == 1;
        // Request code for the contact picker. OnActivityResult recognises this value and reads
        // the chosen contact's number, name and photo.
        private const int REQUEST_CODE_PICK_CONTACT = 2000;
        // Both statics are assigned in OnCreate, so they stay null until the first activity
        // instance has been created.
        public static global::Android.App.Application AppInstance;
        public static MainActivity ActivityInstance;
        // The transfer-result check looks at the last entry of the navigation stack, which is the
        // page currently shown. On that page the FB clear-and-close routine runs with "success"
        // before normal back handling continues.
        public override void OnBackPressed()
        {
            if(Xamarin.Forms.Application.Current.MainPage is NavigationPage)
            {
                if(((NavigationPage) (Xamarin.Forms.Application.Current.MainPage)).Navigation.NavigationStack.Last() is BrasaRex.Views.Common.CommonTransferResultPage)
                {
                    PrinoMex.Current.FBClearAndCloseApp("success");
                }
            }

            // Gives the popup plugin the back event first. The base call then performs the default
            // back navigation.
            Rg.Plugins.Popup.Popup.SendBackPressed(null); // Handle BackButton event
            base.OnBackPressed();
        }


        #region Load Photo
        // Four distinct request codes. OnActivityResult compares against each of them to decide
        // how to read the returned Intent. The two pick codes share one branch, and only the QR
        // code adds a scan.
        private const int PICK_IMAGE_REQUEST_CODE = 1001;
        private const int PICK_QR_IMAGE_REQUEST_CODE = 1002;
        private const int TAKE_IMAGE_REQUEST_CODE = 1000;
        private const int REQUEST_CHECK_SETTINGS = 555;
        // Target file name for the next picked or captured image. Empty means OnActivityResult
        // falls back to "CorpImage.jpg". The MessagingCenter handlers reset it on every request,
        // and set it only when mode is 1.
        private string saveFileName = "";
        #endregion Load Photo

        #region Load Deeplink
        // Copies known push or intent extras into a fresh PushNotificationInfo. Every extra value
        // is read as a string, and most JSON-valued keys are parsed with JObject.Parse. Only the
        // dgl block is wrapped in a try/catch that ignores errors. keyIntent appears in the log
        // tag, and it decides whether a tap message is sent at the end.
        private void LoadDataIntent(Intent intent,string keyIntent)
        {
            if(intent.Extras != null)
            {
                PushNotificationInfo tmpPush = new PushNotificationInfo();
                // Each key is checked against every branch in turn. Keys that match no branch are
                // only logged.
                foreach (var key in intent.Extras.KeySet())
                {
                    var value = intent.Extras.GetString(key);
                    string keystr = keyIntent + "-SYRORELFirebaseIIDService";
                    Log.Debug(keystr, "Key: {0}", key);
                    if (key == "noti-type")
                    {
                        tmpPush.NotificationType = value;
                    }
                    if (key == "rtp-service")
                    {
                        // The entity is created only once, so a repeated rtp-service key
                        // overwrites its fields instead of replacing the object.
                        if(tmpPush.RTPEntity == null)
                            tmpPush.RTPEntity = new RTPTransactionEntity();
                        JObject _jsonRtp = JObject.Parse(value);
                        tmpPush.RTPEntity.RTPreferenceid = _jsonRtp["rtp-reference-id"].ToString();
                        tmpPush.RTPEntity.ReceivingProxyId = _jsonRtp["rtp-proxy-id"].ToString();
                        // Any txn-type text other than the Scan enum name maps to GenQR. Likewise,
                        // any rtp-type other than RequestToPay maps to InformationOnly.
                        tmpPush.RTPEntity.Txntype = _jsonRtp["rtp-txn-type"].ToString() == RTPTxnType.Scan.ToString() ? RTPTxnType.Scan : RTPTxnType.GenQR;
                        tmpPush.RTPEntity.RTPType = _jsonRtp["rtp-type"].ToString() == RTPType.RequestToPay.ToString() ? RTPType.RequestToPay : RTPType.InformationOnly;
                    }
                    try
                    {
                        // Both key names carry the same JSON shape. The separate flat dgl-flow and
                        // dgl-refno keys below set the same two fields, so whichever key is read
                        // last wins.
                        if (key == "dgl-service" || key == "digitallending-service")
                        {
                            JObject _json = JObject.Parse(value);
                            if (_json != null)
                            {
                                if (_json["dgl-flow"] != null)
                                {
                                    tmpPush.DglAppFlow = _json["dgl-flow"]?.ToString();
                                }
                                if (_json["dgl-refno"] != null)
                                {
                                    tmpPush.DglRefNo = _json["dgl-refno"]?.ToString();
                                }
                            }
                        }
                        if (key == "dgl-flow")
                        {
                            tmpPush.DglAppFlow = value;
                        }
                        if (key == "dgl-refno")
                        {
                            tmpPush.DglRefNo = value;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    if (key == "ndid-service")
                    {
                        JObject _json = JObject.Parse(value);
                        string isIdp = _json["is-idp"]?.ToString();
                        string idpRefNo = _json["idp-refno"]?.ToString();
                        // The IdP reference is kept only when is-idp is the string "1". Any other
                        // value, or a missing field, leaves IDPRefNo unset.
                        if (isIdp == "1")
                        {
                            tmpPush.IDPRefNo = idpRefNo;
                        }
                    }
                    if (key == "push-service")
                    {
                        JObject _json = JObject.Parse(value);
                        // push-go-to is parsed only when it is present and non-empty. The
                        // int.Parse call still requires numeric text.
                        if(_json != null && _json["push-go-to"] != null && !((_json["push-go-to"]).ToString()).GetValueOrDefault("").IsNullOrEmpty())
                        {
                            tmpPush.PushGoto = int.Parse((_json["push-go-to"]).ToString());
                        }
                        if(_json != null && _json["push-noti-id"] != null)
                        {
                            tmpPush.NotificationID = int.Parse((_json["push-noti-id"]).ToString());
                        }
                    }
                    // Unlike push-service, these four fields are read without null checks.
                    if(key == "banner-service")
                    {
                        JObject _json = JObject.Parse(value);
                        tmpPush.PushGoto = int.Parse(_json["banner-go-to"].ToString());
                        tmpPush.NotificationID = int.Parse(_json["banner-noti-id"].ToString());
                        tmpPush.LeadRefNo = _json["banner-lead-ref-no"].ToString();
                        tmpPush.ProductCode = _json["banner-product-code"].ToString();
                    }
                    if (key == "tvc-service")
                    {
                        JObject _json = JObject.Parse(value);
                        string pushenum = _json["push-go-to"]?.ToString();
                        tmpPush.PushGoto = int.Parse(pushenum);
                    }
                    if (key == "map-service")
                    {
                        JObject _json = JObject.Parse(value);
                        // The token is stored only when token-id exists and is non-empty.
                        // Otherwise PushToPayToken keeps its previous value, which is null on a
                        // fresh object.
                        if(_json != null && _json["token-id"] != null && !((_json["token-id"]).ToString()).GetValueOrDefault("").IsNullOrEmpty())
                        {
                            tmpPush.PushToPayToken = (_json["token-id"]).ToString();
                        }
                        
                    }
                    if (key == "dvp-service")
                    {
                        JObject _json = JObject.Parse(value);
                        if(_json != null && _json["DVP-Token"] != null && !((_json["DVP-Token"]).ToString()).GetValueOrDefault("").IsNullOrEmpty())
                        {
                            tmpPush.DVPToken = (_json["DVP-Token"]).ToString();
                        }
                    }
                    if (key == "swift-service")
                    {
                        JObject _json = JObject.Parse(value);
                        string trancode = _json["swift-trancode"]?.ToString();
                        string swift_status = _json["swift-status"]?.ToString();
                        tmpPush.TranCode = trancode;
                        // A missing or non-numeric swift-status leaves status at 0, because
                        // TryParse sets its out value to 0 on failure.
                        int.TryParse(swift_status, out int status);
                        tmpPush.SwiftStatus = status;
                    }
                    if (key == "epayment-service")
                    {
                        JObject _json = JObject.Parse(value);
                        if(_json != null && _json["type"] != null && !((_json["type"]).ToString()).GetValueOrDefault("").IsNullOrEmpty())
                        {
                            tmpPush.EPayAuthenType = (_json["type"]).ToString();
                        }
                        if(_json != null && _json["refid"] != null && !((_json["refid"]).ToString()).GetValueOrDefault("").IsNullOrEmpty())
                        {
                            tmpPush.EPayQrRefKey = (_json["refid"]).ToString();
                        }
                    }
                    if (key == "blt-service")
                    {
                        JObject _json = JObject.Parse(value);
                        if(_json != null 
                            && _json["blt-rtpreferenceid"] != null 
                            && !((_json["blt-rtpreferenceid"]).ToString()).GetValueOrDefault("").IsNullOrEmpty())
                        {
                            tmpPush.BillAlertreferenceID = (_json["blt-rtpreferenceid"]).ToString();
                        }
                    }
                    // The shared Current is reassigned after every key, so at the end it refers to
                    // the same tmpPush object with all keys applied.
                    PushNotificationInfo.Current = tmpPush;
                }
                // For notification type "6", an empty or whitespace-only DglAppFlow defaults to
                // "esign".
                if(tmpPush.NotificationType == "6"){
                    if(string.IsNullOrEmpty(tmpPush.DglAppFlow) || string.IsNullOrWhiteSpace(tmpPush.DglAppFlow))
                    {
                        tmpPush.DglAppFlow = "esign";
                        PushNotificationInfo.Current = tmpPush;
                    }
                }
                // Only intents delivered to an already running activity publish the tap message.
                // On a cold start, the data stays in PushNotificationInfo.Current.
                if (keyIntent == "OnNewIntent" && PushNotificationInfo.Current != null)
                {
                    MessagingCenter.Send<object, PushNotificationInfo>(this, "push-notification-tap" , PushNotificationInfo.Current);
                }
            }
        }
        #endregion Load Deeplink

        // Setup runs in a fixed order. The toolbar layouts and theme are set before base.OnCreate.
        // The plugins and Forms are initialised before App is constructed. DeviceInfo.Current is
        // filled before routing. The deep-link branches may replace app.MainPage before
        // LoadApplication hands the app to Forms.
        protected override void OnCreate(Bundle bundle)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            SetTheme(Resource.Style.MyTheme);
            // Creates a ThaiBuddhistCalendar once and discards it. The object is not kept
            // anywhere.
            new ThaiBuddhistCalendar();
            base.OnCreate(bundle);
            AppInstance = this.Application;
            ActivityInstance = this;
            CrossCurrentActivity.Current.Init(this, bundle);
            Rg.Plugins.Popup.Popup.Init(this, bundle);
            // The flag has to be set before Forms.Init, because Forms reads its feature flags
            // during initialisation.
            Xamarin.Forms.Forms.SetFlags("CarouselView_Experimental");
            Xamarin.Forms.Forms.Init(this, bundle);
            GetSystemService(KeyguardService);
            Xamarin.Essentials.Platform.Init(this, bundle);
            string msg = ""; 

            // The Firebase ID service is started and launch extras are parsed only when Google
            // Play services reports success. Without them, push extras on the launch intent are
            // not read here.
            if(IsPlayServicesAvailable(ref msg))
            {
                Intent intentService = new Intent(this, typeof(SYRORELFirebaseIIDService));
                try
                {
                    // A failure to start the service is ignored, so startup continues.
                    this.StartService(intentService);
                }
                catch (Exception)
                {
                }
                LoadDataIntent(this.Intent, nameof(OnCreate));
            }

            #region DeviceInfo
            DeviceInfo.Current = GetDeviceInfo();
            #endregion DeviceInfo

            App app = new App();
            #region Deep Link
            // Deep links arrive as the launch intent's Data URI. Each host branch below is an
            // independent if. Hosts are distinct strings, so at most one branch runs for a given
            // link.
            Android.Net.Uri data = this.Intent.Data;
            if(data != null)
            {
                try
                {
                    // Walks the query parameter names and reads each value without storing it. Any
                    // exception, such as a URI that is not hierarchical, is swallowed.
                    foreach (var item in data?.QueryParameterNames)
                    {
                        string paramValue = data?.GetQueryParameter(item);
                    }
                }
                catch (Exception)
                {
                }

                var validUrl = true;
                #region Facabook Pay Mode
                if (data.Host == "facebook.payment")
                {
                    try
                    {
                        // The caller is identified by CallingPackage, and its signing info is
                        // requested. The link is accepted only when the package has exactly one
                        // non-null signature whose hash is in TRUSTED_FB_HASHES. Zero signatures
                        // or more than one signature both reject it.
                        string packageName = CallingPackage;
                        var packageInfo = PackageManager.GetPackageInfo(packageName, global::Android.Content.PM.PackageInfoFlags.Signatures);
                        if(packageInfo.Signatures == null || packageInfo.Signatures.Count != 1 || packageInfo.Signatures[0] == null)
                            validUrl = false;
                        else
                        {
                            var signature = packageInfo.Signatures[0];
                            // The digest is encoded URL-safe, without padding and without line
                            // wrapping, to match the form of the stored entries. Changing any of
                            // these flags would change every hash and reject all callers.
                            var signatureHash = Base64.EncodeToString(MessageDigest.GetInstance("SHA-256").Digest(signature.ToByteArray()), global::Android.Util.Base64Flags.NoPadding | Base64Flags.NoWrap | Base64Flags.UrlSafe);
                            if (TRUSTED_FB_HASHES.Contains(signatureHash))
                            {
                                // Trusted caller
                                validUrl = true;
                            }
                            else {
                                // Unknown caller
                                validUrl = false;
                            }
                        }
                    }
                    catch (PackageManager.NameNotFoundException)
                    {
                        validUrl = false; // Permission check failure
                    }
                    catch (NoSuchAlgorithmException)
                    {
                        validUrl = false; // System compatibility failure
                    }

                    if (validUrl)
                    {
                        // On success, FB pay mode and the tokenId query value go into
                        // PrinoMex.Current, and the app starts on the waiting page. On failure, it
                        // starts on an error page built from the three literal strings.
                        PrinoMex.Current.IsFacebookPayMode = true;
                        string token = data.GetQueryParameter("tokenId");
                        PrinoMex.Current.FacebookTokenId = token;
                        var fbPage = NavigationUtils.InitializePage<BrasaRex.Views.FacebookPay.FBWaitingPage, BrasaRex.ViewModels.FacebookPay.FBWaitingViewModel>();
                        app.MainPage = new NavigationPage(fbPage);
                    }
                    else
                    {
                        var fbWrongFormatPanel = ErrorUtils.FBGetUnsuccessPage("failure", "Problem", "Url wrong format");
                        app.MainPage = new NavigationPage(fbWrongFormatPanel);
                    }
                }
                #endregion Facabook Pay Mode
                #region NDID Register Mode
                if (data.Host == "ndid-register")
                {
                    // The result value is set to "Y" locally, so the content page is always shown.
                    // Building the page is posted to the main thread, because this lambda runs on
                    // a thread-pool thread.
                    Task.Run(async () => {
                        ResultEntity checkOpenDeepLink = new ResultEntity();
                        checkOpenDeepLink.ResultValue = "Y";
                        if(checkOpenDeepLink.ResultValue == "Y")
                        {
                            Device.BeginInvokeOnMainThread(() =>{
                                var page = new BrasaRex.Views.Content.ContentDetailPage();
                                app.MainPage = new NavigationPage(page);
                            });
                        }
                    });
                }
                #endregion NDID Register Mode
                #region MakeAPay Mode
                if (data.Host == "map.payment")
                {
                    // Stores make-a-pay mode and the tokenId query value, then starts the app on
                    // the make-a-pay waiting page.
                    PrinoMex.Current.IsMakeAPayMode = true;
                    string token = data.GetQueryParameter("tokenId");
                    PrinoMex.Current.MakeAPayTokenId = token;
                    var mapPage = NavigationUtils.InitializePage<BrasaRex.Views.MakeAPay.MakeAPayWaitingPage, BrasaRex.ViewModels.MakeAPay.MakeAPayWaitingViewModel>();
                    app.MainPage = new NavigationPage(mapPage);
                }
                #endregion MakeAPay Mode
                #region MarketPlace_Deeplink
                if(data.Host == "mkp-advertise")
                {
                    // Stores the mkpNextPage query value before calling the marketplace handler.
                    // That handler is called with no arguments, so this is the only way the value
                    // reaches it.
                    var _token = data.GetQueryParameter("mkpNextPage");
                    PrinoMex.Current.MKP_NextPage = _token;
                    BrasaRex.Views.MarketPlace.MarketplaceUtility.ProcessMKPDeeplink();
                }
                #endregion MarketPlace_Deeplink
                #region Deeplink Travel-Insurance
                if(data.Host == "travel-insurance-simple-sure")
                {
                    var actionDetail = "38";//Buy
                    var productCode = "";
                    ResultList checktimeout = null;
                    // Runs on the main thread after LoadApplication, with a waiting sign over the
                    // current page. An "X03" error code from TACheckAccount takes the direct
                    // deeplink action. Any other code first replaces the stack with a new main
                    // page and then runs the action on it.
                    Device.BeginInvokeOnMainThread(async () => {
                        BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(app.MainPage);
                        checktimeout = await PrinoMex.Current.Connection.TACheckAccount();
                        if (checktimeout.ErrorCode == "X03")
                        {
                            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(app.MainPage);
                            await ContentUtils.DoSyrorelActionForDeeplink(actionDetail, productCode);
                        }
                        else
                        {
                            PrinoMex.Current.IsNewOverviewGridPage = true;
                            await BrasaRex.Services.NavigationUtils.PushAndRemoveNavigationStack(app.MainPage, BrasaRex.Services.NavigationUtils.CreateMainPage(), 1);
                            await ContentUtils.DoSyrorelAction(app.MainPage, actionDetail, productCode);
                            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(app.MainPage);
                        }
                    });
                }
                #endregion Deeplink Travel-Insurance
                #region Deeplink D-Saving Online_Deeplink
                if(data.Host == "d-saving-online")
                {
                    var actionDetail = "57";//Buy
                    var productCode = "";
                    // This host is handled only for a returning user, and d-saving-online-new only
                    // for a non-returning one. Both run only when CheckOpenDeepLink answers "Y".
                    if (PrinoMex.Current.IsReturning())
                    {
                        Device.BeginInvokeOnMainThread(async () => {
                            BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(Xamarin.Forms.Application.Current.MainPage);
                            ResultEntity checkOpenDeepLink = await BrasaRex.SAL.PrinoMex.Current.Connection.CheckOpenDeepLink();
                            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(Xamarin.Forms.Application.Current.MainPage);
                            if(checkOpenDeepLink.ResultValue == "Y")
                            {
                                PrinoMex.Current.IsNewOverviewGridPage = true;
                                await ContentUtils.DoSyrorelAction(Xamarin.Forms.Application.Current.MainPage, actionDetail, productCode);
                                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(Xamarin.Forms.Application.Current.MainPage);
                            }
                        });
                    }
                }
                if (data.Host == "d-saving-online-new")
                {
                    if (!PrinoMex.Current.IsReturning())
                    {
                        Device.BeginInvokeOnMainThread(async () => {
                            BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(Xamarin.Forms.Application.Current.MainPage);
                            ResultEntity checkOpenDeepLink = await BrasaRex.SAL.PrinoMex.Current.Connection.CheckOpenDeepLink();
                            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(Xamarin.Forms.Application.Current.MainPage);
                            if(checkOpenDeepLink.ResultValue == "Y")
                            {
                                PrinoMex.Current.IsNewOverviewGridPage = true;
                                BrasaRex.Views.OpenAccOnline.New.JHWUtils.SetLanguage();
                                // The push is not awaited, so the waiting sign removed on the next
                                // line may be cleared before navigation finishes.
                                Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new BrasaRex.Views.Content.ContentDetailPage(436), false);
                                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(Xamarin.Forms.Application.Current.MainPage);
                            }
                        });
                    }
                }
                #endregion Deeplink D-Saving Online_Deeplink
                #region MakeAPay Mode
                if (data.Host == "map.register")
                {
                    // Stores the tokenId query value for direct pay and starts on its waiting
                    // page. The mode flag used by the map.payment branch is not set here.
                    PrinoMex.Current.DirectPayTokenId = data.GetQueryParameter("tokenId");
                    var mapPage = NavigationUtils.InitializePage<BrasaRex.Views.DirectPay.DirectPayWaitingPage, BrasaRex.ViewModels.DirectPay.DirectPayWaitingViewModel>();
                    app.MainPage = new NavigationPage(mapPage);
                }
                #endregion MakeAPay Mode
                #region DigitalLending Mode
                if (data.Host == "dgl.ifin")
                {
                    // The iFin page becomes the root at once. When the connection is not logged
                    // in, action "41" is then run against that page on the main thread, and any
                    // error from it is ignored.
                    var iFinPage = new BrasaRex.Views.DigitalLending.IFin.IFinPage();
                    app.MainPage = new NavigationPage(iFinPage);

                    if (PrinoMex.Current.Connection.LoggedIn == false)
                    {
                        Device.BeginInvokeOnMainThread(async () => {
                            try
                            {
                                await ContentUtils.DoSyrorelAction(iFinPage, "41", ""); // If Deeplink --> Going to change to logged in done , and then go to dgl page (I Finance)
                            }
                            catch (Exception) { }
                        });
                    }
                }
                #endregion DigitalLending Mode
                #region OpenPage Landing Mode
                if(data.Host == "openpage-landing")
                {
                    // Only marks deferred deep-link mode and calls its check. No page is chosen
                    // here.
                    PrinoMex.Current.IsDeferredDeepLink = true;
                    BrasaRex.Views.Login.DeferredDeeplink.CheckDeeplinkNewVersion();
                }
                #endregion OpenPage Landing Mode
                #region D4V Verify
                if (data.Host == "d4v.verify")
                {
                    PrinoMex.Current.D4VTokenId = data.GetQueryParameter("tokenId");
                    var D4VPage = BrasaRex.Services.NavigationUtils.InitializePage<BrasaRex.Views.Deeplink4Verify.D4VWaitingPage, BrasaRex.ViewModels.Deeplink4Verify.D4VWaitingViewModel>(new Dictionary<string, object>());
                    // Pushed onto the current MainPage's navigation, not set as the root. This
                    // relies on Application.Current.MainPage already being a page with navigation
                    // at this point.
                    Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(D4VPage, false);
                }
                #endregion D4V Verify
                #region DVP Mode
                if (data.Host == "dvp")
                {
                    // Stores the token and a menu code for after login, without navigating. Login
                    // flow code is expected to read both values.
                    PrinoMex.Current.DVPToken = data.GetQueryParameter("tokenId");
                    PrinoMex.Current.GoToMenuAfterLogin = "59";
                }
                #endregion DVP Mode
                #region EPayment Mode
                if (data.Host == "epayment.service")
                {
                    // Stores the type and refid query values, and marks EPAY_AUTH to run after
                    // login. A missing parameter leaves the stored value null.
                    string _type = data.GetQueryParameter("type");
                    PrinoMex.Current.EPayAuthenType = _type;
                    string _refid = data.GetQueryParameter("refid");
                    PrinoMex.Current.EPayQrRefKey = _refid;
                    PrinoMex.Current.TransactionUtilAfterLogin = "EPAY_AUTH";
                }
                #endregion EPayment Mode
            }
            #endregion Deep Link

            LoadApplication(app);
            #region Clear message cache
            // Below API 26 the window is marked secure for its whole lifetime, which blocks
            // screenshots and task-switcher previews. From API 26 on, OnPause and OnResume instead
            // hide and show the Forms MainPage.
            if((int)Build.VERSION.SdkInt < 26)
            {
                Window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure); //FLAG_SECURE
            }
            #endregion Clear message cache
            #region Sensor
            // The light sensor is registered at game rate, and each reading arrives in
            // OnSensorChanged.
            sensorService = (SensorManager)GetSystemService(SensorService);
            var lightSensor = sensorService.GetDefaultSensor(SensorType.Light);
            sensorService.RegisterListener(this, lightSensor, SensorDelay.Game);
            #endregion Sensor
        }
        // Shows the Forms page again on API 26 and above, undoing OnPause. It then turns on NFC
        // foreground dispatch while the activity is in front.
        protected override void OnResume()
        {
            if((int)Build.VERSION.SdkInt >= 26)
            {
                Xamarin.Forms.Application.Current.MainPage.IsVisible = true;
            }
            base.OnResume();
            NfcAdapter nfcAdapter = NfcAdapter.GetDefaultAdapter(this);
            if(nfcAdapter != null)
            {
                var intent = new Intent(ApplicationContext , GetType());
                // SingleTop together with the PendingIntent sends NFC tag discoveries back to this
                // running activity through OnNewIntent, instead of starting a new instance.
                intent.SetFlags(ActivityFlags.SingleTop);
                PendingIntent pendingIntent = PendingIntent.GetActivity(this , 0 , intent , PendingIntentFlags.UpdateCurrent);
                // Only tags that support the IsoDep technology are sent to this activity. The null
                // argument means no intent filters are applied.
                string[][] filters = new string[][] { new string[] { "android.nfc.tech.IsoDep" } };
                nfcAdapter.EnableForegroundDispatch(this ,
                                                         pendingIntent ,null ,
                                                         filters);
            }
        }
        // Foreground dispatch may only stay enabled while the activity is resumed, so it is turned
        // off here, to pair with OnResume.
        protected override void OnPause()
        {
            if((int)Build.VERSION.SdkInt >= 26)
            {
                Xamarin.Forms.Application.Current.MainPage.IsVisible = false;
            }
            base.OnPause();
            NfcAdapter nfcAdapter = NfcAdapter.GetDefaultAdapter(this);
            if(nfcAdapter != null)
                nfcAdapter.DisableForegroundDispatch(this);
        }
        // The ZXing platform init and the MessagingCenter subscriptions run after Forms is loaded.
        // The login background image loads on a background task, and any failure is ignored.
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            AfterLoadPhotoApplication();
            Task.Run(async () => {
                try
                {
                    await BrasaRex.Views.Login.LoginPage.LoadLoginBackgroundImage();
                }
                catch (Exception)
                {
                }
            });
        }
        // Handles push taps and NFC intents that reach the running activity. The "OnNewIntent" key
        // makes LoadDataIntent send the push-notification-tap message. The activity's own Intent
        // property is not updated here.
        protected override void OnNewIntent(Intent intent)
        {
            Log.Debug(nameof(OnNewIntent), "Loading...");
            LoadDataIntent(intent ,nameof(OnNewIntent));
            base.OnNewIntent(intent);
        }

        public MainActivity()
        {

        }
        #region Device Info Mode
        // Builds the DeviceInfo stored in DeviceInfo.Current, together with the nested
        // FBExtendedDeviceInfo. Each optional probe sits in its own try/catch, so a failing probe
        // leaves its field at the default value while the other probes still run.
        private DeviceInfo GetDeviceInfo()
        {
            // Divides by 2^30 and rounds. For example, 64,000,000,000 bytes becomes 59.6, which
            // rounds to 60. The unset value -1 rounds to 0.
            long ConvertBytesToGB(double bytes) => (long)Java.Lang.Math.Round(bytes / 1073741824);

            var info = new DeviceInfo();
            var extDeviceInfo = new FBExtendedDeviceInfo();
            var msg = string.Empty;
            try
            {
                var packageInfo = this.PackageManager.GetPackageInfo(this.PackageName , 0);
                info.AppVersion = packageInfo.VersionName;
                // ShortVersion holds the numeric version code as text, while AppVersion holds the
                // version name.
                extDeviceInfo.ShortVersion = packageInfo.VersionCode.ToString();
            }
            catch (Exception)
            { }
            info.DeviceBrand = Android.OS.Build.Brand;
            // The brand is prefixed only when the model does not already start with it, using a
            // case-sensitive comparison. For example, brand "samsung" and model "SM-G991B" give
            // "samsung SM-G991B".
            info.DeviceModel = Android.OS.Build.Model.StartsWith(Android.OS.Build.Brand, StringComparison.InvariantCulture) ? Android.OS.Build.Model : Android.OS.Build.Brand + " " + Android.OS.Build.Model;
            info.DeviceOS = "Android";
            info.OSVersion = "Android " + Build.VERSION.Release;
            info.OSVersionCode = Convert.ToString((int)Build.VERSION.SdkInt);
            info.DeviceSerial = Android.OS.Build.Serial;
            info.IsGooglePlayServiceAvailable = IsPlayServicesAvailable(ref msg);
            try
            {
                info.DeviceID = Android.Provider.Settings.Secure.GetString(this.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
            } catch (Exception) { }
            try
            {
                var manager = (Android.Telephony.TelephonyManager)
                    this.GetSystemService(Android.Content.Context.TelephonyService);
                if(manager != null)
                    info.Operator = manager.NetworkOperatorName;
            } catch(Exception) { }
            try
            {
                var manager = (Android.Net.Wifi.WifiManager)
                   this.GetSystemService(Android.Content.Context.WifiService);
                if(manager != null)
                {
                    var wifiinfo = manager.ConnectionInfo;
                    if(wifiinfo != null)
                    {
                        info.MacAddress = wifiinfo.MacAddress;
                    }
                }
            } catch (Exception) { }
            info.IsDeviceRooted = IsDeviceRooted();
            info.IsEnableUsbDebug = getUsbDebug();
            DisplayMetrics displayMetrics = new DisplayMetrics();
            this.WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            info.ScreenScale = displayMetrics.Density;
            info.ScreenWidthPixels = displayMetrics.WidthPixels;
            info.ScreenHeightPixels = displayMetrics.HeightPixels;
            // Width and height in density-independent units are the pixel counts divided by
            // density. For example, 1080 px at density 3.0 gives 360.
            info.ScreenWidth = displayMetrics.WidthPixels / displayMetrics.Density;
            info.ScreenHeight = displayMetrics.HeightPixels / displayMetrics.Density;
            info.IsPhotoLibraryAuthorizationStatus = true;
            info.IsCameraAuthorizationStatus = true;

            info.IsCameraSupport = Android.App.Application.Context.PackageManager.HasSystemFeature(PackageManager.FeatureCamera);
            // The front camera also counts as camera support. Camera authorization is cleared only
            // when neither camera is present.
            if ((int)Build.VERSION.SdkInt >= 9)
                info.IsCameraSupport |= Android.App.Application.Context.PackageManager.HasSystemFeature(PackageManager.FeatureCameraFront);
            if (!info.IsCameraSupport)
                info.IsCameraAuthorizationStatus = false;
            info.IsTouchIDSupport = false;
            info.IsTouchIDPasscodeEnable = false;
            try
            {
                var token = Firebase.Iid.FirebaseInstanceId.Instance.Token;
                info.DeviceToken = token;
            }
            catch (Exception)
            {

            }

            #region FB Extended Device Info
            extDeviceInfo.OSVersion = Build.VERSION.Release;

            try
            {
                Java.Util.Locale locale = null;
                try
                {
                    // Falls back to the default locale if the resources cannot be read. The
                    // finally block builds language_country, for example "th_TH", from whichever
                    // locale was found.
                    locale = CrossCurrentActivity.Current.AppContext.Resources.Configuration.Locale;
                }
                catch
                {
                    locale = Java.Util.Locale.Default;
                }
                finally
                {
                    extDeviceInfo.Locale = locale.Language + "_" + locale.Country;
                }
            }
            catch
            { }
            try
            {
                var timezone = Java.Util.TimeZone.Default;
                // The short time-zone name changes with daylight saving time at the current
                // moment, while ID gives the stable zone identifier.
                extDeviceInfo.TimezoneAbbreviation = timezone.GetDisplayName(timezone.InDaylightTime(new Java.Util.Date()), Java.Util.TimeZoneStyle.Short);
                extDeviceInfo.DeviceTimezone = timezone.ID;
            }
            catch (Java.Lang.AssertionError) {
            }
            catch
            { }
            extDeviceInfo.ScreenWidthPixels = displayMetrics.WidthPixels;
            extDeviceInfo.ScreenHeightPixels = displayMetrics.HeightPixels;
            // Density is formatted with up to two decimals and no trailing zeros. For example, 3.0
            // gives "3".
            extDeviceInfo.ScreenDensity = displayMetrics.Density.ToString("#.##");
            int cpuCores = 0;
            try
            {
                var cpuDir = new IOFile("/sys/devices/system/cpu/");
                // Counts entries whose whole name is "cpu" followed by digits. For example, cpu0
                // to cpu7 give 8, while cpufreq and cpuidle are excluded.
                var cpuFiles = cpuDir.ListFiles().Where( file => Java.Util.Regex.Pattern.Matches("cpu[0-9]+", file.Name));
                if (cpuFiles != null)
                    cpuCores = cpuFiles.Count();
            }
            catch
            { }
            // If the directory count fails or finds nothing, the runtime processor count is used,
            // with a minimum of 1.
            if(cpuCores <= 0)
            {
                try
                {
                    cpuCores = Math.Max(Java.Lang.Runtime.GetRuntime().AvailableProcessors(), 1);
                }
                catch
                {}
            }
            extDeviceInfo.CpuCores = cpuCores;
            long memorySize = -1;
            long memoryFreeSize = -1;
            try
            {
                // Storage sizes are read only when external storage is mounted. Otherwise both
                // values stay -1 and convert to 0 GB below.
                if(Android.OS.Environment.MediaMounted == Android.OS.Environment.ExternalStorageState)
                {
                    var path = new Android.OS.StatFs(Android.OS.Environment.ExternalStorageDirectory.Path);
                    // The block count and block size are widened to long before multiplying, so
                    // large volumes do not overflow int.
                    memorySize = (long)path.BlockCount * (long)path.BlockSize;
                    memoryFreeSize = (long)path.AvailableBlocks * (long)path.BlockSize;
                }
                memorySize = ConvertBytesToGB(memorySize);
                memoryFreeSize = ConvertBytesToGB(memoryFreeSize);
            }
            catch
            {}
            extDeviceInfo.ExternalStorageSizeGB = memorySize;
            extDeviceInfo.FreeSpaceOnExternalStorageSizeGB = memoryFreeSize;
            #endregion FB Extended Device Info
            
            info.FBExtendedDeviceInfo = extDeviceInfo;
            return info;
        }
        // Returns true when any probe hits. The probes are: an su binary in a fixed list of system
        // directories, an su binary in any PATH directory, a running process whose name contains
        // "supersu", IsHooked, and IsInEmulator. Each break only ends its own loop, so the later
        // probes still run.
        private bool IsDeviceRooted()
        {
            var rootbeer = false;
            if(!rootbeer)
            {

                string[] RootFilesPath = new String[]
                {
                "/sbin" , "/system/bin" , "/system/xbin" , "/data/local/xbin" , "/data/local/bin" , "/system/sd/xbin" , "/system/bin/failsafe" , "/data/local" , "/system/bin" , "/system/bin/.ext" , "/su/xbin" , "/su/bin" , "/magisk/.core/bin" , "/system/usr/we-need-root"
                };
                for(int i = 0 ; i < RootFilesPath.Length ; i++)
                {
                    var path = RootFilesPath[i];
                    try
                    {
                        // An exception on a path, such as an access error, skips that path and
                        // does not count as a hit.
                        var suPath = new IOFile(path + "/su");
                        if(suPath.Exists())
                        {
                            rootbeer = true;
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
                // Path Check 
                var paths = System.Environment.GetEnvironmentVariable("PATH").Split(':');

                foreach (string path in paths)
                {
                    try
                    {
                        var suPath = new IOFile(path + "/su");
                        if(suPath.Exists())
                        {
                            rootbeer = true;
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
                // The running processes are listed through Forms.Context, not this activity.
                ActivityManager activityManager = (ActivityManager)Forms.Context.GetSystemService(global::Android.Content.Context.ActivityService);
                var runningProcesses = activityManager.RunningAppProcesses;
                foreach (global::Android.App.ActivityManager.RunningAppProcessInfo processInfo in runningProcesses)
                {
                    if(processInfo.ProcessName.Contains("supersu"))
                    {
                        rootbeer = true;
                        break;
                    }
                }

                if(IsHooked())
                {
                    rootbeer = true;
                }

                if(IsInEmulator())
                {
                    rootbeer = true;
                }
            }
            return rootbeer;
        }

        public bool IsHooked()
        {
            // Lists every installed application and returns true at the first package name equal
            // to either of the two fixed names.
            var installedApps = Forms.Context.PackageManager.GetInstalledApplications(PackageInfoFlags.MetaData);
            foreach (var app in installedApps)
            {
                if(app.PackageName.Equals("de.robv.android.xposed.installer"))
                    return true;
                if(app.PackageName.Equals("com.saurik.substrate"))
                    return true;
            }
            return false;
        }

        public bool IsInEmulator()
        {
            // Tests only whether the build tags contain "test-keys".
            return Build.Tags.Contains("test-keys");
        }
        #endregion Device Info Mode


        #region Load Photo
        // Raised from OnActivityResult with the location-settings result.
        internal static event EventHandler<LocationEnableStatueEventArgs> LocationEnableStatue;
        // Declared alongside LocationEnableStatue.
        internal static event EventHandler<ImagePickedEventArgs> ImagePicked;

        // Registers the gallery, camera, permission-log and crop handlers that shared pages
        // trigger by message name. In the three image handlers, mode 1 selects the profile file
        // name. Any other mode leaves saveFileName empty, so the result goes to "CorpImage.jpg".
        // Exceptions while subscribing are swallowed.
        private void AfterLoadPhotoApplication()
        {
            try
            {
                MessagingCenter.Subscribe<object , int>(this , "select_gallery_for_scanQR" , (obj , mode) => {
                    if (PrinoMex.Current.IsWriteLog)
                        System.Diagnostics.Debug.WriteLine("[ Rcv ] select_gallery_for_scanQR ……");
                    saveFileName = "";
                    if(mode == 1)
                        saveFileName = "CorpImage_ProfileUser.jpg";
                    // The true argument makes the picker return with the QR request code, so
                    // OnActivityResult scans the image and answers with
                    // select_gallery_with_scanQR.
                    CreatePhotoIntent(true);
                });
                MessagingCenter.Subscribe<object , int>(this , "profile_photo_select_file" , (obj , mode) => {
                    if (PrinoMex.Current.IsWriteLog)
                        System.Diagnostics.Debug.WriteLine("[ Rcv ] profile_photo_select_file ……");
                    saveFileName = "";
                    if(mode == 1)
                        saveFileName = "CorpImage_ProfileUser.jpg";
                    CreatePhotoIntent(false);
                });
                MessagingCenter.Subscribe<object , int>(this , "profile_photo_cature_image" , (obj , mode) => {
                    if (PrinoMex.Current.IsWriteLog)
                        System.Diagnostics.Debug.WriteLine("[ Rcv ] profile_photo_cature_image ……");
                    saveFileName = "";
                    if(mode == 1)
                        saveFileName = "CorpImage_ProfileUser.jpg";
                    CreateCameraIntent();
                });
                MessagingCenter.Subscribe<object>(this , "request_autherize_photo_library" , (obj) => {
                    if (PrinoMex.Current.IsWriteLog)
                        System.Diagnostics.Debug.WriteLine("[ Rcv ] request_autherize_photo_library ……");
                });
                MessagingCenter.Subscribe<object>(this , "request_autherize_camera" , (obj) => {
                    if (PrinoMex.Current.IsWriteLog)
                        System.Diagnostics.Debug.WriteLine("[ Rcv ] request_autherize_camera ……");
                });
                // Crops the stored "CorpImage.jpg" in place to the attachment's rectangle and
                // output size. It then answers with the same Attachment object, so the receiver
                // rereads the file for the new pixels.
                MessagingCenter.Subscribe<object , Attachment>(this , "crop_image_request", (obj, image) => {
                    GC.Collect();
                    BrasaRex.Droid.Services.FileService fileService = new BrasaRex.Droid.Services.FileService();
                    byte[] data = fileService.ReadFile("CorpImage.jpg");
                    byte[] photoCropped = decodeRegionCrop(data, image.CropImagePosition, image.CropOutputWidth, image.CropOutputHeight);
                    fileService.WriteFile("CorpImage.jpg", photoCropped);
                    MessagingCenter.Send<object , Attachment>(this , "crop_image_response" , image);
                });
            }
            catch (Exception)
            {
            }
        }

        #endregion Load Photo

        #region Other IMG Service using Activity
        public byte[] CropPhoto(byte[] photoToCropBytes , Rectangle rectangleToCrop , double outputWidth , double outputHeight)
        {
            Android.Graphics.BitmapRegionDecoder decoder = Android.Graphics.BitmapRegionDecoder.NewInstance(photoToCropBytes , 0 , photoToCropBytes.Length , false);
            Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options();
            options.InPreferredConfig = Android.Graphics.Bitmap.Config.Rgb565;
            decoder.DecodeRegion(new Android.Graphics.Rect((int)rectangleToCrop.Left , (int)rectangleToCrop.Top , (int)rectangleToCrop.Right , (int)rectangleToCrop.Bottom) , options);
            return photoToCropBytes;
        }
        // Decodes only the requested rectangle from the encoded bytes, scales it down when it is
        // larger than the output size, and returns JPEG bytes at quality 90. Each axis is scaled
        // on its own. For example, a 2000x1000 rectangle with a 500x500 output scales by 0.25 and
        // 0.5 to give 500x500. A rectangle smaller than the output on both axes is left at its own
        // size.
        private byte[] decodeRegionCrop(byte[] photoToCropBytes , Rectangle rectangleToCrop , double outWidth , double outHeight)
        {
            Android.Graphics.Bitmap bm = null;
            byte[] returnBytes = null;
            try
            {
                Android.Graphics.BitmapRegionDecoder decoder = Android.Graphics.BitmapRegionDecoder.NewInstance(photoToCropBytes , 0 , photoToCropBytes.Length , false);
                int orientationWidth = decoder.Width;
                int orientationHeight = decoder.Height;
                Android.Graphics.Rect rectForCrop = new Android.Graphics.Rect((int)rectangleToCrop.Left , (int)rectangleToCrop.Top , (int)rectangleToCrop.Right , (int)rectangleToCrop.Bottom);
                try
                {
                    bm = decoder.DecodeRegion(rectForCrop , new Android.Graphics.BitmapFactory.Options());
                    if(bm != null)
                    {
                        if(rectForCrop.Width() > outWidth || rectForCrop.Height() > outHeight)
                        {
                            Android.Graphics.Matrix matrix = new Android.Graphics.Matrix();
                            matrix.PostScale((float)outWidth / rectForCrop.Width() , (float)outHeight / rectForCrop.Height());
                            bm = Android.Graphics.Bitmap.CreateBitmap(bm , 0 , 0 , bm.Width , bm.Height , matrix , true);
                        }
                    }
                }
                catch (Exception exceptDecode)
                {
                    // A decode failure is rethrown with the rectangle and the full image size in
                    // the message, and the original error is kept as the inner exception.
                    throw new Exception("Rectangle " + rectForCrop + " is outside of the image (" + orientationWidth + "," + orientationHeight + ")" , exceptDecode);
                }
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                {
                    bm.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg , 90 , stream);
                    returnBytes = stream.ToArray();
                    stream.Close();
                }
            }
            catch (OutOfMemoryException error)
            {
                throw error;
            }

            return returnBytes;
        }
        // Returns the largest power of two that keeps both halved input sides above the output
        // size. For 4000x3000 into 1000x750, the halves are 2000x1500. With 1 they exceed
        // 1000x750, so the size becomes 2. Then 1500/2 = 750 is not above 750, so the result is 2.
        // Inputs no larger than the output return 1.
        public static int CalculateInSampleSize(int inputWidth , int inputHeight , int outputWidth , int outputHeight)
        {
            int inSampleSize = 1;
            if(inputHeight > outputHeight || inputWidth > outputWidth)
            {
                int halfHeight = inputHeight / 2;
                int halfWidth = inputWidth / 2;
                while ((halfHeight / inSampleSize) > outputHeight
                        && (halfWidth / inSampleSize) > outputWidth)
                {
                    inSampleSize *= 2;
                }
            }
            return inSampleSize;
        }
        #endregion Other IMG Service using Activity
        #region Override Base Function
        // Hands the permission result to the ZXing, Permissions and Essentials plugins, then to
        // the base class. Each plugin completes only its own pending requests.
        public override void OnRequestPermissionsResult(int requestCode , string[] permissions , [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            ZXing.Net.Mobile.Android.PermissionsHandler.OnRequestPermissionsResult(requestCode , permissions , grantResults);
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode , permissions , grantResults); // Be sure not to remove
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode , permissions , grantResults);
            base.OnRequestPermissionsResult(requestCode , permissions , grantResults);
        }

        // Routes each result by request code. Every branch does its work only when resultCode is
        // Ok. Image results are copied into the app file chosen from saveFileName and
        // orientation-corrected before their size is read. The answer is then sent by
        // MessagingCenter.
        protected override void OnActivityResult(int requestCode , [GeneratedEnum] Result resultCode , global::Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode , resultCode , data);
            string fileName = "CorpImage.jpg";
            if (!string.IsNullOrEmpty(saveFileName))
                fileName = saveFileName;
            if (requestCode == PICK_IMAGE_REQUEST_CODE || requestCode == PICK_QR_IMAGE_REQUEST_CODE)
            {
                #region Pick from Library Photo
                if(resultCode == Result.Ok)
                {
                    Attachment attachment = new Attachment();
                    var uri = data.Data;
                    // The provider query supplies the display name and size when the provider
                    // returns a row. Otherwise both fields stay unset.
                    ICursor cursor = ContentResolver.Query(uri , null , null , null , null);
                    if(cursor != null && cursor.MoveToFirst())
                    {
                        attachment.FileName = cursor.GetString(cursor.GetColumnIndex(OpenableColumns.DisplayName));
                        attachment.FileSize = cursor.GetLong(cursor.GetColumnIndex(OpenableColumns.Size));
                        if (BrasaRex.SAL.PrinoMex.Current.IsWriteLog)
                            System.Diagnostics.Debug.WriteLine("[ Recv ] FileName" + attachment.FileName);
                        if (BrasaRex.SAL.PrinoMex.Current.IsWriteLog)
                            System.Diagnostics.Debug.WriteLine("[ Recv ] FileSize " + attachment.FileSize);
                    }

                    // Copies the picked content into the app's own file. EnsureImageOrientation
                    // can then rewrite it, and later steps only read that file.
                    using (var stream = ContentResolver.OpenInputStream(uri))
                    {
                        BrasaRex.Droid.Services.FileService fileService = new BrasaRex.Droid.Services.FileService();
                        fileService.WriteFile(fileName , stream);
                    }
                    EnsureImageOrientation(fileName);
                    using (var stream = new BrasaRex.Droid.Services.FileService().OpenFileInput(fileName))
                    {
                        // A bounds-only decode fills OutWidth and OutHeight without allocating
                        // pixels. The returned bitmap is null in this mode.
                        global::Android.Graphics.BitmapFactory.Options opts = new global::Android.Graphics.BitmapFactory.Options() { InJustDecodeBounds = true };
                        var bitmap = global::Android.Graphics.BitmapFactory.DecodeStream(stream, new global::Android.Graphics.Rect(), opts);
                        attachment.OriginalWidth = opts.OutWidth;
                        attachment.OriginalHeight = opts.OutHeight;
                        if (BrasaRex.SAL.PrinoMex.Current.IsWriteLog)
                            System.Diagnostics.Debug.WriteLine("[Width: x Height ]" + attachment.OriginalWidth + " X " + attachment.OriginalHeight);
                    }
                    attachment.DataFile = fileName;
                    attachment.IsPermission = true;
                    attachment.URI = uri.ToString();
                    cursor.Close();
                    if (BrasaRex.SAL.PrinoMex.Current.IsWriteLog)
                        System.Diagnostics.Debug.WriteLine("[Image Selected] ... " + uri.ToString());

                    if(requestCode == PICK_QR_IMAGE_REQUEST_CODE)
                    {
                        var fileToQR = new BrasaRex.Droid.Services.FileService().OpenFileInput(fileName);
                        // The QR value is decoded from the stored, orientation-corrected file, not
                        // from the original URI.
                        attachment.QRValue = new BrasaRex.Droid.Services.QRScannerService().ScanQR(fileToQR);
                        MessagingCenter.Send<object , Attachment>(this , "select_gallery_with_scanQR" , attachment);
                    }
                    else {
                        MessagingCenter.Send<object , Attachment>(this , "profile_photo_selected" , attachment);
                    }
                }
                #endregion Pick from Library Photo
            }
            if (requestCode == TAKE_IMAGE_REQUEST_CODE)
            {
                #region Capture photo from Camera
                if(resultCode == Result.Ok)
                {
                    Attachment attachment = new Attachment();
                    attachment.IsPermission = true;

                    Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                    // _file is the static set by CreateCameraIntent just before the camera was
                    // launched. The result depends on that call having happened in this same
                    // process.
                    Android.Net.Uri contentUri = Android.Net.Uri.FromFile(_file);
                    mediaScanIntent.SetData(contentUri);
                    // Asks the media scanner to index the new photo so it shows up in the public
                    // gallery.
                    SendBroadcast(mediaScanIntent);
                    attachment.FileName = _file.Name;
                    attachment.FileSize = _file.Length();

                    using (var stream = ContentResolver.OpenInputStream(contentUri))
                    {
                        BrasaRex.Droid.Services.FileService fileService = new BrasaRex.Droid.Services.FileService();
                        fileService.WriteFile(fileName , stream);
                    }
                    EnsureImageOrientation(fileName);
                    using (var stream = new BrasaRex.Droid.Services.FileService().OpenFileInput(fileName))
                    {
                        global::Android.Graphics.BitmapFactory.Options opts = new global::Android.Graphics.BitmapFactory.Options() { InJustDecodeBounds = true };
                        var bitmap = global::Android.Graphics.BitmapFactory.DecodeStream(stream, new global::Android.Graphics.Rect(), opts);
                        attachment.OriginalWidth = opts.OutWidth;
                        attachment.OriginalHeight = opts.OutHeight;
                        if (BrasaRex.SAL.PrinoMex.Current.IsWriteLog)
                            System.Diagnostics.Debug.WriteLine("[Width: x Height ]" + attachment.OriginalWidth + " X " + attachment.OriginalHeight);
                    }
                    attachment.DataFile = fileName;
                    attachment.IsPermission = true;
                    attachment.URI = contentUri.ToString();
                    MessagingCenter.Send<object , Attachment>(this , "profile_photo_captured" , attachment);
                }
                #endregion Capture photo from Camera
            }
            if(requestCode == REQUEST_CODE_PICK_CONTACT)
            {
                if(resultCode == Result.Ok)
                {
                    if (BrasaRex.SAL.PrinoMex.Current.IsWriteLog)
                        System.Diagnostics.Debug.WriteLine(" ...... REQUEST_CODE_PICK_CONTACT ......");

                    Android.Net.Uri u = data.Data;
                    if (BrasaRex.SAL.PrinoMex.Current.IsWriteLog)
                        System.Diagnostics.Debug.WriteLine(u.ToString());

                    String[] projection = {"_id", "data1","display_name","contact_id"};
                    ICursor c = ContentResolver.Query(u , projection , null , null , null);
                    if(c.MoveToFirst())
                    {
                        var _id = c.GetColumnIndex("_id");
                        var ID = c.GetString(_id);

                        var data1 = c.GetColumnIndex("data1");
                        var Number = c.GetString(data1);
                        if(Number != null)
                            {
                                // Keeps only digits, then turns a leading country code 66 into a
                                // leading 0. For example, "+66 81-234-5678" becomes "66812345678"
                                // and then "0812345678".
                                Number = Regex.Replace(Number , @"[^0-9]" , "");
                                if (Number.StartsWith("66" , StringComparison.InvariantCulture))
                                    Number = "0" + Number.Substring(2);
                            }

                        var displayName = c.GetColumnIndex("display_name");
                        var Name = c.GetString(displayName);

                        var contact_id = c.GetColumnIndex("contact_id");
                        var ContactID = c.GetString(contact_id);

                        if (BrasaRex.SAL.PrinoMex.Current.IsWriteLog)
                            System.Diagnostics.Debug.WriteLine("data:: " + "> "+ ID + " - "+ ContactID + ">" + Name);

                        var cont = new BrasaRex.Services.PhoneContact();
                        cont.ID = ID;
                        cont.Name = Name;
                        cont.Number = Number;
                        cont.ContactID = @ContactID;

                        try
                        {
                            // Copies the contact's photo, if any, into the private file
                            // "phonecontact.jpg" and records that name. A failure only leaves
                            // ImageFileName unset, and the contact is still sent.
                            var img = Android.Provider.ContactsContract.Contacts.OpenContactPhotoInputStream(ContentResolver , ContentUris.WithAppendedId(Android.Provider.ContactsContract.Contacts.ContentUri , Convert.ToInt64(ContactID)));
                            if(img != null)
                            {
                                if (BrasaRex.SAL.PrinoMex.Current.IsWriteLog)
                                    System.Diagnostics.Debug.WriteLine("image:: ");
                                String imageFileName = "phonecontact.jpg";
                                System.IO.Stream outputStream = OpenFileOutput(imageFileName , FileCreationMode.Private);
                                img.CopyTo(outputStream);
                                outputStream.Close();
                                img.Close();
                                cont.ImageFileName = imageFileName;
                            }
                        }
                        catch (Exception)
                        {
                        }
                        MessagingCenter.Send<object , BrasaRex.Services.PhoneContact>(this , "contact_selected" , cont);
                    }
                }
            }
            if(requestCode == REQUEST_CHECK_SETTINGS)
            {
                if(resultCode == Result.Ok)
                {
                    // Tells LocationEnableStatue subscribers whether the location-settings request
                    // ended Ok. They receive true for Ok and false for any other result, along
                    // with the request code.
                    LocationEnableStatue?.Invoke(this , new LocationEnableStatueEventArgs(true , requestCode));
                }
                else {
                    LocationEnableStatue?.Invoke(this , new LocationEnableStatueEventArgs(false , requestCode));
                }
            }
        }
        protected async void OnActivityResult_backup1(int requestCode , [GeneratedEnum] Result resultCode , global::Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode , resultCode , data);
            if(requestCode == PICK_IMAGE_REQUEST_CODE)
            {
                #region Pick from Library Photo
                if(resultCode == Result.Ok)
                {
                    Attachment attachment = new Attachment();
                    var uri = data.Data;
                    ICursor cursor = ContentResolver.Query(uri , null , null , null , null);
                    if(cursor != null && cursor.MoveToFirst())
                    {
                        attachment.FileName = cursor.GetString(cursor.GetColumnIndex(OpenableColumns.DisplayName));
                        attachment.FileSize = cursor.GetLong(cursor.GetColumnIndex(OpenableColumns.Size));
                    }

                    Stream stream = ContentResolver.OpenInputStream(uri);
                    attachment.Data = ReadFully(stream , (int)attachment.FileSize);

                    BitmapFactory.Options options = new BitmapFactory.Options();
                    options.InJustDecodeBounds = false;
                    options.InPurgeable = true;

                    using (Bitmap photo = await BitmapFactory.DecodeByteArrayAsync(attachment.Data , 0 , attachment.Data.Length , options))
                    {
                        if(photo != null)
                        {
                            Android.Gms.Common.Images.Size dimensions = new Android.Gms.Common.Images.Size((int)photo.GetBitmapInfo().Height , (int)photo.GetBitmapInfo().Width);
                            attachment.OriginalHeight = dimensions.Height;
                            attachment.OriginalWidth = dimensions.Width;
                            photo.Recycle();
                        }
                    }
                    stream.Close();
                    attachment.IsPermission = true;
                    attachment.URI = uri.ToString();
                    cursor.Close();
                    System.GC.Collect();
                    MessagingCenter.Send<object , Attachment>(this , "profile_photo_selected" , attachment);
                }
                #endregion Pick from Library Photo
            }
            if(requestCode == TAKE_IMAGE_REQUEST_CODE)
            {
                #region Capture photo from Camera
                if(resultCode == Result.Ok)
                {
                    BrasaRex.DTO.Attachment attachment = new BrasaRex.DTO.Attachment();
                    attachment.IsPermission = true;

                    Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                    var contentUri = Android.Net.Uri.FromFile(_file);
                    mediaScanIntent.SetData(contentUri);
                    this.SendBroadcast(mediaScanIntent);

                    int newXHeight = Resources.DisplayMetrics.HeightPixels;
                    int newYWidth = Resources.DisplayMetrics.WidthPixels;
                    var options = new global::Android.Graphics.BitmapFactory.Options
                    {
                        //If this is set to true, you won't actually get the Bitmap, 
                        //instead you set the bitmap's height & width properties
                        InJustDecodeBounds = true,
                    };
                    global::Android.Graphics.BitmapFactory.DecodeFile(_file.Path , options);

                    var imageHeight = options.OutHeight;
                    var imageWidth = options.OutWidth;

                    int inSampleSize = 1;
                    if(imageHeight > newXHeight || imageWidth > newYWidth)
                    {
                        if(imageWidth > imageHeight)
                            inSampleSize = imageHeight / newXHeight;
                        else
                            inSampleSize = imageWidth / newYWidth;
                    }

                    // Now we will load our image
                    options.InSampleSize = inSampleSize;

                    // Now have it give us the real image
                    options.InJustDecodeBounds = false;

                    global::Android.Graphics.Bitmap image = global::Android.Graphics.BitmapFactory.DecodeFile(_file.Path , options);

                    attachment.OriginalHeight = image.Height;
                    attachment.OriginalWidth = image.Width;
                    attachment.FileName = _file.Name;
                    attachment.FileSize = image.ByteCount;
                    attachment.URI = _file.Path;

                    byte[] bitmapData;
                    using(var ms = new MemoryStream())
                    {
                        image.Compress(Bitmap.CompressFormat.Jpeg , 90 , ms);
                        bitmapData = ms.ToArray();
                        attachment.Data = bitmapData;
                        ms.Close();
                    }

                    System.GC.Collect();
                    MessagingCenter.Send<object , BrasaRex.DTO.Attachment>(this , "profile_photo_captured" , attachment);
                }
                #endregion Capture photo from Camera
            }
        }
        protected async void OnActivityResult_backup2(int requestCode , [GeneratedEnum] Result resultCode , global::Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode , resultCode , data);
            if(requestCode == PICK_IMAGE_REQUEST_CODE)
            {
                #region Pick from Library Photo
                if(resultCode == Result.Ok)
                {
                    if(Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.LollipopMr1)
                    {
                        OnMediaPicked(await GetMediaImageAsync(this , requestCode , data?.Data));
                        this.Finish();
                    }
                    else
                    {
                        Task<MediaPickedEventArgs> task = GetMediaImageAsync(this , requestCode , data?.Data);
                        this.Finish();
                        task.ContinueWith(t => OnMediaPicked(t.Result));
                    }
                }
                else if(resultCode == Result.Canceled)
                {
                    Task<MediaPickedEventArgs> task = TaskFromResult(new MediaPickedEventArgs(requestCode , true , null));
                    this.Finish();
                    task.ContinueWith(t => OnMediaPicked(t.Result));
                }
                #endregion Pick from Library Photo
            }
            if(requestCode == TAKE_IMAGE_REQUEST_CODE)
            {
                #region Capture photo from Camera
                if(resultCode == Result.Ok)
                {
                    if(Build.VERSION.SdkInt >= BuildVersionCodes.LollipopMr1)
                    {
                        OnMediaPicked(await GetMediaCameraAsync(this , requestCode , data?.Data));
                        this.Finish();
                    }
                    else
                    {
                        Task<MediaPickedEventArgs> task = GetMediaCameraAsync(this , requestCode , data?.Data);
                        this.Finish();
                        task.ContinueWith(t => OnMediaPicked(t.Result));
                    }
                }
                else if(resultCode == Result.Canceled)
                {
                    Task<MediaPickedEventArgs> task = TaskFromResult(new MediaPickedEventArgs(requestCode , true , null));
                    this.Finish();
                    task.ContinueWith(t => OnMediaPicked(t.Result));
                }
                #endregion Capture photo from Camera
            }
        }

        #endregion Override Base Function

        #region ContentResolver

        // A MemoryStream is returned through ToArray. Any other stream is copied into a new
        // MemoryStream whose initial capacity is size, and the capacity only presizes the buffer.
        // A size of 0 still copies the whole stream.
        private static Byte[] ReadFully(Stream input , int size)
        {
            if(input is MemoryStream)
            {
                return ((MemoryStream)input).ToArray();
            }
            else {
                using(MemoryStream ms = new MemoryStream(size))
                {
                    input.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }

        internal static event EventHandler<MediaPickedEventArgs> MediaPicked;

        // The handler is copied to a local first, so an unsubscribe between the null check and the
        // call cannot cause a null invocation. Handlers receive a null sender.
        private static void OnMediaPicked(MediaPickedEventArgs e)
        {
            // Only a local copy is read, so handlers added after this line miss this call.
            EventHandler<MediaPickedEventArgs> mediaPicked = MediaPicked;
            if(mediaPicked != null)
            {
                EventHandler<MediaPickedEventArgs> eventHandler = mediaPicked;
                eventHandler(null , e);
            }
        }

        // Returns an already completed task that holds result.
        private static Task<T> TaskFromResult<T>(T result)
        {
            TaskCompletionSource<T> tcs = new TaskCompletionSource<T>();
            tcs.SetResult(result);
            return tcs.Task;
        }
        // Returns false only when the request result contains Storage with a status other than
        // Granted. A granted check, or a result without the Storage key, returns true.
        private async Task<bool> RequestStoragePermission()
        {
            Plugin.Permissions.Abstractions.PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
            if(status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                if (BrasaRex.SAL.PrinoMex.Current.IsWriteLog)
                    System.Console.WriteLine("Does not have storage permission granted, requesting.");
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                if(results.ContainsKey(Plugin.Permissions.Abstractions.Permission.Storage) && results[Plugin.Permissions.Abstractions.Permission.Storage] != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    if (BrasaRex.SAL.PrinoMex.Current.IsWriteLog)
                        System.Console.WriteLine("Storage permission Denied.");
                    return false;
                }
            }
            return true;
        }

        // Replaces the activity's own Intent property with a content-picker intent for images.
        // SetAction changes the action from Pick to GetContent before the chooser is built. The
        // request code tells OnActivityResult whether to scan for a QR code.
        private void CreatePhotoIntent(bool isQRScanner = false)
        {
            Intent = new Intent(Intent.ActionPick);
            Intent.SetType("image/*");
            Intent.SetAction(Intent.ActionGetContent);
            StartActivityForResult(Intent.CreateChooser(Intent , "Select Picture") , (isQRScanner ? PICK_QR_IMAGE_REQUEST_CODE : PICK_IMAGE_REQUEST_CODE));
        }
        // Names the output file with the current tick count so each capture gets a new file. It
        // keeps the file in the static _file for OnActivityResult, and hands the camera a content
        // URI from the app's FileProvider with authority PackageName plus ".fileprovider".
        private void CreateCameraIntent()
        {
            CreateDirectoryForPictures();

            Intent = new Intent(MediaStore.ActionImageCapture);
            _file = new File(_dir , String.Format("myPhoto_{0}.jpg" , DateTime.Now.Ticks));
            Intent.PutExtra(MediaStore.ExtraOutput , AndroidX.Core.Content.FileProvider.GetUriForFile(this , PackageName + ".fileprovider" , _file));
            StartActivityForResult(Intent , TAKE_IMAGE_REQUEST_CODE);
        }

        // Points _dir at a "Dalviro" folder inside the public Pictures directory, and creates it
        // when it is missing. A failed Mkdirs is not reported.
        private void CreateDirectoryForPictures()
        {
            _dir = new File(
                System.IO.Path.Combine(Environment.GetExternalStoragePublicDirectory(Environment.DirectoryPictures).AbsolutePath , "Dalviro"));
            if(!_dir.Exists())
            {
                if(_dir.Mkdirs())
                {
                    if (BrasaRex.SAL.PrinoMex.Current.IsWriteLog)
                        System.Diagnostics.Debug.WriteLine("=====> mkdir success.");
                }
            }
        }
        #region Gallery / Camera Intents

        // Static, so the capture target survives across calls on this activity. It holds only the
        // most recent capture.
        public static File _file;
        public static File _dir;

        // The async lambda makes ContinueWith return a task of a task. The .Result call waits only
        // for the outer task, which is already complete, and returns the inner task. A null cursor
        // or an empty cursor yields event args with a null attachment.
        internal static Task<MediaPickedEventArgs> GetMediaImageAsync(Android.Content.Context context , int requestCode , Android.Net.Uri data)
        {
            TaskCompletionSource<Tuple<Android.Net.Uri , bool>> tcs = new TaskCompletionSource<Tuple<Android.Net.Uri , bool>>();
            tcs.SetResult(new Tuple<Android.Net.Uri , bool>(data , false));
            return tcs.Task.ContinueWith(async t =>
            {
                Attachment attachImage = new Attachment();
                Android.Net.Uri resultPath = t.Result.Item1;
                string[] array = null;
                // On LollipopMr1 and later only the Data column is requested. Before that, a null
                // projection returns all columns.
                if(Build.VERSION.SdkInt >= BuildVersionCodes.LollipopMr1)
                {
                    array = new string[]
                    {
                            MediaStore.Images.Media.InterfaceConsts.Data
                    };
                }
                ICursor cursor = context.ContentResolver.Query(resultPath , array , null , null , null);
                if(cursor == null || !cursor.MoveToNext())
                {
                    attachImage = null;
                }
                else
                {
                    attachImage.FileName = cursor.GetString(cursor.GetColumnIndex(OpenableColumns.DisplayName));
                    attachImage.FileSize = cursor.GetLong(cursor.GetColumnIndex(OpenableColumns.Size));
                    Stream stream = context.ContentResolver.OpenInputStream(resultPath);
                    attachImage.Data = ReadFully(stream , (int)attachImage.FileSize);

                    BitmapFactory.Options options = new BitmapFactory.Options();
                    options.InJustDecodeBounds = false;
                    options.InPurgeable = true;

                    using(Android.Graphics.Bitmap photo = (await Android.Graphics.BitmapFactory.DecodeByteArrayAsync(attachImage.Data , 0 , attachImage.Data.Length , options)))
                    {
                        if(photo != null)
                        {
                            Android.Gms.Common.Images.Size dimensions = new Android.Gms.Common.Images.Size((int)photo.GetBitmapInfo().Height , (int)photo.GetBitmapInfo().Width);
                            attachImage.OriginalHeight = dimensions.Height;
                            attachImage.OriginalWidth = dimensions.Width;
                            photo.Recycle();
                        }
                    }
                    stream.Close();
                    attachImage.IsPermission = true;
                    attachImage.URI = resultPath.ToString();
                    cursor.Close();
                    System.GC.Collect();
                }
                return new MediaPickedEventArgs(requestCode , false , attachImage);
            }).Result;
        }

        // Reads the capture at _file and subsamples it against the screen pixel size, using
        // integer division of one image side by one screen side. It then recompresses the image to
        // JPEG quality 90 in Data.
        internal static Task<MediaPickedEventArgs> GetMediaCameraAsync(Android.Content.Context context , int requestCode , Android.Net.Uri data)
        {
            TaskCompletionSource<Tuple<Android.Net.Uri , bool>> tcs = new TaskCompletionSource<Tuple<Android.Net.Uri , bool>>();
            tcs.SetResult(new Tuple<Android.Net.Uri , bool>(data , false));
            return tcs.Task.ContinueWith(t =>
            {
                Attachment attachment = new Attachment();
                attachment.IsPermission = true;

                Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                var contentUri = Android.Net.Uri.FromFile(_file);
                mediaScanIntent.SetData(contentUri);
                context.SendBroadcast(mediaScanIntent);

                int newXHeight = context.Resources.DisplayMetrics.HeightPixels;
                int newYWidth = context.Resources.DisplayMetrics.WidthPixels;
                BitmapFactory.Options options = new BitmapFactory.Options();
                options.InJustDecodeBounds = true;
                BitmapFactory.DecodeFile(_file.Path , options);
                var imageHeight = options.OutHeight;
                var imageWidth = options.OutWidth;

                int inSampleSize = 1;

                if(imageHeight > newXHeight || imageWidth > newYWidth)
                {
                    if(imageWidth > imageHeight)
                        inSampleSize = imageHeight / newXHeight;
                    else
                        inSampleSize = imageWidth / newYWidth;
                }

                options.InSampleSize = inSampleSize;
                options.InJustDecodeBounds = false;

                Bitmap image = BitmapFactory.DecodeFile(_file.Path , options);
                attachment.OriginalHeight = image.Height;
                attachment.OriginalWidth = image.Width;
                attachment.FileName = _file.Name;
                attachment.FileSize = image.ByteCount;
                attachment.URI = _file.Path;

                byte[] bitmapData;
                using(var ms = new MemoryStream())
                {
                    image.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg , 90 , ms);
                    bitmapData = ms.ToArray();
                    attachment.Data = bitmapData;
                    ms.Close();
                }

                System.GC.Collect();

                return new MediaPickedEventArgs(requestCode , false , attachment);
            });
        }



        // Reads the EXIF orientation from the stored file, and returns at once for 0 (unknown) or
        // 1 (already upright). Otherwise it decodes the full bitmap, applies the matching rotation
        // or mirror, and overwrites the same file as JPEG at quality 90.
        private static void EnsureImageOrientation(string filename)
        {
            int orientation;
            using(Stream inputStream = new BrasaRex.Droid.Services.FileService().OpenFileInput(filename))
            {
                orientation = getOrientation(inputStream);
            }
            if(orientation <= 1)
            {
                return;
            }
            Android.Graphics.Bitmap bmp;
            using(Stream inputStream = new BrasaRex.Droid.Services.FileService().OpenFileInput(filename))
            {
                bmp = global::Android.Graphics.BitmapFactory.DecodeStream(inputStream);
            }
            Android.Graphics.Matrix matrix = new Android.Graphics.Matrix();
            // Each case builds the transform for one EXIF orientation value, rotating first and
            // then mirroring where needed. Values outside 2 to 8 leave the file unchanged.
            switch (orientation)
            {
                case 2:
                    matrix.SetScale(-1 , 1);
                    break;
                case 3:
                    matrix.SetRotate(180);
                    break;
                case 4:
                    matrix.SetRotate(180);
                    matrix.PostScale(-1 , 1);
                    break;
                case 5:
                    matrix.SetRotate(90);
                    matrix.PostScale(-1 , 1);
                    break;
                case 6:
                    matrix.SetRotate(90);
                    break;
                case 7:
                    matrix.SetRotate(-90);
                    matrix.PostScale(-1 , 1);
                    break;
                case 8:
                    matrix.SetRotate(-90);
                    break;
                default:
                    return;
            }
            try
            {
                // The transformed bitmap uses the full source size. The source is recycled before
                // writing to free its memory.
                Android.Graphics.Bitmap oriented = Android.Graphics.Bitmap.CreateBitmap(bmp , 0 , 0 , bmp.Width , bmp.Height , matrix , true);
                bmp.Recycle();
                using(Stream outputStream = new BrasaRex.Droid.Services.FileService().OpenFileOutput(filename))
                {
                    oriented.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg , 90 , outputStream);
                }
            }
            catch (Java.Lang.OutOfMemoryError)
            {
            }
        }
        #endregion Gallery / Camera Intents
        #endregion ContentResolver

        #region Work for EXIF Android

        /**
         * Returns the Orientation EXIF tag value for a given JPEG stream. The returned value
         * can be one of:
         *
         *      1        2       3      4         5            6           7          8
         *
         *      888888  888888      88  88      8888888888  88                  88  8888888888
         *      88          88      88  88      88  88      88  88          88  88      88  88
         *      8888      8888    8888  8888    88          8888888888  8888888888          88
         *      88          88      88  88
         *      88          88  888888  888888
         *
         * The exif orientation defines how the image pixels should be oriented in order
         * to be properly displayed. E.g. a '6' means that the image's top row is the right
         * side, while the left column is the top.
         *
         * This method can return 0 if the orientation could not be determined.
        */
        public static int getOrientation(Stream stream)
        {
            // Returns 0 for a null stream.
            if(stream == null)
            {
                return 0;
            }

            // All JPEG streams should start with ffd8. Bail if it does not.
            var buf = new byte[8];
            int length = 0;

            // Reads two bytes at a time while the first byte is 0xFF. A fill byte, SOI (0xD8) or
            // 0x01 marker makes the loop read the next pair.
            while (read(stream , buf , 2) && (buf[0] & 0xff) == 0xff)
            {
                var marker = buf[1] & 0xff;

                // Markers between 0xd0 and 0xd9 do not have an explicit length.
                if(marker != 0xff && marker != 0xd8 && marker != 0x01)
                {
                    if(marker == 0xd9 || marker == 0xda)
                    { // EOI, SOS.
                      // Means there won't be an EXIF header. Bail.
                        return 0;
                    }

                    // Need to read 2 bytes to get the length.
                    if(!read(stream , buf , 2))
                    {
                        return 0;
                    }
                    // The segment length is a big-endian 16-bit value that counts its own two
                    // bytes.
                    length = pack(buf , 0 , 2 , false);
                    if(length < 2)
                    {
                        return 0;
                    }
                    // Subtract 2 to get the payload length.
                    length -= 2;

                    // An APP1 segment (0xE1) with at least six payload bytes is checked for the
                    // "Exif" signature followed by two zero bytes. A match leaves length set to
                    // the rest of the segment, which holds the TIFF data.
                    if(marker == 0xe1 && length >= 6)
                    {
                        if(!read(stream , buf , 6))
                        {
                            return 0;
                        }
                        length -= 6;
                        if(pack(buf , 0 , 4 , false) == 0x45786966 && // "Exif"
                             pack(buf , 4 , 2 , false) == 0x0000)
                        {
                            break;
                        }
                    }

                    // Skip over unknown headers or too small EXIF payloads?
                    try
                    {
                        // Any other segment's payload is read and discarded, and length is reset
                        // to 0. If no Exif segment was found, the check after the loop fails and
                        // the method returns 0.
                        if(!read(stream , new byte[length] , length))
                        {
                            return 0;
                        }
                    }
                    catch (System.IO.IOException)
                    {
                        return 0;
                    }
                    length = 0;
                }
            }

            // At least nine bytes of TIFF data are required. All offsets below are relative to the
            // start of the TIFF header.
            if(length > 8)
            {
                int offset = 0;
                var bytes = new byte[length];
                if(!read(stream , bytes , length))
                {
                    return 0;
                }

                // Check for the byte order of TIFF.
                var magic = pack(bytes , offset , 4 , false);
                // "II*\0" means little-endian and "MM\0*" means big-endian. Anything else is not a
                // valid TIFF header.
                if(magic != 0x49492A00 && magic != 0x4D4D002A)
                {
                    return 0;
                }
                bool littleEndian = (magic == 0x49492A00);

                // The IFD0 offset plus 2 moves past that IFD's 2-byte entry count. For example, an
                // offset of 8 gives count 10. The entry count is then read at offset 8, and the
                // entries start at 10.
                int count = pack(bytes , offset + 4 , 4 , littleEndian) + 2;
                if(count < 10 || count > length)
                {
                    return 0;
                }
                offset += count;
                length -= count;

                // Get the number of IFD entries.
                count = pack(bytes , offset - 2 , 2 , littleEndian);
                // Each IFD entry is 12 bytes. The search stops when the entries run out or fewer
                // than 12 bytes remain.
                while (count-- > 0 && length >= 12)
                {
                    // Look for the tag 0x0112 (Orientation).
                    magic = pack(bytes , offset , 2 , littleEndian);
                    if(magic == 0x0112)
                    {
                        // The orientation value is the 16-bit number at byte 8 of the entry, which
                        // is where a SHORT value sits in a TIFF entry.
                        int orientation = pack(bytes , offset + 8 , 2 , littleEndian);
                        return orientation;
                    }
                    offset += 12;
                    length -= 12;
                }
            }

            return 0;
        }

        // Combines length bytes into an int. Big-endian reads forwards from offset, and
        // little-endian starts at the last byte and reads backwards. For example, bytes 0x12 0x34
        // give 0x1234 big-endian and 0x3412 little-endian.
        private static int pack(byte[] bytes , int offset , int length , bool littleEndian)
        {
            int step = 1;
            if(littleEndian)
            {
                offset += length - 1;
                step = -1;
            }

            int value = 0;
            while (length-- > 0)
            {
                value = (value << 8) | (bytes[offset] & 0xFF);
                offset += step;
            }
            return value;
        }

        // True only when a single Read call returns exactly length bytes. A short read or an
        // IOException gives false, and the callers then return 0.
        private static bool read(Stream stream , byte[] buf , int length)
        {
            try
            {
                return stream.Read(buf , 0 , length) == length;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }
        #endregion


        #region Checking Playstore Upto Date
        // Returns true only on ConnectionResult.Success, with msg cleared. A user-resolvable error
        // fills msg with the Play services error string. Any other error uses a fixed message.
        public bool IsPlayServicesAvailable(ref string msg)
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if(resultCode != ConnectionResult.Success)
            {
                if(GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    msg = GoogleApiAvailability.Instance.GetErrorString(resultCode);
                else
                {
                    msg = "Sorry, this device is not supported";
                }
                return false;
            }
            else
            {
                msg = "";
                return true;
            }
        }
        #endregion Checking Playstate Upto Date

        #region Sensor Light 
        // Copies the first reading value into both the field and the static
        // PrinoMex.CurrentLightSensorValue. For a light sensor, that value is the light level in
        // lux.
        public void OnSensorChanged(SensorEvent s)
        {
            s.Sensor = sensorService.GetDefaultSensor(SensorType.Light);
            lightSensorValue = s.Values[0];
            BrasaRex.SAL.PrinoMex.CurrentLightSensorValue = lightSensorValue;
        }

        // Accuracy changes are ignored. The interface requires this method anyway.
        public void OnAccuracyChanged(global::Android.Hardware.Sensor sensor , [GeneratedEnum] SensorStatus accuracy)
        {
        }
        #endregion Sensor Light 

    }

}
