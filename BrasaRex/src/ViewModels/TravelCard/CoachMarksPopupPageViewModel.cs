/*
 * Drives a five-step coach-marks popup. CoachMark holds one step's image resource name, header and
 * message, and the view model exposes the current step's values through computed properties.
 * CurrentPage is 1-based and only moves forward. Each button press advances it and raises change
 * events so the bound view re-reads Image, Header and Message. On the last step the button text
 * switches to the OK resource, and the next press records the coach marks as shown under
 * "TravelCard" and closes the popup.
 */
using BrasaRex.Helpers;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TravelCard
{
    /// <summary>
    /// The values are set once by the constructor and are read-only from outside. Image holds an
    /// embedded resource name, not a loaded image.
    /// </summary>
    public class CoachMark
    {
        public CoachMark(string image, string header, string message)
        {
            this.Image = image;
            this.Header = header;
            this.Message = message;
        }

        public string Image { get; private set; }
        public string Header { get; private set; }
        public string Message { get; private set; }
    }
    public class CoachMarksPopupPageViewModel : ViewModelBase
    {
        public CoachMarksPopupPageViewModel()
            :base(null)
        {
            this.NextButtonClicked = new Command(OnNextButtonClicked);
            CurrentPage = 1;
            // NumberOfPages, not CoachMarks.Count, decides when the button closes the popup; both
            // are 5 here.
            NumberOfPages = 5;
        }

        // =============== Field ================
        private string _nextButton = TravelCardResources.card_apply_next;
        public ImageSource Image
        {
            get
            {
                // CurrentPage - 1 maps the 1-based page to the list index, and any page outside
                // 1..Count yields null instead of throwing.
                if (CurrentPage <= 0 || CurrentPage > CoachMarks.Count)
                    return null;

                return ImageSource.FromResource(CoachMarks[CurrentPage - 1].Image);
            }
        }

        public string Header
        {
            get
            {
                if (CurrentPage <= 0 || CurrentPage > CoachMarks.Count)
                    return string.Empty;

                return CoachMarks[CurrentPage - 1].Header;
            }
        }

        public string Message
        {
            get
            {
                if (CurrentPage <= 0 || CurrentPage > CoachMarks.Count)
                    return string.Empty;

                return CoachMarks[CurrentPage - 1].Message;
            }
        }

        public string NextButton
        {
            get
            {
                return _nextButton;
            }
            set
            {
                _nextButton = value;
                OnPropertyChanged(nameof(NextButton));
            }
        }

        public int CurrentPage { get; private set; }

        public int NumberOfPages { get; private set; }

        public ICommand NextButtonClicked { get; private set; }

        // ================= Method =================
        private void OnNextButtonClicked()
        {
            // Example: starting at 1, presses one to four move to pages 2 to 5, and the fourth
            // also turns the button to OK. The fifth press, made at page 5, closes the popup.
            if(CurrentPage < NumberOfPages)
            {
                UpdateDisplay();
            }
            else
            {
                // The shown flag is saved before the pop, and the pop animates only if
                // IAnimationService reports animation enabled. The returned task isn't awaited.
                PrinoMex.Current.SetShownCoachmarks("TravelCard", true);
                PopupNavigation.Instance.PopAsync(DependencyService.Get<IAnimationService>().IsAnimationEnabled());
            }
        }

        private void UpdateDisplay()
        {
            CurrentPage++;

            // These computed properties have no setters, so their change events must be raised by
            // hand after CurrentPage moves.
            OnPropertyChanged(nameof(Image));
            OnPropertyChanged(nameof(Header));
            OnPropertyChanged(nameof(Message));

            if (CurrentPage == NumberOfPages)
            {
                NextButton = TravelCardResources.account_detail_ok;
            }
        }

        /// <summary>
        /// As a property initializer, this list is filled before the constructor body runs, even
        /// though it is declared after it.
        /// </summary>
        private List<CoachMark> CoachMarks { get; } = new List<CoachMark>()
        {
            new CoachMark(TravelCardResources.account_detail_coach_mark_image_1, 
                          TravelCardResources.account_detail_coach_mark_header_1,
                          TravelCardResources.account_detail_coach_mark_message_1),
            new CoachMark(TravelCardResources.account_detail_coach_mark_image_2, 
                          TravelCardResources.account_detail_coach_mark_header_2,
                          TravelCardResources.account_detail_coach_mark_message_2),
            new CoachMark(TravelCardResources.account_detail_coach_mark_image_3, 
                          TravelCardResources.account_detail_coach_mark_header_3,
                          TravelCardResources.account_detail_coach_mark_message_3),
            new CoachMark(TravelCardResources.account_detail_coach_mark_image_4, 
                          TravelCardResources.account_detail_coach_mark_header_4,
                          TravelCardResources.account_detail_coach_mark_message_4),
            new CoachMark(TravelCardResources.account_detail_coach_mark_image_5, 
                          TravelCardResources.account_detail_coach_mark_header_5,
                          TravelCardResources.account_detail_coach_mark_message_5)
        };
    }
}
