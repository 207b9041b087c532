/*
 * Shows the Deeplink4Verify result screen and closes the app with the verification status. The
 * constructor fills the title, message and button text from resources, filling placeholders from
 * the shared D4VData. InitializeAsync then stores the entity passed in the navigation dictionary.
 * NextExecute reads that stored entity, so navigation must pass it before the button is used.
 */
using System.Threading.Tasks;
using BrasaRex.DTO.D4V;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.ViewModels.Deeplink4Verify
{
    public class D4VResultViewModel : ViewModelBase
    {
        private D4VEntity _entity;
        private string _resultTitle;

        public string ResultTitle
        {
            get
            {
                return this._resultTitle;
            }

            set
            {
                this._resultTitle = value;
                OnPropertyChanged(nameof(this.ResultTitle));
            }
        }

        private string _resultMessage;

        public string ResultMessage
        {
            get
            {
                return this._resultMessage;
            }

            set
            {
                this._resultMessage = value;
                OnPropertyChanged(nameof(this.ResultMessage));
            }
        }

        private string _text_Button;

        public string Text_Button
        {
            get
            {
                return this._text_Button;
            }

            set
            {
                this._text_Button = value;
                OnPropertyChanged(nameof(this.Text_Button));
            }
        }

        public D4VResultViewModel() : base(null)
        {
            ResultTitle = Deeplink4VerifyResources.D4V_Resultr_Title;
            // D4VData is read when the view model is constructed, so it must already be set by
            // then; "{PartnerName}" in the resource text is replaced by the biller display name.
            ResultMessage = Deeplink4VerifyResources.D4V_Result_SubTitle.Replace("{PartnerName}", PrinoMex.Current.D4VData.BillerNameDisplay);
            Text_Button = Deeplink4VerifyResources.D4V_Result_Button.Replace("{BtnPartner}", PrinoMex.Current.D4VData.BtnBillerDisplay);
        }

        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is System.Collections.Generic.Dictionary<string, object> dic)
            {
                // The indexer throws if the dictionary has no "entity" key; a value of another
                // type becomes null through "as", and the stored entity is then left as it was.
                var entity = dic["entity"] as D4VEntity;
                if (entity != null)
                {
                    this._entity = entity;
                }
            }
            
            return base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Returns a completed task without calling the base, so the back action does nothing on
        /// this screen.
        /// </summary>
        public override Task BackToPreviousExecute()
        {
            return Task.FromResult(true);
        }

        public override void PreviousExecute()
        {
            base.PreviousExecute();
        }

        public override void NextExecute()
        {
            base.NextExecute();
            // Needs the entity stored by InitializeAsync; its VerifyStatus is passed to
            // D4VCloseApp as a string.
            PrinoMex.Current.D4VCloseApp(this._entity.VerifyStatus.ToString());
        }
    }
}
