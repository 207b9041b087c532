/*
 * Code-behind for a page that adds a biller to favorites, with an AddBillerViewModel assumed as
 * its BindingContext. The back button uses the current page name from JsonService to choose
 * between popping the navigation stack and running the page's own back handling. The nickname and
 * reference entries each show a toast once their text reaches its length limit. The Next button
 * passes itself to the view model's save command.
 */
using System;
using BrasaRex.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Favorite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddBillerPage
    {
        public AddBillerPage()
        {
            InitializeComponent();

            // Reads the colour from the App-level resource dictionary, so the key must exist there
            // and hold a Color value.
            BackgroundColor = (Color) ((App) Application.Current).Resources["WhiteBackgroundColor"];
        }

        private void BackButton_OnClicked(object sender, EventArgs e)
        {
            // Only "select_biller" and "favorite_list" are handled; any other page name makes the
            // click do nothing.
            if (JsonService.Instance.GetCurrentPage() == "select_biller") 
                Navigation.PopAsync();
            else if (JsonService.Instance.GetCurrentPage() == "favorite_list") 
                OnBackButtonPressed();
        }
        
        private void CloseButton_OnClicked(object sender, EventArgs e)
        {
            // Closes every popup on the Rg popup stack, not just this one.
            PopupNavigation.PopAllAsync();
        }
        
        private void BillerNickname_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Checks the bound view-model property rather than the event's text, so the toast
            // shows at 50 characters and on every later change while the length stays at 50 or
            // more.
            if (((AddBillerViewModel) BindingContext).Data_BillerNickname.Length >= 50) 
                DependencyService.Get<IToast>().ShortAlert($"{Languages.FavoriteResources.InputNicknameLimit.ToStr()} 50 {Languages.ProfileResources.UploadImage_CharacterCounter.ToStr()}");
        }
        
        private void Reference1_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // References share a 30-character limit, and Reference2 and Reference3 follow the same
            // pattern.
            if (((AddBillerViewModel) BindingContext).Data_Reference1.Length >= 30) 
                DependencyService.Get<IToast>().ShortAlert($"{Languages.FavoriteResources.InputReferenceLimited.ToStr()} 30 {Languages.ProfileResources.UploadImage_CharacterCounter.ToStr()}");
        }
        private void Reference2_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (((AddBillerViewModel) BindingContext).Data_Reference2.Length >= 30) 
                DependencyService.Get<IToast>().ShortAlert($"{Languages.FavoriteResources.InputReferenceLimited.ToStr()} 30 {Languages.ProfileResources.UploadImage_CharacterCounter.ToStr()}");
        }
        
        private void Reference3_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (((AddBillerViewModel) BindingContext).Data_Reference3.Length >= 30) 
                DependencyService.Get<IToast>().ShortAlert($"{Languages.FavoriteResources.InputReferenceLimited.ToStr()} 30 {Languages.ProfileResources.UploadImage_CharacterCounter.ToStr()}");
        }
        
        private void Next_OnClicked(object sender, EventArgs e)
        {
            // The view model's save command receives the clicked Button itself.
            if (sender != null) ((AddBillerViewModel) BindingContext).SaveFavoriteCommand(((Button)sender));
        }
    }
}
