/*
 * Shows a screen for a failed deeplink verification. The caller builds a D4VUnsuccessParam with
 * the title, message, button text and action-panel flag, and passes it as navigation data.
 * InitializeAsync copies these values into the view model's own notifying properties, so the view
 * binds to them. The view model also keeps the param, which lets PreviousExecute raise the param's
 * cancel event back to whoever subscribed to it. InitializeAsync must therefore receive a param
 * before PreviousExecute runs.
 */
using BrasaRex.Services;
using System;
using System.Threading.Tasks;

namespace BrasaRex.ViewModels.Deeplink4Verify
{
    /// <summary>
    /// Holds the display text for the screen, plus events that carry the screen's button actions
    /// and disappearance back to the code that created this object.
    /// </summary>
    public class D4VUnsuccessParam : Base.ExtendedBindableObject
    {
        #region Properties

        private string _resultTitle;
        public string ResultTitle
        {
            get
            {
                return _resultTitle;
            }
            set
            {
                _resultTitle = value;
                OnPropertyChanged("ResultTitle");
            }
        }

        private string _resultMessage;
        public string ResultMessage
        {
            get
            {
                return _resultMessage;
            }
            set
            {
                _resultMessage = value;
                OnPropertyChanged("ResultMessage");
            }
        }

        private string _text_Button;
        public string Text_Button
        {
            get
            {
                return _text_Button;
            }
            set
            {
                _text_Button = value;
                OnPropertyChanged("Text_Button");
            }
        }

        /// <summary>
        /// Unlike the other properties, this one raises no change notification; the view model
        /// reads it once, during InitializeAsync.
        /// </summary>
        public bool ActionPanelIsVisible { get; set; }

        /// <summary>
        /// These events are raised only by the On... methods below. Each method passes this object
        /// as the sender with empty EventArgs, and does nothing when no handler is attached.
        /// </summary>
        public event EventHandler BackButtonClicked;
        public event EventHandler SubmitButtonClicked;
        public event EventHandler CancelButtonClicked;
        public event EventHandler Disappear;

        #endregion

        public D4VUnsuccessParam()
        {

        }

        public void OnSubmitClicked()
        {
            SubmitButtonClicked?.Invoke(this, new EventArgs());
        }

        public void OnCancelClicked()
        {
            CancelButtonClicked?.Invoke(this, new EventArgs());
        }

        public void OnBackClicked()
        {
            BackButtonClicked?.Invoke(this, new EventArgs());
        }

        public void OnDisappear()
        {
            Disappear?.Invoke(this, new EventArgs());
        }
    }

    /// <summary>
    /// Backs the failed-verification screen; its values come from a D4VUnsuccessParam received at
    /// initialization.
    /// </summary>
    public class D4VUnsuccessViewModel : Base.ViewModelBase
    {
        #region Properties

        private D4VUnsuccessParam _param;
        public D4VUnsuccessParam Param
        {
            get
            {
                return _param;
            }
            set
            {
                _param = value;
                OnPropertyChanged("Param");
            }
        }

        private string _resultTitle;
        public string ResultTitle
        {
            get
            {
                return _resultTitle;
            }
            set
            {
                _resultTitle = value;
                OnPropertyChanged("ResultTitle");
            }
        }

        private string _resultMessage;
        public string ResultMessage
        {
            get
            {
                return _resultMessage;
            }
            set
            {
                _resultMessage = value;
                OnPropertyChanged("ResultMessage");
            }
        }

        private string _text_Button;
        public string Text_Button
        {
            get
            {
                return _text_Button;
            }
            set
            {
                _text_Button = value;
                OnPropertyChanged("Text_Button");
            }
        }

        private bool _actionPanelIsVisible;
        public bool ActionPanelIsVisible
        {
            get
            {
                return _actionPanelIsVisible;
            }
            set
            {
                _actionPanelIsVisible = value;
                OnPropertyChanged("ActionPanelIsVisible");
            }
        }

        #endregion

        public D4VUnsuccessViewModel() : base(null)
        {

        }

        public override Task InitializeAsync(object navigationData)
        {
            // Any other type of navigation data gives null here, so the properties keep their
            // defaults, and the base initialization still runs.
            var param = navigationData as D4VUnsuccessParam;

            if (param != null)
            {
                // The param is stored for PreviousExecute. The other values are copied once, so
                // later changes to the param do not reach the view.
                Param = param;
                ResultTitle = param.ResultTitle;
                ResultMessage = param.ResultMessage;
                Text_Button = param.Text_Button;
                ActionPanelIsVisible = param.ActionPanelIsVisible;
            }

            return base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Returns an already completed task, so the base implementation is not run for this
        /// screen.
        /// </summary>
        public override Task BackToPreviousExecute()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Runs the base step first, then raises the param's cancel event, so subscribers react
        /// after the base behaviour.
        /// </summary>
        public override void PreviousExecute()
        {
            base.PreviousExecute();

            Param.OnCancelClicked();
        }

        public override void NextExecute()
        {
            base.NextExecute();
        }
    }
}
