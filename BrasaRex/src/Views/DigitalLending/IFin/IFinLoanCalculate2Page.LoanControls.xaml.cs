/*
 * Code-behind for the loan calculation page, holding the loan amount controls, the term table, the
 * scroll check and the apply and back actions. The plus and minus buttons and the slider all write
 * UpperValue and then refresh the figures through LoanCalculationUpdateDisplay. The fromPlus and
 * fromMinus flags are shared between the buttons and the slider handler so that a button's fine
 * step is not snapped by the slider. Applying saves the entered data and validates the user before
 * the steps page opens.
 */
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public partial class IFinLoanCalculate2Page : ContentPage
    {
        private async void ApplyButton_Clicked(object sender, EventArgs e)
        {
            // The sign is removed at the end of the method whether or not validation passes.
            FullWaitingSign.ShowWaitingSign(this);
            PrinoMex.Current.PostEvent("ApplyIFin", "ClickSubmitApplyLoan", "Y");
            PrinoMex.Current.EvdemexEvent("ifin.interest", "iFin", "", $"Click interest on loan calculation page", DateTime.Now);
            bool valid = true;
            if (valid)
            {
                // SaveData runs before GetValidationUser, and both run before the next page is
                // pushed.
                SaveData();
                valid = await GetValidationUser();
            }
            if (valid)
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The push is posted to the main thread, so the removal at the end of the
                    // method can run before this block. The sign is therefore shown again around
                    // the push.
                    FullWaitingSign.ShowWaitingSign(this);
                    await this.PushPageWithoutTabBar(new IFinStepsPage());
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        private void OnMinusClick(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyIFin", "LoanAmountMinus", "Y");
            // The flag makes SliderLoan_ValueChanged ignore the slider event that this change
            // raises. It is cleared again afterwards in case the value was clamped and no event
            // fired. For example, one fine step below MinimumSliderPrice is set back to
            // MinimumSliderPrice.
            fromPlus = true;
            UpperValue -= FineStepPrice;
            if (UpperValue < MinimumSliderPrice)
                UpperValue = MinimumSliderPrice;
            fromPlus = false;
            LoanCalculationUpdateDisplay(UpperValue);
        }

        private void OnPlusClick(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyIFin", "LoanAmountAdd", "Y");
            fromMinus = true;
            UpperValue += FineStepPrice;
            if (UpperValue > MaximumSliderPrice)
                UpperValue = MaximumSliderPrice;
            fromMinus = false;
            LoanCalculationUpdateDisplay(UpperValue);
        }

        /// <summary>
        /// Refreshes the figures from whatever UpperValue now holds, including values already
        /// snapped by the slider handler.
        /// </summary>
        private void OnUpperValueChanged(object sender, EventArgs e)
        {
            LoanCalculationUpdateDisplay(UpperValue);
        }

        private void ScrollViewPage_Scrolled(object sender, ScrolledEventArgs e)
        {
            ScrollView scrollView = sender as ScrollView;
            // This is the distance still left to scroll. Once the view is within one unit of the
            // bottom, the button is enabled, and nothing here disables it again.
            double gap = (scrollView.ContentSize.Height - scrollView.Height) - e.ScrollY;
            if (gap < 1.0)
                CheckEnabledButton(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so this page can only be left
            // through btnBack or ApplyButton.
            return true;
        }

        private void SelectValueInTable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyIFin", "PaymentPeriodSlide", "Y");
                var model = (sender as CustomSelectValueInTable);
                Func<CustomSelectValueInTable, int> func = delegate (CustomSelectValueInTable csvit) { return csvit.Month; };
                // The Month and Interest branches do the same work. Both read the selected row's
                // Month, and only when skipTerm is false do they also notify InterestText.
                if (e.PropertyName == "Month")
                {
                    if (skipTerm)
                    {
                        LoanMonthSelect = func(model);
                        LoanCalculationUpdateDisplay(UpperValue);
                    }
                    else
                    {
                        LoanMonthSelect = func(model);
                        LoanCalculationUpdateDisplay(UpperValue);
                        this.OnPropertyChanged("InterestText");
                    }
                }
                else if (e.PropertyName == "Interest")
                {
                    if (skipTerm)
                    {
                        LoanMonthSelect = func(model);
                        LoanCalculationUpdateDisplay(UpperValue);
                    }
                    else
                    {
                        LoanMonthSelect = func(model);
                        LoanCalculationUpdateDisplay(UpperValue);
                        this.OnPropertyChanged("InterestText");
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failed selection leaves the previous term and
                // display in place.
                Helper.DebugError(this, ex);
            }
        }

        private void SliderLoan_ValueChanged(object sender, Xamarin.Forms.ValueChangedEventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyIFin", "LoanAmountSlicer", "Y");
            // Plus and minus set one of these flags while they change UpperValue, so the slider
            // event that change raises is skipped and the fine step is not re-rounded to StepPrice;
            // they clear it again after, where the slider was already at its end and raised none.
            if (fromPlus || fromMinus)
            {
                fromPlus = false;
                fromMinus = false;
                return;
            }
            var roundValue = Math.Round((e.NewValue / StepPrice), MidpointRounding.AwayFromZero);
            var roundResult = MaximumSliderPrice % StepPrice;
            // If the slider reaches the maximum exactly, it keeps that value even when the maximum
            // is not a multiple of StepPrice.
            if (e.NewValue == MaximumSliderPrice)
            {
                UpperValue = MaximumSliderPrice;
                return;
            }
            // When the whole range is one step or less, the slider snaps to one end in the
            // direction it moved. An unchanged value leaves UpperValue as it is.
            if ((MaximumSliderPrice - MinimumSliderPrice) <= StepPrice)
            {
                if (e.NewValue > e.OldValue)
                    UpperValue = MaximumSliderPrice;
                else if (e.NewValue < e.OldValue)
                    UpperValue = MinimumSliderPrice;
                return;
            }
            // The value is rounded to the nearest StepPrice multiple. For example, with a
            // StepPrice of 1000, a new value of 12400 gives 12, which becomes 12000.
            if ((roundValue * StepPrice) <= MaximumSliderPrice)
            {
                UpperValue = (roundValue) * StepPrice;
                return;
            }
            // A value that rounds up past the maximum is clamped to it. For example, with a
            // maximum of 25600, a new value of 25550 rounds to 26000, so UpperValue becomes 25600.
            if ((roundValue * StepPrice) > MaximumSliderPrice)
            {
                UpperValue = MaximumSliderPrice;
                return;
            }
        }
    }
}
