/*
 * Loads a card's advance-buy FX orders from the server into fxList for binding, and lets the user
 * delete them. The constructor starts getListAdvance on a background task without awaiting it, so
 * fxList stays empty until that call replaces it and raises a change notification. Each fetched
 * order is prepared for display according to its auto-buy flag: account nickname, masked account,
 * layout and margin. Short lists get a blank trailing row. deleteCcy works on the result of
 * fxList.Clone() and swaps it in only after the server confirms the deletion.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Input;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;

namespace BrasaRex.ViewModels.TravelCard.FxAlert
{
    public class FxAlertDetailViewModel : ViewModelBase
    {
        /// <summary>
        /// Replaced as a whole in getListAdvance and deleteCcy, each time followed by
        /// OnPropertyChanged(nameof(fxList)), because assigning through this auto-property raises
        /// no notification by itself.
        /// </summary>
        public List<FXRateAdvanceBuyEntity> fxList { get; set; }
        /// <summary>
        /// Last response from GetListAdvanceBuyingOrder; on failure it is the object the error
        /// dialog reports.
        /// </summary>
        public FxAlertDisplayResponseEntity _fxAlertList;


        #region Getter&Setter
        private LayoutOptions _layoutOptions;
        public LayoutOptions LayoutOptions
        {
            get 
             { return _layoutOptions; }
            set
            {
                _layoutOptions = value;
                OnPropertyChanged(nameof(LayoutOptions));
            }
        }
        private Thickness _thicknessFlag;
        public Thickness ThicknessFlag
        {
            get
            { return _thicknessFlag; }
            set
            {
                _thicknessFlag = value;
                OnPropertyChanged(nameof(ThicknessFlag));
            }
        }

        private string _lblDel;

        public string LblDel
        {
            get => _lblDel;
            set
            {
                _lblDel = value;
                OnPropertyChanged(nameof(LblDel));
            }
        }

        private bool _isAutoBuy;

        public bool IsAutoBuy
        {
            get => _isAutoBuy;
            set
            {
                _isAutoBuy = value;
                OnPropertyChanged(nameof(IsAutoBuy));
            }
        }

        private bool _isShowListCcy;

        public bool IsShowListCcy
        {
            get => _isShowListCcy;
            set
            {
                _isShowListCcy = value;
                OnPropertyChanged(nameof(IsShowListCcy));
            }
        }

        private bool _isShowAddCcy;
        public bool IsShowAddCcy
        {
            get => _isShowAddCcy;
            set
            {
                _isShowAddCcy = value;
                OnPropertyChanged(nameof(IsShowAddCcy));
            }
        }

        private bool _isRunning;
        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                _isRunning = value;
                OnPropertyChanged(nameof(IsRunning));
            }
        }
        public ICommand addCcyCommand { get; set; }
        public ICommand delCommand { get; set; }
        #endregion

        /// <summary>
        /// delCommand is wired here, but the list load is fire-and-forget through Task.Run, so the
        /// constructor returns before any data arrives and getListAdvance runs off the calling
        /// thread.
        /// </summary>
        public FxAlertDetailViewModel(string cardNo) : base()
        {
            fxList = new List<FXRateAdvanceBuyEntity>();

            delCommand = new Command<FXRateAdvanceBuyEntity>(async obj =>
            {
                await deleteCcy(obj);
            });
     
            IsShowListCcy = true;

            Task.Run(async () =>
            {
                await getListAdvance(cardNo);
            });
        }
        /// <summary>
        /// Orders whose Status is MATCH cannot be deleted; the user only sees the rate-hit notice.
        /// Any other order needs the user's confirmation and then a successful server deletion
        /// before the local list changes.
        /// </summary>
        public async Task deleteCcy(FXRateAdvanceBuyEntity fXRateAdvanceBuyEntity)
        {
            if (fXRateAdvanceBuyEntity.Status == AdvanceBuyStatus.MATCH)
            {
                await Application.Current.MainPage.DisplayAlert("", TravelCardResources.fx_alert_rate_hit, StringResources.error_button_ok);
            }
            else
            {
                if (await Application.Current.MainPage.DisplayAlert("",
                        TravelCardResources.fx_alert_delete_confirm,
                        TravelCardResources.card_apply_edit_address_confirm,
                        TravelCardResources.card_apply_cancel))
                {
                    var currentPage = NavigationUtils.GetCurrentPage();
                    FullWaitingSign.ShowWaitingSign(currentPage);
                    try
                    {
                        // Rows without a CardNumber are skipped with no server call; finally still
                        // removes the waiting sign.
                        if (fXRateAdvanceBuyEntity != null && fXRateAdvanceBuyEntity.CardNumber != null)
                        {
                            fXRateAdvanceBuyEntity.IsDel = true;
                            var tmpList = fxList.Clone();
                            // Read before the removal, so the check below sees whether the list
                            // ended in a row with a card number or in one without.
                            var lastRecord = tmpList[tmpList.Count - 1];

                            ResultEntity result = await PrinoMex.Current.Connection.DelAdvanceBuyingOrder(fXRateAdvanceBuyEntity);
                            if (result != null && !result.IsError())
                            {
                                // Matched by AdvanceFxId, so removal does not depend on the cloned
                                // list holding the same instance that was passed in.
                                var item = tmpList.Where(entity => entity.AdvanceFxId == fXRateAdvanceBuyEntity.AdvanceFxId).FirstOrDefault();
                                tmpList.Remove(item);

                                // Example: three order rows (getListAdvance pads only below three)
                                // end in a row with a card number, so after one deletion a blank
                                // row is appended, giving two orders plus one blank, and the
                                // add-currency area replaces the list flag. If the last row had no
                                // card number, nothing is appended.
                                if (lastRecord.CardNumber != null)
                                {
                                    FXRateAdvanceBuyEntity fXRateAdvanceBuyEntity1 = new FXRateAdvanceBuyEntity();
                                    fXRateAdvanceBuyEntity1.AccNickName = "  ";
                                    fXRateAdvanceBuyEntity1.LayoutOptions = LayoutOptions.Center;
                                    fXRateAdvanceBuyEntity1.Thickness = new Thickness(0, 20, 6, 0);
                                    tmpList.Add(fXRateAdvanceBuyEntity1);
                                    IsShowListCcy = false;
                                    IsShowAddCcy = !IsShowListCcy;
                                }

                                fxList = tmpList;
                                OnPropertyChanged(nameof(fxList));
                                // Returning here skips the error dialog below; finally still
                                // removes the waiting sign.
                                return;
                            }

                            // Reached when the result is null or reports an error; the list is
                            // left as it was.
                            await ErrorUtils.ShowErrorDialog(NavigationUtils.GetCurrentPage(), result);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    finally
                    {
                        FullWaitingSign.RemoveWaitingSign(currentPage);
                    }
                }
            }
        }

        /// <summary>
        /// IsRunning brackets the whole load. The page is captured before the await, so the failure
        /// path pops the page that started the load.
        /// </summary>
        public async Task getListAdvance(string cardNo)
        {
            IsRunning = true;
            var currentPage = NavigationUtils.GetCurrentPage();
            List<FXRateAdvanceBuyEntity> tmpList = new List<FXRateAdvanceBuyEntity>();

            _fxAlertList = await PrinoMex.Current.Connection.GetListAdvanceBuyingOrder(cardNo);

            if (_fxAlertList != null && !_fxAlertList.IsError())
            {
                foreach (FXRateAdvanceBuyEntity fx in _fxAlertList.FxRateList)
                {
                    IsShowListCcy = true;
                    if (fx.IsAutoBuy)
                    {
                        // Overwritten for each order, so after the loop this flag reflects the
                        // last order in FxRateList; an empty list leaves it unchanged.
                        IsAutoBuy = true;

                        // One account lookup per auto-buy order, awaited in sequence. The fallback
                        // label is used when the lookup fails or when both the name and the
                        // nickname are blank.
                        AccountEntity result = await PrinoMex.Current.Connection.GetAccInfoByAccNo(fx.CasaAccount);
                        if (result == null || result.IsError() ||
                               (result.AccName.IsNullOrEmptyOrWhiteSpace() && result.AccNickName.IsNullOrEmptyOrWhiteSpace()))
                        {
                            fx.AccNickName = TravelCardResources.fx_alert_saving_account;
                        }
                        else
                        {
                            fx.AccNickName = AccountUtils.GetDisplayAccountNickName(result);
                        }

                        fx.CasaAccountMark = AccountUtils.GetTypeMaskAccount(fx.CasaAccount);
                        // Auto-buy rows carry an account line, so they start at the top with a
                        // 6-unit top margin; other rows are centred with a 20-unit top margin.
                        fx.LayoutOptions = LayoutOptions.StartAndExpand;
                        fx.Thickness = new Thickness(0, 6, 6, 0);
                    }
                    else
                    {
                        IsAutoBuy = false;
                        fx.AccNickName = "";
                        fx.LayoutOptions = LayoutOptions.Center;
                        fx.Thickness = new Thickness(0, 20, 6, 0);

                    }
                    tmpList.Add(fx);
                }

                // Adds one blank entity when fewer than three orders came back: 0 orders give 1
                // row, 2 orders give 3 rows, and 3 or more get no padding.
                if (tmpList.Count < 3)
                {
                    FXRateAdvanceBuyEntity fXRateAdvanceBuyEntity = new FXRateAdvanceBuyEntity();
                    tmpList.Add(fXRateAdvanceBuyEntity);
                }

                
                fxList = tmpList;
                OnPropertyChanged(nameof(fxList));
            }
            else
            {
                // Dialog and navigation are posted to the main thread without awaiting, so
                // IsRunning below turns false before the dialog is closed.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(currentPage, _fxAlertList);
                    await NavigationUtils.PopPage(currentPage);
                });
            }
            IsRunning = false;

        }

        /// <summary>
        /// Adapts a Task-returning delegate to Command. The returned task is discarded, so Execute
        /// returns at the delegate's first incomplete await.
        /// </summary>
        public class AsyncCommand : Command
        {
            public AsyncCommand(Func<Task> execute) : base(() => { execute(); }) { }

            public AsyncCommand(Func<object, Task> execute) : base((arg) => { execute(arg); }) { }
        }

    }
}
