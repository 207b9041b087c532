/*
 * Single async step that confirms personal registration from the given page and
 * RegisterPersonalViewModel.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Register.PersonalConfirmation
{
    public interface IPersonalConfirmAction
    {
        Task ConfirmRegisterPersonal(Page page, RegisterPersonalViewModel personalViewModel);
    }
}
