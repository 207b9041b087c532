/*
 * Shows one notification's subject and detail on a page without a navigation bar, and closes it as
 * a modal when the done button is tapped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Notification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnouncementDetailPage : ContentPage
    {
        DTO.NotificationMessageEntity noti;
        /// <summary>
        /// Chains with null, so the labels are left without any text from this code.
        /// </summary>
        public AnnouncementDetailPage() : this(null)
        {
        }
        public AnnouncementDetailPage(DTO.NotificationMessageEntity data)
        {
            noti = data;
            // Must run before lblTitle and lblDetail are used, because it creates those XAML-named
            // elements.
            InitializeComponent();
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
            if (noti != null)
            {
                lblTitle.Text = noti.GetSubject();
                lblDetail.Text = noti.GetDetail();
            }
        }

        void DoneButton_Clicked(object sender, EventArgs e)
        {
            // Pops the top modal page, so this page is expected to be shown with PushModalAsync;
            // the returned task is not awaited.
            Navigation.PopModalAsync();
        }
    }
}
