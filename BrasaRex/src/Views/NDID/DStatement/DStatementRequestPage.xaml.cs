/*
 * Shows the statement request screen: it fills labels from the request parameters, lists the
 * user's bank accounts, tracks which of them the user ticks and submits that choice to the server.
 * UpdateDisplay builds two parallel account lists that share index-based Ids: a displayed list
 * that may be masked and a hidden unmasked one. The radio handler copies entries from the hidden
 * list into RequestAccountList, which is also published as PrinoMex.Current.AccountList.
 * OnAppearing uses that shared list and the static SyrorelLimitRadioButton.CountSelect to recolour
 * rows once five are chosen. Accept_Clicked hands the selection to GoToNextPage, which calls the
 * server and navigates by the outcome, with one confirm-and-retry path for a specific error code.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.NDID.DStatement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DStatementRequestPage : ContentPage
    {
        /// <summary>
        /// Reference for the request, read from PrinoMex.Current when the page is built and sent
        /// with both server calls in GoToNextPage.
        /// </summary>
        string _referenceID;
        IDPEntity _idpEntity;
        AccountList _accountEntity;
        bool _dataLoaded;
        private bool _isActivityIndicatorRunning;
        /// <summary>
        /// Rows shown to the user; UpdateDisplay fills it and OnAppearing rebuilds it to change row
        /// colours.
        /// </summary>
        ObservableCollection<DstatementAccountEntity> _bankAccountList = new ObservableCollection<DstatementAccountEntity>();
        List<int> _accountSelectID;

        /// <summary>
        /// Accounts the user has ticked. It holds entries from _AccountList rather than the
        /// displayed rows, so the server receives unmasked numbers.
        /// </summary>
        List<DstatementAccountEntity> _requestAccountList = new List<DstatementAccountEntity>();
        /// <summary>
        /// Unmasked twin of BankAccountList, built in the same order so an entry's index equals its
        /// Id and the radio handler can look it up by Id.
        /// </summary>
        List<DstatementAccountEntity> _AccountList = new List<DstatementAccountEntity>();

        public event PropertyChangingEventHandler _OnPropertyChanged;

        /// <summary>
        /// The setter raises a change notification so a bound activity indicator follows the value.
        /// </summary>
        public bool IsActivityIndicatorRunning
        {
            get => _isActivityIndicatorRunning;
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }
        /// <summary>
        /// This page refreshes bound rows by replacing the whole collection rather than editing it;
        /// the setter raises the notification after storing the value.
        /// </summary>
        public ObservableCollection<DstatementAccountEntity> BankAccountList
        {
            set
            {
                _bankAccountList = value;
                if (value != null)
                {
                    _bankAccountList = value;
                }
                OnPropertyChanged(nameof(BankAccountList));
            }
            get => _bankAccountList;
        }
        /// <summary>
        /// Only reassignment raises a notification; the Add and Remove calls in the radio handler
        /// change the list without one.
        /// </summary>
        public List<DstatementAccountEntity> RequestAccountList
        {
            set
            {
                _requestAccountList =value;               
                OnPropertyChanged(nameof(RequestAccountList));
            }
            get => _requestAccountList;
        }
      
        public DStatementRequestPage(IDPEntity IDPEntity,AccountList Account)
        {
            _idpEntity = IDPEntity;

            _referenceID = PrinoMex.Current.ReferenceID;

            _accountEntity = Account;

            NavigationPage.SetHasNavigationBar(this, false);
            
            InitializeComponent();

            // Binding to the page itself lets the XAML reach IsActivityIndicatorRunning,
            // BankAccountList and RequestAccountList.
            BindingContext = this;

            // Unsubscribing first keeps a single app-resume handler for this page if the
            // subscription is made again.
            MessagingCenter.Unsubscribe<Object>(this, "app-resume");
            MessagingCenter.Subscribe<Object>(this, "app-resume", OnAppResume);
        }

        protected override void OnAppearing()
        {
            if (!_dataLoaded)
            {

                IsActivityIndicatorRunning = true;
                FullWaitingSign.ShowWaitingSign(this);
                // On first show the list is empty, so UpdateDisplay is started off the UI thread.
                // It marshals its own work back to the main thread, so the rows arrive after this
                // method returns.
                if (BankAccountList.Count == 0)
                {
                    Task.Run(async () =>
                    {                 
                        UpdateDisplay();
                    });
                }


                // When rows exist but nothing is selected anywhere, the list is rebuilt from
                // scratch, which discards any earlier colouring.
                if (Views.Custom.SyrorelLimitRadioButton.CountSelect == 0 && PrinoMex.Current.AccountList == null && BankAccountList.Count > 0)
                {
                    Task.Run(async () =>
                    {
                        UpdateDisplay();
                    });
                }
                else
                {
                    // Otherwise each row is recoloured. With five or more selections and a saved
                    // selection list, ticked rows stay BlackTwoColor and the rest turn GrayColor;
                    // the inner loop only matches a row with itself by Id. For example, six rows
                    // with rows 0 to 4 ticked leave row 5 grey.
                    var list = PrinoMex.Current.AccountList;
                    var bankList = new ObservableCollection<DstatementAccountEntity>();
                    foreach (var item in BankAccountList)
                    {

                        foreach (var itemSelect in BankAccountList)
                        {
                            if (Views.Custom.SyrorelLimitRadioButton.CountSelect >= 5)
                            {
                                if (list != null)
                                {
                                    if (item.Id == itemSelect.Id)
                                    {
                                        if (itemSelect.IsCheck)
                                            item.TextColor = (Color)Application.Current.Resources["BlackTwoColor"];
                                        else
                                            item.TextColor = (Color)Application.Current.Resources["GrayColor"];
                                    }
                                }
                            }
                        }
                        bankList.Add(item);
                    }

                    // Assigning a fresh collection makes the bound view pick up the new TextColor
                    // values.
                    BankAccountList = bankList;
                }
                // The sign is removed here even though an UpdateDisplay started above may still be
                // running; UpdateDisplay removes it again when it has accounts to show.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Clears any waiting sign left on screen when the app-resume message arrives.
        /// </summary>
        void OnAppResume(Object sender)
        {
            FullWaitingSign.RemoveWaitingSign(this);
        }
        /// <summary>
        /// Formats an account number for display. Unmasked input without dashes is grouped by
        /// inserting dashes at 9, 4 and 3, working right to left so each insert leaves the earlier
        /// positions unmoved: "1234567890" becomes "123-4-56789-0". Unmasked input that already has
        /// dashes comes back with them stripped.
        /// </summary>
        string BankAccount(string accountNo)
        {
            if (!PrinoMex.Current.IsMask)
            {
                if (accountNo.Contains("-"))
                {
                    accountNo = accountNo.Replace("-", "").Trim();                    
                }
                else
                {
                    accountNo = accountNo.Replace("-", "");
                    if (accountNo.Length > 9)
                    {
                        accountNo = accountNo.Insert(9, "-");//เพิ่ม - เข้าไปในตำแหน่งที่ต้องการ

                    }
                    if (accountNo.Length > 4)
                    {
                        accountNo = accountNo.Insert(4, "-");//เพิ่ม - เข้าไปในตำแหน่งที่ต้องการ

                    }


                    // Shorter numbers get only the dashes their length allows, so "1234" gives
                    // "123-4" and "123" stays as it is.
                    if (accountNo.Length > 3)
                    {
                        accountNo = accountNo.Insert(3, "-");//เพิ่ม - เข้าไปในตำแหน่งที่ต้องการ
                    }
                }

            }
            else
            {
                // The masked form reads characters 3 and 4 to 8, so dashes are removed and accountNo
                // is padded to 9 characters first. For example, "1234567890" becomes "XXX-4-56789-X".
                accountNo = accountNo.Replace("-", "").PadRight(9, 'X');
                accountNo = String.Format("XXX-{0}-{1}-X", accountNo.Substring(3, 1), accountNo.Substring(4, 5));
            }

            return accountNo;

        }
        /// <summary>
        /// Applies the same grouping as the unmasked branch of BankAccount, but always and after
        /// stripping any dashes, so "123-4567890" still becomes "123-4-56789-0" and an empty string
        /// stays empty. Its output fills the list sent to the server.
        /// </summary>
        string BankAccountStyle2(string accountNo)
        {
            accountNo = accountNo.Replace("-", "");
            if (accountNo.Length > 9)
            {
                accountNo = accountNo.Insert(9, "-");//เพิ่ม - เข้าไปในตำแหน่งที่ต้องการ

            }
            if (accountNo.Length > 4)
            {
                accountNo = accountNo.Insert(4, "-");//เพิ่ม - เข้าไปในตำแหน่งที่ต้องการ

            }


            if (accountNo.Length > 3)
            {
                accountNo = accountNo.Insert(3, "-");//เพิ่ม - เข้าไปในตำแหน่งที่ต้องการ
            }

            return accountNo;

        }
        /// <summary>
        /// Runs its body on the main thread because it writes labels and bound lists, and
        /// OnAppearing calls it from a background task.
        /// </summary>
        private async void UpdateDisplay()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // With no saved selection, the static counter shared with SyrorelLimitRadioButton
                // is reset so the greying rule in OnAppearing starts from zero.
                if (PrinoMex.Current.AccountList == null)
                {
                    Views.Custom.SyrorelLimitRadioButton.CountSelect = 0;
                }
              
                string fontFamily;
                string fontFamilyBold;
                double fontSize = 11.2;
                double remarkFontSize = 11.2;
                ObservableCollection<DstatementAccountEntity> bankAccountList = new ObservableCollection<DstatementAccountEntity>();
                // iOS resolves fonts by family name; other platforms need the bundled file path
                // followed by # and the family name.
                if (Device.RuntimePlatform == "iOS")
                {
                    fontFamily = "DalviroCondensed";
                    fontFamilyBold = "DalviroCondensedBold";
                }
                else
                {
                    fontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                    fontFamilyBold = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
                }
                if (_idpEntity != null)
                {
                    if (_idpEntity.RequestParams != null)
                    {
                        // Any language other than TH or EN leaves the label text unchanged.
                        if (_idpEntity.RequestParams.language == "TH")
                        {
                            LanguageRequest.Text = NDIDResources.th_language_title;
                        }
                        else if (_idpEntity.RequestParams.language == "EN")
                        {
                            LanguageRequest.Text = NDIDResources.en_language_title;
                        }
                        string fromDate = "";
                        string toDate = "";
                        // Each formatted date loses its last five characters before display. The
                        // from date carries the " - " separator, so with only a to date the label
                        // shows just that date, and with neither it is empty.
                        if (_idpEntity.RequestParams.fromBookingDateTime.HasValue)
                        {
                            string date = _idpEntity.RequestParams.fromBookingDateTime.ToDateTimeStringFormat().ToString();
                            fromDate = date.Remove(date.Length - 5) + " - ";
                        }

                        if (_idpEntity.RequestParams.toBookingDateTime.HasValue)
                        {
                            string date = _idpEntity.RequestParams.toBookingDateTime.ToDateTimeStringFormat().ToString();
                            toDate = date.Remove(date.Length - 5);
                        }

                        RequestDate.Text = fromDate + toDate;
                    }

                    RequestQty.FontFamily = fontFamilyBold;
                    RequestQty.FontSize = fontSize;
                    RequestFee.FontFamily = fontFamilyBold;
                    RequestFee.FontSize = fontSize;
                    TitleFeeDate.FontFamily = fontFamilyBold;
                    TitleFeeDate.FontSize = fontSize;
                    requestdStatement_note.FontFamily = fontFamily;
                    requestdStatement_note.FontSize = remarkFontSize;
                    requestdStatement_note2.FontFamily = fontFamily;
                    requestdStatement_note2.FontSize = remarkFontSize;
                    RequestFee.Text = " "+ _idpEntity.TotalPayment +" ";
                }


                // Builds both lists in one pass so index i is the Id of the displayed row and of
                // its unmasked twin.
                if (_accountEntity.Account.Count > 0)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        List<DstatementAccountEntity> accountList = new List<DstatementAccountEntity>();
                        FullWaitingSign.RemoveWaitingSign(this);
                        for (int i = 0; i < _accountEntity.Account.Count; i++)
                        {
                            var item = _accountEntity.Account[i];
                            DstatementAccountEntity account = new DstatementAccountEntity();
                            DstatementAccountEntity accountStyle2 = new DstatementAccountEntity();
                            account.Id = i;
                            accountStyle2.Id = i;
                            account.AccountName = !string.IsNullOrEmpty(item.AccNickName) ? item.AccNickName : AccountUtils.GetDisplayAccountNickName(item);//Mask
                            accountStyle2.AccountName = !string.IsNullOrEmpty(item.AccNickName) ? item.AccNickName : AccountUtils.GetDisplayAccountNickName(item);//NotMask
                            account.IsCheck = false;
                            account.TextColor = (Color)Application.Current.Resources["BlackTwoColor"];
                            // A missing number shows as "-" on screen while the unmasked twin gets
                            // an empty string.
                            if (!string.IsNullOrEmpty(item.AccNo))
                            {
                                account.AccountNo = BankAccount(item.AccNo);
                            }
                            else
                            {
                                account.AccountNo = "-";
                            }
                            accountStyle2.AccountNo = BankAccountStyle2(item.AccNo ?? "");
                            bankAccountList.Add(account);
                            accountList.Add(accountStyle2);

                        }
                        // Replacing both lists drops any earlier ticks and colours, since each new
                        // row starts with IsCheck false and BlackTwoColor.
                        BankAccountList = bankAccountList;
                        _AccountList = accountList;
                    });

                }
            });
        }
        /// <summary>
        /// Shows the explanatory text as an alert with no title; any exception is ignored.
        /// </summary>
        void DstatementInfo_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                        await CustomActionAlert.DisplayAlert(null, NDIDResources.requestdstatement_subtitle, NDIDResources.button_ok);
                });
            }
            catch (Exception)
            {
               
            }
           

        }
        /// <summary>
        /// Handles a tick or untick. The sender's Id indexes _AccountList, so the unmasked entry,
        /// not the displayed row, goes into RequestAccountList.
        /// </summary>
        private void OnRadioButtonDStatement_CheckChanged(object sender, EventArgs e)
        {
            try
            {
                DstatementAccountEntity account = new DstatementAccountEntity();
                List<DstatementAccountEntity> accountList = new List<DstatementAccountEntity>();
                var Request = ((Request)sender);
                int id = Convert.ToInt32(Request.Id);
                account = _AccountList[id];

                if (Request.Checked)
                {
                    NextButton.IsEnabled = true;
                    RequestAccountList.Add(account);
                }
                else if (RequestAccountList.Count > 0 && Request.Checked == false)
                {
                    // Removal finds the same instance that was added, because both come from
                    // _AccountList at the same index.
                    RequestAccountList.Remove(account);
                }
                if (RequestAccountList.Count == 0)
                {
                    NextButton.IsEnabled = false;
                }
                // Five or more selections send Gray as true to subscribers and fewer send false;
                // the message goes out after each change so subscribers get the current state.
                if (RequestAccountList.Count >= 5)
                {
                    MessagingCenter.Send<DStatementRequestPage, bool>(this, "Gray", true);

                }
                else
                {
                    MessagingCenter.Send<DStatementRequestPage, bool>(this, "Gray", false);

                }
                // Publishes the same list object, not a copy, so PrinoMex.Current.AccountList
                // follows later ticks and OnAppearing sees it as non-null once this handler has
                // run.
                PrinoMex.Current.AccountList = RequestAccountList;




            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Checks the selection again even though NextButton is disabled when it is empty, and
        /// shows an alert instead of submitting if nothing is chosen.
        /// </summary>
        private void Accept_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (RequestAccountList.Count > 0)
                    {
                        GoToNextPage();
                    }
                    else
                    {
                        await DisplayAlert(NDIDResources.dstatement_requestaccount_popup_title, NDIDResources.dstatement_requestaccoun_empty_popup_message, StringResources.Confirm_btn_popup);
                    }

                });
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Submits the selection from a background task, then switches to the main thread for
        /// dialogs and navigation.
        /// </summary>
        void GoToNextPage()
        {
            Task.Run(async () =>
            {

                FullWaitingSign.ShowWaitingSign(this);


                try
                {
                    // The first call passes false as its last argument; only the M0792 retry
                    // passes true.
                    var result = await PrinoMex.Current.Connection.DStatementRequestAccount(_referenceID, RequestAccountList, false);

                    Device.BeginInvokeOnMainThread(async () =>
                    {


                        if (result.IsError())
                        {
                            // For M0792 the server's message is shown with OK and Cancel. OK
                            // resends the request and replaces this page with the result page on
                            // error or the preconfirm page on success; Cancel leaves the user
                            // here. The return ends only this callback and skips the generic error
                            // handling below.
                            if (result.ErrorCode == "M0792")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    bool accepted = await DisplayAlert(NDIDResources.dtatement_datetime_popup_title, result.ErrorMessage, NDIDResources.button_ok, StringResources.button_Cancel);
                                    if (accepted)
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            result = await PrinoMex.Current.Connection.DStatementRequestAccount(_referenceID, RequestAccountList, true);
                                            if (result.IsError())
                                            {
                                                await NavigationUtils.PushAndRemoveNavigationStack(this, new DStatementResultPage(result), 1);
                                            }
                                            else
                                            {
                                                await NavigationUtils.PushAndRemoveNavigationStack(this, new DStatementPreconfirmPage(), 1);
                                            }
                                        });
                                    }
                                });
                                return;
                            }

                            // Other errors either replace this page with the result page, when the
                            // result is marked IsUnsuccessPage, or show an error dialog and keep
                            // the page.
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new DStatementResultPage(result), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            // Success pushes the preconfirm page on top and keeps this page on the
                            // stack, unlike the retry path.
                            await Navigation.PushAsync(new DStatementPreconfirmPage());
                        }
                    });
                    return;
                }

                finally
                {
                    // Runs as soon as the server call returns or throws, while the UI callback
                    // above may still be pending, so removing the sign does not wait for dialogs
                    // or navigation.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }

        /// <summary>
        /// Sender type expected by the check-changed handler: Id is the row index into _AccountList
        /// and Checked gives the new state.
        /// </summary>
        public class Request
        {
            public int Id { get; set; }
            public int Count { get; set; }
            public bool Checked { get; set; }
        }
    }
}
