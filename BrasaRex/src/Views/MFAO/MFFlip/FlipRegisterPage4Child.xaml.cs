/*
 * Drives the personal-information step where the user says whether they have children and enters
 * title, name, last name, card type and citizen ID for up to three of them. The constructor stores
 * the customer, flip, lookup and address data. On first appearance the page fills its bound
 * properties from MFAOInfo.MFAODetail and then builds the title and card-type pickers; this order
 * matters because picker selection reads the loaded values. On Next, CheckCitizenID refreshes the
 * undashed ID fields, then child 1 is checked, and children 2 and 3 are checked only when not
 * blank. Children that pass are kept to the entity, and the page moves on only when all of them
 * pass.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlipRegisterPage4Child : ContentPage
    {
        /// <summary>
        /// Holds the saved child count copied in MainLoadForm. Unlike the text properties, it
        /// raises no change notice, so bindings do not see updates to it.
        /// </summary>
        private int? _rsChild = null;
        public int? RSChild
        {
            get => _rsChild;
            set => _rsChild = value;
        }
        /// <summary>
        /// Each Txt property below raises PropertyChanged with its own name so the XAML bindings on
        /// this page refresh. The title and type-card properties hold list-of-value IDs, which
        /// SetDropdownList matches against the lookup lists.
        /// </summary>
        private string _txtChildTitle1;
        public string TxtChildTitle1
        {
            get => _txtChildTitle1;
            set
            {
                _txtChildTitle1 = value;
                OnPropertyChanged("TxtChildTitle1");
            }
        }
        private string _txtChildTitle1Other;
        public string TxtChildTitle1Other
        {
            get => _txtChildTitle1Other;
            set
            {
                _txtChildTitle1Other = value;
                OnPropertyChanged("TxtChildTitle1Other");
            }
        }
        private string _txtChildName1;
        public string TxtChildName1
        {
            get => _txtChildName1;
            set
            {
                _txtChildName1 = value;
                OnPropertyChanged("TxtChildName1");
            }
        }
        private string _txtChildLastname1;
        public string TxtChildLastname1
        {
            get => _txtChildLastname1;
            set
            {
                _txtChildLastname1 = value;
                OnPropertyChanged("TxtChildLastname1");
            }
        }
        private string _txtChildTypeCard1;
        public string TxtChildTypeCard1
        {
            get => _txtChildTypeCard1;
            set
            {
                _txtChildTypeCard1 = value;
                OnPropertyChanged("TxtChildTypeCard1");
            }
        }
        private string _txtChildCitizenId1;
        public string TxtChildCitizenId1
        {
            get => _txtChildCitizenId1;
            set
            {
                _txtChildCitizenId1 = value;
                OnPropertyChanged("TxtChildCitizenId1");
            }
        }
        private string _txtChildTitle2;
        public string TxtChildTitle2
        {
            get => _txtChildTitle2;
            set
            {
                _txtChildTitle2 = value;
                OnPropertyChanged("TxtChildTitle2");
            }
        }
        private string _txtChildTitle2Other;
        public string TxtChildTitle2Other
        {
            get => _txtChildTitle2Other;
            set
            {
                _txtChildTitle2Other = value;
                OnPropertyChanged("TxtChildTitle2Other");
            }
        }
        private string _txtChildName2;
        public string TxtChildName2
        {
            get => _txtChildName2;
            set
            {
                _txtChildName2 = value;
                OnPropertyChanged("TxtChildName2");
            }
        }
        private string _txtChildLastname2;
        public string TxtChildLastname2
        {
            get => _txtChildLastname2;
            set
            {
                _txtChildLastname2 = value;
                OnPropertyChanged("TxtChildLastname2");
            }
        }
        private string _txtChildTypeCard2;
        public string TxtChildTypeCard2
        {
            get => _txtChildTypeCard2;
            set
            {
                _txtChildTypeCard2 = value;
                OnPropertyChanged("TxtChildTypeCard2");
            }
        }
        private string _txtChildCitizenId2;
        public string TxtChildCitizenId2
        {
            get => _txtChildCitizenId2;
            set
            {
                _txtChildCitizenId2 = value;
                OnPropertyChanged("TxtChildCitizenId2");
            }
        }
        private string _txtChildTitle3;
        public string TxtChildTitle3
        {
            get => _txtChildTitle3;
            set
            {
                _txtChildTitle3 = value;
                OnPropertyChanged("TxtChildTitle3");
            }
        }
        private string _txtChildTitle3Other;
        public string TxtChildTitle3Other
        {
            get => _txtChildTitle3Other;
            set
            {
                _txtChildTitle3Other = value;
                OnPropertyChanged("TxtChildTitle3Other");
            }
        }
        private string _txtChildName3;
        public string TxtChildName3
        {
            get => _txtChildName3;
            set
            {
                _txtChildName3 = value;
                OnPropertyChanged("TxtChildName3");
            }
        }
        private string _txtChildLastname3;
        public string TxtChildLastname3
        {
            get => _txtChildLastname3;
            set
            {
                _txtChildLastname3 = value;
                OnPropertyChanged("TxtChildLastname3");
            }
        }
        private string _txtChildTypeCard3;
        public string TxtChildTypeCard3
        {
            get => _txtChildTypeCard3;
            set
            {
                _txtChildTypeCard3 = value;
                OnPropertyChanged("TxtChildTypeCard3");
            }
        }
        private string _txtChildCitizenId3;
        public string TxtChildCitizenId3
        {
            get => _txtChildCitizenId3;
            set
            {
                _txtChildCitizenId3 = value;
                OnPropertyChanged("TxtChildCitizenId3");
            }
        }
        /// <summary>
        /// Guards OnAppearing so the load from MFAOInfo runs once. It is cleared inside the
        /// main-thread callback in Loading, not when the task starts.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        /// <summary>
        /// Undashed citizen IDs for children 1 to 3. They are filled from the saved data in
        /// MainLoadForm and refreshed from the text boxes by CheckCitizenID when Next is pressed.
        /// </summary>
        private string checkCitizenId1;
        private string checkCitizenId2;
        private string checkCitizenId3;
        /// <summary>
        /// Context objects handed in through the constructor; of these, the code here reads only
        /// MFAOInfo and LOVData.
        /// </summary>
        public CustInfoBusEntity CustInfo;
        public AccountList AccountList;
        public FlipInfoEntity MFAOInfo;
        public MasterDataList LOVData;
        public MFAOFullAddress FullAddress;
        public int transactionID = 6;
        public ResultEntity statusTransactionState;
        private bool laserIdUpdating1;
        private bool laserIdUpdating2;
        private bool laserIdUpdating3;
        /// <summary>
        /// Item sources for the pickers. SetDropdownList replaces each with a new collection and
        /// raises PropertyChanged for it, because the auto-property does not notify on its own.
        /// </summary>
        public ObservableCollection<String> TitleOptionList { get; set; } =
            new ObservableCollection<String>();
        public ObservableCollection<String> TypeCardOptionList { get; set; } =
            new ObservableCollection<String>();
        public FlipRegisterPage4Child(CustInfoBusEntity CustInfo, FlipInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress, AccountList AccountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding context, so the XAML binds straight to the Txt
            // properties and the option lists.
            BindingContext = this;

            this.CustInfo = CustInfo;
            this.MFAOInfo = MFAOInfo;
            this.LOVData = LOVData;
            this.FullAddress = FullAddress;
            this.AccountList = AccountList;
            // The child detail section starts hidden and is shown only when the saved child count
            // is 1.
            STChildInfo.IsVisible = false;
        }
        protected override void OnAppearing()
        {
            try
            {   
                base.OnAppearing();
                // The page-view event is posted on every appearance, but loading runs only on the
                // first, so coming back to this page from the next one keeps what the user
                // entered.
                PrinoMex.Current.PostPageView("UpgradeMfPersonalInformation4", "UpgradeMf");
                if (IsFirstLoad)
                {
                    // Loading starts on a worker thread and posts its UI work back to the main
                    // thread.
                    Task.Run(Loading);
                }
            }
            catch (Exception)
            {
            }
        }
        private async Task Loading()
        {
            try
            {   
                // Filling the form and setting up the pickers touch controls, so both run on the
                // main thread. MainLoadForm must come first because SetDropdownList chooses picker
                // entries from the Txt values that it loads.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    SetDropdownList();
                    IsFirstLoad = false;
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        private void MainLoadForm()
        {
            try
            {
                // Exceptions here, such as one from a null MFAODetail, are swallowed by the empty
                // catch, leaving whatever fields were already set.
                if(MFAOInfo != null)
                {
                    // Nothing is filled when the count is null. A count of 1 selects the
                    // have-children option and shows the detail section, and 0 selects the other
                    // option. Any other value leaves both options unselected, so pressing Next
                    // shows the select-valid alert.
                    if(MFAOInfo.MFAODetail.NoOfChildren != null)
                    {
                        if(MFAOInfo.MFAODetail.NoOfChildren != null)
                        {
                            if(MFAOInfo.MFAODetail.NoOfChildren == 1)
                            {
                                RSChildHave.Selected = true;
                                RSChild = MFAOInfo.MFAODetail.NoOfChildren;
                                STChildInfo.IsVisible = true;
                            }
                            else if(MFAOInfo.MFAODetail.NoOfChildren == 0)
                            {
                                RSChildDontHave.Selected = true;
                                RSChild = MFAOInfo.MFAODetail.NoOfChildren;
                            }
                        }
                        TxtChildTitle1 = MFAOInfo.MFAODetail.ChildTitleName1.GetValueOrDefault("");
                        TxtChildTitle1Other = MFAOInfo.MFAODetail.ChildTitleName1Other.GetValueOrDefault("");
                        TxtChildName1 = MFAOInfo.MFAODetail.ChildName1.GetValueOrDefault("");
                        TxtChildLastname1 = MFAOInfo.MFAODetail.ChildLastname1.GetValueOrDefault("");
                        TxtChildTypeCard1 = MFAOInfo.MFAODetail.ChildTypeCard1.GetValueOrDefault("");
                        // The saved ID is kept undashed in checkCitizenId1, which the empty-child
                        // checks in btnNext_Clicked read. A 13-digit ID is displayed with dashes in
                        // a 1-4-5-2-1 grouping; a shorter value is shown as it is. For example,
                        // "1234567890123" becomes "1-2345-67890-12-3".
                        checkCitizenId1 = MFAOInfo.MFAODetail.ChildCitizenID1.GetValueOrDefault("");
                        // Only the first 13 characters reach the dashed display, so a 14-character
                        // value loses its last character on screen.
                        TxtChildCitizenId1 = checkCitizenId1.Length < 13 ? checkCitizenId1 : checkCitizenId1.Substring(0, 1) + "-" + checkCitizenId1.Substring(1, 4) + "-" + checkCitizenId1.Substring(5, 5) + "-" + checkCitizenId1.Substring(10, 2) + "-" + checkCitizenId1.Substring(12, 1);

                        // Children 2 and 3 repeat child 1's steps, each with its own
                        // checkCitizenId field and the same 13-character dash grouping.
                        TxtChildTitle2 = MFAOInfo.MFAODetail.ChildTitleName2.GetValueOrDefault("");
                        TxtChildTitle2Other = MFAOInfo.MFAODetail.ChildTitleName2Other.GetValueOrDefault("");
                        TxtChildName2 = MFAOInfo.MFAODetail.ChildName2.GetValueOrDefault("");
                        TxtChildLastname2 = MFAOInfo.MFAODetail.ChildLastname2.GetValueOrDefault("");
                        TxtChildTypeCard2 = MFAOInfo.MFAODetail.ChildTypeCard2.GetValueOrDefault("");
                        checkCitizenId2 = MFAOInfo.MFAODetail.ChildCitizenID2.GetValueOrDefault("");
                        TxtChildCitizenId2 = checkCitizenId2.Length < 13 ? checkCitizenId2 : checkCitizenId2.Substring(0, 1) + "-" + checkCitizenId2.Substring(1, 4) + "-" + checkCitizenId2.Substring(5, 5) + "-" + checkCitizenId2.Substring(10, 2) + "-" + checkCitizenId2.Substring(12, 1);

                        TxtChildTitle3 = MFAOInfo.MFAODetail.ChildTitleName3.GetValueOrDefault("");
                        TxtChildTitle3Other = MFAOInfo.MFAODetail.ChildTitleName3Other.GetValueOrDefault("");
                        TxtChildName3 = MFAOInfo.MFAODetail.ChildName3.GetValueOrDefault("");
                        TxtChildLastname3 = MFAOInfo.MFAODetail.ChildLastname3.GetValueOrDefault("");
                        TxtChildTypeCard3 = MFAOInfo.MFAODetail.ChildTypeCard3.GetValueOrDefault("");
                        checkCitizenId3 = MFAOInfo.MFAODetail.ChildCitizenID3.GetValueOrDefault("");
                        TxtChildCitizenId3 = checkCitizenId3.Length < 13 ? checkCitizenId3 : checkCitizenId3.Substring(0, 1) + "-" + checkCitizenId3.Substring(1, 4) + "-" + checkCitizenId3.Substring(5, 5) + "-" + checkCitizenId3.Substring(10, 2) + "-" + checkCitizenId3.Substring(12, 1);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        private void SetDropdownList()
        {
            try
            {
                // When LOVData or its MasterData list is null or empty, the pickers keep their
                // XAML defaults and no saved selection is applied.
                if (LOVData != null)
                {
                    if (LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                    {
                        // The entry with MasterDataID "8" feeds the title pickers. If it is
                        // missing, Find returns null and the next line throws; the catch swallows
                        // the error, and the card-type pickers are not set up either.
                        MFAOMasterDataValueEntity MasterDataTitle = LOVData.MasterData.Find(x => x.MasterDataID == "8");
                        TitleOptionList = new ObservableCollection<String>(MasterDataTitle.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        // The placeholder at index 0 shifts every lookup value down one slot, so
                        // the first value sits at picker index 1. SelectedIndex below is set
                        // straight from Order, so the right item is picked only when a value's
                        // Order equals its list position plus one. For example, Order 1 selects
                        // the first value.
                        TitleOptionList.Insert(0, MFAOResources.txtAddSelected);
                        OnPropertyChanged(nameof(TitleOptionList));
                        // A saved title is matched by ListOfValueID, not by display name. An ID
                        // with no match leaves the picker unchanged.
                        if (!(TxtChildTitle1.IsNullOrEmptyOrWhiteSpace()))
                        {
                            ListOfValueEntity SelectLOV = MasterDataTitle.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtChildTitle1);
                            if (SelectLOV != null)
                            {
                                PickerTitle1.SelectedIndex = (int)SelectLOV.Order;
                            }
                        }
                        if (!(TxtChildTitle2.IsNullOrEmptyOrWhiteSpace()))
                        {
                            ListOfValueEntity SelectLOV = MasterDataTitle.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtChildTitle2);
                            if (SelectLOV != null)
                            {
                                PickerTitle2.SelectedIndex = (int)SelectLOV.Order;
                            }
                        }
                        if (!(TxtChildTitle3.IsNullOrEmptyOrWhiteSpace()))
                        {
                            ListOfValueEntity SelectLOV = MasterDataTitle.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtChildTitle3);
                            if (SelectLOV != null)
                            {
                                PickerTitle3.SelectedIndex = (int)SelectLOV.Order;
                            }
                        }
                        // The entry with MasterDataID "12" feeds the card-type pickers, with the
                        // same placeholder and Order-based selection as the titles.
                        MFAOMasterDataValueEntity MasterDataTypeCard = LOVData.MasterData.Find(x => x.MasterDataID == "12");
                        TypeCardOptionList = new ObservableCollection<String>(MasterDataTypeCard.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        TypeCardOptionList.Insert(0, MFAOResources.txtAddSelected);
                        OnPropertyChanged(nameof(TypeCardOptionList));
                        if (!(TxtChildTypeCard1.IsNullOrEmptyOrWhiteSpace()))
                        {
                            ListOfValueEntity SelectLOV = MasterDataTypeCard.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtChildTypeCard1);
                            if (SelectLOV != null)
                            {
                                PickerTypeCard1.SelectedIndex = (int)SelectLOV.Order;
                            }
                        }
                        if (!(TxtChildTypeCard2.IsNullOrEmptyOrWhiteSpace()))
                        {
                            ListOfValueEntity SelectLOV = MasterDataTypeCard.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtChildTypeCard2);
                            if (SelectLOV != null)
                            {
                                PickerTypeCard2.SelectedIndex = (int)SelectLOV.Order;
                            }
                        }
                        if (!(TxtChildTypeCard3.IsNullOrEmptyOrWhiteSpace()))
                        {
                            ListOfValueEntity SelectLOV = MasterDataTypeCard.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtChildTypeCard3);
                            if (SelectLOV != null)
                            {
                                PickerTypeCard3.SelectedIndex = (int)SelectLOV.Order;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        private void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The accept event is posted on every press, before any validation runs.
                PrinoMex.Current.PostEvent("UpgradeMf", "ClickUpgradeMfPersonalInformation4Accept", "Y");
                // DisplayAlert is not awaited. The return ends the handling, and the user stays on
                // the page.
                if (!(RSChildHave.Selected == true || RSChildDontHave.Selected == true))
                {
                    DisplayAlert(RegisterResources.ErrorAlertMessage,
                        MFAOResources.Error_SelectValid, RegisterResources.OK);
                    return;
                }
                else if (RSChildDontHave.Selected == true)
                {
                    // With no children, the count 0 is kept and the page moves on without reading
                    // or checking any child fields.
                    KeepInfoToEntity(0);
                    GoNextPage();
                }
                else if (RSChildHave.Selected == true)
                {
                    // This must come before the empty-child tests below, which read
                    // checkCitizenId2 and checkCitizenId3 rather than the text boxes. When a box
                    // is blank, the field is cleared to an empty string.
                    CheckCitizenID();
                    bool? StatusChild1 = null;
                    bool? StatusChild2 = null;
                    bool? StatusChild3 = null;
                    // Child 1 is always checked. Children 2 and 3 are checked only when at least
                    // one of title, name, last name or ID is filled; card type is not part of that
                    // blank test. A fully blank child counts as passed.
                    StatusChild1 = CheckChild1();
                    if (!(TxtChildTitle2.IsNullOrWhiteSpace() == true && TxtChildName2.IsNullOrWhiteSpace() == true && TxtChildLastname2.IsNullOrWhiteSpace() == true && checkCitizenId2.IsNullOrWhiteSpace() == true))
                    {
                        StatusChild2 = CheckChild2();
                    }
                    else
                    {
                        StatusChild2 = true;
                    }
                    if (!(TxtChildTitle3.IsNullOrWhiteSpace() == true && TxtChildName3.IsNullOrWhiteSpace() == true && TxtChildLastname3.IsNullOrWhiteSpace() == true && checkCitizenId3.IsNullOrWhiteSpace() == true))
                    {
                        StatusChild3 = CheckChild3();
                    }
                    else
                    {
                        StatusChild3 = true;
                    }
                    // A null status from any check skips both saving and navigation.
                    if(StatusChild1 != null && StatusChild2 != null && StatusChild3 != null)
                    {
                        // Nothing is kept when child 1 fails. When it passes, child 1 and each
                        // passing later child are kept before the navigation test, so a blank
                        // child 2, which counts as passed, is also kept.
                        if (StatusChild1 == true)
                        {
                            KeepInfoToEntity(1);
                            if (StatusChild2 == true)
                            {
                                KeepInfoToEntity(2);
                            }
                            if (StatusChild3 == true)
                            {
                                KeepInfoToEntity(3);
                            }
                            //Check Go to next page
                            if (StatusChild1 == true)
                            {
                                // Navigation needs all three statuses to be true. For example, if
                                // children 1 and 2 pass but child 3 fails, entries 1 and 2 are
                                // still kept while the page stays open for correction.
                                if (StatusChild2 == true)
                                {
                                    if (StatusChild3 == true)
                                    {
                                        GoNextPage();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            // Only pops the page, so nothing typed on this page is kept to the entity on the way
            // back.
            await NavigationUtils.PopPage(this);
        }
        /// <summary>
        /// Strips display dashes so the ID checks and the saved entity use the bare digits, for
        /// example "1-2345-67890-12-3" becomes "1234567890123". Blank boxes set their
        /// checkCitizenId field to an empty string.
        /// </summary>
        private void CheckCitizenID()
        {
            try
            {
                // Only dashes are removed, so spaces or other characters typed in the box stay in
                // the value. A box holding only whitespace counts as blank.
                if (!TxtChildCitizenId1.IsNullOrWhiteSpace())
                {
                    checkCitizenId1 = TxtChildCitizenId1.Replace("-", "");
                }
                else
                {
                    checkCitizenId1 = "";
                }
                if (!TxtChildCitizenId2.IsNullOrWhiteSpace())
                {
                    checkCitizenId2 = TxtChildCitizenId2.Replace("-", "");
                }
                else
                {
                    checkCitizenId2 = "";
                }
                if (!TxtChildCitizenId3.IsNullOrWhiteSpace())
                {
                    checkCitizenId3 = TxtChildCitizenId3.Replace("-", "");
                }
                else
                {
                    checkCitizenId3 = "";
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
