/*
 * Supplies a parameterless constructor for the coop reference page that only builds its
 * XAML-defined layout through InitializeComponent, with no biller or flow set.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.GetBillerInfo;
using BrasaRex.DTO.Payment;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Favorite;
using BrasaRex.Views.Transfer;
using Plugin.Permissions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.COOP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddRefCoopPage : ContentPage
    {
        public AddRefCoopPage()
        {
            InitializeComponent();          
        }
    }
}
