using Newtonsoft.Json;
using BrasaRex.DataManagers;
using BrasaRex.Models;
using BrasaRex.ModelViews;
using BrasaRex.Custom;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TourismManagement;
using BrasaRex.Views.TransferSwift.Popups;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.TransferSwift;
using static BrasaRex.LanguageManager.Language;
using static BrasaRex.LanguageManager.LanguageTransferSwift;
using static BrasaRex.LanguageManager.LanguageSelectDate;
using static BrasaRex.LanguageManager.LanguageSearchResult;
using static BrasaRex.LanguageManager.LanguageCollection;
using static BrasaRex.Data.Constant;
using CustomControl.Layout.SwitchButton;

namespace BrasaRex.Views.TransferSwift
{
    public partial class TransferSwiftSpecifyAmountPage : DisableDarkModePage
    {
    }
}
