/*
 * Lists vostro banks, narrows the list as the user types, and hands the tapped bank to a
 * caller-supplied async callback before popping the page. The view model holds the list and does
 * the filtering, while the page only forwards search text and taps. A flag makes the callback and
 * pop run once per page.
 */
using Newtonsoft.Json;
using BrasaRex.Custom;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.Utils;
using BrasaRex.ViewModels.TransferSwift;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TransferSwift
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferSwiftSelectVostroBankPage : Custom.DisableDarkModePage
    {
        /// <summary>
        /// Awaited before the page pops, so the caller finishes handling the choice first.
        /// </summary>
        Func<VostroBankEntity, Task> vostroBankSelected;
        TransferSwiftSelectVostroBankPageViewModel vm;
        bool isSelected;
        public TransferSwiftSelectVostroBankPage(List<VostroBankEntity> vostroBanks, Func<VostroBankEntity, Task> vostroSelected)
        {
            vm = new TransferSwiftSelectVostroBankPageViewModel(vostroBanks);
            BindingContext = vm;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            vostroBankSelected = vostroSelected;
        }
        private void txtSearch_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            string finding = txtSearch.Text;

            // Queries under three characters, such as "ab", become an empty string; "abc" passes
            // through unchanged.
            if (finding.Length < 3)
            {
                finding = "";
            }

            vm.FilterData(finding);
        }

        async void OnSelection(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            if (isSelected)
            {
                return;
            }

            // Set before the first await and never reset, so taps arriving during or after the
            // callback return early.
            isSelected = true;

            var item = e.Item as VostroBankEntity;

            await vostroBankSelected((item));
            await ExtentionStaticClass.PopPage(this);
        }
    }
}
