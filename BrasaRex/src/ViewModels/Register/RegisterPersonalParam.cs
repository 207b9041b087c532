/*
 * Holds the bindable state of a personal-details registration step: e-mail, remark, mobile number,
 * customer name and profile image. It also holds two flags, both starting as true, that govern
 * whether the profile image can be changed and whether the e-mail entry is shown. Every property
 * setter goes through the inherited SetProperty. Two events let other code hook in after data
 * validates and when the page appears.
 */
using System.Threading.Tasks;
using BrasaRex.ViewModels.Base;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Register
{
    public class RegisterPersonalParam : ExtendedBindableObject
    {
        private string email;
        private bool canChangeImageProfile = true;
        private bool isShowEntryEmail = true;

        public string Email
        {
            get { return this.email; }
            set { this.SetProperty(ref this.email, value); }
        }

        public event System.Func<Xamarin.Forms.Page, RegisterPersonalViewModel, Task> AfterValidateDataSuccess;
        public async Task OnAfterValidateDataSuccess(Page page,RegisterPersonalViewModel viewModel)
        {
            // Copying the event to a local means a handler removed between the null check and the
            // call cannot null the invocation. When several handlers are attached, all of them
            // run, but only the Task returned by the last one is awaited.
            var handler = AfterValidateDataSuccess;
            if (handler != null)
            {
                await handler(page, viewModel);
            }
        }

        private string remarkText;
        public string RemarkText
        {
            get { return this.remarkText; }
            set { this.SetProperty(ref this.remarkText, value); }
        }

        private string mobileNo;
        public string MobileNo
        {
            get { return this.mobileNo; }
            set { this.SetProperty(ref this.mobileNo, value); }
        }
        
        private string customerName;
        public string CustomerName
        {
            get { return customerName; }
            set { SetProperty(ref this.customerName, value); }
        }

        private ImageSource imageProfile;

        public ImageSource ImageProfile
        {
            get { return imageProfile; }
            set { SetProperty(ref this.imageProfile, value); }
        }

        public bool CanChangeImageProfile
        {
            get { return canChangeImageProfile; }
            set { SetProperty(ref this.canChangeImageProfile, value); }
        }
        
        public bool IsShowEntryEmail
        {
            get { return isShowEntryEmail; }
            set { SetProperty(ref this.isShowEntryEmail, value); }
        }

        public event System.EventHandler PageAppearing; 
        
        public void OnPageAppearing(object sender)
        {
            PageAppearing?.Invoke(sender, System.EventArgs.Empty);
        }
    }
}
