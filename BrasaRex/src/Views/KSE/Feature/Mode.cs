/*
 * Three-colour mode with GREEN as default 0; a separate type from the enum of the same name in
 * BrasaRex.Views.Prime.
 */
using BrasaRex.Constants.KSE;
using BrasaRex.DTO;
using BrasaRex.DTO.KSE;
using BrasaRex.Manager;
using BrasaRex.Manager.Network;
using BrasaRex.Views.Custom;
using BrasaRex.Views.EmailToFriend;
using Xamarin.Forms;

namespace BrasaRex.Views.KSE.Feature
{
    public enum Mode
    {
        GREEN, RED, GRAY
    }

}
