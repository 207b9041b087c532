/*
 * Prepares the edit screen for one favorite SWIFT transfer entry and sends its nickname to the
 * server. The constructor takes the entity and chooses its image: a stored local file when one
 * exists, otherwise the bundled SWIFT icon. It then derives a display name capped at 20
 * characters. UpdateFavorite reads AccID and AccNickName from the same entity, so a new nickname
 * reaches the server only once it has been written into FavoriteInfo.
 */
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
    public class SwiftFavoriteEditPageViewModel : ViewModelBase
    {
        private FavoriteTransferSwiftEntity _favoriteInfo;

        /// <summary>
        /// This is an object that contains the info of the favorite account clicked
        /// </summary>
        public FavoriteTransferSwiftEntity FavoriteInfo
        {
            get
            {
                return _favoriteInfo;
            }
            set
            {
                _favoriteInfo = value;
                OnPropertyChanged(nameof(FavoriteInfo));
            }
        }

        private string _favNickNameTransfer;

        /// <summary>
        /// get the 'display_name' of selected favorite account
        /// </summary>
        public string FavNickNameTransfer
        {
            get
            {
                return _favNickNameTransfer;
            }
            set
            {
                _favNickNameTransfer = value;
                OnPropertyChanged(nameof(FavNickNameTransfer));
            }
        }

        private ImageSource _favImageBank;

        /// <summary>
        /// get the image shown for the selected favorite account
        /// </summary>
        public ImageSource FavImageBank
        {
            get
            {
                return _favImageBank;
            }
            set
            {
                _favImageBank = value;
                OnPropertyChanged(nameof(FavImageBank));
            }
        }

        private string _pageHeader;

        /// <summary>
        /// Page Header "Edit Favorite"
        /// </summary>
        public string PageHeader
        {
            get
            {
                return _pageHeader;
            }
            set
            {
                _pageHeader = value;
                OnPropertyChanged(nameof(PageHeader));
            }
        }

        /// <summary>
        /// The entity must not be null, because its LocalFilePath is read before anything else is
        /// checked. Every value is set through its property, so each one raises a change
        /// notification.
        /// </summary>
        public SwiftFavoriteEditPageViewModel(FavoriteTransferSwiftEntity favoriteInfo) : base(null)
        {
            this.FavoriteInfo = favoriteInfo;
            int maxLength = 20;

            var _file = DependencyService.Get<IFileService>();
            if (!favoriteInfo.LocalFilePath.IsNullOrEmpty() && _file.HasFile(favoriteInfo.LocalFilePath))
            {
                // The file is read only when the image source invokes this lambda, not here in the
                // constructor.
                this.FavImageBank = ImageSource.FromStream(() => new System.IO.MemoryStream(DependencyService.Get<IFileService>().ReadFile(favoriteInfo.LocalFilePath)));
            }
            else
            {
                this.FavImageBank = ImageSource.FromResource(TransferSwiftResources.swift_transfer_icon);
            }

            this.PageHeader = FavoriteResources.Favorite_FavoriteTransfer_EditFavorite;
            // Falls back in order: AccNickName, then Prefix plus a space plus ToName, then ToName
            // alone. Example: an empty nickname, Prefix "Mr" and ToName "Jo" give "Mr Jo".
            this.FavNickNameTransfer = FavoriteInfo.AccNickName.IsNullOrEmpty() ?
                                       ((FavoriteInfo.Prefix.IsNullOrEmpty() ? FavoriteInfo.ToName :
                                       FavoriteInfo.Prefix + " " + FavoriteInfo.ToName)) : FavoriteInfo.AccNickName;
            // A longer name keeps only its first 20 characters, so a 26-character name loses its
            // last 6. The null check keeps Length from being read on a null name.
            if (!FavNickNameTransfer.IsNullOrEmpty() && FavNickNameTransfer.Length > maxLength)
            {
                this.FavNickNameTransfer = this.FavNickNameTransfer.Substring(0, maxLength);
            }


        }

        public async Task<ResultEntity> UpdateFavorite()
        {
            ResultEntity response = await PrinoMex.Current.Connection.UpdateFavoriteSwift(
            this.FavoriteInfo.AccID.ToString(), this.FavoriteInfo.AccNickName);
            return response;
        }
    }
}
