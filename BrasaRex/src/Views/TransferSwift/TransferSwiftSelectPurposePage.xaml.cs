/*
 * Shows a list built from the given purposes and, on the first tap, passes the tapped purpose to
 * the caller's callback and then removes this page.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.ViewModels.TransferSwift;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TransferSwift
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferSwiftSelectPurposePage : BrasaRex.Views.Custom.DisableDarkModePage
    {
        /// <summary>
        /// Supplied by the caller; it is awaited before the page is popped.
        /// </summary>
        private Func<TransferObjectiveSwiftEntity, System.Threading.Tasks.Task> purposeSelected;
        private TransferSwiftSelectPurposePageViewModel vm;
        /// <summary>
        /// Set on the first tap and never cleared, so later taps are ignored for the rest of this
        /// page's lifetime.
        /// </summary>
        private bool isSelected;
        public TransferSwiftSelectPurposePage(List<TransferObjectiveSwiftEntity> purpose, Func<TransferObjectiveSwiftEntity, System.Threading.Tasks.Task> purposeSelected )
        {
            vm = new TransferSwiftSelectPurposePageViewModel(purpose);
            BindingContext = vm; 
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.purposeSelected = purposeSelected;
        }
        private async void OnSelection(object sender, ItemTappedEventArgs e)
        {
            //SELECT THE PURPOSE
            if (isSelected) return;
            isSelected = true;
            var selectedPurpose = e.Item as TransferObjectiveSwiftEntity;
            // The page is popped only after this callback's task completes.
            await purposeSelected?.Invoke(selectedPurpose);
            await BrasaRex.ExtentionStaticClass.PopPage(this);
        }
    }
}
