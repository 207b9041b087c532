/*
 * A read-only preview page for the personal details held in
 * IFinSaveDraftModel.Instance.saveAllPageDataModel. OnAppearing formats those details into
 * bindable properties, with the page as its own binding context. It then styles the terms labels
 * per platform and fills them from the four term-text fields through UpdateContent. Next saves the
 * draft at this page's save point before pushing the confirm-profile page. The "click here" tap
 * deletes the draft on the server, choosing the call by the e-signature flow. Only on success does
 * it clear local draft data and move to the product detail page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinPersonalInfoPreviewPage : ContentPage
    {

        /// <summary>
        /// Save point recorded with any draft saved from this page, both through
        /// IFinHelper.SaveDraftData and in the local draft record built by SaveDraftData.
        /// </summary>
        private const int lastSavePoint = 2;

        public IFinPersonalInfoPreviewPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The page binds to itself, so the setters below raise OnPropertyChanged for the XAML
            // bindings to refresh.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                PrinoMex.Current.PostPageView("iFinKYC", "ApplyIFin");
                // Names are joined with one space, so an empty last name still leaves a trailing
                // space, for example "A ".
                FullNameTH = $"{IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_First_Name} {IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Last_Name}";
                FullNameEN = $"{IFinSaveDraftModel.Instance.saveAllPageDataModel.En_First_Name} {IFinSaveDraftModel.Instance.saveAllPageDataModel.En_Last_Name}";
                // Matching is case-insensitive: "m" upper-cases to "M" and shows the Thai word for
                // male. Any code other than M or F shows an empty string. A null Gender throws
                // here, which the catch logs; the remaining fields and UpdateContent are then
                // skipped.
                switch (IFinSaveDraftModel.Instance.saveAllPageDataModel.Gender.ToUpper())
                {
                    case "M":
                        Gender = "ชาย";
                        break;
                    case "F":
                        Gender = "หญิง";
                        break;
                    default:
                        Gender = string.Empty;
                        break;
                }
                // Only "TH" in any case, such as "th", maps to the Thai label; every other code
                // displays as empty.
                Nationality = (IFinSaveDraftModel.Instance.saveAllPageDataModel.Nationality.ToUpper() == "TH") ? "ไทย" : "";
                DOB = IFinSaveDraftModel.Instance.saveAllPageDataModel.Birth_Date.ToDateStringFullFormatDisplayOnlyThaiBE();
                CitizenID = Helper.FormatCitizenID(IFinSaveDraftModel.Instance.saveAllPageDataModel.Id_No);

                // iOS takes plain font family names, while the other branch names the font file
                // and family as "file#family" and also colours the underlined text from the
                // AzureColor application resource.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    TermIOS.IsVisible = true;
                    TermAndriod.IsVisible = false;
                    TermTextNormal.FontSize = 12;
                    TermTextNormal.FontFamily = "DalviroCondensed";
                    TermTextNormal2.FontSize = 12;
                    TermTextNormal2.FontFamily = "DalviroCondensed";
                    TermTextBold.FontSize = 12;
                    TermTextBold.FontFamily = "DalviroCondensedBold";
                    TermTextUnderline.FontSize = 12;
                    TermTextUnderline.FontFamily = "DalviroCondensed";
                    TermTextUnderline.TextDecorations = TextDecorations.Underline;
                }
                else
                {
                    TermIOS.IsVisible = true;
                    TermAndriod.IsVisible = false;
                    TermTextNormal.FontSize = 12;
                    TermTextNormal.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                    TermTextNormal2.FontSize = 12;
                    TermTextNormal2.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                    TermTextBold.FontSize = 12;
                    TermTextBold.FontFamily = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
                    TermTextUnderline.FontSize = 12;
                    TermTextUnderline.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                    TermTextUnderline.TextDecorations = TextDecorations.Underline;
                    TermTextUnderline.TextColor = (Color)Application.Current.Resources["AzureColor"];
                }

                // Runs last so the labels already carry their platform fonts when their text is
                // set.
                UpdateContent();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Copies the four backing strings into their labels and builds Content from the normal and
        /// underline parts only. With "A" and "B", Content reads "A B".
        /// </summary>
        private void UpdateContent()
        {
            TermTextNormal.Text = _TermTextNormal;
            TermTextNormal2.Text = _TermTextNormal2;
            TermTextBold.Text = _TermTextBold;
            TermTextUnderline.Text = _TermTextUnderline;

            Content.HorizontalTextAlignment = TextAlignment.Center;
            Content.Text = string.Format("{0} {1}", _TermTextNormal, _TermTextUnderline);
        }

        /// <summary>
        /// The waiting sign covers the pop and is removed only after the pop completes.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "ClickMelsatoIFinPersonalDataBack", "Y");
            FullWaitingSign.ShowWaitingSign(this);
            await NavigationUtils.PopPage(this);
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// The draft is saved synchronously before navigation, so the next page starts from data
        /// saved at save point 2.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "ClickMelsatoIFinPersonalDataNext", "Y");
            PrinoMex.Current.EvdemexEvent("ifin.kyc", "iFin", "", "Click next on kyc form", DateTime.Now);
            FullWaitingSign.ShowWaitingSign(this);

            IFinHelper.SaveDraftData(lastSavePoint);
            await NavigationUtils.PushPageWithoutTabBar(this, new IFinPersonalInfoPage1_ConfirmProfile());
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Records the drop-lead reason INCORRECTINFO with the server delete, then restarts the
        /// flow at IFinProductDetailPage with the same reason.
        /// </summary>
        private async void ClickHereButton_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "ClickMelsatoIFinPersonalDataNoCorrect", "Y");
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                ResultEntity resultDeleteDraft = new ResultEntity();
                // New-customer e-signature flows use the e-signature delete endpoint; every other
                // flow uses the iFin delete endpoint, both keyed by IFinModel.Instance.DraftId.
                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    resultDeleteDraft = await PrinoMex.Current.Connection.NewESignatureDeleteDraft(IFinModel.Instance.DraftId, (int)IFinDropLeadType.INCORRECTINFO);
                }
                else
                {
                    resultDeleteDraft = await PrinoMex.Current.Connection.IFinDeleteDraft(IFinModel.Instance.DraftId, (int)IFinDropLeadType.INCORRECTINFO);
                }
                // On error, nothing is cleared locally, so the local draft survives a failed
                // server delete.
                if (resultDeleteDraft.IsError())
                {
                    // UI work after the awaited call is marshalled onto the main thread; the
                    // waiting sign is removed there before the error dialog shows.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        await ErrorUtils.ShowErrorDialog(this,
                            resultDeleteDraft
                        );
                    });
                    return;
                }
                else
                {
                    // Local e-signature data and all stored drafts are cleared only after the
                    // server confirms the delete.
                    IFinSaveDraftModel.Instance.ClearESignatureData();
                    IFinHelper.DeleteAllDraft();

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new IFinProductDetailPage(IFinDropLeadType.INCORRECTINFO));
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return;
            }
        }

        /// <summary>
        /// Returning true cancels the hardware back button on Android, so the back button handler
        /// is the page's only way back.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void SaveData()
        {
        }

        /// <summary>
        /// Serializes the whole draft model, stores it with a checksum of that exact string, the
        /// current time and this page's save point, and writes it through IFinDataAccess.
        /// </summary>
        private void SaveDraftData()
        {
            string serializeString = IFinHelper.IFinSerialize(IFinSaveDraftModel.Instance);
            string codeChecksum = IFinHelper.IFinCalculateChecksum(serializeString);
            IFinModel.IFinDraftDatabase _tempDraftdata = new IFinModel.IFinDraftDatabase
            {
                DraftID = IFinModel.Instance.DraftId,
                SaveData = serializeString,
                SaveDraftDate = DateTime.Now,
                LastSavePoint = lastSavePoint,
                Code = codeChecksum
            };

            IFinDataAccess iFinDataAccess = new IFinDataAccess();
            // Collects the IDs of every stored record for the current DraftId.
            List<int> _records = iFinDataAccess.ConnectDBGetItems().Where(i => i.DraftID == IFinModel.Instance.DraftId).Select(i => i.ID).ToList();
            if (_records.Count() == 0)
            {
                iFinDataAccess.ConnectDBSaveItem(_tempDraftdata);
            }
            else
            {
                // When several records match, the last ID wins. With IDs [4, 9] the draft is saved
                // carrying ID 9; with none, ID keeps its default value.
                _tempDraftdata.ID = _records.LastOrDefault();
                iFinDataAccess.ConnectDBSaveItem(_tempDraftdata);
            }
        }

        /// <summary>
        /// The six display properties below are set only in OnAppearing, and each setter notifies
        /// bindings by name.
        /// </summary>
        public string FullNameTH
        {
            get { return fullNameTH; }
            set
            {
                fullNameTH = value;
                OnPropertyChanged(nameof(FullNameTH));
            }
        }
        public string FullNameEN
        {
            get { return fullNameEN; }
            set
            {
                fullNameEN = value;
                OnPropertyChanged(nameof(FullNameEN));
            }
        }
        public string Gender
        {
            get { return gender; }
            set
            {
                gender = value;
                OnPropertyChanged(nameof(Gender));
            }
        }
        public string Nationality
        {
            get { return nationality; }
            set
            {
                nationality = value;
                OnPropertyChanged(nameof(Nationality));
            }
        }
        public string DOB
        {
            get { return dob; }
            set
            {
                dob = value;
                OnPropertyChanged(nameof(DOB));
            }
        }
        public string CitizenID
        {
            get { return citizenID; }
            set
            {
                citizenID = value;
                OnPropertyChanged(nameof(CitizenID));
            }
        }
        private string fullNameTH;
        private string fullNameEN;
        private string gender;
        private string nationality;
        private string dob;
        private string citizenID;

        /// <summary>
        /// The four term-text setters ignore null or empty values, so a part can be replaced but
        /// never cleared. Each accepted value re-renders every label through UpdateContent.
        /// </summary>
        public string TextBeforeBold
        {
            get { return _TermTextNormal; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _TermTextNormal = value;

                    UpdateContent();
                }
            }
        }

        public string TextBold
        {
            get { return _TermTextBold; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _TermTextBold = value;

                    UpdateContent();
                }
            }
        }

        public string TextAfterBold
        {
            get { return _TermTextNormal2; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _TermTextNormal2 = value;

                    UpdateContent();
                }
            }
        }

        public string TextUnderline
        {
            get { return _TermTextUnderline; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _TermTextUnderline = value;

                    UpdateContent();
                }
            }
        }

        /// <summary>
        /// The normal and underline parts start from IFinResources strings; the bold and second
        /// normal parts start empty until set.
        /// </summary>
        private string _TermTextNormal = IFinResources.ifinpersonalinfopage1_confirmprofile_labelps;
        private string _TermTextBold = "";
        private string _TermTextNormal2 = "";
        private string _TermTextUnderline = IFinResources.ifinpersonalinfopage1_confirmprofile_labelps2;
    }
}
