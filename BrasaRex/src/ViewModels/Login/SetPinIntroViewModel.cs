/*
 * Shows an intro before a PIN is set and leaves the buttons' behaviour to whoever built the page.
 * The view model only forwards Next, Previous and page appearance to the SetPinClicked,
 * CancelClicked and PageAppearing events of a SetPinIntroParam, which also holds the title and
 * message that are shown.
 */
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Login;
using BrasaRex.ViewModels.Parameters;
using System;
using System.Threading.Tasks;

namespace BrasaRex.ViewModels.Login
{
    public class SetPinIntroParam: ExtendedBindableObject
    {
        public event Func<Page, Task> SetPinClicked;
        public event Func<Page, Task> CancelClicked;
        public event EventHandler PageAppearing;

        /// <summary>
        /// Defaults come from RegisterResources. Setting these properties raises change notices, so
        /// the creator can swap the shown text.
        /// </summary>
        private string resultTitle = RegisterResources.Back_Confirm_PIN;
        public string ResultTitle
        {
            get => resultTitle;
            set => SetProperty(ref resultTitle, value);
        }

        private string resultMessage = RegisterResources.PIN_Request;
        public string ResultMessage
        {
            get => resultMessage;
            set => SetProperty(ref resultMessage, value);
        }

        public async Task OnSetPinClicked(Page page)
        {
            if(SetPinClicked != null)
            {
                // When several async handlers are attached, the multicast call starts each one in
                // turn but returns only the last handler's task, so only that task is awaited.
                await SetPinClicked(page);
            }
        }

        public async Task OnCancelClicked(Page page)
        {
            if (CancelClicked != null)
            {
                await CancelClicked(page);
            }
        }

        public void OnPageAppearing(object sender)
        {
            if(PageAppearing != null)
            {
                PageAppearing(sender, EventArgs.Empty);
            }
        }
    }
    public class SetPinIntroViewModel : ViewModelBase
    {
        private SetPinIntroParam param;

        public SetPinIntroParam Param { get => param; set => SetProperty(ref param, value); }

        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is SetPinIntroParam param)
            {
                this.Param = param;
            }
            return Task.FromResult(true);
        }
        public override void AppearingExecute()
        {
            Param?.OnPageAppearing(this);
        }

        public override async void NextExecute()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            // IsBusy stays set until the handler's task finishes, so repeated taps are ignored
            // while it runs.
            await Param?.OnSetPinClicked(Page);
            IsBusy = false;
        }

        public override async void PreviousExecute()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            await Param?.OnCancelClicked(Page);
            IsBusy = false;
        }
    }
}
