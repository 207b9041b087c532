/*
 * Collects a title and a Thai and/or English first and last name for the Spouse* properties of the
 * shared MFAOInfo entity, as one step in a chain of pages that pass the same CustInfo, MFAOInfo,
 * LOVData, FullAddress and AccountList objects forward. The page binds to itself: the Txt*
 * properties feed the XAML controls, and each entry's TextChanged handler strips disallowed
 * characters and trims the length by writing back to its property. On first appearance the saved
 * values are loaded, and the title picker is filled from master data "8" and preselected. Next
 * runs CheckStatusInfo, copies the Txt* values into MFAOInfo, saves them through KeepInfoToTemp
 * and then opens MFAOInfo3Address, an error page or an alert, depending on the result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAOInfo2Status : ContentPage
    {
        /// <summary>
        /// Items shown in the title picker: the ValueName of every entry in master data "8", after
        /// the MFAOResources.txtAddSelected placeholder at index 0. SetDropdownList replaces the
        /// whole instance and raises a change notification for it, because replacing the collection
        /// does not raise the collection's own change events.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> TitleOptionList { get; set; } = new System.Collections.ObjectModel.ObservableCollection<string>();

        /// <summary>
        /// Backing fields for the bindable Txt* properties below. Each setter raises
        /// OnPropertyChanged, so bound controls refresh when code assigns them, and the TextChanged
        /// filters rely on this.
        /// </summary>
        private string _txtStatusTitle;
        private string _txtStatusTitleOther;
        private string _txtStatusNameTh;
        private string _txtStatusLastnameTh;
        private string _txtStatusNameEn;
        private string _txtStatusLastnameEn;

        /// <summary>
        /// Guards Loading so that saved values are read into the form only on the first
        /// OnAppearing. Returning to this page from the next one keeps what the user has entered.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        /// <summary>
        /// Passed unchanged to KeepInfoToTemp in GoNextPage.
        /// </summary>
        int transactionID = 5;
        /// <summary>
        /// Result of the last KeepInfoToTemp call. GoNextPage branches on its Result and
        /// IsUnsuccessPage flags.
        /// </summary>
        ResultEntity statusTransactionState;

        /// <summary>
        /// Holds the selected title's ListOfValueID, not its display name.
        /// StatusTitle_OnSelectedIndexChanged maps the picker text back to the ID, and the value
        /// "6" makes TxtStatusTitleOther visible and required.
        /// </summary>
        public string TxtStatusTitle { get => _txtStatusTitle; set { _txtStatusTitle = value; OnPropertyChanged("TxtStatusTitle"); } }
        public string TxtStatusTitleOther { get => _txtStatusTitleOther; set { _txtStatusTitleOther = value; OnPropertyChanged("TxtStatusTitleOther"); } }
        public string TxtStatusNameTh { get => _txtStatusNameTh; set { _txtStatusNameTh = value; OnPropertyChanged("TxtStatusNameTh"); } }
        public string TxtStatusLastnameTh { get => _txtStatusLastnameTh; set { _txtStatusLastnameTh = value; OnPropertyChanged("TxtStatusLastnameTh"); } }
        public string TxtStatusNameEn { get => _txtStatusNameEn; set { _txtStatusNameEn = value; OnPropertyChanged("TxtStatusNameEn"); } }
        public string TxtStatusLastnameEn { get => _txtStatusLastnameEn; set { _txtStatusLastnameEn = value; OnPropertyChanged("TxtStatusLastnameEn"); } }

        public CustInfoBusEntity CustInfo;
        public AccountList AccountList;
        public MFAOInfoEntity MFAOInfo;
        public MasterDataList LOVData;
        public MFAOFullAddress FullAddress;
        /// <summary>
        /// Keeps references to the objects shared along the page chain, so edits here go into the
        /// same MFAOInfo instance that later pages receive.
        /// </summary>
        public MFAOInfo2Status(CustInfoBusEntity CustInfo, MFAOInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress, AccountList AccountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding source, so the XAML binds straight to TitleOptionList
            // and the Txt* properties.
            this.BindingContext = this;

            this.CustInfo = CustInfo;
            this.MFAOInfo = MFAOInfo;
            this.LOVData = LOVData;
            this.FullAddress = FullAddress;
            this.AccountList = AccountList;

            // Fills the picker early so it has items before OnAppearing. The saved title cannot be
            // preselected yet, because MainLoadForm has not run and TxtStatusTitle is still unset.
            SetDropdownList();
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (IsFirstLoad)
                {
                    // Loading is started on a worker thread but queues its real work to the main
                    // thread.
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
            }
        }
        private async Task Loading()
        {
            try
            {
                // Order matters here: MainLoadForm sets TxtStatusTitle first, so the second
                // SetDropdownList call can find the saved title and preselect it in the picker.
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
                // The queued block runs later on the main thread, so exceptions thrown inside it
                // do not reach this catch.
                await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        private void MainLoadForm()
        {
            try
            {
                // Prefills only when a spouse title was saved. If SpouseTitleName is null, none of
                // the other Spouse* values are read into the form.
                if (MFAOInfo != null && MFAOInfo.SpouseTitleName != null)
                {
                    TxtStatusTitle = MFAOInfo.SpouseTitleName.GetValueOrDefault("");
                    TxtStatusTitleOther = MFAOInfo.SpouseTitleNameOther.GetValueOrDefault("");
                    TxtStatusNameTh = MFAOInfo.SpouseNameThai.GetValueOrDefault("");
                    TxtStatusLastnameTh = MFAOInfo.SpouseLastnameThai.GetValueOrDefault("");
                    TxtStatusNameEn = MFAOInfo.SpouseNameEnglish.GetValueOrDefault("");
                    TxtStatusLastnameEn = MFAOInfo.SpouseLastnameEnglish.GetValueOrDefault("");
                }
            }
            catch (Exception ex)
            {
            }
        }
        private void SetDropdownList()
        {
            try
            {
                // Nothing is built when the master data is missing or empty, and TitleOptionList
                // keeps its previous contents.
                if (LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    // If master data "8" is absent, titleLOV is null and the next line throws. The
                    // catch swallows it and the picker list is left unchanged.
                    MFAOMasterDataValueEntity titleLOV = LOVData.MasterData.Find(x => x.MasterDataID == "8");
                    this.TitleOptionList = new System.Collections.ObjectModel.ObservableCollection<string>(titleLOV.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    // Index 0 becomes a placeholder and every real title shifts down by one.
                    // StatusTitle_OnSelectedIndexChanged treats index 0 as no selection.
                    this.TitleOptionList.Insert(0, MFAOResources.txtAddSelected);
                    OnPropertyChanged("TitleOptionList");

                    if (!TxtStatusTitle.IsNullOrEmptyOrWhiteSpace())
                    {
                        var title = titleLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtStatusTitle);

                        if (title != null)
                        {
                            // Uses the value's Order directly as the picker index, so the right
                            // row is selected only when Order equals the value's position in
                            // ListOfValues plus one. For example, the first value must have Order
                            // 1 to land just after the placeholder. When this changes the index,
                            // SelectedIndexChanged fires and re-derives TxtStatusTitle and the
                            // visibility of the other-title entry.
                            this.PickerTitle.SelectedIndex = title.Order;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Only a true result saves and moves on. On false, the alert and the red lines
                // have already been shown by CheckStatusInfo.
                bool? checkStatus = CheckStatusInfo();
                if (checkStatus != null && checkStatus == true)
                {
                    // Must run before GoNextPage, which sends MFAOInfo to KeepInfoToTemp and would
                    // otherwise save the previous values.
                    KeepInfoToEntity();

                    GoNextPage();
                }
            }
            catch (Exception ex)
            {
            }
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            // Goes back without copying the entries into MFAOInfo, so edits made on this page are
            // not kept in the entity.
            await NavigationUtils.PopPage(this);
        }

        public bool? CheckStatusInfo()
        {
            try
            {
                // Called before the title test so that the name fields are marked or cleared even
                // when the title is also missing. One alert then covers both problems.
                bool checkName = CheckFullName();

                if (TxtStatusTitle.IsNullOrWhiteSpace()
                    || !checkName)
                {
                    if (TxtStatusTitle.IsNullOrWhiteSpace())
                    {
                        // Only the picker is marked here, because CheckFullName has already marked
                        // the name fields.
                        this.PickerTitle.ModeLineColor = ColorLineEntry.Red;
                    }

                    // DisplayAlert is not awaited, so the method returns false while the alert is
                    // still on screen.
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                else if (TxtStatusTitle == "6" && TxtStatusTitleOther.IsNullOrWhiteSpace())
                {
                    // Reached only when the title and the names pass. Title ID "6" also requires
                    // the free-text title, and this branch shows
                    // RegisterResources.Error_CitizenValid as its message.
                    this.EntryStatusTitleOther.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_CitizenValid, RegisterResources.OK);
                    return false;
                }
                else
                {
                    //Valid OK
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception counts as a failed check, so Next does nothing.
                return false;
            }
        }
        /// <summary>
        /// Passes when at least one language has both a first and a last name, and the other
        /// language may then be empty or half-filled. For example, a Thai name and last name plus
        /// only an English first name returns true and clears all four error marks.
        /// </summary>
        public bool CheckFullName()
        {
            try
            {
                if ((!TxtStatusNameTh.IsNullOrWhiteSpace() && !TxtStatusLastnameTh.IsNullOrWhiteSpace())
                    || (!TxtStatusNameEn.IsNullOrWhiteSpace() && !TxtStatusLastnameEn.IsNullOrWhiteSpace()))
                {
                    EntryStatusNameTh.ClearError();
                    EntryStatusLastnameTh.ClearError();
                    EntryStatusNameEn.ClearError();
                    EntryStatusLastnameEn.ClearError();

                    return true;
                }
                else if (TxtStatusNameTh.IsNullOrWhiteSpace() && TxtStatusLastnameTh.IsNullOrWhiteSpace()
                    && TxtStatusNameEn.IsNullOrWhiteSpace() && TxtStatusLastnameEn.IsNullOrWhiteSpace())
                {
                    // Marks every name field when all four are empty.
                    EntryStatusNameTh.ModeLineColor = ColorLineEntry.Red;
                    EntryStatusLastnameTh.ModeLineColor = ColorLineEntry.Red;
                    EntryStatusNameEn.ModeLineColor = ColorLineEntry.Red;
                    EntryStatusLastnameEn.ModeLineColor = ColorLineEntry.Red;

                    return false;
                }
                else if (!TxtStatusNameTh.IsNullOrWhiteSpace() && TxtStatusLastnameTh.IsNullOrWhiteSpace()
                    || TxtStatusNameTh.IsNullOrWhiteSpace() && !TxtStatusLastnameTh.IsNullOrWhiteSpace())
                {
                    // The Thai pair is checked before the English pair. If both pairs are
                    // half-filled, for example a Thai first name only and an English last name
                    // only, only the missing Thai field is marked and the English marks are
                    // cleared.
                    if (TxtStatusNameTh.IsNullOrWhiteSpace())
                    {
                        EntryStatusNameTh.ModeLineColor = ColorLineEntry.Red;
                    }
                    if (TxtStatusLastnameTh.IsNullOrWhiteSpace())
                    {
                        EntryStatusLastnameTh.ModeLineColor = ColorLineEntry.Red;
                    }
                    EntryStatusNameEn.ClearError();
                    EntryStatusLastnameEn.ClearError();
                    return false;
                }
                else if (!TxtStatusNameEn.IsNullOrWhiteSpace() && TxtStatusLastnameEn.IsNullOrWhiteSpace()
                    || TxtStatusNameEn.IsNullOrWhiteSpace() && !TxtStatusLastnameEn.IsNullOrWhiteSpace())
                {
                    // Reached only when both Thai fields are empty and the English pair is
                    // half-filled.
                    if (TxtStatusNameEn.IsNullOrWhiteSpace())
                    {
                        EntryStatusNameEn.ModeLineColor = ColorLineEntry.Red;
                    }
                    if (TxtStatusLastnameEn.IsNullOrWhiteSpace())
                    {
                        EntryStatusLastnameEn.ModeLineColor = ColorLineEntry.Red;
                    }

                    EntryStatusNameTh.ClearError();
                    EntryStatusLastnameTh.ClearError();
                    return false;
                }

                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private void KeepInfoToEntity()
        {
            try
            {
                // Overwrites the entity with the form values, including an empty
                // TxtStatusTitleOther when the title is not "6", since the picker handler clears
                // it. If MFAOInfo is null, the exception is swallowed and btnNext_Clicked still
                // calls GoNextPage.
                MFAOInfo.SpouseTitleName = TxtStatusTitle;
                MFAOInfo.SpouseTitleNameOther = TxtStatusTitleOther;
                MFAOInfo.SpouseNameThai = TxtStatusNameTh;
                MFAOInfo.SpouseLastnameThai = TxtStatusLastnameTh;
                MFAOInfo.SpouseNameEnglish = TxtStatusNameEn;
                MFAOInfo.SpouseLastnameEnglish = TxtStatusLastnameEn;
            }
            catch (Exception ex)
            {
            }
        }

        private void GoNextPage()
        {
            // The save runs off the UI thread, and every navigation and alert after it is
            // marshalled back with BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                // Sends the whole MFAOInfo with transactionID 5. The waiting sign is removed as
                // soon as the await returns.
                statusTransactionState = await PrinoMex.Current.Connection.KeepInfoToTemp(transactionID, MFAOInfo);
                FullWaitingSign.RemoveWaitingSign(this);

                try
                {
                    // There are three outcomes. Success pushes MFAOInfo3Address with the same
                    // shared objects. IsUnsuccessPage opens MFAOErrorPage with the returned
                    // ErrorMessage. Anything else shows a session-state alert and stays on this
                    // page.
                    if (statusTransactionState.Result)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new MFAOInfo3Address(CustInfo, MFAOInfo, LOVData, FullAddress, AccountList));
                        });
                    }
                    else if (statusTransactionState.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(statusTransactionState.ErrorMessage, null, null, false, false, null));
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
                catch (Exception ex)
                {
                }
            });
        }

        private void EntryStatusTitleOther_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                //Check String if not Thai or English
                StringBuilder repTitleOther = new StringBuilder();
                // Keeps characters in 0x0E01–0x0E4C or 0x0020–0x007A. The second range also admits
                // digits, punctuation and both letter cases, so "Dr. 2" passes unchanged. A null
                // TxtStatusTitleOther throws here, and the catch leaves the field as it is.
                foreach (char c in TxtStatusTitleOther)
                {
                    //Thai characters       0x0E01–0x0E4C
                    //ASCII                 0x0020–0x007A
                    if ((0x0E01 <= c && c <= 0x0E4C) || (0x0020 <= c && c <= 0x007A))
                    {
                        repTitleOther.Append(c);
                    }
                }
                // The value is written back only when the length changes, and this stops a loop.
                // The assignment can update the bound entry and raise TextChanged again, but the
                // second pass removes nothing and leaves the property alone.
                string finalTitleOther = repTitleOther.ToString();
                //Thai String replace back if not wanted char appear
                if (TxtStatusTitleOther.Length != finalTitleOther.Length)
                {
                    TxtStatusTitleOther = finalTitleOther;
                }
                //Thai String limit 20 character
                if (TxtStatusTitleOther.Length > 20)
                {
                    // Remove(20) keeps the first 20 characters, so a 23-character entry loses its
                    // last 3. The check runs after filtering, so the limit applies to the cleaned
                    // text.
                    TxtStatusTitleOther = TxtStatusTitleOther.Remove(20);
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void EntryStatusNameTh_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                //Check if it not Thai and Whitespace
                StringBuilder repNameTh = new StringBuilder();
                // Only characters in 0x0E01–0x0E4C and the space survive. Latin letters and digits
                // are dropped, so typing "A" into an empty field leaves it empty.
                foreach (char c in TxtStatusNameTh)
                {
                    //Thai characters       0x0E01–0x0E4C
                    //Whitespace			0x0020
                    if ((0x0E01 <= c && c <= 0x0E4C) || c == 0x0020)
                    {
                        repNameTh.Append(c);
                    }
                }
                string finalNameTh = repNameTh.ToString();
                //Thai String replace back if not wanted char appear
                if (TxtStatusNameTh.Length != finalNameTh.Length)
                {
                    TxtStatusNameTh = finalNameTh;
                }
                //Thai String limit 30 character
                if (TxtStatusNameTh.Length > 30)
                {
                    // Keeps the first 30 characters of the filtered text. The same length-change
                    // rule as the other handlers ends the TextChanged loop.
                    TxtStatusNameTh = TxtStatusNameTh.Remove(30);
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void EntryStatusLastNameTh_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                //Check if it not Thai and Whitespace
                StringBuilder repLastNameTh = new StringBuilder();
                // Same filter and 30-character limit as the Thai first name, applied to
                // TxtStatusLastnameTh.
                foreach (char c in TxtStatusLastnameTh)
                {
                    //Thai characters       0x0E01–0x0E4C
                    //Whitespace			0x0020
                    if ((0x0E01 <= c && c <= 0x0E4C) || c == 0x0020)
                    {
                        repLastNameTh.Append(c);
                    }
                }
                string finalLastNameTh = repLastNameTh.ToString();
                //Thai String replace back if not wanted char appear
                if (TxtStatusLastnameTh.Length != finalLastNameTh.Length)
                {
                    TxtStatusLastnameTh = finalLastNameTh;
                }
                //Thai String limit 30 character
                if (TxtStatusLastnameTh.Length > 30)
                {
                    TxtStatusLastnameTh = TxtStatusLastnameTh.Remove(30);
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void EntryStatusNameEn_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                //Check if it not English and Whitespace
                StringBuilder repNameEn = new StringBuilder();
                // Keeps only A–Z, a–z and the space, so "O'Neil-Smith" becomes "ONeilSmith" and
                // digits are dropped.
                foreach (char c in TxtStatusNameEn)
                {
                    //English Alphabet		0x0041–0x005A, 0x0061-0x007A
                    //Whitespace			0x0020
                    if ((0x0041 <= c && c <= 0x005A) || (0x0061 <= c && c <= 0x007A) || c == 0x0020)
                    {
                        repNameEn.Append(c);
                    }
                }
                string finalNameEn = repNameEn.ToString();
                //English String replace back if not wanted char appear
                if (TxtStatusNameEn.Length != finalNameEn.Length)
                {
                    TxtStatusNameEn = finalNameEn;
                }
                //English String limit 30 character
                if (TxtStatusNameEn.Length > 30)
                {
                    TxtStatusNameEn = TxtStatusNameEn.Remove(30);
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void EntryStatusLastNameEn_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                //Check if it not English and Whitespace
                StringBuilder repLastNameEn = new StringBuilder();
                // Same letter filter and 30-character limit as the English first name, applied to
                // TxtStatusLastnameEn.
                foreach (char c in TxtStatusLastnameEn)
                {
                    //English Alphabet		0x0041–0x005A, 0x0061-0x007A
                    //Whitespace			0x0020
                    if ((0x0041 <= c && c <= 0x005A) || (0x0061 <= c && c <= 0x007A) || c == 0x0020)
                    {
                        repLastNameEn.Append(c);
                    }
                }
                string finalLastNameEn = repLastNameEn.ToString();
                //English String replace back if not wanted char appear
                if (TxtStatusLastnameEn.Length != finalLastNameEn.Length)
                {
                    TxtStatusLastnameEn = finalLastNameEn;
                }
                //English String limit 30 character
                if (TxtStatusLastnameEn.Length > 30)
                {
                    TxtStatusLastnameEn = TxtStatusLastnameEn.Remove(30);
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void StatusTitle_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                // Index 0 is the placeholder and -1 means nothing is selected. Both lead to the
                // else branch, which clears TxtStatusTitle.
                if (e.SelectedIndex > 0
                && LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    MFAOMasterDataValueEntity titleLOV = LOVData.MasterData.Find(x => x.MasterDataID == "8");
                    string titleSelected = TitleOptionList[e.SelectedIndex];
                    // Maps the display name back to its ID by ValueName, so if two values share a
                    // name, the first one's ID is used. A name that is not found leaves title
                    // null, and the resulting exception skips the visibility update below.
                    var title = titleLOV.MasterDataValue.ListOfValues.Find(x => x.ValueName == titleSelected);
                    this.TxtStatusTitle = title.ListOfValueID;
                }
                else
                {
                    this.TxtStatusTitle = null;
                }
                // Only title ID "6" shows the free-text title entry. Any other choice hides it and
                // empties TxtStatusTitleOther, so KeepInfoToEntity does not save a stale value.
                if (TxtStatusTitle == "6")
                {
                    this.STStatusTitleOther.IsVisible = true;
                }
                else
                {
                    this.STStatusTitleOther.IsVisible = false;
                    TxtStatusTitleOther = "";
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
