/*
 * Backs a Xamarin.Forms page that edits the spouse title and the Thai and English spouse names
 * held in MFAOInfo.MFAODetail, with the page as its own binding source. The constructor stores the
 * entities handed over by the previous page and builds the title list. The first OnAppearing then
 * copies any saved spouse values into the properties on the main thread and selects the matching
 * title. Each text handler filters and shortens input as it is typed, and the picker handler turns
 * the chosen text into a list ID. On Next, CheckStatusInfo must pass before KeepInfoToEntity
 * writes the values back and GoNextPage saves them and moves to the address page, passing the same
 * entity objects along.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlipRegisterPage3Spouse : ContentPage
    {
        #region --- Object Binding ---
        /// <summary>
        /// Holds the ListOfValueID of the chosen title, not the text shown in the picker.
        /// StatusTitle_OnSelectedIndexChanged sets it, and SetDropdownList, CheckStatusInfo and
        /// KeepInfoToEntity read it.
        /// </summary>
        string _txtStatusTitle;
        public string TxtStatusTitle
        {
            get { return _txtStatusTitle; }
            set { _txtStatusTitle = value; OnPropertyChanged(nameof(TxtStatusTitle)); }
        }

        /// <summary>
        /// Free-text title, shown and required only when TxtStatusTitle is "6". It is emptied
        /// whenever another title is picked and cut to 20 characters by its TextChanged handler.
        /// </summary>
        string _txtStatusTitleOther;
        public string TxtStatusTitleOther
        {
            get { return _txtStatusTitleOther; }
            set { _txtStatusTitleOther = value; OnPropertyChanged(nameof(TxtStatusTitleOther)); }
        }

        /// <summary>
        /// Thai first name. Like the other name properties, it raises OnPropertyChanged so the
        /// bound entry shows the value whenever a TextChanged handler rewrites it.
        /// </summary>
        string _txtStatusNameTh;
        public string TxtStatusNameTh
        {
            get { return _txtStatusNameTh; }
            set { _txtStatusNameTh = value; OnPropertyChanged(nameof(TxtStatusNameTh)); }
        }

        string _txtStatusLastnameTh;
        public string TxtStatusLastnameTh
        {
            get { return _txtStatusLastnameTh; }
            set { _txtStatusLastnameTh = value; OnPropertyChanged(nameof(TxtStatusLastnameTh)); }
        }

        string _txtStatusNameEn;
        public string TxtStatusNameEn
        {
            get { return _txtStatusNameEn; }
            set { _txtStatusNameEn = value; OnPropertyChanged(nameof(TxtStatusNameEn)); }
        }

        string _txtStatusLastnameEn;
        public string TxtStatusLastnameEn
        {
            get { return _txtStatusLastnameEn; }
            set { _txtStatusLastnameEn = value; OnPropertyChanged(nameof(TxtStatusLastnameEn)); }
        }

        #endregion

        #region --- Class Properties ---
        /// <summary>
        /// Cleared by Loading, so saved values are copied into the form only on the first
        /// appearance. Later appearances, such as returning from the next page, keep what the user
        /// has typed.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;

        /// <summary>
        /// Picker items: the placeholder at index 0, followed by the value names of master data
        /// entry "8". SetDropdownList replaces the collection instead of clearing it, then raises
        /// OnPropertyChanged so the picker sees the new instance.
        /// </summary>
        public ObservableCollection<string> TitleOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> TypeCardOptionList { get; set; } = new ObservableCollection<string>();
        /// <summary>
        /// The entity objects received from the previous page. This page only reads and writes
        /// MFAOInfo.MFAODetail and passes all five references on to the address page.
        /// </summary>
        public CustInfoBusEntity CustInfo;
        public AccountList AccountList;
        public FlipInfoEntity MFAOInfo;
        public MasterDataList LOVData;
        public MFAOFullAddress FullAddress;
        /// <summary>
        /// Result of the last FlipKeepInfoToTemp call, assigned on a background thread in
        /// GoNextPage.
        /// </summary>
        ResultEntity statusTransactionState;
        bool laserIdUpdating = false;
        #endregion
        /// <summary>
        /// Passed as the transaction ID in each FlipKeepInfoToTemp call.
        /// </summary>
        int transactionID = 5;

        public FlipRegisterPage3Spouse(CustInfoBusEntity CustInfo, FlipInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress, AccountList AccountList)
        {
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Binding to the page itself lets the XAML reach the Txt properties and option lists
            // declared here.
            BindingContext = this;
            this.CustInfo = CustInfo;
            this.MFAOInfo = MFAOInfo;
            this.LOVData = LOVData;
            this.FullAddress = FullAddress;
            this.AccountList = AccountList;
            // TxtStatusTitle is still null at this point, so this call only fills the picker
            // items; selecting the saved title waits for Loading.
            SetDropdownList();
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                PrinoMex.Current.PostPageView("UpgradeMfPersonalInformation3", "UpgradeMf");

                if (IsFirstLoad)
                {
                    // The discard means OnAppearing does not wait. Loading runs off the UI thread
                    // but immediately posts its work back to the main thread.
                    _ = Task.Run(Loading);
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
                // MainLoadForm must run before SetDropdownList, because the second SetDropdownList
                // call needs the saved title ID in TxtStatusTitle to set the picker.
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
                // Nothing is loaded unless a spouse title was saved, so saved names with no title
                // stay out of the form. Each value passes through GetValueOrDefault with an
                // empty-string fallback.
                if (MFAOInfo != null && MFAOInfo.MFAODetail.SpouseTitleName != null)
                {
                    TxtStatusTitle = MFAOInfo.MFAODetail.SpouseTitleName.GetValueOrDefault(string.Empty);
                    TxtStatusTitleOther = MFAOInfo.MFAODetail.SpouseTitleNameOther.GetValueOrDefault(string.Empty);
                    TxtStatusNameTh = MFAOInfo.MFAODetail.SpouseNameThai.GetValueOrDefault(string.Empty);
                    TxtStatusLastnameTh = MFAOInfo.MFAODetail.SpouseLastnameThai.GetValueOrDefault(string.Empty);
                    TxtStatusNameEn = MFAOInfo.MFAODetail.SpouseNameEnglish.GetValueOrDefault(string.Empty);
                    TxtStatusLastnameEn = MFAOInfo.MFAODetail.SpouseLastnameEnglish.GetValueOrDefault(string.Empty);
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
                if (LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    // The title list is the master data entry with ID "8". If there is no such
                    // entry, titleList is null, the next line throws, and the catch leaves the
                    // picker list as it was.
                    var titleList = LOVData.MasterData.Find(x => x.MasterDataID == "8");
                    TitleOptionList = new ObservableCollection<string>(titleList.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    // Because the placeholder sits at index 0, real titles start at index 1.
                    // StatusTitle_OnSelectedIndexChanged treats index 0 as no selection.
                    TitleOptionList.Insert(0, MFAOResources.txtAddSelected);
                    OnPropertyChanged(nameof(TitleOptionList));
                    if (!string.IsNullOrWhiteSpace(TxtStatusTitle))
                    {
                        var titleSelect = titleList.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtStatusTitle);
                        if (titleSelect != null)
                        {
                            // The option's Order is used directly as the picker index. It points
                            // at the right item only when Order equals the item's position in
                            // TitleOptionList, counting the placeholder; for example, Order 1
                            // selects the first real title.
                            PickerTitle.SelectedIndex = titleSelect.Order;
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
                PrinoMex.Current.PostEvent("UpgradeMf", "ClickUpgradeMfPersonalInformation3Accept", "Y");

                // Only a true result goes on to saving and navigation. A false result means an
                // alert has already been raised and the relevant lines marked red.
                var checkStatusInfo = CheckStatusInfo();
                if (checkStatusInfo != null)
                {
                    if (checkStatusInfo == true)
                    {
                        // KeepInfoToEntity must run first, because GoNextPage sends
                        // MFAOInfo.MFAODetail to the server and hands MFAOInfo to the next page.
                        KeepInfoToEntity();
                        GoNextPage();
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            // Going back pops the page without writing the current values into MFAOInfo.
            await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Returns false after an alert when the title or a full name is missing, or when title "6"
        /// has no other-title text; otherwise returns true. An exception also yields false, with no
        /// alert.
        /// </summary>
        public bool? CheckStatusInfo()
        {
            try
            {
                // Check Null Data
                Boolean checkName = CheckFullName();
                // CheckFullName runs before the title test, so its red lines appear even when the
                // title is also missing. DisplayAlert is not awaited, so false is returned while
                // the alert is still open.
                if (String.IsNullOrWhiteSpace(TxtStatusTitle) || checkName == false)
                {
                    if (String.IsNullOrWhiteSpace(TxtStatusTitle))
                    {
                        PickerTitle.ModeLineColor = ColorLineEntry.Red;
                    }

                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }

                // Check Title Other if Selected
                else if (TxtStatusTitle == "6" && String.IsNullOrWhiteSpace(TxtStatusTitleOther))
                {
                    EntryStatusTitleOther.ModeLineColor = ColorLineEntry.Red;

                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_CitizenValid, RegisterResources.OK);
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts the name when at least one language has both first and last name filled. For
        /// example, Thai first and last name filled with English blank passes and clears every
        /// error; any other combination returns false.
        /// </summary>
        public Boolean CheckFullName()
        {
            try
            {
                if ((!string.IsNullOrWhiteSpace(TxtStatusNameTh) && !string.IsNullOrWhiteSpace(TxtStatusLastnameTh))
                    || (!string.IsNullOrWhiteSpace(TxtStatusNameEn) && !string.IsNullOrWhiteSpace(TxtStatusLastnameEn)))
                {
                    EntryStatusNameTh.ClearError();
                    EntryStatusLastnameTh.ClearError();
                    EntryStatusNameEn.ClearError();
                    EntryStatusLastnameEn.ClearError();
                    return true;
                }
                else if (string.IsNullOrWhiteSpace(TxtStatusNameTh) && string.IsNullOrWhiteSpace(TxtStatusLastnameTh)
                    && string.IsNullOrWhiteSpace(TxtStatusNameEn) && string.IsNullOrWhiteSpace(TxtStatusLastnameEn))
                {
                    // All four fields are blank, so every name line turns red.
                    EntryStatusNameTh.ModeLineColor = ColorLineEntry.Red;
                    EntryStatusLastnameTh.ModeLineColor = ColorLineEntry.Red;
                    EntryStatusNameEn.ModeLineColor = ColorLineEntry.Red;
                    EntryStatusLastnameEn.ModeLineColor = ColorLineEntry.Red;
                    return false;
                }
                else if (string.IsNullOrWhiteSpace(TxtStatusNameTh) || string.IsNullOrWhiteSpace(TxtStatusLastnameTh)
                    || string.IsNullOrWhiteSpace(TxtStatusNameEn) || string.IsNullOrWhiteSpace(TxtStatusLastnameEn))
                {
                    // Only one language is marked, and Thai is checked first. With only a Thai
                    // first name and only an English last name, the Thai last-name line turns red
                    // and the English errors are cleared.
                    if ((!string.IsNullOrWhiteSpace(TxtStatusNameTh) && string.IsNullOrWhiteSpace(TxtStatusLastnameTh))
                        || (string.IsNullOrWhiteSpace(TxtStatusNameTh) && !string.IsNullOrWhiteSpace(TxtStatusLastnameTh)))
                    {
                        if (string.IsNullOrWhiteSpace(TxtStatusNameTh))
                        {
                            EntryStatusNameTh.ModeLineColor = ColorLineEntry.Red;
                        }
                        if (string.IsNullOrWhiteSpace(TxtStatusLastnameTh))
                        {
                            EntryStatusLastnameTh.ModeLineColor = ColorLineEntry.Red;
                        }
                        EntryStatusNameEn.ClearError();
                        EntryStatusLastnameEn.ClearError();
                    }
                    else if ((!string.IsNullOrWhiteSpace(TxtStatusNameEn) && string.IsNullOrWhiteSpace(TxtStatusLastnameEn))
                        || (string.IsNullOrWhiteSpace(TxtStatusNameEn) && !string.IsNullOrWhiteSpace(TxtStatusLastnameEn)))
                    {
                        // Reached when both Thai fields are blank and exactly one English field is
                        // filled; only the blank English line turns red.
                        if (string.IsNullOrWhiteSpace(TxtStatusNameEn))
                        {
                            EntryStatusNameEn.ModeLineColor = ColorLineEntry.Red;
                        }
                        if (string.IsNullOrWhiteSpace(TxtStatusLastnameEn))
                        {
                            EntryStatusLastnameEn.ModeLineColor = ColorLineEntry.Red;
                        }
                        EntryStatusNameTh.ClearError();
                        EntryStatusLastnameTh.ClearError();
                    }
                    return false;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception)
            {

            }

            return false;
        }

        private void KeepInfoToEntity()
        {
            try
            {
                // These writes change the MFAOInfo object received from the previous page and
                // handed to the next one. The spouse title is stored as its list ID, not its
                // display text.
                MFAOInfo.MFAODetail.SpouseTitleName = TxtStatusTitle;
                MFAOInfo.MFAODetail.SpouseTitleNameOther = TxtStatusTitleOther;
                MFAOInfo.MFAODetail.SpouseNameThai = TxtStatusNameTh;
                MFAOInfo.MFAODetail.SpouseLastnameThai = TxtStatusLastnameTh;
                MFAOInfo.MFAODetail.SpouseNameEnglish = TxtStatusNameEn;
                MFAOInfo.MFAODetail.SpouseLastnameEnglish = TxtStatusLastnameEn;
            }
            catch (Exception)
            {

            }
        }

        private void GoNextPage()
        {
            // The whole save runs on a thread-pool thread, so GoNextPage returns at once.
            // Navigation and alerts are posted back to the main thread because page changes must
            // happen there.
            Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);

                // Saves the detail under transactionID. The waiting sign is removed as soon as the
                // call returns, before the result is checked.
                statusTransactionState = await PrinoMex.Current.Connection.FlipKeepInfoToTemp(transactionID, MFAOInfo.MFAODetail);

                FullWaitingSign.RemoveWaitingSign(this);

                try
                {
                    if (statusTransactionState.Result)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new FlipRegisterPage5Address(CustInfo, MFAOInfo, LOVData, FullAddress, AccountList));
                        });
                    }
                    else
                    {
                        // On failure, the result chooses between a separate error page showing the
                        // returned ErrorMessage and a plain alert on this page.
                        if (statusTransactionState.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(statusTransactionState.ErrorMessage, MFAOResources.flip_message_unsuccess));
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            });
                        }
                    }
                }
                catch (Exception)
                {

                }
            });
        }

        /// <summary>
        /// Strips characters outside the two code ranges, then keeps the first 20. For example,
        /// "Khun{" becomes "Khun" because '{' is 123. The 32 to 122 range also lets digits and
        /// punctuation such as '.' through.
        /// </summary>
        private void EntryStatusTitleOther_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation3TitleOther", "Y");

                StringBuilder newString = new StringBuilder();
                foreach (var c in TxtStatusTitleOther)
                {
                    // Check Thai language
                    if ((c >= 3585 && c <= 3660)
                        // Check English
                        || (c >= 32 && c <= 122))
                    {
                        newString.Append(c);
                    }
                }
                var result = newString.ToString();
                // The property is reassigned only when characters were dropped, since each
                // assignment raises PropertyChanged and pushes the value back to the bound entry.
                if (TxtStatusTitleOther.Length != result.Length)
                {
                    TxtStatusTitleOther = result;
                }

                // Remove(20) keeps characters 0 to 19, so a 25-character title loses its last 5.
                if (TxtStatusTitleOther.Length > 20)
                {
                    TxtStatusTitleOther = TxtStatusTitleOther.Remove(20);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Keeps only characters from 3585 to 3660 and spaces, then the first 30. Digits and Latin
        /// letters typed into this field are removed.
        /// </summary>
        private void EntryStatusNameTh_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation3StatusNameTh", "Y");

                StringBuilder newString = new StringBuilder();
                foreach (char c in TxtStatusNameTh)
                {
                    // Check Thai language
                    if ((int)c >= 3585 && (int)c <= 3660 || c == ' ')
                    {
                        newString.Append(c);
                    }
                }
                var result = newString.ToString();
                if (TxtStatusNameTh.Length != result.Length)
                {
                    TxtStatusNameTh = result;
                }

                if (TxtStatusNameTh.Length > 30)
                {
                    TxtStatusNameTh = TxtStatusNameTh.Remove(30);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same filter and 30-character limit as the Thai first-name handler, applied to
        /// TxtStatusLastnameTh.
        /// </summary>
        private void EntryStatusLastNameTh_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation3StatusLastNameTh", "Y");

                StringBuilder newString = new StringBuilder();
                foreach (char c in TxtStatusLastnameTh)
                {
                    // Check Thai language
                    if ((int)c >= 3585 && (int)c <= 3660 || c == ' ')
                    {
                        newString.Append(c);
                    }
                }
                var result = newString.ToString();
                if (TxtStatusLastnameTh.Length != result.Length)
                {
                    TxtStatusLastnameTh = result;
                }

                if (TxtStatusLastnameTh.Length > 30)
                {
                    TxtStatusLastnameTh = TxtStatusLastnameTh.Remove(30);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Keeps only ASCII letters and spaces, then the first 30. For example, "John2 Smith"
        /// becomes "John Smith"; accented letters such as 'é' are dropped as well.
        /// </summary>
        private void EntryStatusNameEn_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation3StatusNameEn", "Y");

                StringBuilder newString = new StringBuilder();
                foreach (char c in TxtStatusNameEn)
                {
                    // Check English language
                    if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == ' ')
                    {
                        newString.Append(c);
                    }
                }
                var result = newString.ToString();
                if (TxtStatusNameEn.Length != result.Length)
                {
                    TxtStatusNameEn = result;
                }

                if (TxtStatusNameEn.Length > 30)
                {
                    TxtStatusNameEn = TxtStatusNameEn.Remove(30);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same filter and 30-character limit as the English first-name handler, applied to
        /// TxtStatusLastnameEn.
        /// </summary>
        private void EntryStatusLastNameEn_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation3StatusLastNameEn", "Y");

                StringBuilder newString = new StringBuilder();
                foreach (char c in TxtStatusLastnameEn)
                {
                    // Check English language
                    if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == ' ')
                    {
                        newString.Append(c);
                    }
                }
                var result = newString.ToString();
                if (TxtStatusLastnameEn.Length != result.Length)
                {
                    TxtStatusLastnameEn = result;
                }

                if (TxtStatusLastnameEn.Length > 30)
                {
                    TxtStatusLastnameEn = TxtStatusLastnameEn.Remove(30);
                }
            }
            catch (Exception)
            {

            }
        }

        private void StatusTitle_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation3Title", "Y");

                // Index 0 is the placeholder and -1 means no selection, so both leave
                // TxtStatusTitle null.
                if (e.SelectedIndex > 0 && LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    var titleList = LOVData.MasterData.Find(x => x.MasterDataID == "8");
                    string titleSelected = TitleOptionList[e.SelectedIndex];
                    // Maps the shown text back to its list entry by ValueName. If names repeat,
                    // Find returns the first match; the stored value is that entry's
                    // ListOfValueID.
                    var title_selected = titleList.MasterDataValue.ListOfValues.Find(x => x.ValueName == titleSelected);
                    TxtStatusTitle = title_selected.ListOfValueID;
                }
                else
                {
                    TxtStatusTitle = null;
                }

                // Only title "6" shows the other-title entry. Any other choice hides it and
                // empties TxtStatusTitleOther, so a stale value is neither validated nor saved by
                // KeepInfoToEntity.
                if (TxtStatusTitle == "6")
                {
                    STStatusTitleOther.IsVisible = true;
                }
                else
                {
                    STStatusTitleOther.IsVisible = false;
                    TxtStatusTitleOther = "";
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
