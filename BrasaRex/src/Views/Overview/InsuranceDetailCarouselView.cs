/*
 * A carousel shows one page per insurance policy, opens on the policy passed in, and tells every
 * page which policy is currently in view. The item template creates wrapper views; when the
 * carousel binds a policy to one, the wrapper builds its detail content and registers itself in
 * the carousel's shared _wrappers list. Swipes, OnAppearing and the language-change message all
 * end in NotifyInsuranceSelected, which passes the current policy to each registered wrapper.
 * OnAppearing must be called by the hosting page; on its first call it may push a coachmarks
 * popup.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.SAL;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using System.Linq;

namespace BrasaRex.Views.Overview
{
    public class InsuranceDetailCarouselView : CarouselView
    {
        private List<InsuranceEntity> _insuranceList = null;
        /// <summary>
        /// First entry of the list, handed to every wrapper; it stays null when the list is empty.
        /// </summary>
        private InsuranceEntity _mainInsurance;

        public List<InsuranceEntity> InsuranceList
        {
            get
            {
                return _insuranceList;
            }
        }

        private InsuranceEntity _selectedInsurance;
        private PolicyDetailEntity policyDetail;

        public InsuranceDetailCarouselView(List<InsuranceEntity> insuranceList, InsuranceEntity selectedInsurance, PolicyDetailEntity policyDetail)
        {
            _selectedInsurance = selectedInsurance;
            this.policyDetail = policyDetail;
            _insuranceList = insuranceList;
            if (_insuranceList.Count > 0)
            {
                _mainInsurance = _insuranceList[0];
            }

            NavigationPage.SetHasNavigationBar(this, false);

            // Runs before the template and the PositionChanged handler are attached, so setting
            // the initial Position here does not reach the handler.
            PreparePages(selectedInsurance);

            MessagingCenter.Subscribe<object>(this, "setting-change-language", (page) =>
            {
                UpdateUILanguage();
            });

            // Each generated item gets a fresh wrapper with no policy yet; the policy arrives
            // later through its BindingContext.
            ItemTemplate = new DataTemplate(() =>
            {
                return new InsuranceDetailWrapper(this, _mainInsurance);
            });
            
            PositionChanged += AccountDetailCarouselView_PositionSelected;
            BackgroundColor = Color.White;
        }

        private List<InsuranceDetailWrapper> _wrappers = new List<InsuranceDetailWrapper>();
        
        private bool _initialized = false;
        /// <summary>
        /// The coachmarks check runs only on the first call, while the re-notification runs on
        /// every call so the shown page can refresh when the screen reappears.
        /// </summary>
        public void OnAppearing()
        {
            if (!_initialized)
            {
                if (!PrinoMex.Current.HasShownCoachmarks("accdetail"))
                {
                    PopupNavigation.Instance.PushAsync(new AccountDetailCoachmarksPopupPage(), false);
                }
                _initialized = true;
            }

            if (_selectedInsurance != null)
            {
                NotifyInsuranceSelected(_selectedInsurance);
            }
        }

        /// <summary>
        /// ItemsSource is cleared first so reassigning the list rebinds the items. Policies match
        /// on both policyNo and companyCode, and the last match wins. For example, a match at index
        /// 2 sets Position to 2 and PolicyDetailHeader.idNumber to 3. With no match, Position is
        /// left unchanged.
        /// </summary>
        private void PreparePages(InsuranceEntity selectedInsurance)
        {
            ItemsSource = null;
            var itemSource = -1;
            if (_insuranceList != null)
            {
                for (int i = 0; i < _insuranceList.Count; i++)
                {
                    var insurance = _insuranceList[i];
                    if (selectedInsurance != null && selectedInsurance.policyNo == insurance.policyNo && selectedInsurance.companyCode == insurance.companyCode)
                    {

                        itemSource = i;
                        PolicyDetailHeader.idNumber = i+1;
                    }
                }
                ItemsSource = _insuranceList;
            }

            if (itemSource != -1)
            {
                Position = itemSource;
            }
        }

        private void UpdateUILanguage()
        {
            // The selection is saved and restored because PreparePages can move Position, and the
            // PositionChanged handler then overwrites _selectedInsurance.
            var selectedInsurance = _selectedInsurance;
            PreparePages(selectedInsurance);
            _selectedInsurance = selectedInsurance;
            NotifyInsuranceSelected(_selectedInsurance);
        }

        private List<InsuranceEntity> FilterQuavariaInsurance(List<InsuranceEntity> insuranceList)
        {
            var quavariaInsuranceList = new List<InsuranceEntity>();
            var quavariaBeneficiaryList = new List<string>();
            return quavariaInsuranceList;
        }

        private void AccountDetailCarouselView_PositionSelected(object sender, PositionChangedEventArgs e)
        {
            var position = e.CurrentPosition;

            // Negative positions are skipped, so _insuranceList is only indexed with a valid
            // position.
            if (position >= 0)
            {
                _selectedInsurance = _insuranceList[position];
                NotifyInsuranceSelected(_selectedInsurance);
            }
        }

        private void NotifyInsuranceSelected(InsuranceEntity insurance)
        {
            // Wrappers to drop are collected first and removed after the loop, because a List
            // cannot be changed while it is being enumerated.
            List<InsuranceDetailWrapper> removingWrappers = new List<InsuranceDetailWrapper>();
            foreach (var wrapper in _wrappers)
            {
                if (wrapper.OnInsuranceSelected(insurance) == false)
                {
                    removingWrappers.Add(wrapper);
                }
            }

            if (removingWrappers.Count > 0)
            {
                _wrappers.RemoveAll(obj =>
                {
                    return removingWrappers.Contains(obj);
                });
            }
        }

        private class InsuranceDetailWrapper : ContentView
        {
            private PolicyDetailEntity policyDetail;
            private InsuranceDetailCarouselView _carouselView = null;
            private InsuranceEntity _mainInsurance = null;
            private InsuranceEntity _insurance = null;
            private InsuranceDetailContentView _insuranceDetailContentView;

            public InsuranceDetailWrapper(InsuranceDetailCarouselView carouselView, InsuranceEntity mainInsurance)
            {
                id = ++lastId;
                _carouselView = carouselView;
                _mainInsurance = mainInsurance;
            }

            /// <summary>
            /// The wrapper showing the selected policy gets OnSelected. Any other wrapper with
            /// content scrolls back to the top without animation, so a page swiped away opens at
            /// its start next time. Before a policy is bound, the call only sets the flag.
            /// </summary>
            public bool OnInsuranceSelected(InsuranceEntity selectedInsurance)
            {
                // Setting the flag here stops OnBindingContextChanged from scheduling a second,
                // deferred notification.
                onInsuranceSelectedCalled = true;
                if (_insurance != null && _insuranceDetailContentView != null)
                {
                    if (_insurance.policyNo == selectedInsurance.policyNo && _insurance.companyCode == selectedInsurance.companyCode)
                    {
                        _insuranceDetailContentView.OnSelected();
                    }
                    else
                    {
                        _insuranceDetailContentView.ScrollToTop(false);

                    }
                }

                return true;
            }

            private static int lastId = 0;
            private int id = 0;
            private bool onInsuranceSelectedCalled = false;

            /// <summary>
            /// Every non-null binding rebuilds the detail content for the new policy. A null
            /// binding only clears _insurance, and the old content stays in place.
            /// </summary>
            protected override void OnBindingContextChanged()
            {
                InsuranceEntity insurance = this.BindingContext as InsuranceEntity;

                if (insurance == null)
                {
                    _insurance = null;
                    base.OnBindingContextChanged();
                    return;
                }

                _insuranceDetailContentView = new InsuranceDetailContentView(_carouselView, insurance, _mainInsurance);
                _insuranceDetailContentView.PrepareBackgroundImage();
                Content = _insuranceDetailContentView;

                _insurance = insurance;

                // Any other registered wrapper already showing the same policyNo is dropped before
                // this one is added. This leaves at most one wrapper per policy number when the
                // carousel binds a policy to a new view.
                if (_carouselView._wrappers.Contains(this) == false)
                {
                    _carouselView._wrappers.RemoveAll(obj =>
                    {
                        return obj._insurance != null && obj._insurance.policyNo == insurance.policyNo;
                    });
                    _carouselView._wrappers.Add(this);
                }

                // This handles a page bound to the selected policy before any notification reached
                // it. The call is queued on the main thread so it runs after the binding change
                // completes.
                if (!onInsuranceSelectedCalled && _carouselView._selectedInsurance != null)
                {
                    var selectedInsurance = _carouselView._selectedInsurance;
                    if (insurance.policyNo == selectedInsurance.policyNo && insurance.companyCode == selectedInsurance.companyCode)
                    {
                        onInsuranceSelectedCalled = true;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            OnInsuranceSelected(_carouselView._selectedInsurance);
                        });
                    }
                }

                base.OnBindingContextChanged();
            }
        }
    }
}
