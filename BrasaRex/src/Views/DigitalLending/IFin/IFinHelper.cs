using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.UIPatching;
using BrasaRex.Views.DigitalLending.Custom;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.IFin
{
    /// <summary>
    /// Shared helpers of the iFin (personal loan) pages: analytics tags, the list-of-value lookups,
    /// field checks, the draft kept in SQLite (encrypted, with a CRC16 code over the plain JSON)
    /// and the draft save on the server.
    /// </summary>
    public static class IFinHelper
    {
        private const string ChecksumSecret = "IFin";
        private const string PDPADraftID = "PDPA";

        #region Analytics
        /// <summary>
        /// "iFINNEW" for the new-customer e-signature flow, "ApplyIFin" for existing customers.
        /// </summary>
        public static string GetCurrentFlowTag()
        {
            return IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer ? "iFINNEW" : "ApplyIFin";
        }

        public static void TagPostEvent(string tagName, string tagValue)
        {
            PrinoMex.Current.PostEvent(GetCurrentFlowTag(), tagName, tagValue);
        }

        public static void TagPostElement(string elementId, string value = "Y")
        {
            PrinoMex.Current.PostElement(GetCurrentFlowTag(), elementId, value);
        }

        public static void TagPostPageView(string pageName)
        {
            _ = PrinoMex.Current.PostPageViewIFin(pageName, GetCurrentFlowTag());
        }

        /// <summary>
        /// The page is named by its Title, or by its class when it has none; flowTag, when given,
        /// replaces the current flow tag.
        /// </summary>
        public static void TagPostPageView(Page page, string flowTag = null)
        {
            string pageName = IsNoValue(page?.Title) ? page?.GetType().Name : page.Title;
            _ = PrinoMex.Current.PostPageViewIFin(pageName, flowTag ?? GetCurrentFlowTag());
        }
        #endregion

        #region Values
        public static bool IsNoValue(string str)
        {
            return Helper.IsNoValue(str);
        }

        public static string Trim(string str)
        {
            return Helper.Trim(str);
        }

        public static string ObjToStr(object obj)
        {
            return Helper.ObjToStr(obj);
        }

        public static void AddChild(Grid grid, View view, int row, int column, int rowspan, int columnspan)
        {
            Car4Cash.Car4CashHelper.AddChild(grid, view, row, column, rowspan, columnspan);
        }

        public static string IFinSerialize(object data)
        {
            return JsonConvert.SerializeObject(data);
        }

        public static string Encrypt(string plainText)
        {
            return SyrorelIdentity.Current.EncryptName(plainText);
        }

        public static string Decrypt(string encryptedText)
        {
            return SyrorelIdentity.Current.DecryptName(encryptedText);
        }

        /// <summary>
        /// CRC16-CCITT (polynomial 0x1021, start 0xFFFF) over the UTF-8 text followed by the iFin
        /// secret, as four hex digits.
        /// </summary>
        public static string IFinCalculateChecksum(string data)
        {
            return CalcCRC16((data ?? string.Empty) + ChecksumSecret);
        }

        /// <summary>
        /// CRC16 over the JSON of the request, as sent with the application.
        /// </summary>
        public static string CheckSumCRC16(object request)
        {
            return CalcCRC16(IFinSerialize(request));
        }

        private static string CalcCRC16(string input)
        {
            ushort value = 0xFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(input))
            {
                value ^= (ushort)(b << 8);
                for (int i = 0; i < 8; i++)
                {
                    value = (value & 0x8000) != 0 ? (ushort)((value << 1) ^ 0x1021) : (ushort)(value << 1);
                }
            }
            return value.ToString("X4");
        }

        public static bool IFinCheckIsError(string errorCode)
        {
            return new BaseEntity { ErrorCode = errorCode }.IsError();
        }

        public static string GetIdentificationChannel(IdentificationChannel channel)
        {
            return channel == IdentificationChannel.none ? string.Empty : channel.ToString().ToUpperInvariant();
        }

        /// <summary>
        /// Ten digits are shown as a mobile number, anything else as a home number.
        /// </summary>
        public static string GetFormatTelephone(string telephone)
        {
            string digits = Regex.Replace(telephone ?? string.Empty, "[^0-9]", "");
            return digits.Length == 10 ? Helper.FormatMobile(digits) : Helper.FormatHome(digits);
        }
        #endregion

        #region System config and list of values
        /// <summary>
        /// Reads an iFin system setting. The list fetched from the server is kept on IFinModel;
        /// useCache false fetches it again.
        /// </summary>
        public static async Task<string> GetSysConfigValue(string configName, bool useCache = true)
        {
            var configList = IFinModel.Instance.IFinSystemConfigList;
            if (!useCache || configList?.Configs == null || configList.Configs.Count == 0)
            {
                configList = await PrinoMex.Current.Connection.IFinSystemConfig();
                if (configList == null || configList.IsError())
                {
                    return null;
                }
                IFinModel.Instance.IFinSystemConfigList = configList;
            }
            return configList.Configs?.FirstOrDefault(c => c.ConfigName == configName)?.ConfigValue;
        }

        private static IEnumerable<ListOfValueEntity> GetLovList(string lovType)
        {
            var list = IFinSaveDraftModel.Instance.IFInLOV;
            if (list == null || list.Count == 0)
            {
                list = IFinModel.Instance.IFInLOV;
            }
            return (list ?? new ListOfValueList()).Where(x => x.ListOfValueType == lovType);
        }

        /// <summary>
        /// Names of the values of one type, in their Order when sortByOrder is set; isSelect puts
        /// title first.
        /// </summary>
        public static List<string> GetListLovName(string lovType, bool isSelect = false, string title = null, bool sortByOrder = true)
        {
            var values = GetLovList(lovType);
            if (sortByOrder)
            {
                values = values.OrderBy(x => x.Order);
            }
            var names = values.Select(x => x.ListOfValueName).ToList();
            if (isSelect)
            {
                names.Insert(0, title);
            }
            return names;
        }

        /// <summary>
        /// The names with an empty first entry, so that a picker starts with nothing chosen.
        /// </summary>
        public static List<string> GetListLovNameAddEmpty(string lovType)
        {
            return GetListLovName(lovType, true, string.Empty);
        }

        public static ListOfValueEntity GetLov(string name, string lovType)
        {
            return GetLovList(lovType).FirstOrDefault(x => x.ListOfValueName == name || x.Description == name);
        }

        public static string GetLovId(string name, string lovType)
        {
            return GetLov(name, lovType)?.ListOfValueID;
        }
        #endregion

        #region Address pickers
        public static void LoadPickerOfProvince(PickerPatching objPicker, List<DGLProvinceEntity> dataList, bool isAddPleaseSelect = false)
        {
            Helper.LoadPickerOfProvince(objPicker, dataList, isAddPleaseSelect);
        }

        public static void LoadPickerOfDistrict(PickerPatching objPicker, DGLProvinceEntity provinceObj, bool isAddPleaseSelect = false)
        {
            Helper.LoadPickerOfDistrict(objPicker, provinceObj, isAddPleaseSelect);
        }

        public static void LoadPickerOfSubDistrict(PickerPatching objPicker, DGLDistrictEntity districtObj, bool isAddPleaseSelect = false)
        {
            Helper.LoadPickerOfSubDistrict(objPicker, districtObj, isAddPleaseSelect);
        }

        public static void LoadPickerOfZipCode(PickerPatching objPicker, DGLSubDistrictEntity subDistrictObj, bool isAddPleaseSelect = false)
        {
            Helper.LoadPickerOfZipCode(objPicker, subDistrictObj, isAddPleaseSelect);
        }

        public static DGLProvinceEntity GetProvince(List<DGLProvinceEntity> dataList, string key, bool isByCode = false)
        {
            return Helper.GetProvince(dataList, key, isByCode);
        }

        public static DGLDistrictEntity GetDistrict(DGLProvinceEntity provinceObj, string key, bool isByCode = false)
        {
            return Helper.GetDistrict(provinceObj, key, isByCode);
        }

        public static DGLSubDistrictEntity GetSubDistrict(DGLDistrictEntity districtObj, string key, bool isByCode = false)
        {
            return Helper.GetSubDistrict(districtObj, key, isByCode);
        }

        public static DGLZipCodeEntity GetZipCode(DGLSubDistrictEntity subDistrictObj, string key, bool isByCode = false)
        {
            return Helper.GetZipCode(subDistrictObj, key, isByCode);
        }
        #endregion

        #region Field checks
        public static bool ValidateNotNull(SyrorelEntryLineColor entry) => Helper.ValidateNotNull(entry);
        public static bool ValidateNotNull(SyrorelBindablePicker picker) => Helper.ValidateNotNull(picker);
        public static bool ValidateNotNull(DglEntryLineColor entry) => Helper.ValidateNotNull(entry);
        public static bool ValidateNotNull(DglBindablePicker picker) => Helper.ValidateNotNull(picker);
        public static bool ValidateNotNullWithoutRedLine(SyrorelEntryLineColor entry) => Helper.ValidateNotNullWithoutRedLine(entry);
        public static bool ValidateNotNullWithoutRedLine(SyrorelBindablePicker picker) => Helper.ValidateNotNullWithoutRedLine(picker);
        public static bool ValidateNotNullWithoutRedLine(DglEntryLineColor entry) => Helper.ValidateNotNullWithoutRedLine(entry);
        public static bool ValidateNotNullWithoutRedLine(DglBindablePicker picker) => Helper.ValidateNotNullWithoutRedLine(picker);

        public static bool ValidateEmail(SyrorelEntryLineColor entry) => Helper.ValidateEmail(entry);
        public static bool ValidateEmail(DglEntryLineColor entry) => Mark(c => entry.ModeLineColor = c, ValidateEmailIFin(entry.Text));

        public static bool ValidateEmailIFin(string email)
        {
            return Regex.IsMatch(Trim(email) ?? string.Empty, @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
        }

        /// <summary>
        /// A Thai name holds Thai letters, spaces and dots only; an English one Latin letters,
        /// spaces, dots and hyphens.
        /// </summary>
        public static bool IsLanguageName(string name, bool isThai)
        {
            if (IsNoValue(name))
            {
                return false;
            }
            return Regex.IsMatch(name, isThai ? @"^[\u0E01-\u0E4F\s.]+$" : @"^[A-Za-z\s.\-]+$");
        }

        /// <summary>
        /// Keeps the new text when it is empty or a valid name in the language, else the old text;
        /// ResultValue holds the text to show.
        /// </summary>
        public static ResultEntity CheckLanguageName(string newText, string oldText, bool isThai)
        {
            bool valid = string.IsNullOrEmpty(newText) || IsLanguageName(newText, isThai);
            return new ResultEntity { Result = valid, ResultValue = valid ? newText : oldText };
        }

        public static bool IsNumberOnly(string text)
        {
            return !string.IsNullOrEmpty(text) && text.All(c => c >= '0' && c <= '9');
        }

        public static ResultEntity CheckNumberOnly(string newText, string oldText)
        {
            bool valid = string.IsNullOrEmpty(newText) || IsNumberOnly(newText);
            return new ResultEntity { Result = valid, ResultValue = valid ? newText : oldText };
        }

        /// <summary>
        /// A laser code is two letters and ten digits, with or without the dashes of "AB1-1234567-12".
        /// </summary>
        public static bool ValidateLaserIDPattern(string laserID)
        {
            return Regex.IsMatch(laserID ?? string.Empty, @"^[A-Za-z]{2}[0-9]-?[0-9]{7}-?[0-9]{2}$");
        }

        /// <summary>
        /// The digits of the text, without separators.
        /// </summary>
        public static string ValidatePhoneNumber(string telephone)
        {
            return Regex.Replace(telephone ?? string.Empty, "[^0-9]", "");
        }

        private static bool IsMobileNumber(string text) => Regex.IsMatch(ValidatePhoneNumber(text), "^0[689][0-9]{8}$");

        private static bool IsHomeNumber(string text) => Regex.IsMatch(ValidatePhoneNumber(text), "^0[1-57][0-9]{7}$");

        /// <summary>
        /// Turns the field's line red when the check failed.
        /// </summary>
        private static bool Mark(Action<ColorLineEntry> setLine, bool valid)
        {
            if (!valid)
            {
                setLine(ColorLineEntry.Red);
            }
            return valid;
        }

        public static bool ValidateThaiFont(SyrorelEntryLineColor entry) => Mark(c => entry.ModeLineColor = c, IsLanguageName(Trim(entry.Text), true));
        public static bool ValidateThaiFont(DglEntryLineColor entry) => Mark(c => entry.ModeLineColor = c, IsLanguageName(Trim(entry.Text), true));

        public static bool ValidatePhoneNumber(SyrorelEntryLineColor entry) => Mark(c => entry.ModeLineColor = c, IsMobileNumber(entry.Text) || IsHomeNumber(entry.Text));
        public static bool ValidatePhoneNumber(DglEntryLineColor entry) => Mark(c => entry.ModeLineColor = c, IsMobileNumber(entry.Text) || IsHomeNumber(entry.Text));
        public static bool IFin_ValidateMobileNumber(SyrorelEntryLineColor entry) => Mark(c => entry.ModeLineColor = c, IsMobileNumber(entry.Text));
        public static bool IFin_ValidateMobileNumber(DglEntryLineColor entry) => Mark(c => entry.ModeLineColor = c, IsMobileNumber(entry.Text));
        public static bool IFin_ValidateBothPhoneNumber(SyrorelEntryLineColor entry) => ValidatePhoneNumber(entry);
        public static bool IFin_ValidateBothPhoneNumber(DglEntryLineColor entry) => ValidatePhoneNumber(entry);
        public static bool ValidateBothPhoneNumber_FixDefect(this SyrorelEntryLineColor entry) => ValidatePhoneNumber(entry);
        public static bool ValidateBothPhoneNumber_FixDefect(this DglEntryLineColor entry) => ValidatePhoneNumber(entry);
        public static bool ValidateHomeNumber_FixDefect(this SyrorelEntryLineColor entry) => Mark(c => entry.ModeLineColor = c, IsHomeNumber(entry.Text));
        public static bool ValidateHomeNumber_FixDefect(this DglEntryLineColor entry) => Mark(c => entry.ModeLineColor = c, IsHomeNumber(entry.Text));

        private static bool IsLengthBetween(string text, int maxLength, int minLength)
        {
            int length = Trim(text)?.Length ?? 0;
            return length >= minLength && length <= maxLength;
        }

        public static bool ValidateMaxLengthWithoutRedLine(SyrorelEntryLineColor entry, int maxLength, int minLength) => IsLengthBetween(entry.Text, maxLength, minLength);
        public static bool ValidateMaxLengthWithoutRedLine(DglEntryLineColor entry, int maxLength, int minLength) => IsLengthBetween(entry.Text, maxLength, minLength);

        private static bool IsAmountUpTo(string text, decimal maxValue)
        {
            decimal value;
            return decimal.TryParse((text ?? string.Empty).Replace(",", ""), out value) && value <= maxValue;
        }

        public static bool ValidateIncomeMaxLengthWithoutRedLine(SyrorelEntryLineColor entry, decimal maxValue) => IsAmountUpTo(entry.Text, maxValue);
        public static bool ValidateIncomeMaxLengthWithoutRedLine(DglEntryLineColor entry, decimal maxValue) => IsAmountUpTo(entry.Text, maxValue);
        #endregion

        #region Alerts
        public static async Task ShowErrorDisplayAlert(Page page, BaseEntity result, bool logErr = true)
        {
            if (logErr)
            {
                Helper.DebugError(page, new Exception($"{result?.ErrorCode} {result?.ErrorMessage}"));
            }
            await ErrorUtils.ShowErrorDialog(page, result);
        }

        public static async Task ShowErrorStringDisplayAlert(Page page, string message)
        {
            await page.DisplayAlert("", message, IFinResources.ifin_alert_message_ok);
        }

        /// <summary>
        /// Tells that the loan service cannot be used now; isBackToMainMenu then returns to the
        /// first page.
        /// </summary>
        public static async Task ShowServiceAvailableDisplayAlert(Page page, BaseEntity result, bool isBackToMainMenu = true)
        {
            await ErrorUtils.ShowErrorDialog(page, result);
            if (isBackToMainMenu)
            {
                await page.Navigation.PopToRootAsync();
            }
        }
        #endregion

        #region Draft
        private static IFinModel.IFinDraftDatabase NewDraftRow(string draftId, int lastSavePoint, object model)
        {
            string json = IFinSerialize(model);
            return new IFinModel.IFinDraftDatabase
            {
                DraftID = draftId ?? string.Empty,
                SaveData = Encrypt(json),
                LastSavePoint = lastSavePoint,
                SaveDraftDate = DateTime.Now,
                Code = IFinCalculateChecksum(json)
            };
        }

        /// <summary>
        /// Stores the draft model in SQLite, replacing the row of the same draft id.
        /// </summary>
        public static bool SaveSQLiteData(string draftId, int lastSavePoint, IFinSaveDraftModel model)
        {
            return new IFinDataAccess().ConnectDBUpdateItem(NewDraftRow(draftId, lastSavePoint, model));
        }

        public static void SaveDraftData(int lastSavePoint)
        {
            IFinModel.Instance.LatestSavePoint = lastSavePoint;
            SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
        }

        public static void SaveDraftData(DraftStepData_item step)
        {
            SaveDraftData((int)step);
        }

        private static IEnumerable<IFinModel.IFinDraftDatabase> GetDraftRows()
        {
            return new IFinDataAccess().ConnectDBGetItems().Where(d => d.DraftID != PDPADraftID);
        }

        public static string GetDraftIDFromSQLite()
        {
            return GetDraftRows().OrderBy(d => d.SaveDraftDate).LastOrDefault()?.DraftID;
        }

        /// <summary>
        /// The highest save point stored for the current draft, 0 when none is stored.
        /// </summary>
        public static int GetLastSavePointFromSQLite(Page page)
        {
            try
            {
                return GetDraftRows().Where(d => d.DraftID == IFinModel.Instance.DraftId).Select(d => d.LastSavePoint).DefaultIfEmpty(0).Max();
            }
            catch (Exception ex)
            {
                Helper.DebugError(page, ex);
                return 0;
            }
        }

        public static void DeleteAllDraft()
        {
            var dataAccess = new IFinDataAccess();
            foreach (var row in GetDraftRows().ToList())
            {
                dataAccess.ConnectDBDeleteItem(row.ID);
            }
            IFinModel.Instance.DraftId = string.Empty;
            IFinModel.Instance.LatestSavePoint = 0;
        }

        /// <summary>
        /// Clears the draft in memory and the customer's draft images.
        /// </summary>
        public static void DeleteDraftFile(string custId)
        {
            IFinDraftModel.Current.Clear();
            if (IsNoValue(custId))
            {
                return;
            }
            var fileService = DependencyService.Get<IFileService>();
            foreach (var file in fileService.FileList(custId, "jpg"))
            {
                fileService.DeleteFile(file);
            }
        }

        /// <summary>
        /// Saves the draft on the server and then in SQLite. A failed save shows the error and,
        /// when isBackToMainMenu is set, returns to the first page. Returns whether it was saved.
        /// </summary>
        public static async Task<bool> IFinSaveDraft(Page iPage, bool isBackToMainMenu = true, string draftId = null, int lastSavePoint = 0,
            IFinSaveDraftModel modelIFin = null, double? loanRequestAmt = null, int? loanTerm = null, int? loanInstallment = null, double? loanInterestRate = null)
        {
            draftId = draftId ?? IFinModel.Instance.DraftId;
            modelIFin = modelIFin ?? IFinSaveDraftModel.Instance;
            try
            {
                ResultEntity result = await PrinoMex.Current.Connection.IFinSaveDraftData(draftId, lastSavePoint, loanRequestAmt, loanTerm, loanInstallment, loanInterestRate);
                if (result == null || result.IsError())
                {
                    await ShowErrorDisplayAlert(iPage, result ?? new ResultEntity { ErrorCode = "-1" });
                    if (isBackToMainMenu)
                    {
                        await iPage.Navigation.PopToRootAsync();
                    }
                    return false;
                }
                IFinModel.Instance.LatestSavePoint = lastSavePoint;
                SaveSQLiteData(draftId, lastSavePoint, modelIFin);
                return true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(iPage, ex);
                await ErrorUtils.ShowErrorDialog(iPage, ex);
                return false;
            }
        }
        #endregion

        #region E-signature
        /// <summary>
        /// Gives the e-signature data a new GUID when it has none.
        /// </summary>
        public static void SetESignSaveAllDataModelGUID()
        {
            var model = IFinSaveDraftModel.Instance.ESignSaveAllDataModel;
            if (IsNoValue(model.GUID))
            {
                model.GUID = Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// Closes the identity request of this application at the NDID service.
        /// </summary>
        public static async Task CloseRequestNDIDAsync(Page page)
        {
            var model = IFinSaveDraftModel.Instance.ESignSaveAllDataModel;
            ResultEntity result = await PrinoMex.Current.Connection.CloseRequest((int?)model.Transaction_ID, model.GUID);
            if (result == null || result.IsError())
            {
                Helper.DebugError(page, new Exception($"CloseRequest {result?.ErrorCode} {result?.ErrorMessage}"));
            }
        }

        /// <summary>
        /// Fetches the terms page of a subtype and saves a picture of it to the photo album, after
        /// giving it delayTime milliseconds to load. Returns whether it was saved.
        /// </summary>
        public static async Task<bool> DownloadTermAndCon(int module, int subType, string language, int width = 1024, string imageType = "jpg", int delayTime = 100)
        {
            try
            {
                var content = await PrinoMex.Current.Connection.IFinESigGetContentTermAndCond(subType.ToString(), language ?? "TH");
                if (content == null || content.IsError())
                {
                    return false;
                }
                string url = string.Equals(language, "en", StringComparison.OrdinalIgnoreCase) ? content.HTMLPathEN : content.HTMLPathTH;
                var webView = new WebView { Source = url, WidthRequest = width };
                // The web view is on no page, so nothing lays it out: it is laid out here at its width and the
                // screen's height, as a page would, for its picture to have a size.
                webView.Layout(new Rectangle(0, 0, width, DeviceInfo.Current.ScreenHeight));
                await Task.Delay(delayTime);
                string path = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(webView);
                return !IsNoValue(path);
            }
            catch (Exception ex)
            {
                Helper.DebugError(null, ex);
                return false;
            }
        }

        /// <summary>
        /// Starts the iFin application of a customer without an account: checks that the loan
        /// service is open and opens the iFin page.
        /// </summary>
        public static async Task GotoNewCustomerFlowAsync(Page currentPage)
        {
            ResultEntity available = await PrinoMex.Current.Connection.DGLLoan_ServiceAvailable();
            if (available.IsError())
            {
                await ShowServiceAvailableDisplayAlert(currentPage, available, false);
                return;
            }
            IFinModel.Instance.DraftId = GetDraftIDFromSQLite();
            await NavigationUtils.PushPageWithoutTabBar(currentPage, new IFinPage());
        }
        #endregion
    }
}
