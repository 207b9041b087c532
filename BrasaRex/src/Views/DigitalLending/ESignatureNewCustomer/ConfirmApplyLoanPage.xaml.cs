/*
 * Runs the confirmation step of the new-customer e-signature loan flow: it shows the consent text
 * and a step bar, and the next button walks the draft through savepoints 17, 18 and 19 before
 * opening ConfirmNCBCapturePage. NextButton_OnClicked may fetch NCB consent, saves savepoint 17,
 * then either starts the face liveness service or, when the stored savepoint is already past that
 * stage, calls SkipLiveness directly. The liveness callback uploads the best face image for
 * comparison and on success also continues into SkipLiveness. SkipLiveness saves savepoint 18,
 * adds or modifies the customer record depending on whether a CIF number exists, and saves
 * savepoint 19. Request data comes from the shared singletons IFinSaveDraftModel.Instance and
 * IFinModel.Instance, and page flags stop the button handler and the liveness callback from
 * running twice.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO.DigitalLending.ESignature;
using BrasaRex.DTO.ResultCenter;
using BrasaRex.DTO.ListOfValue;
using static BrasaRex.DTO.ResultEntity;
using BrasaRex.Views.DigitalLending.Models.Notification;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer;
using BrasaRex.Views.DigitalLending.CustomView;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NCB;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmApplyLoanPage : ContentPage
    {
        /// <summary>
        /// Savepoint read back from SQLite at the start of each step; comparing it with 17, 18 and
        /// 19 lets a resumed draft skip the steps it has already finished.
        /// </summary>
        private int lastedSavePointResumePage = 0;
        /// <summary>
        /// Set by OnScrolled once the view is within 21 units of its bottom; nothing in this page
        /// sets it back to false.
        /// </summary>
        private bool isEndScrolled = false;
        private bool isEnableButton = false;
        /// <summary>
        /// Re-entry guard for NextButton_OnClicked. It is cleared in that handler's finally block,
        /// so a second tap is ignored only while the first one is still awaiting.
        /// </summary>
        private bool nextButtonClicked = false;
        /// <summary>
        /// Set on the first OnAppearing. Until then CheckEnableButton returns early, so scroll
        /// events raised while the page is being built cannot change the button state.
        /// </summary>
        private bool isLoaded = false;
        /// <summary>
        /// Marks that a liveness result is being handled. It is set when the callback accepts a
        /// result and cleared on the retryable failure paths so that a new liveness run can start.
        /// It stays set after a successful comparison or after navigating to the unsuccess page,
        /// which stops the alert handlers and the next button from restarting liveness.
        /// </summary>
        private bool livenessResponseReceived = false;
        private bool livenessReult = false;
        /// <summary>
        /// Backing fields for the bindable text properties that follow.
        /// </summary>
        private string titleText;
        private string textNormal1;
        private string textNormal2;
        private string textBold1;
        private string textBold2;

        /// <summary>
        /// Each text property raises OnPropertyChanged with its own name so XAML bindings refresh;
        /// the constructor makes the page its own BindingContext. The name string must match the
        /// property name exactly, or bound controls will not update.
        /// </summary>
        public string TextBold2
        {
            set
            {
                textBold2 = value;
                OnPropertyChanged("TextBold2");
            }
            get
            {
                return textBold2;
            }
        }
        public string TextBold1
        {
            set
            {
                textBold1 = value;
                OnPropertyChanged("TextBold1");
            }
            get
            {
                return textBold1;
            }
        }

        public string TextNormal1
        {
            set
            {
                textNormal1 = value;
                OnPropertyChanged("TextNormal1");
            }
            get
            {
                return textNormal1;
            }
        }
        public string TextNormal2
        {
            set
            {
                textNormal2 = value;
                OnPropertyChanged("TextNormal2");
            }
            get
            {
                return textNormal2;
            }
        }
        public string TitleText
        {
            set
            {
                titleText = value;
                OnPropertyChanged("TitleText");
            }
            get
            {
                return titleText;
            }
        }
        /// <summary>
        /// Only this setter raises the change notification. It does not compare old and new values,
        /// so assigning the same value still notifies.
        /// </summary>
        public bool IsEnableButton
        {
            set
            {
                isEnableButton = value; OnPropertyChanged("IsEnableButton");
            }
            get
            {
                return isEnableButton;
            }
        }
        /// <summary>
        /// Holds the savepoint number last passed to IFinSaveDraft. Each save call assigns it
        /// inline, as in lastSavePoint = 18, so the field and the argument always match.
        /// </summary>
        private int lastSavePoint = 19;
        /// <summary>
        /// Pause in milliseconds between polls of the customer-add interval endpoint.
        /// </summary>
        private int delayCheckRequest = 5000;
        /// <summary>
        /// Builds the controls synchronously, then fills the text from a background task that hands
        /// every control change back to the main thread.
        /// </summary>
        public ConfirmApplyLoanPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // Six steps with step 4 current; Add_StepBarControl marks steps 1 to 4 as active.
                Add_StepBarControl(6, 4, Custom.StepBarControl.StyleType.ActiveChecked);
                // Binding the page to itself lets the XAML bind to TitleText, TextBold1 and the
                // other properties declared above.
                BindingContext = this;
                Task.Run(async () =>
                {
                    try
                    {

                        // Set on the background thread, so the property-changed event is raised
                        // there, before the main-thread block below reads the value in
                        // UpdateContent.
                        TextBold1 = "สร้างและใช้ลายมือชื่ออิเล็กทรอนิกส์ เพื่อ";
                        // Visibility, font and label changes must run on the UI thread, so the
                        // rest of the setup is queued there.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                // The branches differ only in how the font family is named: iOS
                                // uses the font's family name, while the other branch addresses
                                // the bundled .ttf asset with a '#family' suffix, the form
                                // Xamarin.Forms accepts on Android.
                                if (Device.RuntimePlatform == Device.iOS)
                                {
                                    TermIOS.IsVisible = true;
                                    TermAndriod.IsVisible = false;
                                    TermTextNormal.FontSize = 17;
                                    TermTextNormal.FontFamily = "DalviroCondensed";

                                    TermTextBold.FontSize = 17;
                                    TermTextBold.FontFamily = "DalviroCondensedBold";
                                }
                                else
                                {
                                    TermIOS.IsVisible = true;
                                    TermAndriod.IsVisible = false;
                                    TermTextNormal.FontSize = 17;
                                    TermTextNormal.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";

                                    TermTextBold.FontSize = 17;
                                    TermTextBold.FontFamily = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
                                }
                                // ShowDataByCustomerMetrix must run first because it sets
                                // TextNormal1, which UpdateContent copies into the labels; in the
                                // reverse order the normal-text label would receive null.
                                ShowDataByCustomerMetrix();
                                UpdateContent();
                            }
                            catch (Exception e)
                            {
                                Helper.DebugError(this, e);
                            }
                        });
                    }
                    catch (Exception e)
                    {
                        Helper.DebugError(this, e);
                    }
                });
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the page still opens, possibly without the
                // step bar or text.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Builds one DataModel per step number and adds the bar, followed by a 10-unit spacer, to
        /// StackStatusBar. With totalStep 6 and iActive 4, items 1 to 4 get IsActive, only item 4
        /// gets IsCurrentStep, and items 5 and 6 stay inactive. Every item shares the same title
        /// resource.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, Custom.StepBarControl.StyleType styleX)
        {
            List<BrasaRex.Views.DigitalLending.Custom.StepBarControl.DataModel> dataX = new List<Custom.StepBarControl.DataModel>();
            string titleActive = BrasaRex.Resources.IFinResources.ifinconfirminformation_regis_confirm_button;
            for (int i = 1; i <= totalStep; i++)
            {
                // The "#" format writes the digits of i, so 1 becomes "1". Zero would format as an
                // empty string, but the loop starts at 1.
                dataX.Add(new Custom.StepBarControl.DataModel()
                {
                    IsActive = i <= iActive,
                    IsCurrentStep = i == iActive,
                    DisplayNumber = $"{i:#}",
                    DisplayTitle = titleActive
                });
            }
            StackStatusBar.Children.Add(new Custom.StepBarControl(dataX, styleX));
            StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
        }

        /// <summary>
        /// Copies the bound texts into the two term labels and joins them with one space for the
        /// Content label. string.Format turns a null argument into an empty string, so a missing
        /// part leaves only the separator.
        /// </summary>
        private void UpdateContent() {
            TermTextNormal.Text = TextNormal1;
            TermTextBold.Text = TextBold1;
            Content.Text = string.Format("{0} {1}",TextNormal1,TextBold1);
        }

        /// <summary>
        /// Sets the title and the opening normal text, then adds a bullet view with three resource
        /// strings in the order added. It appends to stackBullet, so calling it again would add a
        /// second list.
        /// </summary>
        private void ShowDataByCustomerMetrix()
        {
            List<string> _list = new List<string>();
            TitleText = BrasaRex.Resources.IFinResources.esig_confirmapplyloanandopenaccountonline;

            TextNormal1 = "ข้าพเจ้าตกลงให้ทางธนาคาร";
            _list.Add(BrasaRex.Resources.IFinResources.esig_confirmapplyloan_text1);
            _list.Add(BrasaRex.Resources.IFinResources.esig_new_confirmapplyloan_text2);
            _list.Add(BrasaRex.Resources.IFinResources.esig_confirmapplyloan_text3);
            SetBulletWithText setBulletWithText = new SetBulletWithText(_list);
            stackBullet.Children.Add(setBulletWithText);
        }
        /// <summary>
        /// Asks the server for the navigation state using the applicant's ID number. On success it
        /// stores ResultValue, with null replaced by an empty string, in the draft model and
        /// returns true. On error it opens the unsuccess page or shows an alert and returns false.
        /// The finally block removes the waiting sign on every path, including exceptions.
        /// </summary>
        private async Task<bool> GetNavigationSearch()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                ResultEntity resultNavigationSearch = await PrinoMex.Current.Connection.NewESignatureNavigationSearch(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No);
                if (resultNavigationSearch.IsError())
                {
                    // The server result decides between a full unsuccess page, which replaces the
                    // stack, and an alert that keeps the user on this page.
                    if (resultNavigationSearch.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignature.ESignatureNDIDUnsuccessPage(resultNavigationSearch), 1);
                        });

                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, resultNavigationSearch, false);
                        });
                    }
                    return false;
                }
                IFinSaveDraftModel.Instance.NavigationSearchResultValue = resultNavigationSearch.ResultValue ?? string.Empty;
                return true;
            }
            catch (Exception exception)
            {
                Helper.DebugError(this, exception);
                return false;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Does nothing before the first OnAppearing. After that, every call writes false to the
        /// backing field without notifying, then sets IsEnableButton to true through the property,
        /// so the button ends up enabled and bindings receive a change event each time.
        /// </summary>
        private void CheckEnableButton()
        {
            try
            {
                if (!isLoaded)
                    return;
                isEnableButton = false;
                bool _isEnableButton = true;
                if (_isEnableButton == true)
                    IsEnableButton = _isEnableButton;
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Sends the liveness service's best face image, Base64-encoded, together with the
        /// transaction ID, GUID, draft ID, open-account flag and identification channel string from
        /// the shared models. An exception is logged and returned as a ResultEntity carrying only
        /// its message, so the caller always receives a result object instead of an exception.
        /// </summary>
        private async Task<ResultEntity> GetVerifySelfie(byte[] bestFaceImageData)
        {
            try
            {

                // Title is changed right before each TagPostPageView call on this page, so each
                // tag is posted while the page carries that step's title.
                Title = "SelfieComparing";
                IFinHelper.TagPostPageView(this, null);
                string identificationChannel = IFinHelper.GetIdentificationChannel(IFinSaveDraftModel.Instance.IdentificationCH);
                ResultEntity result = await PrinoMex.Current.Connection.NewESignatureSaveRequestSelfie(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, IFinModel.Instance.DraftId, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.OpenAccountFlag, Convert.ToBase64String(bestFaceImageData), identificationChannel);
                return result;
            }
            catch (Exception exception)
            {
                Helper.DebugError(this, exception);
                return new ResultEntity() { ErrorMessage = exception.Message };
            }
        }

        /// <summary>
        /// Only code M0597 posts an event; any other code does nothing. Callers upper-case the code
        /// first, so a lower-case m0597 also matches.
        /// </summary>
        private void PostEventFail(string errorCode)
        {
            if (errorCode == "M0597")
            {
                IFinHelper.TagPostEvent("FailFaceCompareExceedLimit", "FAIL");
            }
        }
        /// <summary>
        /// Callback handed to IFaceLivenessService.StartLiveness. Because it is async void, any
        /// exception must be caught here, since the caller cannot observe it. The order is: reject
        /// a duplicate result, show the face overlay, compare when alive, then route by outcome.
        /// The finally block removes the overlay on every path.
        /// </summary>
        private async void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            try
            {
                // A result that arrives while an earlier one is still being handled is dropped.
                if (livenessResponseReceived)
                    return;
                livenessResponseReceived = true;
                FullWaitingProcessing.ShowWaiting(this, new CustomView.FullWaitingFaceView("waiting_face.gif", "", ""));
                if (isAlive)
                {
                    ResultEntity result = await GetVerifySelfie(bestFaceImageData);
                    if (result.IsError())
                    {
                        // A page view is posted for every comparison error before the result is
                        // routed.
                        await PrinoMex.Current.PostPageView("GetVerifySelfie", "ApplyGetVerifySelfie");
                        // On the unsuccess page the flag is left set, so neither the alert
                        // handlers nor the next button start liveness again.
                        if (result.IsUnsuccessPage.Value)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                PostEventFail(result.ErrorCode.ToUpper());
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignature.ESignatureNDIDUnsuccessPage(result), 1);
                            });
                        }
                        else
                        {
                            // For M0596 the flag is cleared before the alert opens, so pressing
                            // either alert button restarts liveness through
                            // DglDisplayAlert_BtnLeftClicked or DglDisplayAlert_BtnRightClicked.
                            // If the server sent no message, a resource text is used.
                            if (result.ErrorCode.ToUpper() == "M0596")
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    IFinHelper.TagPostEvent("FailFaceCompare", "FAIL");
                                    livenessResponseReceived = false;
                                    ShowDisplayAlert(BrasaRex.Resources.IFinResources.esig_title_errorcode_m0596, result.ErrorMessage ?? BrasaRex.Resources.IFinResources.esig_errorcode_m0596, String.Empty, BrasaRex.Resources.IFinResources.ok);
                                });
                            }
                            else
                            {
                                // Other errors clear the flag and show the generic alert without
                                // restarting liveness, so the user retries through the next
                                // button, which starts liveness again while the stored savepoint
                                // is below 18.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    livenessResponseReceived = false;
                                    await IFinHelper.ShowErrorDisplayAlert(this, result, false);
                                });
                            }
                        }
                    }
                    else
                    {
                        // A successful comparison continues to the same savepoint and customer
                        // steps used when liveness is skipped.
                        livenessReult = true;
                        await SkipLiveness();
                    }
                }
                else
                {
                    // When the face is not judged alive, the flag is cleared and, after the alert
                    // is closed, liveness restarts with this same callback. This repeats until a
                    // live face is detected or the page is left.
                    livenessReult = false;
                    livenessResponseReceived = false;
                    await DisplayAlert("", NDIDResources.selfie_detection_failed, StringResources.button_ok);
                    DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
                }
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
            finally
            {
                FullWaitingProcessing.RemoveWaiting(this);
            }
        }
        /// <summary>
        /// Shows the custom alert and then subscribes both buttons. The handlers do the same thing,
        /// so either button both closes the alert and may restart liveness.
        /// </summary>
        private void ShowDisplayAlert(string titleText, string detailsText, string leftText, string rightText)
        {
            DglDisplayAlert dglDisplayAlert = new DglDisplayAlert(titleText, detailsText, leftText, rightText, 256);
            DglDisplayAlert.Show(this, dglDisplayAlert);
            dglDisplayAlert.BtnRightClicked += DglDisplayAlert_BtnRightClicked;
            dglDisplayAlert.BtnLeftClicked += DglDisplayAlert_BtnLeftClicked;
        }

        /// <summary>
        /// Builds the add-customer request from the draft, then polls an interval endpoint until
        /// the server reports the customer as created, an error is seen, or the time limit passes.
        /// It returns true only when the interval value is "10"; the timeout and the two error-code
        /// branches return false after routing the user to a dialog or page.
        /// </summary>
        private async Task<bool> GetNewESignatureRMCustomerAdd()
        {
            try
            {
                ESignatureCustomerEntity requestAddRM = new ESignatureCustomerEntity();
                requestAddRM.CitizenID = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
                requestAddRM.PassportNo = string.Empty;
                requestAddRM.IssueDataCard = null;
                requestAddRM.ExpireDateCard = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date;
                requestAddRM.TitlePrefix = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name;
                requestAddRM.FirstName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name;
                requestAddRM.LastName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name;
                requestAddRM.MiddleName = string.Empty;
                requestAddRM.TitlePrefixEN = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Title_Name;
                requestAddRM.FirstNameEN = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name;
                requestAddRM.LastNameEN = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name;
                requestAddRM.MiddleNameEN = string.Empty;
                requestAddRM.Dob = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date;
                requestAddRM.Gender = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Gender;
                // Maps the draft's marriage code to a single-letter status: 1 and 7 become U, 2
                // becomes M, 3 becomes D and 4 becomes W. Any other code leaves MaritalStatus
                // unset.
                switch (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married_Code)
                {
                    case "1":
                        requestAddRM.MaritalStatus = "U";
                        break;
                    case "2":
                        requestAddRM.MaritalStatus = "M";
                        break;
                    case "3":
                        requestAddRM.MaritalStatus = "D";
                        break;
                    case "4":
                        requestAddRM.MaritalStatus = "W";
                        break;
                    case "7":
                        requestAddRM.MaritalStatus = "U";
                        break;
                }
                requestAddRM.OccupationId = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type;
                requestAddRM.OccupationCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type;
                // The occupation type is looked up only in the NewCustomer flow, using the
                // Customer_Type_Des text as the key into the OCCUPATION_TYPE list. In any other
                // flow, or when the lookup returns null, OccupationType is sent empty.
                string occupationType = String.Empty, occupationIdDescription = String.Empty;
                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    var occuLOV = IFinHelper.GetLov(Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.Customer_Type_Des), "OCCUPATION_TYPE");
                    if (occuLOV != null)
                    {
                        occupationType = IFinHelper.ObjToStr(occuLOV.ListOfValueID);
                        occupationIdDescription = IFinHelper.ObjToStr(occuLOV.Description);
                    }
                }

                requestAddRM.OccupationType = occupationType;
                requestAddRM.BusCode = "";
                requestAddRM.InCome = Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income);
                requestAddRM.InComeSource = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome;
                requestAddRM.FullAddress = IFinSaveDraftModel.Instance.IFinESignatureIDCardAddressFull;
                requestAddRM.CountryCode = "TH";
                requestAddRM.Province = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des;
                requestAddRM.ZipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode_Des;
                requestAddRM.District = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District_Des;
                requestAddRM.Subdistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District_Des;
                requestAddRM.Road = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Road;
                requestAddRM.Soi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Soi;
                requestAddRM.Moo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Moo;
                requestAddRM.Building = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Village;
                requestAddRM.ProvinceCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province;
                requestAddRM.PhoneHome1 = string.Empty;
                requestAddRM.PhoneHome2 = string.Empty;
                // When Phone1_To is present it is appended after a plus sign, so Phone1 "P" and
                // Phone1_To "E" become "P+E"; otherwise Phone1 is sent alone.
                requestAddRM.PhoneBusiness1 = string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To) ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1 : $"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1}+{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To}";
                requestAddRM.PhoneBusiness2 = string.Empty;
                requestAddRM.PhoneMobile = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone;
                requestAddRM.PhoneFax = string.Empty;
                requestAddRM.AddrNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address;
                requestAddRM.WorkName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name;
                requestAddRM.WorkBussinesDes = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des;
                requestAddRM.WorkBussinesCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title;
                requestAddRM.WorkFullAddress = IFinSaveDraftModel.Instance.IFinESignatureOfficeAddressFull;
                requestAddRM.WorkCountryCode = "TH";
                requestAddRM.WorkProvince = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province_Des;
                requestAddRM.WorkZipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode_Des;
                requestAddRM.WorkDistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District_Des;
                requestAddRM.WorkSubdistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District_Des;
                requestAddRM.WorkRoad = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Road;
                requestAddRM.WorkSoi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Soi;
                requestAddRM.WorkMoo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Moo;
                requestAddRM.WorkBuilding = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Building;
                requestAddRM.WorkProvinceCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province;
                requestAddRM.WorkAddrNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Address;
                requestAddRM.CurrentFullAddress = IFinSaveDraftModel.Instance.IFinESignatureCurrentAddressFull;
                requestAddRM.CurrentCountryCode = "TH";
                requestAddRM.CurrentProvince = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province_Des;
                requestAddRM.CurrentZipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode_Des;
                requestAddRM.CurrentDistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District_Des;
                requestAddRM.CurrentSubdistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District_Des;
                requestAddRM.CurrentRoad = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Road;
                requestAddRM.CurrentSoi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Soi;
                requestAddRM.CurrentMoo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Moo;
                requestAddRM.CurrentBuilding = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Village;
                requestAddRM.CurrentProvinceCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province;
                requestAddRM.CurrentAddrNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Address;
                // The add request sends fixed identity-source flags: citizen ID and selfie true,
                // passport and second source false.
                requestAddRM.GopCitizen = true;
                requestAddRM.GopPassport = false;
                requestAddRM.GopSelfies = true;
                requestAddRM.GopSecondSource = false;
                requestAddRM.IalCode = string.Empty;
                requestAddRM.AalCode = string.Empty;
                requestAddRM.KycMethod = string.Empty;
                requestAddRM.Email = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email;
                requestAddRM.DraftID = IFinModel.Instance.DraftId;
                requestAddRM.AccountNo = String.Empty;

                // The limit is read in minutes from the DELAY_TIMEOUT_MIN system setting, with 5
                // passed as the fallback to ObjToInt. expireTime is computed once before the loop,
                // so the limit covers all polls together, not each request.
                string delayTimeout =await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN", false);
                    DateTime expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(delayTimeout, 5));

                string channel = IFinHelper.GetIdentificationChannel(IFinSaveDraftModel.Instance.IdentificationCH);
                // Seeding the code with "0000" keeps the M0695 and M0507 checks from matching
                // before any add response has been received.
                var result = new ResultEntity();
                result.ErrorCode = "0000";
                // Each pass checks the time limit and error codes, then acts on the interval
                // value. "-1" sends the add request and keeps its response in result; 1 to 9, or
                // any other unmatched value, just waits; "10" is success. For example, the values
                // -1, 3, 3 and 10 produce one add call, two waits and then success.
                while (true)
                {
                    // With the default 5 minutes and a 5000 ms pause, this allows roughly 60
                    // polls, fewer when requests are slow, before the X09 network error dialog is
                    // shown and the method returns false.
                    if (DateTime.Now > expireTime)
                    {
                        result.ErrorCode = "X09";
                        result.ErrorMessage = StringResources.error_message_network + " (X09)";
                        Device.BeginInvokeOnMainThread(async () => { await ErrorUtils.ShowErrorDialog(this, result); });
                        break;
                    }
                    ResultEntity intervalResult = await PrinoMex.Current.Connection.NewESignatureRMCustomerAddInterval();
                    // An M0695 response replaces a missing message with a fixed text literal and
                    // opens the unsuccess page with its own title literal, ending the loop.
                    if (result.ErrorCode.ToUpper() == "M0695")
                    {
                        string unsuccessPageTitileText = "ระบบทำรายการไม่สำเร็จ";
                        result.ErrorMessage = result.ErrorMessage ?? "กรุณารอการติดต่อกลับจากเจ้าหน้าที่ ภายใน 1-2 วันทำการ เพื่อดำเนินการสมัครต่อ";
                        await TaskUtils.SafeInvoke(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignature.ESignatureNDIDUnsuccessPage(result, unsuccessPageTitileText), 1);
                        });
                        break;
                    }
                    else if (result.ErrorCode.ToUpper() == "M0507")
                    {
                        // An M0507 response opens the unsuccess page or an alert, as the server
                        // flag decides, and ends the loop.
                        if (result.IsUnsuccessPage.Value)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignature.ESignatureNDIDUnsuccessPage(result), 1);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await IFinHelper.ShowErrorDisplayAlert(this, result, false);
                            });
                        }
                        break;
                    }

                    // Only "-1" triggers a new add request, and its response replaces result; the
                    // error checks above examine that stored response.
                    if (intervalResult.ResultValue == "-1")
                    {
                        ResultEntity resultNewESig = await PrinoMex.Current.Connection.NewESignatureRMCustomerAdd(requestAddRM, channel);
                        result = resultNewESig;
                    }
                    else if (Helper.ObjToInt(intervalResult.ResultValue) >= 1 && Helper.ObjToInt(intervalResult.ResultValue) <= 9)
                    {

                    }
                    else if (intervalResult.ResultValue == "10")
                    {
                        // The CIF number comes from the ResultID of the last add response, or is
                        // empty if that was null, and is kept in the draft model for the later
                        // steps.
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO = result.ResultID ?? string.Empty;

                        return true;
                    }

                    // Waits delayCheckRequest (5000 ms) before the next poll on every path that
                    // does not return or break.
                    await Task.Delay(delayCheckRequest);
                }
                // Reached only after a break, meaning the timeout or one of the two error codes.
                return false;
            }
            catch (Exception exception)
            {
                Helper.DebugError(this, exception);
                // An exception also removes the processing overlay before returning false, so the
                // caller's later steps are skipped.
                FullWaitingProcessing.RemoveWaiting(this);
                return false;
            }
        }

        /// <summary>
        /// Sends the draft data as an update to an existing customer identified by CIF_NO and the
        /// ID card number. It makes one request with no polling, and returns true on success or
        /// false after routing an error to the unsuccess page or an alert.
        /// </summary>
        private async Task<bool> GetNewESignatureRMCustomerModify()
        {
            try
            {
                var requestData = new ESignatureCustomerEntity();
                requestData.CardNumber = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
                requestData.CardType = "01";
                requestData.CifNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO;
                requestData.CitizenID = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
                requestData.PassportNo = string.Empty;
                requestData.IssueDataCard = null;
                requestData.ExpireDateCard = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date;
                requestData.TitlePrefix = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name;
                requestData.FirstName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name;
                requestData.LastName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name;
                requestData.MiddleName = string.Empty;
                requestData.TitlePrefixEN = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Title_Name;
                requestData.FirstNameEN = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name;
                requestData.LastNameEN = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name;
                requestData.MiddleNameEN = string.Empty;
                requestData.Dob = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date;
                requestData.Gender = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Gender;
                // Uses the same marriage-code mapping as the add request; unmatched codes leave
                // MaritalStatus unset.
                switch (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married_Code)
                {
                    case "1":
                        requestData.MaritalStatus = "U";
                        break;
                    case "2":
                        requestData.MaritalStatus = "M";
                        break;
                    case "3":
                        requestData.MaritalStatus = "D";
                        break;
                    case "4":
                        requestData.MaritalStatus = "W";
                        break;
                    case "7":
                        requestData.MaritalStatus = "U";
                        break;
                    default:
                        break;
                }
                // Same occupation lookup as the add request: only in the NewCustomer flow, keyed
                // by Customer_Type_Des.
                string occupationType = String.Empty, occupationIdDescription = String.Empty;
                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    var occuLOV = IFinHelper.GetLov(Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.Customer_Type_Des), "OCCUPATION_TYPE");
                    if (occuLOV != null)
                    {
                        occupationType = IFinHelper.ObjToStr(occuLOV.ListOfValueID);
                        occupationIdDescription = IFinHelper.ObjToStr(occuLOV.Description);
                    }
                }
                requestData.OccupationType = occupationType;
                requestData.OccupationId = "";
                requestData.OccupationCodeHistory = "";
                requestData.OccupationCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type;
                requestData.StartDt = "";
                requestData.BusCode = "";
                requestData.InCome = Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income);
                requestData.InComeSource = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome;
                requestData.FullAddress = IFinSaveDraftModel.Instance.IFinESignatureIDCardAddressFull;
                requestData.CountryCode = "TH";
                requestData.Province = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des;
                requestData.ZipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode_Des;
                requestData.District = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District_Des;
                requestData.Subdistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District_Des;
                requestData.Road = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Road;
                requestData.Soi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Soi;
                requestData.Moo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Moo;
                requestData.Building = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Village;
                requestData.ProvinceCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province;
                requestData.AddrNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address;

                requestData.WorkFullAddress = IFinSaveDraftModel.Instance.IFinESignatureOfficeAddressFull;
                requestData.WorkCountryCode = "TH";
                requestData.WorkProvince = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province_Des;
                requestData.WorkZipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode_Des;
                requestData.WorkDistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District_Des;
                requestData.WorkSubdistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District_Des;
                requestData.WorkRoad = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Road;
                requestData.WorkSoi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Soi;
                requestData.WorkMoo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Moo;
                requestData.WorkBuilding = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Building;
                requestData.WorkProvinceCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province;
                requestData.WorkAddrNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Address;

                requestData.WorkPostition = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Position;
                requestData.WorkName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name;
                requestData.WorkBussinesDes = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des;
                requestData.WorkBussinesCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title;

                requestData.CurrentFullAddress = IFinSaveDraftModel.Instance.IFinESignatureCurrentAddressFull;
                requestData.CurrentCountryCode = "TH";
                requestData.CurrentProvince = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province_Des;
                requestData.CurrentZipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode_Des;
                requestData.CurrentDistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District_Des;
                requestData.CurrentSubdistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District_Des;
                requestData.CurrentRoad = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Road;
                requestData.CurrentSoi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Soi;
                requestData.CurrentMoo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Moo;
                requestData.CurrentBuilding = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Village;
                requestData.CurrentProvinceCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province;
                requestData.CurrentAddrNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Address;

                // Unlike the add request, the identity-source flags are sent as null here rather
                // than fixed true or false values.
                requestData.GopCitizen = null;
                requestData.GopPassport = null;
                requestData.GopSelfies = null;
                requestData.GopSecondSource = null;
                requestData.IalCode = string.Empty;
                requestData.AalCode = string.Empty;
                requestData.KycMethod = string.Empty;
                requestData.Email = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email;
                requestData.FatcaEXP = string.Empty;
                requestData.FatcaStatus = string.Empty;
                requestData.UpdateNameEN = null;
                requestData.Flowname = string.Empty;
                requestData.DraftID = IFinModel.Instance.DraftId;
                requestData.AccountNo = string.Empty;

                string channel = IFinHelper.GetIdentificationChannel(IFinSaveDraftModel.Instance.IdentificationCH);

                // A single call; unlike the add flow there is no interval polling or time limit.
                ResultEntity result = await PrinoMex.Current.Connection.NewESignatureRMCustomerModify(requestData, channel);

                // On error a page view is posted, then the result flag picks between the unsuccess
                // page and an alert, and false stops SkipLiveness from saving savepoint 19.
                if (result.IsError())
                {
                    await PrinoMex.Current.PostPageView("NewESignatureRMCustomerModify", "ApplyNewESignatureRMCustomerModify");
                    if (result.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignature.ESignatureNDIDUnsuccessPage(result), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result, false);
                        });
                    }
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                // Here an exception is not logged; the processing overlay is removed and false is
                // returned.
                FullWaitingProcessing.RemoveWaiting(this);
                return false;
            }
        }
        /// <summary>
        /// Restarts liveness only if no result is being handled. The restart is queued on the main
        /// thread while the alert is closed immediately.
        /// </summary>
        private void DglDisplayAlert_BtnLeftClicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (!livenessResponseReceived)
                        DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
                }
                catch (Exception exception)
                {
                    Helper.DebugError(this, exception);
                }
            });
            DglDisplayAlert.Close(this);
        }
        /// <summary>
        /// Identical to the left-button handler, so both buttons of the M0596 alert retry liveness.
        /// </summary>
        private void DglDisplayAlert_BtnRightClicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (!livenessResponseReceived)
                        DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
                }
                catch (Exception exception)
                {
                    Helper.DebugError(this, exception);
                }
            });
            DglDisplayAlert.Close(this);
        }
        /// <summary>
        /// Resumable tail of the flow, used both after a successful face comparison and when
        /// liveness is skipped. Each step runs only while earlier steps succeeded and the stored
        /// savepoint is below its number. A draft resumed at 18 skips the first save, runs add or
        /// modify, saves 19 and navigates; a draft at 19 skips all three steps and navigates
        /// directly.
        /// </summary>
        private async Task SkipLiveness()
        {
            try
            {
                lastedSavePointResumePage = IFinHelper.GetLastSavePointFromSQLite(this);

                // The selfidp channel gets a fixed text literal for the completion overlay; the
                // other channels use a resource string.
                string l_text = IFinSaveDraftModel.Instance.IdentificationCH == IdentificationChannel.selfidp ? "ลงนามสำเร็จ" : BrasaRex.Resources.IFinResources.esig_iconfirm_complete_title;

                FullWaitingProcessing.ShowWaiting(this, new CustomView.FullWaitingFaceView("complete_face.gif", l_text, ""));
                Title = "SelfieComparingPass";
                IFinHelper.TagPostPageView(this, null);
                bool isProcess = true;

                // save savepoint 18
                if (isProcess && lastedSavePointResumePage < 18)
                {
                    // The inline assignment sets the field to 18 and passes 18 to the save call.
                    isProcess = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint = 18, IFinSaveDraftModel.Instance);
                }
                // add the customer when there is no CIF number yet, otherwise modify it
                if (isProcess && lastedSavePointResumePage < 19)
                {
                    // No CIF number means the customer must be created through the polling add
                    // flow; an existing number means the record is updated instead.
                    if (String.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO))
                        isProcess = await GetNewESignatureRMCustomerAdd();
                    else
                        isProcess = await GetNewESignatureRMCustomerModify();
                }
                // save savepoint 19
                if (isProcess && lastedSavePointResumePage < 19)
                {
                    isProcess = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint = 19, IFinSaveDraftModel.Instance);
                }

                // The savepoint is read again from SQLite, so navigation happens only when the
                // store actually shows 19 and not merely because every step returned true.
                lastedSavePointResumePage = IFinHelper.GetLastSavePointFromSQLite(this);
                if (isProcess && lastedSavePointResumePage == 19)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureNewCustomer.NCB.ConfirmNCBCapturePage());
                    });
                }
            }
            catch (Exception exception)
            {
                Helper.DebugError(this, exception);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Each appearance posts a page view under this title. The first one sets isLoaded, and
        /// CheckEnableButton then enables the next button.
        /// </summary>
        protected override void OnAppearing()
        {
            Title = "AgreeToSelfieToConfirmTrx";
            IFinHelper.TagPostPageView(this, null);
            if (!isLoaded)
            {
                isLoaded = true;
            }
            CheckEnableButton();
        }
        /// <summary>
        /// Returning true consumes the hardware back press, so the Android back button cannot leave
        /// this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        /// <summary>
        /// Entry point of the flow. It handles the channel-specific consent step, saves savepoint
        /// 17, then either starts liveness or continues straight to SkipLiveness. The finally block
        /// clears the re-entry guard and removes both overlays on every path.
        /// </summary>
        private async void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                if (nextButtonClicked == true)
                    return;
                nextButtonClicked = true;
                FullWaitingSign.ShowWaitingSign(this);
                lastedSavePointResumePage = IFinHelper.GetLastSavePointFromSQLite(this);
                bool isProcess = true;
                // get NCB consent on this step
                if (isProcess == true)
                {
                    switch (IFinSaveDraftModel.Instance.IdentificationCH)
                    {
                        case IdentificationChannel.none:
                            break;
                        case IdentificationChannel.selfidp:
                            break;
                        case IdentificationChannel.ndid:
                            // A draft resumed at 17 already saved its consent with that savepoint,
                            // so the consent request is skipped.
                            if (lastedSavePointResumePage == 17)
                            {
                                // resumed after the consent was already saved
                                break;
                            }
                            long? tranID = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID;
                            string guID = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID;
                            var ncbConsentData = await PrinoMex.Current.Connection.NewESignatureGetNCBConsent(tranID, guID);
                            // A consent error clears isProcess, which stops every later step in
                            // this handler. The unsuccess page is queued on the main thread, while
                            // the alert is awaited here.
                            if (ncbConsentData.IsError())
                            {
                                isProcess = false;
                                if (ncbConsentData.IsUnsuccessPage.Value)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignature.ESignatureNDIDUnsuccessPage(ncbConsentData), 1);
                                    });
                                }
                                else
                                {
                                    await IFinHelper.ShowErrorDisplayAlert(this, ncbConsentData, false);
                                }
                                break; // exit switch
                            }
                            // The consent date and reference are stored in the draft so the
                            // savepoint 17 save below persists them.
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Date = ncbConsentData.ncbConsentDate;
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Model = ncbConsentData.ncbConsentRef;
                            break; // exit switch
                        case IdentificationChannel.iconfirm:
                            // Savepoints 102 and 103 are rewritten to 16 so the checks below treat
                            // the draft as not yet at 17. For example, 103 becomes 16, savepoint
                            // 17 is saved, and because 16 is below 18 liveness starts.
                            if (lastedSavePointResumePage == 102 || lastedSavePointResumePage == 103)
                            {
                                lastedSavePointResumePage = 16;
                            }
                            break;
                        default:
                            break;
                    }
                }

                // save savepoint ที่ 17
                if (isProcess && lastedSavePointResumePage < 17)
                {
                    // Same inline pattern as in SkipLiveness: the field becomes 17 and 17 is
                    // passed to the save.
                    isProcess = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint = 17, IFinSaveDraftModel.Instance);
                }
                // The waiting sign is removed before liveness starts, so it does not sit over the
                // liveness screen.
                FullWaitingSign.RemoveWaitingSign(this);
                // Liveness starts only when no result is being handled and the draft has not
                // reached 18. Clearing isProcess stops the SkipLiveness call below, because the
                // callback continues the flow after the comparison. A draft resumed at 18 or 19
                // skips this block and goes straight to SkipLiveness.
                if (isProcess && !livenessResponseReceived && lastedSavePointResumePage < 18)
                {
                    // not save savepoint 18 -> because wait this savepint will active face compare and wait and call face compare -> on HandleFaceLivenessServiceDelegate method 
                    Title = "Selfie";
                    IFinHelper.TagPostPageView(this, null);
                    isProcess = false;
                    DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
                }
                if (isProcess)
                {
                    // skip face compare and back to code in HandleFaceLivenessServiceDelegate
                    await SkipLiveness();
                }
            }
            catch (Exception exception)
            {
                Helper.DebugError(this, exception);
            }
            finally
            {
                nextButtonClicked = false;
                FullWaitingProcessing.RemoveWaiting(this);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Empty handler; tapping the back button does nothing.
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Marks the end as reached when less than 21 units of content remain below the view. For
        /// example, a content height of 1000, a view height of 600 and ScrollY of 380 leave 20,
        /// which counts as the end. It calls CheckEnableButton on every scroll event.
        /// </summary>
        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            var ScrollView = sender as ScrollView;
            if (ScrollView.ContentSize.Height - ScrollView.Height - e.ScrollY < 21)
            {
                isEndScrolled = true;
            }
            CheckEnableButton();
        }
    }
}
