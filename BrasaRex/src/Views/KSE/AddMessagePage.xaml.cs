/*
 * Shows a page where the user adds or edits a message, with edits limited to 100 characters.
 * Message and PageTitle raise change notifications, and the page is its own binding context. The
 * title depends on whether the starting message has non-whitespace text. Saving raises OnSaved
 * before the modal is popped, so handlers can read Message first.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddMessagePage : ContentPage
    {
        private string _message;
        private string _pageTitle;

        public event EventHandler OnSaved;

        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }

        public AddMessagePage(string message)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            Message = message;

            // A null, empty or whitespace-only message gets the add title, not the edit title.
            if (!string.IsNullOrWhiteSpace(Message))
            {
                PageTitle = BrasaRex.Resources.KSEResources.kse_edit_message;
            }
            else
            {
                PageTitle = BrasaRex.Resources.KSEResources.kse_add_message;
            }
            BindingContext = this;
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            OnSaved?.Invoke(this, e);
            await Navigation.PopModalAsync();
        }

        private void Editor_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Text over 100 characters is rolled back to the previous value. Any exception
                // here, such as a null NewTextValue, is ignored.
                if (e.NewTextValue.Length > 100)
                {
                    Message = e.OldTextValue;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
