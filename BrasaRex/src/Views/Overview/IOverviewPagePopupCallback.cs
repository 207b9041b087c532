/*
 * Describes one overview popup by id: whether it is waiting to show, an async check whether to
 * show it, a display stamp returning ResultEntity, and showing it over a page.
 */
using BrasaRex.DTO;
using BrasaRex.Manager;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Overview
{
    public interface IOverviewPagePopupCallback
    {
        string PopupId { get; }
        bool IsWaitingShowPopup { get; }
        Task<bool> CheckShouldShowPopup();
        Task<ResultEntity> StampDisplay();
        Task ShowPopup(Page mainPage);
    }
}
