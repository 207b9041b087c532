/*
 * Runs the beneficiary step of the application form: the user picks whether the applicant or
 * someone else is the beneficiary, then fills that person's name, ID card, relation, contact and
 * address before continuing. The constructor takes the shared MFAOInfo, LOVData, FullAddress and
 * AccountList objects, hides the detail controls, builds the picker lists and subscribes to
 * "benefit-edit-address", through which the address screen opened by edit_Tapped sends the address
 * back. On first appearance Loading queues MainLoadForm and a second SetDropdownList on the UI
 * thread, so saved values are restored before picker selections are matched to them.
 * btnNext_Clicked checks the choice and the expiry date before saving and moving on, and several
 * handlers swallow exceptions silently.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Login;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class MFAOInfo6Benefit : ContentPage
    {
        private string _txtBenefitTitle;
        /// <summary>
        /// Each bindable property stores its value and then raises PropertyChanged under its own
        /// name; that name must match the property exactly, or the bound control will not refresh.
        /// </summary>
        public string TxtBenefitTitle
        {
            get { return _txtBenefitTitle; }
            set
            {
                _txtBenefitTitle = value;
                OnPropertyChanged( "TxtBenefitTitle" );
            }
        }

        private string _txtBenefitTitleOther;
        public string TxtBenefitTitleOther
        {
            get { return _txtBenefitTitleOther; }
            set
            {
                _txtBenefitTitleOther = value;
                OnPropertyChanged( "TxtBenefitTitleOther" );
            }
        }

        private string _txtBenefitName;
        public string TxtBenefitName
        {
            get { return _txtBenefitName; }
            set
            {
                _txtBenefitName = value;
                OnPropertyChanged( "TxtBenefitName" );
            }
        }

        private string _txtBenefitLastname;
        public string TxtBenefitLastname
        {
            get { return _txtBenefitLastname; }
            set
            {
                _txtBenefitLastname = value;
                OnPropertyChanged( "TxtBenefitLastname" );
            }
        }

        private string _txtBenefitTypeCard;
        public string TxtBenefitTypeCard
        {
            get { return _txtBenefitTypeCard; }
            set
            {
                _txtBenefitTypeCard = value;
                OnPropertyChanged( "TxtBenefitTypeCard" );
            }
        }

        /// <summary>
        /// Holds the display form of the ID, with dashes added by MainLoadForm; the raw value is
        /// kept separately in checkCitizenId.
        /// </summary>
        private string _txtBenefitCitizenId;
        public string TxtBenefitCitizenId
        {
            get { return _txtBenefitCitizenId; }
            set
            {
                _txtBenefitCitizenId = value;
                OnPropertyChanged( "TxtBenefitCitizenId" );
            }
        }

        private string _txtBenefitRelation;
        public string TxtBenefitRelation
        {
            get { return _txtBenefitRelation; }
            set
            {
                _txtBenefitRelation = value;
                OnPropertyChanged( "TxtBenefitRelation" );
            }
        }

        private string _txtBenefitRelation2;
        public string TxtBenefitRelation2
        {
            get { return _txtBenefitRelation2; }
            set
            {
                _txtBenefitRelation2 = value;
                OnPropertyChanged( "TxtBenefitRelation2" );
            }
        }

        private string _txtBenefitMobileTel;
        public string TxtBenefitMobileTel
        {
            get { return _txtBenefitMobileTel; }
            set
            {
                _txtBenefitMobileTel = value;
                OnPropertyChanged( "TxtBenefitMobileTel" );
            }
        }

        private string _txtBenefitEmail;
        public string TxtBenefitEmail
        {
            get { return _txtBenefitEmail; }
            set
            {
                _txtBenefitEmail = value;
                OnPropertyChanged( "TxtBenefitEmail" );
            }
        }

        /// <summary>
        /// Raw citizen ID as loaded from MFAOInfo.BnfCitizenID, before any dashes are added;
        /// SetMFAOInfo2 writes this value back, not the dashed TxtBenefitCitizenId.
        /// </summary>
        private string checkCitizenId;

        private int? _rsBenefit;
        /// <summary>
        /// Unlike the other properties, the setter raises no PropertyChanged, so a binding does not
        /// see later changes; MainLoadForm fills it from BnfOther, where 0 means self and 1 means
        /// someone else.
        /// </summary>
        public int? RSBenefit
        {
            set { _rsBenefit = value; }
            get
            {
                return _rsBenefit;
            }
        }

        private const string _defaultThaiCountryCode = "66";
        private const string _defaultThaiCountryID = "231";

        private string _txtBenefitAddress;
        public string TxtBenefitAddress
        {
            get { return _txtBenefitAddress; }
            set
            {
                _txtBenefitAddress = value;
                OnPropertyChanged( "TxtBenefitAddress" );
            }
        }

        private string _txtBenefitNo;
        public string TxtBenefitNo
        {
            get { return _txtBenefitNo; }
            set
            {
                _txtBenefitNo = value;
                OnPropertyChanged( "TxtBenefitNo" );
            }
        }

        private string _txtBenefitMoo;
        public string TxtBenefitMoo
        {
            get { return _txtBenefitMoo; }
            set
            {
                _txtBenefitMoo = value;
                OnPropertyChanged( "TxtBenefitMoo" );
            }
        }

        private string _txtBenefitBuilding;
        public string TxtBenefitBuilding
        {
            get { return _txtBenefitBuilding; }
            set
            {
                _txtBenefitBuilding = value;
                OnPropertyChanged( "TxtBenefitBuilding" );
            }
        }

        private string _txtBenefitFloor;
        public string TxtBenefitFloor
        {
            get { return _txtBenefitFloor; }
            set
            {
                _txtBenefitFloor = value;
                OnPropertyChanged( "TxtBenefitFloor" );
            }
        }

        private string _txtBenefitAlley;
        public string TxtBenefitAlley
        {
            get { return _txtBenefitAlley; }
            set
            {
                _txtBenefitAlley = value;
                OnPropertyChanged( "TxtBenefitAlley" );
            }
        }

        private string _txtBenefitRoad;
        public string TxtBenefitRoad
        {
            get { return _txtBenefitRoad; }
            set
            {
                _txtBenefitRoad = value;
                OnPropertyChanged( "TxtBenefitRoad" );
            }
        }

        private string _txtBenefitProvince;
        public string TxtBenefitProvince
        {
            get { return _txtBenefitProvince; }
            set
            {
                _txtBenefitProvince = value;
                OnPropertyChanged( "TxtBenefitProvince" );
            }
        }

        private string _txtBenefitAmphur;
        public string TxtBenefitAmphur
        {
            get { return _txtBenefitAmphur; }
            set
            {
                _txtBenefitAmphur = value;
                OnPropertyChanged( "TxtBenefitAmphur" );
            }
        }

        private string _txtBenefitDistrict;
        public string TxtBenefitDistrict
        {
            get { return _txtBenefitDistrict; }
            set
            {
                _txtBenefitDistrict = value;
                OnPropertyChanged( "TxtBenefitDistrict" );
            }
        }

        private string _txtBenefitZipCode;
        public string TxtBenefitZipCode
        {
            get { return _txtBenefitZipCode; }
            set
            {
                _txtBenefitZipCode = value;
                OnPropertyChanged( "TxtBenefitZipCode" );
            }
        }

        private string _txtBenefitProvinceID;
        public string TxtBenefitProvinceID
        {
            get { return _txtBenefitProvinceID; }
            set
            {
                _txtBenefitProvinceID = value;
                OnPropertyChanged( "TxtBenefitProvinceID" );
            }
        }

        private DateTime? _txtPersonalCitizenExpiredDate;
        /// <summary>
        /// Null means no expiry date has been picked, and btnNext_Clicked then skips the expiry
        /// check entirely.
        /// </summary>
        public DateTime? TxtPersonalCitizenExpiredDate
        {
            get { return _txtPersonalCitizenExpiredDate; }
            set
            {
                _txtPersonalCitizenExpiredDate = value;
                // Every assignment, including one made by binding, posts the tracking element, not
                // only a change made by the user.
                PrinoMex.Current.PostElement( "ApplyMf", "ApplyMfCitizenExpiredDate", "Y" );

                OnPropertyChanged( "TxtPersonalCitizenExpiredDate" );
            }
        }

        /// <summary>
        /// Starts true and is read by btnNext_Clicked right after it calls CheckExpiredDate; as a
        /// page field it keeps its value between clicks.
        /// </summary>
        bool isExpiredDate = true;
        /// <summary>
        /// Set to 4 by edit_Tapped just before it is passed to MFAOEditAddress.
        /// </summary>
        public int code;
        public AccountList AccountList;
        /// <summary>
        /// The same MFAOInfo instance given to the constructor; MainLoadForm reads the saved
        /// beneficiary data from it, and SetMFAOInfo2 writes the page fields back into it.
        /// </summary>
        public MFAOInfoEntity MFAOInfo;
        public MasterDataList LOVData;
        public MFAOFullAddress FullAddress;

        /// <summary>
        /// SetDropdownList replaces these collections with new instances instead of filling them,
        /// which is why it raises PropertyChanged for each one afterwards.
        /// </summary>
        public ObservableCollection<string> TitleOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> TypeCardOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> RelationOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> BenefitRelationOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> TxtPersonalCountryExpired { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Parsing cultures: en-AU gives day-first Gregorian dates, while "th" uses the Thai
        /// calendar by default.
        /// </summary>
        IFormatProvider theCultureInfo = new CultureInfo( "en-AU", true );
        IFormatProvider theCultureInfoTH = new CultureInfo( "th", true );
        /// <summary>
        /// Not anchored, so any text that merely contains an address-shaped substring matches.
        /// </summary>
        Regex _patternEmail = new Regex( @"\w+([-+.']\w*)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" );

        public int transactionID = 10;
        public ResultEntity resultMobile;
        public ResultEntity statusTransactionState;
        public ResultEntity checkFATCAstatus;
        private bool laserIdUpdating;

        /// <summary>
        /// Cleared inside the action that Loading queues, so the saved data is restored only once
        /// per page instance.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;

        /// <summary>
        /// InitializeComponent must run first, because the named controls used below do not exist
        /// before it.
        /// </summary>
        public MFAOInfo6Benefit( MFAOInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress, AccountList AccountList )
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar( this, false );
            // The page is its own binding context, so the XAML binds directly to the Txt
            // properties above.
            this.BindingContext = this;

            this.MFAOInfo = MFAOInfo;
            this.LOVData = LOVData;
            this.FullAddress = FullAddress;
            this.AccountList = AccountList;

            // The description section, date picker and card-type choices start hidden;
            // MainLoadForm shows STBenefitDes only when the beneficiary is someone else.
            STBenefitDes.IsVisible = false;
            DatePickerCitizenExpired.IsVisible = false;
            choosecid.IsVisible = false;
            choosenocid.IsVisible = false;
            choosepassport.IsVisible = false;

            // At this point TxtBenefitTitle and TxtBenefitTypeCard are still null, so this first
            // call only fills the option lists and selects nothing.
            SetDropdownList();

            // The address frame is given a fixed height on iOS only; other platforms size it from
            // the layout.
            if ( Device.RuntimePlatform == "iOS" )
            {
                this.FrameEditAddress.HeightRequest = 140;
            }

            // Subscribed for the page's lifetime with this page as subscriber; nothing shown here
            // unsubscribes, so every live instance of this page receives each edited address.
            MessagingCenter.Subscribe<object, object[]>( this, "benefit-edit-address", ( page, data ) =>
            {
                // Indexes follow the payload sent on "benefit-edit-address": slot 0 is unused
                // here, and slot 7 (district) goes to Amphur while slot 8 (sub-district) goes to
                // District, before province in slot 9. Changing the sender's order silently shifts
                // every field.
                TxtBenefitNo = Convert.ToString( data[1] );
                TxtBenefitMoo = Convert.ToString( data[2] );
                TxtBenefitBuilding = Convert.ToString( data[3] );
                TxtBenefitFloor = Convert.ToString( data[4] );
                TxtBenefitAlley = Convert.ToString( data[5] );
                TxtBenefitRoad = Convert.ToString( data[6] );
                TxtBenefitProvince = Convert.ToString( data[9] );
                TxtBenefitAmphur = Convert.ToString( data[7] );
                TxtBenefitDistrict = Convert.ToString( data[8] );
                TxtBenefitZipCode = Convert.ToString( data[10] );
                TxtBenefitAddress = Convert.ToString( data[11] );
                TxtBenefitProvinceID = Convert.ToString( data[12] );
            } );
        }

        /// <summary>
        /// Runs on every appearance, including the return from the edit-address screen.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // The page view is posted on each appearance, not only the first.
                PrinoMex.Current.PostPageView("ApplyMfBeneficial", "ApplyMf");

                if ( IsFirstLoad )
                {
                    // Runs only until Loading clears IsFirstLoad, so returning from the address
                    // screen does not overwrite the fields that screen has just pushed in.
                    Task.Run( Loading );
                }
            }
            catch ( Exception ex )
            {
            }
        }

        /// <summary>
        /// The method is async only so the catch block can await the error dialog; the try block
        /// itself awaits nothing.
        /// </summary>
        async Task Loading()
        {
            try
            {
                // All the work is marshalled back to the UI thread because it sets picker indexes
                // and radio buttons; the try around it cannot catch exceptions thrown inside the
                // queued action.
                Device.BeginInvokeOnMainThread( () =>
                {
                    // Restores the fields from MFAOInfo first, so the SetDropdownList call after
                    // it can match picker entries to the restored IDs.
                    MainLoadForm();
                    // Called a second time after MainLoadForm, because the picker selection
                    // depends on TxtBenefitTitle and TxtBenefitTypeCard, which the first call in
                    // the constructor did not yet have.
                    SetDropdownList();

                    IsFirstLoad = false;

                    // Re-assigning the same context makes bindings re-read every property after
                    // the bulk load.
                    BindingContext = this;
                } );
            }
            catch ( Exception ex )
            {
                // Reached only if queuing the action fails; errors inside MainLoadForm and
                // SetDropdownList are caught and dropped there.
                await ErrorUtils.ShowErrorDialog( this, ex );
            }
        }

        //ดึงข้อมูลกลับมาแสดง ตอน GoBack หน้า สิงก์โป
        private void MainLoadForm()
        {
            // An exception part-way through leaves the fields before it filled and the rest empty,
            // with no message to the user.
            try
            {
                // A null MFAOInfo leaves the whole form blank.
                if ( MFAOInfo != null )
                {
                    // When BnfOther is null nothing is restored, so the form opens empty, as on a
                    // first visit.
                    if ( MFAOInfo.BnfOther != null )
                    {
                        // BnfOther 0 selects the applicant as beneficiary and 1 selects someone
                        // else; any other value leaves both radio buttons unselected, so Next
                        // shows the select-beneficiary error.
                        if ( (MFAOInfo.BnfOther ?? 0) == 0 )
                        {
                            // Selecting the radio button here restores the choice the user made
                            // earlier on this step.
                            RSBenefitOwner.Selected = true;
                        }
                        else if ( (MFAOInfo.BnfOther ?? 0) == 1 )
                        {
                            RSBenefitOther.Selected = true;
                            STBenefitDes.IsVisible = true;
                        }

                        //ข้อมูลในการแสดงผล
                        RSBenefit = MFAOInfo.BnfOther;
                        TxtBenefitTitle = MFAOInfo.BnfTitleName;
                        TxtBenefitTitleOther = MFAOInfo.BnfTitleNameOther;
                        TxtBenefitName = MFAOInfo.BnfName;
                        TxtBenefitLastname = MFAOInfo.BnfLastname;
                        TxtBenefitTypeCard = MFAOInfo.BnfTypeCard;

                        // Saved raw so that SetMFAOInfo2 can write back exactly what was loaded.
                        checkCitizenId = MFAOInfo.BnfCitizenID;
                        if ( checkCitizenId != null && checkCitizenId.Length == 13 )
                        {
                            // A 13-digit ID is shown grouped 1-4-5-2-1, e.g. "1234567890123"
                            // becomes "1-2345-67890-12-3". Any other length, including values that
                            // already carry dashes, is shown as stored.
                            TxtBenefitCitizenId = checkCitizenId.Substring( 0, 1 ) + "-" + checkCitizenId.Substring( 1, 4 ) + "-" + checkCitizenId.Substring( 5, 5 ) + "-" + checkCitizenId.Substring( 10, 2 ) + "-" + checkCitizenId.Substring( 12, 1 );
                        }
                        else
                        {
                            // Values that are null or not 13 characters long pass through
                            // unchanged.
                            TxtBenefitCitizenId = checkCitizenId;
                        }

                        // Contact fields are copied over as stored, with no reformatting.
                        TxtBenefitMobileTel = MFAOInfo.BnfMobileNo;
                        TxtBenefitEmail = MFAOInfo.BnfEmail;

                        // FullAddress is used without a null check; if it is null the exception is
                        // swallowed below and the remaining address fields stay unfilled.
                        TxtBenefitAddress = FullAddress.FullAddressBenefits;
                        // The field mapping is the reverse of SetMFAOInfo2: District5 fills Amphur
                        // and SubDistrict5 fills District.
                        TxtBenefitNo = MFAOInfo.BuildingNo5;
                        TxtBenefitMoo = MFAOInfo.Moo5;
                        TxtBenefitBuilding = MFAOInfo.Building5;
                        TxtBenefitFloor = MFAOInfo.Floor5;
                        TxtBenefitAlley = MFAOInfo.Alley5;
                        TxtBenefitRoad = MFAOInfo.Road5;
                        TxtBenefitProvince = MFAOInfo.Province5;
                        TxtBenefitAmphur = MFAOInfo.District5;
                        TxtBenefitDistrict = MFAOInfo.SubDistrict5;
                        TxtBenefitZipCode = MFAOInfo.ZipCode5;
                        TxtBenefitProvinceID = MFAOInfo.ProvinceCode5;
                    }
                }
            }
            catch ( Exception ex )
            {
            }
        }

        /// <summary>
        /// Builds the picker lists from the master data IDs "8" (title), "12" (card type), "17"
        /// (relation) and "15" (nationality), and selects the title and card type when their IDs
        /// are already known.
        /// </summary>
        private void SetDropdownList()
        {
            try
            {
                // With no LOVData, or an empty MasterData list, every picker keeps its previous
                // list.
                if ( LOVData != null )
                {
                    if ( LOVData.MasterData != null && LOVData.MasterData.Count > 0 )
                    {
                        //Title
                        var item = LOVData.MasterData.Find( x => x.MasterDataID == "8" );

                        // Position 0 of each option list is the "please select" prompt, so a real
                        // value's Order is used directly as the picker index; this holds only
                        // while Order starts at 1 and follows list order.
                        TitleOptionList = new ObservableCollection<string>( item.MasterDataValue.ListOfValues.Select( x => x.ValueName ) );
                        // Position 0 holds the prompt text, which shifts every real value one
                        // place down in the picker.
                        TitleOptionList.Insert( 0, MFAOResources.txtAddSelected );
                        OnPropertyChanged( "TitleOptionList" );

                        if ( !TxtBenefitTitle.IsNullOrEmptyOrWhiteSpace() )
                        {
                            var selItem = item.MasterDataValue.ListOfValues.Find( x => x.ListOfValueID == TxtBenefitTitle );
                            if ( selItem != null )
                            {
                                // Suppose the stored title has Order 3; SelectedIndex 3 is then
                                // the third real title, because the prompt occupies index 0.
                                PickerTitle.SelectedIndex = selItem.Order;
                            }
                        }

                        //TypeCard
                        var item2 = LOVData.MasterData.Find( x => x.MasterDataID == "12" );

                        TypeCardOptionList = new ObservableCollection<string>( item2.MasterDataValue.ListOfValues.Select( x => x.ValueName ) );
                        TypeCardOptionList.Insert( 0, MFAOResources.txtAddSelected );
                        OnPropertyChanged( "TypeCardOptionList" );

                        if ( !TxtBenefitTypeCard.IsNullOrEmptyOrWhiteSpace() )
                        {
                            var selItem = item2.MasterDataValue.ListOfValues.Find( x => x.ListOfValueID == TxtBenefitTypeCard );
                            if ( selItem != null )
                            {
                                // The selection only matches when card-type Order values start at
                                // 1 and follow the list order.
                                PickerTypeCard.SelectedIndex = selItem.Order;
                            }
                        }

                        //BenefitRelation
                        var item3 = LOVData.MasterData.Find( x => x.MasterDataID == "17" );

                        // No entry is preselected for the relation list here; only the list itself
                        // is set.
                        BenefitRelationOptionList = new ObservableCollection<string>( item3.MasterDataValue.ListOfValues.Select( x => x.ValueName ) );
                        BenefitRelationOptionList.Insert( 0, MFAOResources.txtAddSelected );
                        OnPropertyChanged( "BenefitRelationOptionList" );

                        //Nationality
                        var item4 = LOVData.MasterData.Find( x => x.MasterDataID == "15" );

                        // This is the only list whose lookup is checked for null; when the entry
                        // is absent, the nationality picker keeps its previous items.
                        if (item4 != null)
                        {
                            TxtPersonalCountryExpired = new ObservableCollection<string>(item4.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                            TxtPersonalCountryExpired.Insert( 0, MFAOResources.txtAddSelected );
                            OnPropertyChanged( "TxtPersonalCountryExpired" );
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
            }
        }

        /// <summary>
        /// Opens the edit-address screen; no result is read here, because the address comes back
        /// later through the "benefit-edit-address" message.
        /// </summary>
        private async void edit_Tapped( object sender, EventArgs e )
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfBeneficialAddressEdit", "Y");

                // Code 4 tells the edit-address screen which address this is; the result comes
                // back through the "benefit-edit-address" message.
                code = 4;
                // After this page is popped back to, OnAppearing does not reload, because
                // IsFirstLoad is already false, so the pushed address values stay in place.
                await NavigationUtils.PushPageWithoutTabBar( this, new MFAOEditAddress(code));
            }
            catch ( Exception ex )
            {

            }
        }

        /// <summary>
        /// Validates the choice, saves the entries and moves to the next step; every exception is
        /// dropped, so a failure leaves the page as it is without a message.
        /// </summary>
        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent( "ApplyMf", "ClickApplyMfBeneficialSubmit", "Y" );

                // Stays true unless an expiry date is set and CheckExpiredDate leaves
                // isExpiredDate true; in that case neither branch below runs and the page stays
                // put with no message.
                bool isExpired = true;
                // Neither radio button is selected, so an alert is shown and nothing is saved.
                if ( !RSBenefitOwner.Selected && !RSBenefitOther.Selected )
                {
                    // DisplayAlert is not awaited, so the handler returns straight away while the
                    // alert is still showing.
                    DisplayAlert( RegisterResources.ErrorAlertMessage, MFAOResources.Error_SelectBenefit, RegisterResources.OK );
                }
                else
                {
                    if ( TxtPersonalCitizenExpiredDate != null )
                    {
                        CheckExpiredDate();
                        // Trace: when a date is set and isExpiredDate is still true after the
                        // check, isExpired becomes false, so neither branch below runs.
                        if ( isExpiredDate )
                        {
                            isExpired = false;
                        }
                    }

                    if ( isExpired && RSBenefitOwner.Selected )
                    {
                        // The applicant switched from "someone else" back to "self", so the
                        // previously stored beneficiary data is reset before saving.
                        if ( (MFAOInfo.BnfOther ?? 0) == 1 )
                        {
                            // Runs before KeepInfoToEntity, so the reset values are the ones that
                            // get stored.
                            SetDataBenefitInfo();
                        }

                        // Saving comes before navigation, so the next page and a later return to
                        // this one both see the stored values.
                        KeepInfoToEntity();
                        GoNextPage();
                    }
                    else if ( isExpired && RSBenefitOther.Selected )
                    {
                        // Null is treated as a failed check, the same as false.
                        var isSuccess = await CheckOtherBenefitInfo();

                        // Only an explicit true moves on; both false and null keep the user on
                        // this page.
                        if ( isSuccess ?? false )
                        {
                            KeepInfoToEntity();
                            GoNextPage();
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
            }
        }

        /// <summary>
        /// Only pops the page; nothing in this handler copies the page's fields into MFAOInfo.
        /// </summary>
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }
    }
}
