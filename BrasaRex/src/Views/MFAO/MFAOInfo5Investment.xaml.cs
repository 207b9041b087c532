/*
 * A Xamarin.Forms page that builds one toggle button for each list value of master-data entry "11"
 * and lets the user check at most three of them. Code "99" is kept apart from the others and needs
 * a short free-text description. The page also takes a yes/no position answer and, for yes, a
 * position name. When the page first appears, Loading builds the buttons and then MainLoadForm
 * restores any earlier answers from the shared MFAOInfo entity. On Next, KeepInfoToEntity writes
 * the controls back into MFAOInfo, CheckValidate checks them, and KeepInfoToTemp saves them before
 * the same four objects are passed to MFAOInfo6Benefit. Analytics events go out through
 * PrinoMex.Current as the user interacts.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAOInfo5Investment : ContentPage
    {
        /// <summary>
        /// Cleared after the first build, so coming back to this page does not clear and rebuild
        /// InvestmentStack or reapply saved data over the user's current choices.
        /// </summary>
        private bool IsFirstLoad { set; get; } = true;

        public CustInfoBusEntity CustInfo;
        public AccountList AccountList;
        public MFAOInfoEntity MFAOInfo;
        public MasterDataList LOVData;
        public MFAOFullAddress FullAddress;
        /// <summary>
        /// Sent with MFAOInfo to KeepInfoToTemp as the transaction id of this save.
        /// </summary>
        int transactionID = 9;
        /// <summary>
        /// Result of the latest save; the background task in btnNext_Clicked writes it and reads it
        /// there to choose the next page.
        /// </summary>
        ResultEntity statusTransactionState;

        /// <summary>
        /// Tax-deduction answer, copied from and back to MFAOInfo.NeedTaxDeduction;
        /// SetInvestmentObj defaults it to 1 when there is no earlier data.
        /// </summary>
        public int? RSDeduceTax
        {
            get; set;
        }
        public int? RSForShortTerm
        {
            get; set;
        }
        public int? RSForLongTerm
        {
            get; set;
        }
        public int? RSForSaving
        {
            get; set;
        }
        public int? RSForRetire
        {
            get; set;
        }
        public int? RSForTaxBenefits
        {
            get; set;
        }
        public int? RSForOther
        {
            get; set;
        }
        /// <summary>
        /// Position answer mirrored to MFAOInfo.IsPolitician: 1 once ChooseDate1 is checked, and 0
        /// once RSInvestmentDontHavePosition is selected or by default.
        /// </summary>
        public int? RSPosition
        {
            get; set;
        }

        string _txtInvestmentForShortTerm;
        public string TxtInvestmentForShortTerm
        {
            set
            {
                _txtInvestmentForShortTerm = value;
                OnPropertyChanged(nameof(TxtInvestmentForShortTerm));
            }
            get
            {
                return _txtInvestmentForShortTerm;
            }
        }

        string _txtInvestmentForLongTerm;
        public string TxtInvestmentForLongTerm
        {
            set
            {
                _txtInvestmentForLongTerm = value;
                OnPropertyChanged(nameof(TxtInvestmentForLongTerm));
            }
            get
            {
                return _txtInvestmentForLongTerm;
            }
        }

        string _txtInvestmentForSaving;
        public string TxtInvestmentForSaving
        {
            set
            {
                _txtInvestmentForSaving = value;
                OnPropertyChanged(nameof(TxtInvestmentForSaving));
            }
            get
            {
                return _txtInvestmentForSaving;
            }
        }

        string _txtInvestmentForRetire;
        public string TxtInvestmentForRetire
        {
            set
            {
                _txtInvestmentForRetire = value;
                OnPropertyChanged(nameof(TxtInvestmentForRetire));
            }
            get
            {
                return _txtInvestmentForRetire;
            }
        }

        string _txtInvestmentForTaxBenefits;
        public string TxtInvestmentForTaxBenefits
        {
            set
            {
                _txtInvestmentForTaxBenefits = value;
                OnPropertyChanged(nameof(TxtInvestmentForTaxBenefits));
            }
            get
            {
                return _txtInvestmentForTaxBenefits;
            }
        }

        string _txtInvestmentForOther;
        public string TxtInvestmentForOther
        {
            set
            {
                _txtInvestmentForOther = value;
                OnPropertyChanged(nameof(TxtInvestmentForOther));
            }
            get
            {
                return _txtInvestmentForOther;
            }
        }

        /// <summary>
        /// Description for code "99"; the setter raises OnPropertyChanged so views bound through
        /// BindingContext = this update, and EntryInvestmentForOtherInfo_TextChanged filters and
        /// trims it.
        /// </summary>
        string _txtInvestmentForOtherInfo;
        public string TxtInvestmentForOtherInfo
        {
            set
            {
                _txtInvestmentForOtherInfo = value;
                OnPropertyChanged(nameof(TxtInvestmentForOtherInfo));
            }
            get
            {
                return _txtInvestmentForOtherInfo;
            }
        }

        public MFAOInfo5Investment(MFAOInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress, AccountList AccountList)
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            this.MFAOInfo = MFAOInfo;
            this.LOVData = LOVData;
            this.FullAddress = FullAddress;
            this.AccountList = AccountList;
            
            // The description area starts hidden; IsEnableRadioButton shows it only while code
            // "99" is checked.
            STInvestmentForOther.IsVisible = false;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                PrinoMex.Current.PostPageView("ApplyMfInvestObjective", "ApplyMf");

                // Loading is started on the thread pool, but it hands all of its work to the main
                // thread because that work touches controls.
                if (IsFirstLoad)
                {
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
                // BindRadioButton has to finish before MainLoadForm, because restoring saved
                // choices looks up the buttons it adds to InvestmentStack.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await BindRadioButton();
                    MainLoadForm();
                    IsFirstLoad = false;
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async Task BindRadioButton()
        {
            // With no master data an error dialog is shown and no buttons are created.
            if (LOVData == null)
            {
                await ErrorUtils.ShowErrorDialog(this, LOVData);
            }
            else
            {
                // The values of entry "11" become one MFAORadioButton each, in list order, with
                // the running index as the third argument.
                MFAOMasterDataValueEntity investmentObj = LOVData.MasterData.Find(x => x.MasterDataID == "11");
                InvestmentStack.Children.Clear();
                // Every Selected handler created below captures this same count, so it is one
                // running total of checked buttons for the whole stack, not one per button.
                int count = 0;
                int i = 0;
                foreach (var v in investmentObj.MasterDataValue.ListOfValues)
                {
                    MFAORadioButton rn = new MFAORadioButton(v.ValueName, v.ListOfValueID, i);
                    i++;
                    rn.Selected += (sender, e) =>
                    {
                        // Worked example: with three buttons checked, checking a fourth raises
                        // count to 4; CheckRadio sees 4 > 3 and unchecks that button, and
                        // ClearCountRadio brings count back to 3. Unchecking lowers count, but
                        // never below 0.
                        count = CheckCountRadio(count, rn.IsChecked);
                        rn.IsChecked = CheckRadio(count, rn.IsChecked);
                        count = ClearCountRadio(count);
                        // Gets the final state, so a rejected fourth check is handled as an
                        // uncheck.
                        IsEnableRadioButton(rn.InvestmentObj, rn.IsChecked);
                    };
                    InvestmentStack.Children.Add(rn);
                }
            }

        }

        /// <summary>
        /// Returns false when count is above 3; otherwise returns the given state unchanged.
        /// </summary>
        private bool CheckRadio(int count, bool isChecked)
        {
            if (count > 3)
            {
                isChecked = false;
            }
            return isChecked;
        }

        private int CheckCountRadio(int count, bool isChecked)
        {
            if (isChecked) { count++; }
            else if (count > 0) { count--; }

            return count;
        }

        /// <summary>
        /// Undoes the increment from a check that CheckRadio rejected.
        /// </summary>
        private int ClearCountRadio(int count)
        {
            if (count > 3)
            {
                count--;
            }

            return count;
        }

        /// <summary>
        /// Posts an analytics element for codes "01" to "05" based only on the code, checked or
        /// not. It then keeps "99" exclusive: checking "99" disables the icons of all other buttons
        /// and shows the description area, and checking any other button disables the "99" icon.
        /// </summary>
        private void IsEnableRadioButton(string obj, bool check)
        {
            switch (obj)
            {
                case "01":
                    PrinoMex.Current.PostElement("ApplyMf", "ApplyMfInvestForShortTerm", "Y");
                    break;

                case "02":
                    PrinoMex.Current.PostElement("ApplyMf", "ApplyMfInvestForLongTerm", "Y");
                    break;

                case "03":
                    PrinoMex.Current.PostElement("ApplyMf", "ApplyMfInvestForSaving", "Y");
                    break;

                case "04":
                    PrinoMex.Current.PostElement("ApplyMf", "ApplyMfInvestForRetirement", "Y");
                    break;

                case "05":
                    PrinoMex.Current.PostElement("ApplyMf", "ApplyMfInvestForOther", "Y");
                    break;
            }

            if (obj == "99")
            {
                if (check)
                {
                    STInvestmentForOther.IsVisible = true;
                    foreach (View ifo in InvestmentStack.Children)
                    {
                        if (ifo is MFAORadioButton mfao && mfao.InvestmentObj != "99")
                        {
                            mfao.IsEnableIcon = false;
                        }
                    }
                }
                else
                {
                    STInvestmentForOther.IsVisible = false;
                    foreach (View ifo in InvestmentStack.Children)
                    {
                        if (ifo is MFAORadioButton mfao && mfao.InvestmentObj != "99")
                        {
                            mfao.IsEnableIcon = true;
                        }
                    }
                }
            }
            else
            {
                if (check)
                {
                    foreach (View ifo in InvestmentStack.Children)
                    {
                        if (ifo is MFAORadioButton mfao && mfao.InvestmentObj == "99")
                        {
                            mfao.IsEnableIcon = false;
                        }
                    }
                }
                else
                {
                    // The "99" icon is enabled again only when no other button is still checked.
                    // The loop stops at the first checked button; if that happens before the "99"
                    // button is reached, otherRadio stays null and the "99" button keeps its
                    // current state.
                    bool enable1 = true;
                    MFAORadioButton otherRadio = null;
                    foreach (View ifo in InvestmentStack.Children)
                    {
                        if (ifo is MFAORadioButton mfao)
                        {
                            if (mfao.InvestmentObj == "99")
                            {
                                otherRadio = mfao;
                            }
                            else
                            {
                                if (mfao.IsChecked)
                                {
                                    enable1 = false;
                                    break;
                                }
                            }
                        }
                    }
                    
                    if(!(otherRadio is null))
                    {
                        otherRadio.IsEnableIcon = enable1;
                    }
                }
            }
        }

        private void MainLoadForm()
        {
            try
            {
                // A non-null NeedTaxDeduction is taken to mean this step was saved before, since
                // KeepInfoToEntity writes it first; otherwise the defaults from SetInvestmentObj
                // are used.
                if (MFAOInfo != null && MFAOInfo.NeedTaxDeduction != null)
                {
                    if(!(MFAOInfo.InvestmentObj is null))
                    {
                        // Saved codes are joined with pipes, so "01|03" checks the buttons with
                        // codes "01" and "03"; codes with no matching button are ignored.
                        string[] str = MFAOInfo.InvestmentObj.Split('|');
                        foreach (View ifo in InvestmentStack.Children)
                        {
                            if (ifo is MFAORadioButton mfao)
                            {
                                foreach (string s in str)
                                {
                                    if (s == mfao.InvestmentObj)
                                    {
                                        mfao.IsChecked = true;
                                    }
                                }
                                
                                if (mfao.IsChecked && mfao.InvestmentObj == "99")
                                {
                                    TxtInvestmentForOtherInfo = MFAOInfo.OtherObjDesc;
                                }
                            }
                        }
                    }

                    // IsPolitician 1 restores the position checkbox and the name, 0 selects the
                    // no-position option, and null leaves both unset.
                    if (MFAOInfo.IsPolitician == 1)
                    {
                        ChooseDate1.Checked = true;
                        RSInvestmentHavePositionData.Text = MFAOInfo.PositionName;
                    }
                    else if (MFAOInfo.IsPolitician == 0)
                    {
                        RSInvestmentDontHavePosition.Selected = true;
                    }

                    RSDeduceTax = MFAOInfo.NeedTaxDeduction;
                    TxtInvestmentForOtherInfo = MFAOInfo.OtherObjDesc;
                    RSPosition = MFAOInfo.IsPolitician;
                }
                else
                {
                    SetInvestmentObj();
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
                PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfInvestObjectiveSubmit", "Y");

                // Fills the entity before CheckValidate, because validation reads
                // MFAOInfo.InvestmentObj and OtherObjDesc.
                KeepInfoToEntity();

                var passValidate = CheckValidate();
                if (passValidate != null && passValidate == true)
                {
                    // CheckValidate can overwrite InvestmentObj and OtherObjDesc, so the entity is
                    // rebuilt from the controls once more before saving.
                    KeepInfoToEntity();

                    // The save runs off the UI thread; every navigation or alert after it is sent
                    // back through BeginInvokeOnMainThread.
                    Task.Run(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);

                        // On success the same mutated MFAOInfo and the other three objects go to
                        // the next page, so later steps see these answers.
                        statusTransactionState = await PrinoMex.Current.Connection.KeepInfoToTemp(transactionID, MFAOInfo);

                        FullWaitingSign.RemoveWaitingSign(this);

                        try
                        {
                            if (statusTransactionState.Result == true)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new MFAOInfo6Benefit(MFAOInfo, LOVData, FullAddress, AccountList));
                                });
                            }
                            else
                            {
                                // A failed save opens an error page with the server message when
                                // IsUnsuccessPage is true; otherwise it shows only a session-state
                                // alert.
                                if (statusTransactionState.IsUnsuccessPage == true)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(statusTransactionState.ErrorMessage));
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
                        catch (Exception ex)
                        {
                        }
                    });
                }
            }
            catch (Exception ex)
            {

            }
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        private void SetInvestmentObj()
        {
            try
            {
                RSDeduceTax = 1;
                RSPosition = 0;
            }
            catch (Exception e)
            {

            }
        }

        private void KeepInfoToEntity()
        {
            try
            {
                MFAOInfo.NeedTaxDeduction = RSDeduceTax;
                // Rebuilds the string from scratch on each call, so buttons that are no longer
                // checked drop out.
                MFAOInfo.InvestmentObj = "";

                foreach (View ifo in InvestmentStack.Children)
                {
                    if (ifo is MFAORadioButton mfao)
                    {
                        if (mfao.IsChecked)
                        {
                            MFAOInfo.InvestmentObj += mfao.InvestmentObj + "|";
                        }
                    }
                }

                // Drops the trailing pipe, so "01|03|" becomes "01|03". With nothing checked the
                // string is empty and Remove(-1) throws ArgumentOutOfRangeException. The catch
                // then leaves InvestmentObj as "" and the three fields below unchanged.
                MFAOInfo.InvestmentObj = MFAOInfo.InvestmentObj.Remove(MFAOInfo.InvestmentObj.Length - 1);

                MFAOInfo.OtherObjDesc = TxtInvestmentForOtherInfo;
                MFAOInfo.PositionName = RSInvestmentHavePositionData.Text;
                MFAOInfo.IsPolitician = RSPosition;
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Returns true or false and never null. On failure it shows one alert for the first rule
        /// that fails, and for text fields it also turns the entry line red. The alerts are not
        /// awaited, so false is returned while the dialog is still open.
        /// </summary>
        private bool? CheckValidate()
        {
            try
            {
                bool result = true;

                bool checkCheckBox = false;
                foreach (View ifo in InvestmentStack.Children)
                {
                    if (ifo is MFAORadioButton mfao)
                    {
                        if (mfao.IsChecked)
                        {
                            checkCheckBox = true;
                            break;
                        }
                    }
                }

                // When there is neither an objective nor a position answer, one combined message
                // is shown instead of the separate ones.
                if (!checkCheckBox && !ChooseDate1.Checked && !(RSInvestmentDontHavePosition.Selected))
                {
                    result = false;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_SelectValid, RegisterResources.OK);
                }
                else
                {
                    // If the entity has no usable "99" entry but the "99" button is checked, the
                    // description is taken directly from the entry's Text. The second
                    // KeepInfoToEntity call in btnNext_Clicked replaces it.
                    if ((MFAOInfo.InvestmentObj is null) || (MFAOInfo.InvestmentObj == "99" && (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(MFAOInfo.OtherObjDesc))))
                    {
                        foreach (View ifo in InvestmentStack.Children)
                        {
                            if (ifo is MFAORadioButton mfao)
                            {
                                if (mfao.IsChecked && mfao.InvestmentObj == "99")
                                {
                                    MFAOInfo.InvestmentObj = mfao.InvestmentObj;
                                    MFAOInfo.OtherObjDesc = EntryInvestmentForOtherInfo.Text;
                                }
                            }
                        }
                    }

                    // Rules are checked in this order: an objective is required, then a
                    // description when "99" is the only code, then a position answer, then a
                    // position name when a position is claimed.
                    if (!checkCheckBox)
                    {
                        result = false;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_SelectObjective, RegisterResources.OK);
                    }
                    else if (((MFAOInfo.InvestmentObj == "99" && (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(MFAOInfo.OtherObjDesc))) ||
                        (MFAOInfo.InvestmentObj is null)))
                    {
                        result = false;
                        EntryInvestmentForOtherInfo.ModeLineColor = ColorLineEntry.Red;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                    }
                    else if (!ChooseDate1.Checked && !(RSInvestmentDontHavePosition.Selected))
                    {
                        result = false;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_SelectPosition, RegisterResources.OK);
                    }
                    else if (ChooseDate1.Checked && string.IsNullOrEmpty(RSInvestmentHavePositionData.Text))
                    {
                        result = false;
                        RSInvestmentHavePositionData.ModeLineColor = ColorLineEntry.Red;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        private void RSInvestmentHavePosition_SelectChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Works with ChooseDate1_CheckChanged to keep the two position answers exclusive and
        /// RSPosition in step: selecting no position unchecks ChooseDate1, hides and clears the
        /// name entry, and shows linepo.
        /// </summary>
        private void RSInvestmentDontHavePosition_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfPoliticalHasNot", "Y");

                if (RSInvestmentDontHavePosition.Selected)
                {
                    ChooseDate1.Checked = false;
                    RSPosition = 0;

                    RSInvestmentHavePositionData.IsVisible = false;
                    RSInvestmentHavePositionData.Text = "";

                    linepo.IsVisible = true;
                    ChooseDate1.Checked = false;
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void EntryInvestmentForOtherInfo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Keeps only characters from U+0E01 to U+0E4C or from U+0020 (space) to U+007A
                // ('z'), so "ab{c}~" becomes "abc", because '{', '|', '}' and '~' come just after
                // 'z'.
                var characterArray = new StringBuilder();
                foreach (char c in TxtInvestmentForOtherInfo)
                {
                    if((c >= 0x0E01 && c <= 0x0E4C) ||
                        (c >= 0x0020 && c <= 0x007A))
                    {
                        characterArray.Append(c);
                    }
                }

                var clearSpecialCharacter = characterArray.ToString();
                // Reassigns only when something was removed, so running again on text that is
                // already filtered changes nothing; the text is then cut to 40 characters. A null
                // text throws in the loop, and the catch swallows it.
                if (TxtInvestmentForOtherInfo.Length != clearSpecialCharacter.Length)
                {
                    TxtInvestmentForOtherInfo = clearSpecialCharacter;
                }

                if (TxtInvestmentForOtherInfo.Length > 40)
                {
                    TxtInvestmentForOtherInfo = TxtInvestmentForOtherInfo.Remove(40);
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void RSInvestmentHavePositionData_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "UpgradeMfPoliticalHasData", "Y");

                // Caps the position name at 40 characters by cutting off the rest.
                if (RSInvestmentHavePositionData.Text.Length > 40)
                {
                    RSInvestmentHavePositionData.Text = RSInvestmentHavePositionData.Text.Remove(40);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Checking sets RSPosition to 1, deselects the no-position option, shows the name entry
        /// and hides linepo. Unchecking hides and clears the entry but leaves RSPosition as it was.
        /// </summary>
        private void ChooseDate1_CheckChanged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfPoliticalHas", "Y");

                if (ChooseDate1.Checked == true)
                {
                    RSInvestmentDontHavePosition.Selected = false;
                    RSPosition = 1;

                    RSInvestmentHavePositionData.IsVisible = true;
                    linepo.IsVisible = false;
                    linepo.Color = Color.LightGray;
                    ChooseDate1.Checked = true;
                }
                else
                {
                    RSInvestmentHavePositionData.IsVisible = false;
                    RSInvestmentHavePositionData.Text = "";

                    linepo.IsVisible = true;
                    ChooseDate1.Checked = false;
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
