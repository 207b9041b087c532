/*
 * Shows an account-opening form, prefills it with customer data fetched by transaction ID, and
 * collects the user's edits into one OpenAccountKycEntity held in FormData. The constructor posts
 * an analytics event, builds the UI and starts UpdateForm without awaiting it. UpdateForm fills
 * each picker from a server list of values and only then loads the customer record, because
 * prefilling a picker needs that picker's list. Address edits arrive as "save-address" messages
 * from NDIDAddressFormPopupPage. Picker and entry handlers turn the chosen index back into a value
 * ID, write it into FormData and recompute whether NextButton is enabled.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BrasaRex.DTO.NDID;
using BrasaRex.Popup;
using BrasaRex.Properties;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;

namespace BrasaRex.Views.NDID
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NDIDOpenAccountFormPage : ContentPage
    {
        /// <summary>
        /// Set to true before the first load and not reset anywhere in this page, so the load
        /// sequence in UpdateForm runs at most once per page instance.
        /// </summary>
        bool IsLoading;
        /// <summary>
        /// Each list is kept in the same order as its picker's ItemsSource, so picker index i maps
        /// to list[i].ListOfValueID. A list stays null until UpdatePicker receives a non-empty
        /// result for its key.
        /// </summary>
        List<ListOfValueEntity> GENDERList;
        List<ListOfValueEntity> MARITAL_STATUSList;
        List<ListOfValueEntity> OCCUPATIONList;
        List<ListOfValueEntity> BUSINESS_TYPEList;
        List<ListOfValueEntity> SOURCE_OF_INCOMEList;
        List<ListOfValueEntity> INCOMEList;
        List<ListOfValueEntity> OPEN_OBJECTIVEList;
        List<ListOfValueEntity> SOURCE_OF_DEPOSITEList;

        /// <summary>
        /// Set by the "save-address" handler when the popup returns that kind of address.
        /// UpdateRequestDataFromAS reads them to keep the popup's label text instead of the
        /// server's, and clears each flag it finds set.
        /// </summary>
        bool updateIDCardAddress = false;
        bool updateContactAddress = false;
        bool updateOfficeAddress = false;

        bool alttsFlag = false;

        String addressPopupInfo = NDIDResources.openaccountform_popupaddressmessage;

        /// <summary>
        /// Runs the event posting before InitializeComponent. UpdateForm is async void, so the
        /// constructor returns while the lists and customer data are still loading.
        /// </summary>
        public NDIDOpenAccountFormPage()
        {
            // An event is posted only outside the alternative trust-source mode, and only for flow
            // 1 or 2. Any other flow value posts nothing.
            if (!PrinoMex.Current.NDIDAltTrustSource)
            {
                if (PrinoMex.Current.CurrentFlowName == 1)
                {
                    PrinoMex.Current.PostEvent("ApplyNewAccountWithNdid", "ApplyNewAccountWithNdidBackFromIDP", "Y");
                }
                else if (PrinoMex.Current.CurrentFlowName == 2)
                {
                    PrinoMex.Current.PostEvent("ApplyNewUser", "ApplyNewUserBackFromIDP", "Y");
                }
            }

            InitializeComponent();
            // On iOS the job picker commits its selection only when the user finishes picking.
            // Without this, Job_Changed and its alerts could fire for each row scrolled past.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Picker.SetUpdateMode(JobPicker.ctrPicker.On<Xamarin.Forms.PlatformConfiguration.iOS>(), Xamarin.Forms.PlatformConfiguration.iOSSpecific.UpdateMode.WhenFinished);
            NavigationPage.SetHasNavigationBar(this, false);

            // Not awaited; the page keeps constructing while the waiting sign is shown.
            UpdateForm();
            BtnIdentityShowInfo.Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_info.png");
            BtnIdentityShowInfo.IsVisible = false;

            // Picks one address kind per message by checking which AddrNo is non-empty, in the
            // order ID card, contact, office. Only the first match is copied into FormData and its
            // label. A message with all three AddrNo values empty changes nothing but still
            // reaches UpdateNextButton.
            MessagingCenter.Subscribe<NDIDAddressFormPopupPage, OpenAccountKycEntity>(this, "save-address", (sender, obj) =>
            {
                if (!String.IsNullOrEmpty(obj.IDCardAddressAddrNo))
                {
                    updateIDCardAddress = true;
                    FormData.IDCardAddressAddrNo = obj.IDCardAddressAddrNo;
                    FormData.IDCardAddressMoo = obj.IDCardAddressMoo;
                    FormData.IDCardAddressBuilding = obj.IDCardAddressBuilding;
                    FormData.IDCardAddressSoi = obj.IDCardAddressSoi;
                    FormData.IDCardAddressRoad = obj.IDCardAddressRoad;
                    FormData.IDCardAddressSubdistrict = obj.IDCardAddressSubdistrict;
                    FormData.IDCardAddressDistrict = obj.IDCardAddressDistrict;
                    FormData.IDCardAddressProvince = obj.IDCardAddressProvince;
                    FormData.IDCardAddressZipCode = obj.IDCardAddressZipCode;
                    FormData.IDCardAddressFull = obj.IDCardAddressFull;
                    IdentityLabel.Text = FormData.IDCardAddressFull;

                }
                else if (!String.IsNullOrEmpty(obj.ContactAddressAddrNo))
                {
                    updateContactAddress = true;
                    FormData.ContactAddressAddrNo = obj.ContactAddressAddrNo;
                    FormData.ContactAddressMoo = obj.ContactAddressMoo;
                    FormData.ContactAddressBuilding = obj.ContactAddressBuilding;
                    FormData.ContactAddressSoi = obj.ContactAddressSoi;
                    FormData.ContactAddressRoad = obj.ContactAddressRoad;
                    FormData.ContactAddressSubdistrict = obj.ContactAddressSubdistrict;
                    FormData.ContactAddressDistrict = obj.ContactAddressDistrict;
                    FormData.ContactAddressProvince = obj.ContactAddressProvince;
                    FormData.ContactAddressZipCode = obj.ContactAddressZipCode;
                    FormData.ContactAddressFull = obj.ContactAddressFull;
                    CurrentLabel.Text = FormData.ContactAddressFull;
                }
                else if (!String.IsNullOrEmpty(obj.OfficeAddressAddrNo))
                {
                    updateOfficeAddress = true;
                    FormData.OfficeAddressAddrNo = obj.OfficeAddressAddrNo;
                    FormData.OfficeAddressMoo = obj.OfficeAddressMoo;
                    FormData.OfficeAddressBuilding = obj.OfficeAddressBuilding;
                    FormData.OfficeAddressSoi = obj.OfficeAddressSoi;
                    FormData.OfficeAddressRoad = obj.OfficeAddressRoad;
                    FormData.OfficeAddressSubdistrict = obj.OfficeAddressSubdistrict;
                    FormData.OfficeAddressDistrict = obj.OfficeAddressDistrict;
                    FormData.OfficeAddressProvince = obj.OfficeAddressProvince;
                    FormData.OfficeAddressZipCode = obj.OfficeAddressZipCode;
                    FormData.OfficeAddressFull = obj.OfficeAddressFull;
                    OfficeLabel.Text = FormData.OfficeAddressFull;
                }

                // Runs for every message so the Next button reflects the new address data.
                UpdateNextButton();
            });
        }

        /// <summary>
        /// Chooses a page-view event from the trust-source mode, CurrentFlowName and
        /// CurrentFlowNameALTTS. For example, normal mode with flow 1 and ALTTS 6 posts the
        /// existing-account variant, and flow 1 with any other ALTTS posts the plain variant. In
        /// the alternative mode only ALTTS values 3, 4 and 5 post anything. Flow values other than
        /// 1 and 2 post nothing in either mode.
        /// </summary>
        protected override void OnAppearing()
        {
            if (!PrinoMex.Current.NDIDAltTrustSource)
            {
                if (PrinoMex.Current.CurrentFlowName == 1)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithExistingNDIDAccountInformation", "ApplyNewAccountWithExistingNDID");
                    } else
                    {
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidAccountInformation", "ApplyNewAccountWithNdid");
                    }
                }
                else if (PrinoMex.Current.CurrentFlowName == 2)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewUserWithExistingNDIDAccountInformation", "ApplyNewUserWithExistingNDID");
                    }
                    else
                    {
                        PrinoMex.Current.PostPageView("ApplyNewUserAccountInformation", "ApplyNewUser");
                    }
                }
                
            } else {
                if(PrinoMex.Current.CurrentFlowName == 1)
                {
                    if(PrinoMex.Current.CurrentFlowNameALTTS == 3)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithIConfirmAccountInformation", "ApplyNewAccountWithIConfirm");
                    }else if(PrinoMex.Current.CurrentFlowNameALTTS == 4) {
                        PrinoMex.Current.PostPageView("ApplyNewAccountWith711AccountInformation", "ApplyNewAccountWith711");
                    } else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithExistingDipChipAccountInformation", "ApplyNewAccountWithExistingDipChip");
                    }
                }else if(PrinoMex.Current.CurrentFlowName == 2)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewUserWithIConfirmAccountInformation", "ApplyNewUserWithIConfirm");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewUserWith711AccountInformation", "ApplyNewUserWith711");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewUserWithExistingDipChipAccountInformation", "ApplyNewUserWithExistingDipChip");
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the list of values for one key and binds its display names to the matching
        /// picker. Keys outside the seven listed do nothing, so no request is made for them. The
        /// display list is built in the same order as Result.ListOfValues, which keeps picker
        /// indexes aligned with the stored list.
        /// </summary>
        private async Task UpdatePicker(String LOVIndex)
        {
            List<String> newData = new List<String>();
            if (Array.IndexOf(new string[] { "GENDER", "MARITAL_STATUS", "OCCUPATION", "SOURCE_OF_INCOME", "INCOME", "OPEN_OBJECTIVE", "SOURCE_OF_DEPOSITE" }, LOVIndex) >= 0)
            {
                var Result = await PrinoMex.Current.Connection.GetLOV(LOVIndex);
                foreach (var i in Result.ListOfValues)
                {
                    // The name shown follows the current app language: the English name when it is
                    // English, otherwise the Thai name.
                    if (Views.DigitalLending.Helper.IsEngLanguage)
                    {
                        newData.Add(i.ListOfValueNameEN);
                    } else
                    {
                        newData.Add(i.ListOfValueNameTH);
                    }
                }

                // An empty result leaves both the picker and its list field unchanged, so that
                // list stays null if this is the first load.
                if (newData.Count > 0)
                {
                    switch (LOVIndex)
                    {
                        case "GENDER":
                            SexPicker.ItemsSource = newData;
                            GENDERList = Result.ListOfValues;
                            break;
                        case "MARITAL_STATUS":
                            StatusPicker.ItemsSource = newData;
                            MARITAL_STATUSList = Result.ListOfValues;
                            break;
                        case "OCCUPATION":
                            JobPicker.ItemsSource = newData;
                            OCCUPATIONList = Result.ListOfValues;
                            break;
                        case "SOURCE_OF_INCOME":
                            IncomePicker.ItemsSource = newData;
                            SOURCE_OF_INCOMEList = Result.ListOfValues;
                            break;
                        case "INCOME":
                            SalaryPicker.ItemsSource = newData;
                            INCOMEList = Result.ListOfValues;
                            break;
                        case "OPEN_OBJECTIVE":
                            ObjectivePicker.ItemsSource = newData;
                            OPEN_OBJECTIVEList = Result.ListOfValues;
                            break;
                        case "SOURCE_OF_DEPOSITE":
                            SourcePicker.ItemsSource = newData;
                            SOURCE_OF_DEPOSITEList = Result.ListOfValues;
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// Shows the waiting sign, loads the seven lists one after another, then loads the customer
        /// data. The sign is removed whether or not loading ran, so a second call shows and hides
        /// it without refetching.
        /// </summary>
        async void UpdateForm()
        {
            FullWaitingSign.ShowWaitingSign(this);
            if (!IsLoading)
            {
                IsLoading = true;
                await UpdatePicker("GENDER");
                await UpdatePicker("MARITAL_STATUS");
                await UpdatePicker("OCCUPATION");
                await UpdatePicker("SOURCE_OF_INCOME");
                await UpdatePicker("INCOME");
                await UpdatePicker("OPEN_OBJECTIVE");
                await UpdatePicker("SOURCE_OF_DEPOSITE");

                // Must come after every UpdatePicker call, because its preselect loops read the
                // list fields those calls fill.
                await UpdateRequestDataFromAS();
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Loads the customer record from one of two endpoints, chosen by NDIDAltTrustSource, using
        /// the same pair of transaction IDs. The result replaces FormData and prefills names,
        /// email, pickers and the three addresses. On an error it returns early, so FormData and
        /// SendDocumentAddress are left as they were.
        /// </summary>
        private async Task UpdateRequestDataFromAS()
        {
            OpenAccountKycEntity Data = new OpenAccountKycEntity();
            if (!PrinoMex.Current.NDIDAltTrustSource)
            {
                Data = await PrinoMex.Current.Connection.GetRequestDataFromAS(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
            } else
            {
                Data = await PrinoMex.Current.Connection.GetALTTSData(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
            }

            if (Data.IsError())
            {
                // A response flagged as an unsuccessful-page result navigates to NDIDUnsuccessPage
                // with that response instead of showing a dialog.
                if (Data.IsUnsuccessPage == true)
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(Data), 1);
                    return;
                }

                // Error handling
                await ErrorUtils.ShowErrorDialog(this, Data);
                return;
            }

            // Data is already typed as OpenAccountKycEntity, so this cast gives back the same
            // object.
            OpenAccountKycEntity okData = Data as OpenAccountKycEntity;
            if (okData != null)
            {
                // From here FormData is the server's object, so every later handler writes into
                // the fetched record rather than the empty one created with the page.
                FormData = okData;
                // The Thai full name is shown only when title, first name and last name are all
                // present. For example, title "A", first "B" and last "C" with no middle name
                // gives "A B C", and a middle name "M" gives "A B M C".
                if (!String.IsNullOrEmpty(okData.TitleTH) && !String.IsNullOrEmpty(okData.FirstNameTH) && !String.IsNullOrEmpty(okData.LastNameTH))
                {
                    if (!String.IsNullOrEmpty(okData.MiddleNameTH))
                    {
                        CustomerFullNameTH.Text = string.Format("{0} {1} {2} {3}", okData.TitleTH, okData.FirstNameTH, okData.MiddleNameTH, okData.LastNameTH);
                    }
                    else
                    {
                        CustomerFullNameTH.Text = string.Format("{0} {1} {2}", okData.TitleTH, okData.FirstNameTH, okData.LastNameTH);
                    }
                }
                // A supplied English first name is shown. A missing one enables the entry so the
                // user can type it.
                if (!String.IsNullOrEmpty(okData.FirstNameEN))
                {
                    FirstNameEntry.Text = okData.FirstNameEN;
                }
                else
                {
                    FirstNameEntry.IsEnableEntry = true;
                }

                // Same as the first name, and also clears any error shown on the last-name entry.
                if (!String.IsNullOrEmpty(okData.LastNameEN))
                {
                    LastNameEntry.Text = okData.LastNameEN;
                    LastNameEntry.ClearError();
                }
                else
                {
                    LastNameEntry.IsEnableEntry = true;
                }

                if (!String.IsNullOrEmpty(okData.Email))
                {
                    EmailEntry.Text = okData.Email;
                }

                // Finds the position whose ID equals the stored gender and selects that index.
                // Because the picker was filled in list order, this shows the matching name. No
                // match leaves the picker unselected.
                if (!String.IsNullOrEmpty(okData.Gender) && GENDERList.Count > 0)
                {
                    for (int i = 0; i < GENDERList.Count; i++)
                    {
                        if (GENDERList[i].ListOfValueID == okData.Gender)
                        {
                            SexPicker.ctrPicker.SelectedIndex = i;
                            break;
                        }
                    }
                }

                if (!String.IsNullOrEmpty(okData.MaritalStatus) && MARITAL_STATUSList.Count > 0)
                {
                    for (int i = 0; i < MARITAL_STATUSList.Count; i++)
                    {
                        if (MARITAL_STATUSList[i].ListOfValueID == okData.MaritalStatus)
                        {
                            StatusPicker.ctrPicker.SelectedIndex = i;
                            break;
                        }
                    }
                }

                if (!String.IsNullOrEmpty(okData.Occupation) && OCCUPATIONList.Count > 0)
                {
                    for (int i = 0; i < OCCUPATIONList.Count; i++)
                    {
                        if (OCCUPATIONList[i].ListOfValueID == okData.Occupation)
                        {
                            JobPicker.ctrPicker.SelectedIndex = i;
                            break;
                        }
                    }
                }

                if (!String.IsNullOrEmpty(okData.SourceOfIncome) && SOURCE_OF_INCOMEList.Count > 0)
                {
                    for (int i = 0; i < SOURCE_OF_INCOMEList.Count; i++)
                    {
                        if (SOURCE_OF_INCOMEList[i].ListOfValueID == okData.SourceOfIncome)
                        {
                            IncomePicker.ctrPicker.SelectedIndex = i;
                            break;
                        }
                    }
                }

                // Uses a null check rather than IsNullOrEmpty, so an empty IncomeRange still
                // enters the loop and selects only an entry whose ID is also empty.
                if (okData.IncomeRange != null && INCOMEList.Count > 0)
                {
                    for (int i = 0; i < INCOMEList.Count; i++)
                    {
                        if (INCOMEList[i].ListOfValueID == okData.IncomeRange)
                        {
                            SalaryPicker.ctrPicker.SelectedIndex = i;
                            break;
                        }
                    }
                }

                if (!String.IsNullOrEmpty(okData.OpenObjective) && OPEN_OBJECTIVEList.Count > 0)
                {
                    for (int i = 0; i < OPEN_OBJECTIVEList.Count; i++)
                    {
                        if (OPEN_OBJECTIVEList[i].ListOfValueID == okData.OpenObjective)
                        {
                            ObjectivePicker.ctrPicker.SelectedIndex = i;
                            break;
                        }
                    }
                }

                if (!String.IsNullOrEmpty(okData.SourceOfDeposite) && SOURCE_OF_DEPOSITEList.Count > 0)
                {
                    for (int i = 0; i < SOURCE_OF_DEPOSITEList.Count; i++)
                    {
                        if (SOURCE_OF_DEPOSITEList[i].ListOfValueID == okData.SourceOfDeposite)
                        {
                            SourcePicker.ctrPicker.SelectedIndex = i;
                            FormData.SourceOfDeposite = okData.SourceOfDeposite;
                            break;
                        }
                    }
                }

                // When the popup has already supplied this address, its label text is kept and the
                // flag is cleared. Otherwise the label and address parts come from the response.
                if (updateIDCardAddress)
                {
                    updateIDCardAddress = false;
                }
                else
                {
                    // Falls back to GovAddressFull2 when IDCardAddressFull is empty.
                    // FormData.IDCardAddressFull then holds whichever text is shown.
                    if (!String.IsNullOrEmpty(okData.IDCardAddressFull))
                    {
                        IdentityLabel.Text = okData.IDCardAddressFull;
                    }
                    else
                    {
                        IdentityLabel.Text = okData.GovAddressFull2;
                    }
                    // Only the ID-card address gets its edit control made visible here.
                    IdentityEdit.IsVisible = true;

                    FormData.IDCardAddressFull = IdentityLabel.Text;
                    FormData.IDCardAddressAddrNo = okData.IDCardAddressAddrNo;
                    FormData.IDCardAddressMoo = okData.IDCardAddressMoo;
                    FormData.IDCardAddressBuilding = okData.IDCardAddressBuilding;
                    FormData.IDCardAddressSoi = okData.IDCardAddressSoi;
                    FormData.IDCardAddressRoad = okData.IDCardAddressRoad;
                    FormData.IDCardAddressSubdistrict = okData.IDCardAddressSubdistrict;
                    FormData.IDCardAddressDistrict = okData.IDCardAddressDistrict;
                    FormData.IDCardAddressProvince = okData.IDCardAddressProvince;
                    FormData.IDCardAddressZipCode = okData.IDCardAddressZipCode;
                }

                if (updateContactAddress)
                {
                    updateContactAddress = false;
                }
                else
                {
                    // Same fallback pattern: ContactAddressFull2 is used when ContactAddressFull
                    // is empty, and the label text is stored back as the full address.
                    if (!String.IsNullOrEmpty(okData.ContactAddressFull))
                    {
                        CurrentLabel.Text = okData.ContactAddressFull;
                    }
                    else
                    {
                        CurrentLabel.Text = okData.ContactAddressFull2;
                    }

                    FormData.ContactAddressFull = CurrentLabel.Text;
                    FormData.ContactAddressAddrNo = okData.ContactAddressAddrNo;
                    FormData.ContactAddressMoo = okData.ContactAddressMoo;
                    FormData.ContactAddressBuilding = okData.ContactAddressBuilding;
                    FormData.ContactAddressSoi = okData.ContactAddressSoi;
                    FormData.ContactAddressRoad = okData.ContactAddressRoad;
                    FormData.ContactAddressSubdistrict = okData.ContactAddressSubdistrict;
                    FormData.ContactAddressDistrict = okData.ContactAddressDistrict;
                    FormData.ContactAddressProvince = okData.ContactAddressProvince;
                    FormData.ContactAddressZipCode = okData.ContactAddressZipCode;
                }

                if (updateOfficeAddress)
                {
                    updateOfficeAddress = false;
                }
                else
                {
                    // Same fallback pattern with OfficeAddressFull2.
                    if (!String.IsNullOrEmpty(okData.OfficeAddressFull))
                    {
                        OfficeLabel.Text = okData.OfficeAddressFull;
                    }
                    else
                    {
                        OfficeLabel.Text = okData.OfficeAddressFull2;
                    }

                    FormData.OfficeAddressFull = OfficeLabel.Text;
                    FormData.OfficeAddressAddrNo = okData.OfficeAddressAddrNo;
                    FormData.OfficeAddressMoo = okData.OfficeAddressMoo;
                    FormData.OfficeAddressBuilding = okData.OfficeAddressBuilding;
                    FormData.OfficeAddressSoi = okData.OfficeAddressSoi;
                    FormData.OfficeAddressRoad = okData.OfficeAddressRoad;
                    FormData.OfficeAddressSubdistrict = okData.OfficeAddressSubdistrict;
                    FormData.OfficeAddressDistrict = okData.OfficeAddressDistrict;
                    FormData.OfficeAddressProvince = okData.OfficeAddressProvince;
                    FormData.OfficeAddressZipCode = okData.OfficeAddressZipCode;
                }
            }

            // Every successful load starts with send-document address 0, the value
            // SelectCurrentAddress also sets.
            FormData.SendDocumentAddress = 0;
        }

        /// <summary>
        /// Mirrors IsNextPage() onto NextButton.IsEnabled. Every handler that changes form data
        /// calls it.
        /// </summary>
        void UpdateNextButton()
        {
            if (IsNextPage())
            {
                NextButton.IsEnabled = true;
            }
            else
            {
                NextButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Makes the current/working selectors act as a radio pair. It stores 0, deselects the
        /// working address and keeps the current one selected, so tapping it again does not toggle
        /// it off.
        /// </summary>
        public void SelectCurrentAddress(object sender, EventArgs e)
        {
            FormData.SendDocumentAddress = 0;
            AddressSelectionWorkingAddress.Selected = false;
            if (!AddressSelectionCurrentAddress.Selected)
            {
                AddressSelectionCurrentAddress.Selected = true;
            }
        }

        /// <summary>
        /// The counterpart of SelectCurrentAddress. It stores 1 and selects only the working
        /// address.
        /// </summary>
        public void SelectWorkingAddress(object sender, EventArgs e)
        {
            FormData.SendDocumentAddress = 1;
            AddressSelectionCurrentAddress.Selected = false;
            if (!AddressSelectionWorkingAddress.Selected)
            {
                AddressSelectionWorkingAddress.Selected = true;
            }
        }

        /// <summary>
        /// Removes every character that is not an ASCII letter, hyphen or space. For example,
        /// "Jo3n-Ann!" becomes "Jon-Ann". Text is written back only when something was removed, so
        /// a second pass over the cleaned text finds nothing more to change.
        /// </summary>
        void FirstName_Changed(object sender, EventArgs eventArgs)
        {
            string text = FirstNameEntry.Text;
            if (text != null)
            {
                text = Regex.Replace(text, @"[^a-z\-A-Z\ ]+", "");
                if (text != FirstNameEntry.Text)
                {
                    FirstNameEntry.Text = text;
                }
            }
            UpdateNextButton();
            FormData.FirstNameEN = FirstNameEntry.Text;
        }

        /// <summary>
        /// Same filtering as FirstName_Changed, stored into LastNameEN.
        /// </summary>
        void LastName_Changed(object sender, EventArgs eventArgs)
        {
            string text = LastNameEntry.Text;
            if (text != null)
            {
                text = Regex.Replace(text, @"[^a-z\-A-Z\ ]+", "");
                if (text != LastNameEntry.Text)
                {
                    LastNameEntry.Text = text;
                }
            }
            UpdateNextButton();
            FormData.LastNameEN = LastNameEntry.Text;
        }

        /// <summary>
        /// The list check stops picker events raised before the gender list has loaded from
        /// indexing a null or empty list.
        /// </summary>
        void Sex_Changed(object sender, EventArgs eventArgs)
        {
            if(GENDERList != null && GENDERList.Count > 0 )
            {
                UpdateNextButton();
                FormData.Gender = GENDERList[SexPicker.ctrPicker.SelectedIndex].ListOfValueID;
            }
        }
        /// <summary>
        /// Maps the chosen marital-status index to its ID in the same way as Sex_Changed.
        /// </summary>
        void Status_Changed(object sender, EventArgs eventArgs)
        {
            if (MARITAL_STATUSList != null && MARITAL_STATUSList.Count > 0)
            {
                UpdateNextButton();
                FormData.MaritalStatus = MARITAL_STATUSList[StatusPicker.ctrPicker.SelectedIndex].ListOfValueID;
            }
        }

        /// <summary>
        /// Maps the chosen job to its ID and applies per-value rules. For D01 the user answers a
        /// yes/no question: yes shows a refusal and resets the picker to its first entry, and no
        /// accepts D01 and makes the office address required. Values 96 to 99 are always refused
        /// and reset to the first entry without being stored. UpdateNextButton runs after every
        /// branch.
        /// </summary>
        async void Job_Changed(object sender, EventArgs eventArgs)
        {
            if (OCCUPATIONList != null && OCCUPATIONList.Count > 0)
            {
                var occupation = OCCUPATIONList[JobPicker.ctrPicker.SelectedIndex].ListOfValueID;
                if (occupation == "D01")
                {
                    bool check = await DisplayAlert(null, BrasaRex.Resources.NDIDResources.openaccountform_popupowner, StringResources.button_yes, StringResources.button_no);
                    if (check)
                    {
                        await DisplayAlert(null, BrasaRex.Resources.NDIDResources.openaccountform_sorry, StringResources.button_ok);
                        JobPicker.ctrPicker.SelectedIndex = 0;
                    }
                    else
                    {
                        FormData.Occupation = occupation;
                        requiredOfficeAddress = true;
                    }
                }
                else if (occupation == "96" || occupation == "97" || occupation == "98" || occupation == "99")
                {
                    await DisplayAlert(null, BrasaRex.Resources.NDIDResources.openaccountform_sorry, StringResources.button_ok);
                    JobPicker.ctrPicker.SelectedIndex = 0;
                }
                else
                {
                    FormData.Occupation = occupation;
                    // F01 and M01 clear the office address requirement; any other accepted
                    // occupation sets it back to true.
                    if (occupation == "F01" || occupation == "M01")
                    {
                        requiredOfficeAddress = false;
                    }
                    else
                    {
                        requiredOfficeAddress = true;
                    }
                }
                UpdateNextButton();
            }
        }

        /// <summary>
        /// UpdateNextButton runs before the value check here. The value "99" is refused and the
        /// picker is reset to its first entry. Any other value is stored in SourceOfIncome.
        /// </summary>
        async void Income_Changed(object sender, EventArgs eventArgs)
        {
            if (SOURCE_OF_INCOMEList != null && SOURCE_OF_INCOMEList.Count > 0)
            {
                UpdateNextButton();
                String sourceOfIncome = SOURCE_OF_INCOMEList[IncomePicker.ctrPicker.SelectedIndex].ListOfValueID;
                if (sourceOfIncome == "99")
                {
                    await DisplayAlert(null, BrasaRex.Resources.NDIDResources.openaccountform_sorry, StringResources.button_ok);
                    IncomePicker.ctrPicker.SelectedIndex = 0;
                }
                else
                {
                    FormData.SourceOfIncome = sourceOfIncome;
                }
            }
        }

        /// <summary>
        /// Maps the chosen income index to its ID and stores it in IncomeRange.
        /// </summary>
        void Salary_Changed(object sender, EventArgs eventArgs)
        {
            if (INCOMEList != null && INCOMEList.Count > 0)
            {
                UpdateNextButton();
                FormData.IncomeRange = INCOMEList[SalaryPicker.ctrPicker.SelectedIndex].ListOfValueID;
            }
        }

        RPRequestEntity getCustomerProfile = new RPRequestEntity();
        /// <summary>
        /// Starts as an empty record that the address popup and handlers can write into before
        /// loading finishes. A successful UpdateRequestDataFromAS replaces it with the server's
        /// record.
        /// </summary>
        OpenAccountKycEntity FormData = new OpenAccountKycEntity();

        /// <summary>
        /// Starts as true. Only Job_Changed changes it: it becomes false for F01 and M01 and true
        /// again for other accepted jobs.
        /// </summary>
        bool requiredOfficeAddress = true;
    }
}
