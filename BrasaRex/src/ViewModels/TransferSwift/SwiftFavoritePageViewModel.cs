/*
 * Loads the customer's favorite SWIFT transfer entries for a list screen and fetches the reference
 * data a new transfer needs. The constructor starts LoadData without awaiting it, so the list, the
 * two data/no-data flags and the busy indicator fill in after construction returns. LoadData gives
 * each entry a display name, a local image path and an image before it exposes the list.
 * DeleteFavorite passes an account ID straight to the connection. GetMasterData runs four lookups
 * at once and records the first failure in Error.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TransferSwift
{
    public class SwiftFavoritePageViewModel : ViewModelBase
    {
        #region Properties
        private ObservableCollection<FavoriteTransferSwiftEntity> contentFav;

        public ObservableCollection<FavoriteTransferSwiftEntity> Content_FavoriteList
        {
            get
            {
                return contentFav;
            }
            set
            {
                contentFav = value;
                OnPropertyChanged(nameof(Content_FavoriteList));
            }
        }

        /// <summary>
        /// This backing field is public, and writing it directly skips the change notification that
        /// the property raises.
        /// </summary>
        public bool isFavoriteHaveData;
        public bool IsFavoriteHaveData
        {
            get
            {
                return isFavoriteHaveData;
            }
            set
            {
                isFavoriteHaveData = value;
                OnPropertyChanged(nameof(IsFavoriteHaveData));
            }
        }
        public bool isFavoriteNoData;
        public bool IsFavoriteNoData
        {
            get
            {
                return isFavoriteNoData;
            }
            set
            {
                isFavoriteNoData = value;
                OnPropertyChanged(nameof(IsFavoriteNoData));
            }
        }

        private bool isIndicatorRunning;

        public bool IsIndicatorRunning
        {
            get
            {
                return isIndicatorRunning;
            }
            set
            {
                isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }
        #endregion



        public SwiftFavoritePageViewModel() : base(null)
        {
            // Both flags start false, so neither the list nor the empty-state view shows until
            // LoadData sets one of them.
            IsFavoriteHaveData = false;
            IsFavoriteNoData = false;
            LoadData();

        }

        #region Public method
        public ListCountrySwift Countries { get; set; }

        public ListCurrencySwift Currencies { get; set; }

        public ListVostroBank VostroBanks { get; set; }

        public ListBankChargeTypeSwift BankChargeTypes { get; set; }

        public BaseEntity Error { get; private set; }

        /// <summary>
        /// Runs as async void, so callers cannot await it or see its exceptions; it reports state
        /// only through the bound properties.
        /// </summary>
        public async void LoadData()
        {
            IsIndicatorRunning = true;
            int maxLength = 20;
            var _file = DependencyService.Get<IFileService>();
            List<FavoriteTransferSwiftEntity> tempFavorite = new List<FavoriteTransferSwiftEntity>();
            // A null response ends loading early, since as async void an exception here would not
            // be caught by any caller.
            FavoriteTransferSwiftList listFavorites = await PrinoMex.Current.Connection.ListFavoriteSwift();
            if (listFavorites == null)
            {
                IsIndicatorRunning = false;
                return;
            }
            foreach (FavoriteTransferSwiftEntity item in listFavorites.FavoriteTransferSwift)
            {
                // Uses the same name rule as the edit screen: nickname, else Prefix plus a space
                // plus ToName, else ToName, cut to 20 characters.
                item.DisplayName = item.AccNickName.IsNullOrEmpty() ?
             ((item.Prefix.IsNullOrEmpty() ? item.ToName :
                 item.Prefix + " " + item.ToName)) : item.AccNickName;
                if (!item.DisplayName.IsNullOrEmpty() && item.DisplayName.Length > maxLength)
                {
                    item.DisplayName = item.DisplayName.Substring(0, maxLength);
                }
                // The path comes from a format resource filled with CustID and AccID, so each
                // customer and account pair has its own image file.
                item.LocalFilePath = string.Format(TransferSwiftResources.swift_format_fav_image, item.CustID, item.AccID);
                bool hasFAvImage = _file.HasFile(item.LocalFilePath);
                if (hasFAvImage)
                {
                    item.FavImage = ImageSource.FromStream(() => new System.IO.MemoryStream(DependencyService.Get<IFileService>().ReadFile(item.LocalFilePath)));
                }
                else
                {
                    item.FavImage = ImageSource.FromResource(TransferSwiftResources.swift_transfer_icon);
                }

                tempFavorite.Add(item);
            }
            // When the server returns no entries, Content_FavoriteList is left as it was and only
            // the no-data flag is raised.
            if (listFavorites.FavoriteTransferSwift.Count == 0)
            {
                this.IsFavoriteNoData = true;
            }
            else
            {
                this.Content_FavoriteList = new ObservableCollection<FavoriteTransferSwiftEntity>(tempFavorite);
                this.IsFavoriteHaveData = true;
            }
            IsIndicatorRunning = false;
        }

        public async Task<ResultEntity> DeleteFavorite(string favAccID)
        {
            ResultEntity response = await PrinoMex.Current.Connection.DeleteFavoriteSwift(favAccID);
            return response;
        }

        /// <summary>
        /// Returns true only when all four lookups come back non-null and without an error.
        /// </summary>
        public async Task<bool> GetMasterData()
        {
            this.Error = null;

            Task<ListCountrySwift> taskCountry = this.connection.ListCountrySwift();
            Task<ListCurrencySwift> taskCurrency = this.connection.ListCurrencySwift();
            Task<ListVostroBank> taskVostro = this.connection.ListVostroBankSwift();
            Task<ListBankChargeTypeSwift> taskBankChargeType = this.connection.ListBankChargeTypeSwift();
            // The four requests run concurrently, and after WhenAll, reading Result does not
            // block. If any task throws, WhenAll rethrows and none of the four properties is
            // assigned.
            await Task.WhenAll(taskCountry, taskCurrency, taskVostro, taskBankChargeType);

            this.Countries = taskCountry.Result;
            this.Currencies = taskCurrency.Result;
            this.VostroBanks = taskVostro.Result;
            this.BankChargeTypes = taskBankChargeType.Result;

            bool getAllDataSuccess = true;

            // The checks run in a fixed order and stop at the first failure, so Error holds only
            // one result. When that result is null rather than an error, Error stays null while
            // the method still returns false.
            if (Countries == null || Countries.IsError())
            {
                this.Error = Countries;
                getAllDataSuccess = false;
            }
            else if (Currencies == null || Currencies.IsError())
            {
                this.Error = Currencies;
                getAllDataSuccess = false;
            }
            else if (VostroBanks == null || VostroBanks.IsError())
            {
                this.Error = VostroBanks;
                getAllDataSuccess = false;
            }
            else if (BankChargeTypes == null || BankChargeTypes.IsError())
            {
                this.Error = BankChargeTypes;
                getAllDataSuccess = false;
            }

            return getAllDataSuccess;
        }
        #endregion
    }
}
