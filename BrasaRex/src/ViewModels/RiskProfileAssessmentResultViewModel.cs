/*
 * Shows the result of a risk profile assessment. The constructor copies the holder number, a name
 * chosen by language, the score and the risk fields from a TransactionEntity into properties. The
 * commands open the Risk Level page modally, go back on disagree, or pop to TransferPage on agree,
 * and each one swallows its exceptions.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Inquiry;
using BrasaRex.Views.MutualFund;
using BrasaRex.Views.Transfer;
using System;
using System.ArrayExtention;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrasaRex.ViewModels
{
    public class RiskProfileAssessmentResultViewModel : ViewModelBase
    {
        TransactionEntity _result;
        MutualFundInfoEntity _fundEntity;
        public RiskProfileAssessmentResultViewModel(TransactionEntity result, MutualFundInfoEntity fundInfoEntity) : base()
        {
            _result = result;
            _fundEntity = fundInfoEntity;
            BackTitle = "Amount";
            PageHeader = "Risk Assessment Profile";
            UnitHolderNo = result.FundHolderAccNo;
            // The Thai name is used only when Language is exactly "TH"; otherwise the English name
            // is used.
            CustomerName = result.Language == "TH" ? result.FrAccNameTH : result.FrAccNameEN;
            // Parsing and reformatting trims the value and drops leading zeros, so " 025" becomes
            // "25". Null or empty gives "-", and a non-numeric value throws from the constructor.
            TotalScore = ((!string.IsNullOrEmpty(result.Ref2)) ? int.Parse(result.Ref2.Trim()).ToString() : "-");
            MaxAcceptableRiskLevel = result.Ref4;
            InvestorType = result.Ref3;
        }
        /// <summary>
        /// These auto-properties raise no change notice, so they hold only what the constructor
        /// set.
        /// </summary>
        public string UnitHolderNo { get; set; }
        public string CustomerName { get; set; }
        public string TotalScore { get; set; }
        public string MaxAcceptableRiskLevel { get; set; }
        public string InvestorType { get; set; }

        ICommand _openRiskLevelCommand;
        /// <summary>
        /// A new Command is created on every read, and the same holds for the two commands below.
        /// </summary>
        public ICommand OpenRiskLevelCommand
        {
            get
            {
                _openRiskLevelCommand = new Command(OpenRiskLevelExecute);
                return _openRiskLevelCommand;
            }
        }
        ICommand _disagreeCommand;
        public ICommand DisagreeCommand
        {
            get
            {
                _disagreeCommand = new Command(DisAgreeExecute);
                return _disagreeCommand;
            }
        }
        ICommand _agreeCommand;
        public ICommand AgreeCommand
        {
            get
            {
                _agreeCommand = new Command(AgreeExecute);
                return _agreeCommand;
            }
        }


        async void OpenRiskLevelExecute(object obj)
        {
            try
            {
                var level = new MutualFundRiskLevelViewModel()
                {
                };
                // The page is bound to a fresh MutualFundRiskLevelViewModel, which marks itself as
                // modal.
                await Application.Current.MainPage.Navigation.PushModalAsync(new MutualFundRiskLevel() { BindingContext = level} );
            }
            catch (Exception)
            {
            }
        }
        async void DisAgreeExecute()
        {
            try
            {
                await base.BackToPreviousExecute();
            }
            catch (Exception)
            {
            }
        }
        async void AgreeExecute()
        {
            try
            {
                // Returns to the TransferPage already on the stack; any failure is ignored.
                await NavigationUtils.PopToPage<TransferPage>(Application.Current.MainPage.Navigation);
            }
            catch (Exception)
            {
            }
        }
    }
}
