/*
 * Lists the pages a privilege card view can be shown on; PRIVILEGE_PAGE is the default value 0.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.KSE;
using BrasaRex.Manager;
using Xamarin.Forms;
using BrasaRex.Constants.KSE;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.KSE.Feature.Component
{
    public enum PrivilegeCardViewMode
    {
        PRIVILEGE_PAGE, INSIDE_PAGE, QUATERLY_PAGE, INHOME_PAGE
    }
}
