/*
 * Shows a list of FATCA yes/no questions, lets the user answer every one, and then saves the
 * answers before moving to the next step of the e-signature flow. The questions are loaded once
 * from the server, using the transaction ID held in the shared IFinSaveDraftModel singleton. Each
 * question becomes a FATCARadio, placed in one of two stacks according to its question type.
 * Answers come back through MessagingCenter messages and are written into that singleton's answer
 * list. The Next button is enabled only while every question has an answer. On Next, the answers
 * are saved, the draft is saved remotely and then locally, and the page moves forward.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.DTO.File;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.DTO.ApiRequests;
using BrasaRex.DTO.ApiResults;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ESignature;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Finance;
using BrasaRex.Views.Collection.CollectionHistory;
using Xamarin.Essentials;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.Fatca
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FatcaQAPage : ContentPage
    {
        /// <summary>
        /// Each of these properties returns its own name through nameof, so BtnNextPage yields
        /// "BtnNextPage".
        /// </summary>
        public string PageFatcaQAPage { get; } = nameof(PageFatcaQAPage);
        public string BtnNavigationBack { get; } = nameof(BtnNavigationBack);
        public string StkStatusBar { get; } = nameof(StkStatusBar);
        public string ScrollPage { get; } = nameof(ScrollPage);
        public string LblTitlePage { get; } = nameof(LblTitlePage);
        public string LblSubTitlePage { get; } = nameof(LblSubTitlePage);
        public string LblCustomerStatus { get; } = nameof(LblCustomerStatus);
        public string StkCustomerStatus { get; } = nameof(StkCustomerStatus);
        public string BoxViewseparateLine { get; } = nameof(BoxViewseparateLine);
        public string LblCustomerMoreStatus { get; } = nameof(LblCustomerMoreStatus);
        public string StkCustomerMoreStatus { get; } = nameof(StkCustomerMoreStatus);
        public string LblRemark { get; } = nameof(LblRemark);
        public string BtnNextPage { get; } = nameof(BtnNextPage);

        /// <summary>
        /// This save point is passed to both the remote draft save and the SQLite save when Next
        /// succeeds.
        /// </summary>
        private int lastSavePoint = 8;
        /// <summary>
        /// This flag makes SetLayoutInitial run only on the first OnAppearing; without it, showing
        /// the page again would add a second set of radio controls to both stacks and to
        /// StepListItem.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// Every radio created by SetLayoutInitial is appended here, whichever stack it lands in.
        /// </summary>
        private List<FATCARadio> StepListItem = new List<FATCARadio>();
        private OpenAccountFatcaList FatcaList = new OpenAccountFatcaList();
        public FatcaQAPage()
        {
            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                // Add StepBarControl
                Add_StepBarControl(6, 2, Custom.StepBarControl.StyleType.ActiveChecked);

                // The yes and no handlers are identical: the bool payload, not the message name,
                // becomes the stored answer. The sender is cast to FATCARadio, so the message must
                // come from one. Every entry whose QuestionID matches the radio's ID is updated,
                // and then the Next button state is recomputed.
                MessagingCenter.Subscribe<object, bool>(this, "fatca-answer-yes", (sender, obj) => {
                    if (IFinSaveDraftModel.Instance?.FatcaListAnswer != null)
                    {
                        if (IFinSaveDraftModel.Instance.FatcaListAnswer?.Fatcas != null)
                        {
                            FATCARadio radio = (FATCARadio)sender;
                            for (int i = 0; i < IFinSaveDraftModel.Instance.FatcaListAnswer.Fatcas.Count; i++)
                            {
                                if (IFinSaveDraftModel.Instance.FatcaListAnswer.Fatcas[i].QuestionID == radio.ID)
                                {
                                    IFinSaveDraftModel.Instance.FatcaListAnswer.Fatcas[i].Answer = obj;
                                }
                            }
                            CheckEnableButton();
                        }
                    }
                });

                MessagingCenter.Subscribe<object, bool>(this, "fatca-answer-no", (sender, obj) => {
                    if (IFinSaveDraftModel.Instance?.FatcaListAnswer != null)
                    {
                        if (IFinSaveDraftModel.Instance.FatcaListAnswer?.Fatcas != null)
                        {
                            FATCARadio radio = (FATCARadio)sender;
                            for (int i = 0; i < IFinSaveDraftModel.Instance.FatcaListAnswer.Fatcas.Count; i++)
                            {
                                if (IFinSaveDraftModel.Instance.FatcaListAnswer.Fatcas[i].QuestionID == radio.ID)
                                {
                                    IFinSaveDraftModel.Instance.FatcaListAnswer.Fatcas[i].Answer = obj;
                                }
                            }
                            CheckEnableButton();
                        }
                    }
                });
            }
            catch (Exception err)
            {
                Helper.DebugError(this, err);
            }
        }
        /// <summary>
        /// Builds totalStep step entries that all share one title; steps up to iActive are active,
        /// and iActive itself is the current step. With the constructor's call (6, 2), steps 1 and
        /// 2 are active, 2 is current, and 3 to 6 are inactive. "{0:#}" formats the number without
        /// padding, so 3 becomes "3".
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, Custom.StepBarControl.StyleType styleX)
        {
            List<Custom.StepBarControl.DataModel> DataList = new List<Custom.StepBarControl.DataModel>();
            string DisplayTitleX = IFinResources.esig_candidateinfo4_4;

            for (int i = 1; i <= totalStep; i++)
            {
                DataList.Add(new Custom.StepBarControl.DataModel
                {
                    IsActive = i <= iActive,
                    IsCurrentStep = i == iActive,
                    DisplayNumber = String.Format("{0:#}", i),
                    DisplayTitle = DisplayTitleX,
                });
            }

            // add step bar
            StackStatusBar.Children.Add(new Custom.StepBarControl(DataList, styleX));
            // set area of content
            StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
        }
        /// <summary>
        /// Control returns to the caller once the UI work is queued on the main thread, not once it
        /// has run. The waiting sign therefore covers only the server fetch.
        /// </summary>
        private async Task SetLayoutInitial()
        {
            FullWaitingSign.ShowWaitingSign(this);
            // This requires IFinSaveDraftModel.Instance and its ESignSaveAllDataModel to be
            // non-null.
            FatcaList = await PrinoMex.Current.Connection.NewESignatureGetFATCA(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID);
            FullWaitingSign.RemoveWaitingSign(this);
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // On an error, a dialog is shown unless IsUnsuccessPage is true, and no
                    // controls are built. The answer list is then left unfilled, which keeps Next
                    // disabled.
                    if (FatcaList.IsError())
                    {
                        if (FatcaList.IsUnsuccessPage != true)
                        {
                            await ErrorUtils.ShowErrorDialog(this, FatcaList);
                        }
                        return;
                    }
                    // The answer model now points at the same list object as FatcaList. Answers
                    // recorded by the message handlers are therefore visible through both. If
                    // FatcaListAnswer is null, this throws, and the catch below logs it.
                    IFinSaveDraftModel.Instance.FatcaListAnswer.Fatcas = FatcaList.Fatcas;

                    // Each group is numbered from 1 by its own counter. For example, the types
                    // "1", "2", "1" give "1." and "2." in the customer stack and "1." in the other
                    // stack.
                    int customerStatus = 0;
                    int moreStatus = 0;
                    for (int i = 0; i < FatcaList.Fatcas.Count; i++)
                    {
                        FATCARadio fATCARadio = new FATCARadio(false)
                        {
                            Header = FatcaList.Fatcas[i].QuestionDesc,
                            Info = FatcaList.Fatcas[i].Description,
                            Selected = FatcaList.Fatcas[i].Answer == null ? null : FatcaList.Fatcas[i].Answer,
                            ID = FatcaList.Fatcas[i].QuestionID,
                            Line = false
                        };

                        // Only the exact string "1" goes to the customer-status stack; any other
                        // value, including null, goes to the more-status stack.
                        if (FatcaList.Fatcas[i].QuestionType == "1")
                        {
                            fATCARadio.Line = false;
                            fATCARadio.Header = (++customerStatus) + ". " + fATCARadio.Header;
                            StepListItem.Add(fATCARadio);
                            CustomerStatusList.Children.Add(fATCARadio);
                        }
                        else
                        {
                            fATCARadio.Header = (++moreStatus) + ". " + fATCARadio.Header;
                            StepListItem.Add(fATCARadio);
                            MoreStatusList.Children.Add(fATCARadio);
                        }
                    }
                }
                catch (Exception err)
                {
                    Helper.DebugError(this, err);
                }
            });
        }
        /// <summary>
        /// Returns true only when the save call reports no error. Every failure returns false, and
        /// the visible reaction to it is queued on the main thread, so it can run after this method
        /// has already returned.
        /// </summary>
        private async Task<bool> SaveFATCA()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                ResultEntity result = await PrinoMex.Current.Connection.NewESignatureSaveFATCA(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFinSaveDraftModel.Instance.FatcaListAnswer);
                if (result.IsError())
                {
                    // A failed result with no IsUnsuccessPage value is handled as an ordinary
                    // error, so its message is shown below.
                    if ((result as ResultEntity).IsUnsuccessPage == true)
                    {
                        // The unsuccess path deletes the server draft, clears the local
                        // e-signature data, and deletes all drafts. A failure in that cleanup is
                        // only logged, and the page is still replaced by
                        // ESignatureNDIDUnsuccessPage.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                try
                                {
                                    await PrinoMex.Current.Connection.NewESignatureDeleteDraft(IFinModel.Instance.DraftId, IFinModel.Instance.LatestSavePoint);
                                    IFinSaveDraftModel.Instance.ClearESignatureData();
                                    IFinHelper.DeleteAllDraft();
                                }
                                catch (Exception err)
                                {
                                    Helper.DebugError(this, err);
                                }
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage((ResultEntity)result), 1);
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            catch (Exception err)
                            {
                                Helper.DebugError(this, err);
                            }
                            finally
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                await IFinHelper.ShowErrorDisplayAlert(this, result, logErr: false);
                            }
                            catch (Exception err)
                            {
                                Helper.DebugError(this, err);
                            }
                        });
                    }
                    return false;
                }
                return true;
            }
            catch (Exception err)
            {
                Helper.DebugError(this, err);
                return false;
            }
            finally
            {
                // The waiting sign is removed here even though the caller shows its own; the
                // caller removes its own sign again afterwards.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Next is enabled only when the answer model exists, its list is non-empty, and no entry
        /// has a null answer. For example, three questions with one unanswered leave it disabled,
        /// and so does an empty list.
        /// </summary>
        private void CheckEnableButton()
        {
            try
            {
                NextButton.IsEnabled = IFinSaveDraftModel.Instance?.FatcaListAnswer == null ? false :
                IFinSaveDraftModel.Instance.FatcaListAnswer.Fatcas?.Count > 0 ?
                !IFinSaveDraftModel.Instance.FatcaListAnswer.Fatcas.Exists(o => o.Answer == null) : false;
            }
            catch (Exception err)
            {
                Helper.DebugError(this, err);
                NextButton.IsEnabled = false;
            }
        }
        /// <summary>
        /// Title and page-view tagging run on every appearance; only the loading is guarded by
        /// _loaded.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                this.Title = "FATCA";
                IFinHelper.TagPostPageView(this);
                if (!_loaded)
                {
                    await SetLayoutInitial();
                    _loaded = true;
                }
            }
            catch (Exception err)
            {
                Helper.DebugError(this, err);
            }
            finally
            {
                // This runs even when loading throws, so the button always reflects the current
                // answers.
                CheckEnableButton();
            }
        }
        /// <summary>
        /// Each stage runs only if the previous one succeeded: save answers, save the draft at save
        /// point 8, copy it to SQLite, then push AccountInfoPage. isProcess starts as true, so the
        /// first stage always runs.
        /// </summary>
        private void NextButton_OnClicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    bool isProcess = true;
                    if (isProcess)
                    {
                        isProcess = await SaveFATCA();
                        // This reassignment happens whether or not the save succeeded. After a
                        // successful load, FatcaList.Fatcas is the same list the answers were
                        // written into, so the answers survive the swap.
                        IFinSaveDraftModel.Instance.FatcaListAnswer = FatcaList;
                    }
                    if (isProcess)
                    {
                        isProcess = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                    }
                    if (isProcess)
                    {
                        IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                    }
                    if (isProcess)
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new AccountInfoPage());
                    }
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception err)
                {
                    Helper.DebugError(this, err);
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }
        /// <summary>
        /// If the page beneath this one is AccountMoreInfoPage or WorkInfoPage, this page is simply
        /// popped. Otherwise it is replaced by a page chosen from Request_Income.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                bool isProcess = true;
                int navigationStackCount = Navigation.NavigationStack.Count;
                if (isProcess)
                {
                    // This needs at least two pages on the stack; with fewer, the index is
                    // negative and the resulting exception is caught and logged.
                    if (Navigation.NavigationStack[navigationStackCount - 2] is AccountMoreInfoPage)
                    {
                        isProcess = false;
                        await NavigationUtils.PopPage(this);
                    }
                }
                if (isProcess)
                {
                    if (Navigation.NavigationStack[navigationStackCount - 2] is WorkInfoPage)
                    {
                        isProcess = false;
                        await NavigationUtils.PopPage(this);
                    }
                }
                double income = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income;
                if (isProcess)
                {
                    // An income below 30000 leads to AccountMoreInfoPage, for example 25000. An
                    // income of 30000 or more leads to WorkInfoPage, for example 30000.
                    if (income < 30000)
                    {
                        isProcess = false;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new AccountMoreInfoPage(), 0);
                    }
                }
                if (isProcess)
                {
                    // A NaN income fails both comparisons, so no navigation happens.
                    if (income >= 30000)
                    {
                        isProcess = false;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new WorkInfoPage(), 0);
                    }
                }
            }
            catch (Exception err)
            {
                Helper.DebugError(this, err);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Returning true marks the hardware back press as handled, so it does nothing; leaving the
        /// page backwards goes only through BackButton_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
