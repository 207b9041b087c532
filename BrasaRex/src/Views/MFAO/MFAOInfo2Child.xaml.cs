/*
 * Drives a Xamarin.Forms page that records whether an applicant has children and captures title,
 * name, surname, card type and ID number for up to three of them. On first appearance, saved
 * values from MFAOInfo are copied into bindable properties, and then the title and card-type
 * pickers are filled from LOVData and set to the saved IDs. Both steps run on the main thread in
 * that order. The Next button strips dashes from the typed IDs, validates each child that has
 * data, writes passing children back through KeepInfoToEntity, and moves on only when all of them
 * pass. The page is its own binding context, so every Txt property setter raises a change
 * notification for the XAML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using System.Collections.ObjectModel;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Services;
using BrasaRex.Resources;

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAOInfo2Child : ContentPage
    {
        // กำหนดชนิดข้อมูล property เป็น int32 constains null
        private int? _rsChild;
        /// <summary>
        /// Saved child count copied from MFAOInfo.NoOfChildren, set only when that count is 0 or 1.
        /// Unlike the Txt properties below, its setter raises no change notification.
        /// </summary>
        public int? RSChild
        {
            get { return _rsChild; }
            set
            {
                _rsChild = value;
            }
        }

        // คำนำหน้า คน ที่ 1
        private string _txtChildTitle1;
        /// <summary>
        /// Holds the title's ListOfValueID, not its display text. SetDropdownList matches it
        /// against ListOfValueID to choose the picker row, and CheckChild1 compares it to "6" to
        /// decide whether TxtChildTitle1Other is required. Children 2 and 3 follow the same
        /// pattern.
        /// </summary>
        public string TxtChildTitle1
        {
            get { return _txtChildTitle1; }
            set
            {
                _txtChildTitle1 = value;
                OnPropertyChanged("TxtChildTitle1");
            }
        }

        /// <summary>
        /// Free-text title for child 1. CheckChild1 requires it only when TxtChildTitle1 is "6" and
        /// ignores it otherwise.
        /// </summary>
        private string _txtChildTitle1Other;
        public string TxtChildTitle1Other
        {
            get { return _txtChildTitle1Other; }
            set
            {
                _txtChildTitle1Other = value;
                OnPropertyChanged("TxtChildTitle1Other");
            }
        }

        private string _txtChildName1;
        public string TxtChildName1
        {
            get { return _txtChildName1; }
            set
            {
                _txtChildName1 = value;
                OnPropertyChanged("TxtChildName1");
            }
        }

        private string _txtChildLastname1;
        public string TxtChildLastname1
        {
            get { return _txtChildLastname1; }
            set
            {
                _txtChildLastname1 = value;
                OnPropertyChanged("TxtChildLastname1");
            }
        }

        private string _txtChildTypeCard1;
        /// <summary>
        /// Card-type ListOfValueID for child 1. The value "01" turns on the 13-digit length test
        /// and Helper.ValidateCitizenID in CheckChild1. Other types skip both checks but still face
        /// the test against the applicant's and spouse's IDs.
        /// </summary>
        public string TxtChildTypeCard1
        {
            get { return _txtChildTypeCard1; }
            set
            {
                _txtChildTypeCard1 = value;
                OnPropertyChanged("TxtChildTypeCard1");
            }
        }

        private string _txtChildCitizenId1;
        /// <summary>
        /// Displayed ID, which may contain the dashes added at load or typed by the user.
        /// Validation does not read it directly: CheckCitizenID first copies a dash-free form into
        /// checkCitizenId1.
        /// </summary>
        public string TxtChildCitizenId1
        {
            get { return _txtChildCitizenId1; }
            set
            {
                _txtChildCitizenId1 = value;
                OnPropertyChanged("TxtChildCitizenId1");
            }
        }

        // คำนำหน้า คน ที่ 2
        private string _txtChildTitle2;
        /// <summary>
        /// Child 2 fields mirror child 1. btnNext_Clicked validates them only when the title, name,
        /// surname or ID holds something, so a fully blank second child passes.
        /// </summary>
        public string TxtChildTitle2
        {
            get { return _txtChildTitle2; }
            set
            {
                _txtChildTitle2 = value;
                OnPropertyChanged("TxtChildTitle2");
            }
        }

        private string _txtChildTitle2Other;
        public string TxtChildTitle2Other
        {
            get { return _txtChildTitle2Other; }
            set
            {
                _txtChildTitle2Other = value;
                OnPropertyChanged("TxtChildTitle2Other");
            }
        }

        private string _txtChildName2;
        public string TxtChildName2
        {
            get { return _txtChildName2; }
            set
            {
                _txtChildName2 = value;
                OnPropertyChanged("TxtChildName2");
            }
        }

        private string _txtChildLastname2;
        public string TxtChildLastname2
        {
            get { return _txtChildLastname2; }
            set
            {
                _txtChildLastname2 = value;
                OnPropertyChanged("TxtChildLastname2");
            }
        }

        private string _txtChildTypeCard2;
        public string TxtChildTypeCard2
        {
            get { return _txtChildTypeCard2; }
            set
            {
                _txtChildTypeCard2 = value;
                OnPropertyChanged("TxtChildTypeCard2");
            }
        }

        private string _txtChildCitizenId2;
        public string TxtChildCitizenId2
        {
            get { return _txtChildCitizenId2; }
            set
            {
                _txtChildCitizenId2 = value;
                OnPropertyChanged("TxtChildCitizenId2");
            }
        }

        // คำนำหน้า คน ที่ 3
        private string _txtChildTitle3;
        /// <summary>
        /// Child 3 fields follow the same optional rule as child 2.
        /// </summary>
        public string TxtChildTitle3
        {
            get { return _txtChildTitle3; }
            set
            {
                _txtChildTitle3 = value;
                OnPropertyChanged("TxtChildTitle3");
            }
        }

        private string _txtChildTitle3Other;
        public string TxtChildTitle3Other
        {
            get { return _txtChildTitle3Other; }
            set
            {
                _txtChildTitle3Other = value;
                OnPropertyChanged("TxtChildTitle3Other");
            }
        }

        private string _txtChildName3;
        public string TxtChildName3
        {
            get { return _txtChildName3; }
            set
            {
                _txtChildName3 = value;
                OnPropertyChanged("TxtChildName3");
            }
        }

        private string _txtChildLastname3;
        public string TxtChildLastname3
        {
            get { return _txtChildLastname3; }
            set
            {
                _txtChildLastname3 = value;
                OnPropertyChanged("TxtChildLastname3");
            }
        }

        private string _txtChildTypeCard3;
        public string TxtChildTypeCard3
        {
            get { return _txtChildTypeCard3; }
            set
            {
                _txtChildTypeCard3 = value;
                OnPropertyChanged("TxtChildTypeCard3");
            }
        }

        private string _txtChildCitizenId3;
        public string TxtChildCitizenId3
        {
            get { return _txtChildCitizenId3; }
            set
            {
                _txtChildCitizenId3 = value;
                OnPropertyChanged("TxtChildCitizenId3");
            }
        }

        /// <summary>
        /// Limits the load to the first OnAppearing. It is cleared inside the main-thread callback
        /// after the form and pickers are filled, so coming back to this page keeps what the user
        /// typed instead of reloading MFAOInfo.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        public CustInfoBusEntity CustInfo;
        public AccountList AccountList;
        public MFAOInfoEntity MFAOInfo;
        public MasterDataList LOVData;
        public MFAOFullAddress FullAddress;
        public ResultEntity statusTransactionState;
        public int transactionID = 6;
        /// <summary>
        /// SetDropdownList replaces both option lists with new collections rather than filling them
        /// in place. That is why it raises OnPropertyChanged for them; without it the bound pickers
        /// would keep the empty initial collections.
        /// </summary>
        public ObservableCollection<string> TitleOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> TypeCardOptionList { get; set; } = new ObservableCollection<string>();

        // เก็บค่าหมายเลขบัตรประชาชนที่ถูกหัก - ออกแล้ว
        string checkCitizenId1, checkCitizenId2, checkCitizenId3;

        private bool laserIdUpdating1, laserIdUpdating2, laserIdUpdating3;

        /// <summary>
        /// Only stores references to the passed entities; reading them waits until the first
        /// OnAppearing. The child detail panel starts hidden, and MainLoadForm shows it only when
        /// the saved count is 1.
        /// </summary>
        public MFAOInfo2Child(CustInfoBusEntity CustInfo, MFAOInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress, AccountList AccountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = this;
            this.CustInfo = CustInfo;
            this.MFAOInfo = MFAOInfo;
            this.LOVData = LOVData;
            this.FullAddress = FullAddress;
            this.AccountList = AccountList;
            STChildInfo.IsVisible = false;
        }

        /// <summary>
        /// Task.Run only starts Loading on a worker thread, so this catch never sees what Loading
        /// throws. Loading posts all of its UI work back to the main thread.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (IsFirstLoad)
                {
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// MainLoadForm must run before SetDropdownList, because the picker selection looks up the
        /// title and card-type IDs that MainLoadForm fills in. The catch here covers only the
        /// posting call; exceptions inside the callback are caught by each called method's own
        /// catch.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();

                    SetDropdownList();

                    IsFirstLoad = false;
                    this.BindingContext = this;
                });


            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Copies the saved child data into the bound properties and sets the radio buttons. When
        /// MFAOInfo or its NoOfChildren is null, nothing is loaded and the form stays empty.
        /// </summary>
        private void MainLoadForm()
        {
            try
            {
                if (MFAOInfo != null)
                {
                    // เพิ่มข้อมูลผู้เยาว์
                    if (MFAOInfo.NoOfChildren != null)
                    {
                        if (MFAOInfo.NoOfChildren != null)
                        {
                            // Only the counts 0 and 1 select a radio button. Any other saved value
                            // leaves both unselected and RSChild unset, so btnNext_Clicked asks
                            // the user to choose. The child fields below are still loaded for any
                            // non-null count.
                            if (MFAOInfo.NoOfChildren == 1)
                            {
                                RSChildHave.Selected = true;
                                RSChild = MFAOInfo.NoOfChildren;
                                STChildInfo.IsVisible = true;
                            }
                            else if (MFAOInfo.NoOfChildren == 0)
                            {
                                RSChildDontHave.Selected = true;
                                RSChild = MFAOInfo.NoOfChildren;
                            }
                        }

                        TxtChildTitle1 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildTitleName1, "");
                        TxtChildTitle1Other = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildTitleName1Other, "");
                        TxtChildName1 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildName1, "");
                        TxtChildLastname1 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildLastname1, "");
                        TxtChildTypeCard1 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildTypeCard1, "");
                        checkCitizenId1 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildCitizenID1, "");
                        // The saved ID is expected to be 13 plain digits and is shown grouped
                        // 1-4-5-2-1, so 1234567890123 becomes 1-2345-67890-12-3. Anything shorter
                        // is shown as saved, without grouping.
                        TxtChildCitizenId1 = checkCitizenId1.Length >= 13 ? checkCitizenId1.Substring(0, 1) + "-" + checkCitizenId1.Substring(1, 4) + "-" + checkCitizenId1.Substring(5, 5) + "-" + checkCitizenId1.Substring(10, 2) + "-" + checkCitizenId1.Substring(12, 1) : checkCitizenId1;

                        TxtChildTitle2 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildTitleName2, "");
                        TxtChildTitle2Other = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildTitleName2Other, "");
                        TxtChildName2 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildName2, "");
                        TxtChildLastname2 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildLastname2, "");
                        TxtChildTypeCard2 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildTypeCard2, "");
                        checkCitizenId2 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildCitizenID2, "");
                        // Same 1-4-5-2-1 grouping for the second child. A short or empty saved ID
                        // is shown as saved.
                        TxtChildCitizenId2 = checkCitizenId2.Length >= 13 ? checkCitizenId2.Substring(0, 1) + "-" + checkCitizenId2.Substring(1, 4) + "-" + checkCitizenId2.Substring(5, 5) + "-" + checkCitizenId2.Substring(10, 2) + "-" + checkCitizenId2.Substring(12, 1) : checkCitizenId2;

                        TxtChildTitle3 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildTitleName3, "");
                        TxtChildTitle3Other = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildTitleName3Other, "");
                        TxtChildName3 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildName3, "");
                        TxtChildLastname3 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildLastname3, "");
                        TxtChildTypeCard3 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildTypeCard3, "");
                        checkCitizenId3 = ExtentionStaticClass.GetValueOrDefault(MFAOInfo.ChildCitizenID3, "");
                        // The third child uses the same grouping. The checkCitizenId values set
                        // during load are overwritten by CheckCitizenID before any validation
                        // reads them.
                        TxtChildCitizenId3 = checkCitizenId3.Length >= 13 ? checkCitizenId3.Substring(0, 1) + "-" + checkCitizenId3.Substring(1, 4) + "-" + checkCitizenId3.Substring(5, 5) + "-" + checkCitizenId3.Substring(10, 2) + "-" + checkCitizenId3.Substring(12, 1) : checkCitizenId3;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Fills the title picker from the master data entry with ID "8" and the card-type picker
        /// from the entry with ID "12", each with a placeholder at index 0. If an entry is missing,
        /// Find returns null and the next access throws into the empty catch, which skips every
        /// step after it.
        /// </summary>
        private void SetDropdownList()
        {
            try
            {
                // Dropdown list
                if (LOVData != null)
                {
                    if (LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                    {
                        MFAOMasterDataValueEntity MasterDatatitle = LOVData.MasterData.Find(x => x.MasterDataID == "8");
                        TitleOptionList = new ObservableCollection<string>(MasterDatatitle.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        TitleOptionList.Insert(0, MFAOResources.txtAddSelected);
                        OnPropertyChanged("TitleOptionList");

                        // construct data child 1
                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtChildTitle1))
                        {
                            ListOfValueEntity FindTitle = MasterDatatitle.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtChildTitle1);
                            if (FindTitle != null)
                            {
                                // SelectedIndex is set straight to Order, so it lines up only if
                                // Order counts list positions from 1. With the placeholder at
                                // index 0, Order 2 lands on the second real title. An ID with no
                                // match leaves the picker unchanged.
                                PickerTitle1.SelectedIndex = FindTitle.Order;
                            }
                        }

                        // construct data child 2
                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtChildTitle2))
                        {
                            ListOfValueEntity FindTitle = MasterDatatitle.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtChildTitle2);
                            if (FindTitle != null)
                            {
                                PickerTitle2.SelectedIndex = FindTitle.Order;
                            }
                        }

                        // construct data child 3
                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtChildTitle3))
                        {
                            ListOfValueEntity FindTitle = MasterDatatitle.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtChildTitle3);
                            if (FindTitle != null)
                            {
                                PickerTitle3.SelectedIndex = FindTitle.Order;
                            }
                        }

                        // Card types use the same placeholder-plus-Order scheme as titles, so the
                        // same rule on Order applies.
                        MFAOMasterDataValueEntity MasterDataTypeCard = LOVData.MasterData.Find(x => x.MasterDataID == "12");
                        TypeCardOptionList = new ObservableCollection<string>(MasterDataTypeCard.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        TypeCardOptionList.Insert(0, MFAOResources.txtAddSelected);
                        OnPropertyChanged("TypeCardOptionList");

                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtChildTypeCard1))
                        {
                            ListOfValueEntity FindTypeCard = MasterDataTypeCard.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtChildTypeCard1);
                            if (FindTypeCard != null)
                            {
                                PickerTypeCard1.SelectedIndex = FindTypeCard.Order;
                            }
                        }

                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtChildTypeCard2))
                        {
                            ListOfValueEntity FindTypeCard = MasterDataTypeCard.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtChildTypeCard2);
                            if (FindTypeCard != null)
                            {
                                PickerTypeCard2.SelectedIndex = FindTypeCard.Order;
                            }
                        }

                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtChildTypeCard3))
                        {
                            ListOfValueEntity FindTypeCard = MasterDataTypeCard.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtChildTypeCard3);
                            if (FindTypeCard != null)
                            {
                                PickerTypeCard3.SelectedIndex = FindTypeCard.Order;
                            }
                        }
                    }
                }  
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The user must first choose whether there are children. The alert calls are not awaited,
        /// so the handler returns right after posting an alert.
        /// </summary>
        private void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (RSChildHave.Selected == false && RSChildDontHave.Selected == false)
                {
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_SelectValid, RegisterResources.OK);
                }
                else
                {
                    // Choosing no children stores 0 and moves on without reading or clearing the
                    // child fields.
                    if (RSChildDontHave.Selected == true)
                    {
                        KeepInfoToEntity(0);
                        GoNextPage();
                    }
                    else if (RSChildHave.Selected == true)
                    {
                        // Dashes must be stripped before any check, because the validators and the
                        // duplicate check compare the plain 13 digits. If an entry is blank, its
                        // checkCitizenId is cleared.
                        CheckCitizenID();
                        bool? ResultCheckChild1 = null, ResultCheckChild2 = null, ResultCheckChild3 = null;

                        // check people 1
                        ResultCheckChild1 = CheckChild1();

                        // check people 2
                        if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle2) || !ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildName2) || !ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildLastname2) || !ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId2))
                        {
                            // The card type alone does not trigger validation. A second child with
                            // only a card type chosen counts as blank and passes.
                            ResultCheckChild2 = CheckChild2();
                        }
                        else
                        {
                            ResultCheckChild2 = true;
                        }

                        // check people 3
                        if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle3) || !ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildName3) || !ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildLastname3) || !ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId3))
                        {
                            ResultCheckChild3 = CheckChild3();
                        }
                        else
                        {
                            ResultCheckChild3 = true;
                        }

                        if (ResultCheckChild1 != null && ResultCheckChild2 != null && ResultCheckChild3 != null)
                        {
                            // Child 1 must pass before anything is stored. After that, each
                            // passing child is stored separately even if another child fails, and
                            // navigation waits for all three. For example, a valid child 1, a
                            // blank child 2 and an invalid child 3 store children 1 and 2 (the
                            // blank one counts as passing), and the page stays open.
                            if (ResultCheckChild1 == true)
                            {
                                KeepInfoToEntity(1);

                                if (ResultCheckChild2 == true)
                                {
                                    KeepInfoToEntity(2);
                                }
                                if (ResultCheckChild3 == true)
                                {
                                    KeepInfoToEntity(3);
                                }

                                if (ResultCheckChild1 == true && ResultCheckChild2 == true && ResultCheckChild3 == true)
                                {
                                    GoNextPage();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Goes back without calling KeepInfoToEntity, so nothing typed on this page is written to
        /// the entity.
        /// </summary>
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Only "-" is removed, so 1-2345-67890-12-3 becomes 1234567890123. Spaces or other
        /// separators stay and fail the 13-character test. A blank entry yields an empty string,
        /// which CheckChild1 reports as a missing value.
        /// </summary>
        private void CheckCitizenID()
        {
            try
            {
                if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildCitizenId1))
                {
                    checkCitizenId1 = TxtChildCitizenId1.Replace("-", "");
                }
                else
                {
                    checkCitizenId1 = "";
                }

                if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildCitizenId2))
                {
                    checkCitizenId2 = TxtChildCitizenId2.Replace("-", "");
                }
                else
                {
                    checkCitizenId2 = "";
                }

                if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildCitizenId3))
                {
                    checkCitizenId3 = TxtChildCitizenId3.Replace("-", "");
                }
                else
                {
                    checkCitizenId3 = "";
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, showing one alert and
        /// returning false. The order is: required fields, then the free-text title for title "6",
        /// then length and Helper.ValidateCitizenID for card type "01", then a match with the
        /// applicant's or spouse's ID. This method sets outlines to red but does not reset them.
        /// </summary>
        private bool? CheckChild1()
        {
            try
            {
                // All five required fields are tested together, so every empty field gets a red
                // outline before the single alert.
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle1) || ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildName1) || ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildLastname1) || ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTypeCard1) || ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId1))
                {
                    // Set Red Outline
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle1))
                        PickerTitle1.ModeLineColor = ColorLineEntry.Red;

                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildName1))
                        EntryChildName1.ModeLineColor = ColorLineEntry.Red;

                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildLastname1))
                        EntryChildLastname1.ModeLineColor = ColorLineEntry.Red;

                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtChildTypeCard1))
                        PickerTypeCard1.ModeLineColor = ColorLineEntry.Red;

                    if (ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId1))
                        EntryChildCitizenId1.ModeLineColor = ColorLineEntry.Red;

                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                else
                {
                    if (TxtChildTitle1 == "6" && ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle1Other))
                    {
                        EntryChildTitle1Other.ModeLineColor = ColorLineEntry.Red;

                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                        return false;
                    }

                    //เช็คเงื่อนไข บัตรประชาชน
                    if (TxtChildTypeCard1 == "01")
                    {
                        if (!ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId1))
                        {
                            // A dash-free ID of any length other than 13, such as 12 digits, gets
                            // the format message. A 13-digit ID that Helper.ValidateCitizenID
                            // rejects gets a different message.
                            if (checkCitizenId1.Length != 13)
                            {
                                EntryChildCitizenId1.ModeLineColor = ColorLineEntry.Red;

                                DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_CitizenValid, RegisterResources.OK);
                                return false;
                            }
                            else if (!Helper.ValidateCitizenID(checkCitizenId1))
                            {
                                EntryChildCitizenId1.ModeLineColor = ColorLineEntry.Red;

                                DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_CitizenIdError, RegisterResources.OK);
                                return false;
                            }
                        }
                    }

                    // Runs for every card type: a child ID equal to MFAOInfo.CitizenID or
                    // SpouseCitizenID is refused. If MFAOInfo is null this line throws, and the
                    // catch returns false without an alert.
                    if (checkCitizenId1 == MFAOInfo.CitizenID || checkCitizenId1 == MFAOInfo.SpouseCitizenID)
                    {
                        EntryChildCitizenId1.ModeLineColor = ColorLineEntry.Red;

                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_CitizenIdSameError, RegisterResources.OK);
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
