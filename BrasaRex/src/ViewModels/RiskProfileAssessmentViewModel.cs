/*
 * Drives the risk profile questionnaire shown before a mutual fund transaction. When the page
 * appears, it loads the questions from the server and builds each answer list by reflection over
 * the language-specific choice properties. It also loads the customer's accounts and preselects
 * the one whose number matches the fund account number. The user answers, ticks the acceptance box
 * to enable the agree button, and agree sends the answers with the selected account to the server,
 * opening the result page on success. The question count stored while loading is the number of
 * answers agree requires, and disagree pops back to the account detail carousel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using ModernHttpClient;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.MutualFund;
using Xamarin.Forms;

namespace BrasaRex.ViewModels
{
    public class RiskProfileAssessmentViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by LoadData to the number of questions received; AgreeExecute submits only when the
        /// answer count equals it.
        /// </summary>
        private int _totalQuestion;
        private ICommand _disagreeCommand;
        private ICommand _agreeCommand;
        private ICommand _acceptCheckedCommand;
        private List<Question> _questions;
        private string _agreeText;
        private string _fundAccNo;
        private string _fundHolderName;
        private bool _enableAgreeButton;
        private List<AccountEntity> _accounts;
        private AccountEntity _selectedAccount;

        public ICommand DisagreeCommand => _disagreeCommand = new Command(DisAgreeExecute);
        /// <summary>
        /// The agree command has no can-execute delegate, so it always reports that it can run.
        /// </summary>
        public ICommand AgreeCommand => _agreeCommand = new Command(AgreeExecute);
        public ICommand AcceptCheckedCommand => _acceptCheckedCommand = new Command<bool>(AcceptCheckedExecute);

        public List<Question> Questions
        {
            set
            {
                _questions = value;
                RaisePropertyChanged(() => Questions);
            }
            get => _questions;
        }

        public string AgreeText
        {
            set
            {
                _agreeText = value;
                RaisePropertyChanged(() => AgreeText);
            }
            get => _agreeText;
        }

        public string FundAccNo
        {
            set
            {
                _fundAccNo = value;
                RaisePropertyChanged(() => FundAccNo);
            }
            get => _fundAccNo;
        }

        public string FundHolderName
        {
            set
            {
                _fundHolderName = value;
                RaisePropertyChanged(() => FundHolderName);
            }
            get => _fundHolderName;
        }

        public bool EnableAgreeButton
        {
            set
            {
                _enableAgreeButton = value;
                RaisePropertyChanged(() => EnableAgreeButton);
            }
            get => _enableAgreeButton;
        }

        public List<AccountEntity> Accounts
        {
            set
            {
                _accounts = value;
                RaisePropertyChanged(() => Accounts);
            }
            get => _accounts;
        }

        public AccountEntity SelectedAccount
        {
            set
            {
                _selectedAccount = value;
                RaisePropertyChanged(() => SelectedAccount);
            }
            get => _selectedAccount;
        }

        public MutualFundInfoEntity FundInfoEntity { get; set; }
        public TransactionEntity TransactionEntity { get; set; }

        /// <summary>
        /// FundAccNo comes from the fund info here so LoadFundHolders can later preselect the
        /// matching account; the holder name is requested in Thai.
        /// </summary>
        public RiskProfileAssessmentViewModel(MutualFundInfoEntity fundInfoEntity) : base(null)
        {
            FundInfoEntity = fundInfoEntity;
            PageHeader = MutualFundResources.TitleProfileRisk;
            FundAccNo = fundInfoEntity.MFAccountNo;
            FundHolderName = GetCustomerName(lang: "TH");
            AgreeText = MutualFundResources.RiskAssesment_CheckedText;
        }

        /// <summary>
        /// Builds "first last" from the customer profile, in English when lang is "EN" after
        /// trimming and upper-casing and in Thai otherwise, and falls back to the other language
        /// when that name is blank.
        /// </summary>
        private string GetCustomerName(string lang)
        {
            var customerProfile = PrinoMex.Current.CustomerProfile;

            var fundHolderName = (lang.GetValueOrDefault("TH").Trim().ToUpper() == "EN") ? customerProfile.FirstNameEN + " " + customerProfile.LastNameEN : customerProfile.FirstNameTH + " " + customerProfile.LastNameTH;

            // The joined name always contains the separating space, so it is trimmed before the
            // emptiness test; two empty Thai name parts give " ", which counts as blank.
            if (fundHolderName.GetValueOrDefault("").Trim().IsNullOrEmpty())
            {
                // The test is reversed here so that the other language is picked: with lang "TH"
                // the English name is used.
                fundHolderName = (lang.GetValueOrDefault("TH").Trim().ToUpper() == "TH") ? customerProfile.FirstNameEN + " " + customerProfile.LastNameEN : customerProfile.FirstNameTH + " " + customerProfile.LastNameTH;
            }

            return fundHolderName;
        }

        private async Task LoadFundHolders()
        {
            var accountResult = await connection.ListAccountByCustIDNew(false, 1, 7, false);

            if (accountResult != null && !accountResult.IsError())
            {
                // SET DELAULT VALUE
                Accounts = accountResult.Account;
                // SelectedAccount becomes the first account whose AccNo equals FundAccNo, or null
                // when none matches; AgreeExecute later reads its AccNo and AccName.
                SelectedAccount = Accounts.Where(x => x.AccNo == FundAccNo).FirstOrDefault();
            }
            else
            {
                // A null or error result shows the error dialog and then goes back, leaving the
                // questionnaire.
                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, accountResult);
                await BackToPreviousExecute();
            }
        }

        private async Task LoadData()
        {
            var result = new List<Question>();
            var response = await connection.GetRiskAssessmentList();

            // When the response or its list is null, Questions stays null, so the next appearance
            // of the page tries again.
            if (response != null && response.Assessment != null)
            {
                // Recorded before the list is built so that AgreeExecute can demand one answer per
                // question received.
                _totalQuestion = response.Assessment.Count;

                foreach (var item in response.Assessment)
                {
                    // English text is used only when the app language is exactly "en"; <br/> and
                    // <br /> tags become newlines. Questions numbered 4 to 10 lay out their
                    // choices vertically and all others horizontally.
                    result.Add(new Question
                    {
                        Title = Regex.Replace((PrinoMex.Current.Language == "en" ? item.QuestionEN : item.QuestionTH), @"\<br\s*\/\>", "\n"),
                        QuestionNo = item.QNo,
                        Alignment = (item.QNo == 4 || item.QNo == 5 || item.QNo == 6 || item.QNo == 7 || item.QNo == 8 || item.QNo == 9 || item.QNo == 10) ? (QuestionAlignment.Vertical) : (QuestionAlignment.Horizontal),
                        Items = GetAnswerItems(item)
                    });
                }

                Questions = result;
            }
        }

        /// <summary>
        /// Reads the choices of one assessment entry by reflection: every property whose name
        /// contains "Choice" and the language tag (EN for "en", otherwise TH), sorted by name.
        /// </summary>
        public List<QuestionAnswerItem> GetAnswerItems(MutualFundRiskAssessmentEntity entity)
        {
            var result = new List<QuestionAnswerItem>();
            var properties = new List<PropertyInfo>();

            if (PrinoMex.Current.Language == "en")
            {
                properties = entity.GetType().GetRuntimeProperties().Where(x => x.Name.Contains("Choice") && x.Name.Contains("EN")).OrderBy(x=>x.Name).ToList();
            }
            else
            {
                properties = entity.GetType().GetRuntimeProperties().Where(x => x.Name.Contains("Choice") && x.Name.Contains("TH")).OrderBy(x => x.Name).ToList();
            }

            // Each Value is the 1-based position in the sorted property list, not the position
            // among non-empty choices, so blanks leave gaps: if the second of three properties is
            // empty, the values are "1" and "3". A property that is not a string reads as null and
            // is skipped.
            for (int i = 0; i < properties.Count; i++)
            {
                var data = properties[i].GetValue(entity) as string;

                if (!string.IsNullOrEmpty(data))
                {
                    result.Add(new QuestionAnswerItem
                    {
                        Title = Regex.Replace(data, @"\<br\s*\/\>", "\n"),
                        Value = $"{(i + 1)}"
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// Returns one [question number, selected value] pair per answered question; unanswered
        /// questions are left out, so the count falls short of _totalQuestion.
        /// </summary>
        public List<string[]> PrepareAnswer()
        {
            var result = Questions.Where(x => !string.IsNullOrEmpty(x.SelectedValue))
                .Select(x => new[] { $"{x.QuestionNo}", x.SelectedValue }).ToList();

            return result;
        }

        /// <summary>
        /// Bound to the acceptance checkbox; its checked state directly enables or disables the
        /// agree button.
        /// </summary>
        private void AcceptCheckedExecute(bool isChecked)
        {
            EnableAgreeButton = isChecked;
        }

        private async void DisAgreeExecute()
        {
            try
            {
                // Returns to the account detail carousel page instead of stepping back a single
                // page.
                await NavigationUtils.PopToPage<Views.Overview.AccountDetailCarouselPage>(Application.Current.MainPage.Navigation);
            }
            catch (Exception e)
            {
            }
        }

        private async void AgreeExecute()
        {
            try
            {
                var answers = PrepareAnswer();

                // Submits only when every question has an answer; otherwise an alert asks the user
                // to complete the questionnaire.
                if (answers.Count == _totalQuestion)
                {
                    IsBusy = true;
                    // Sends the answers together with the selected account's number and name; a
                    // null or error result leaves the user on this page without opening the result
                    // page.
                    var result = await connection.CheckRiskProfileAssessment(answers, SelectedAccount.AccNo, SelectedAccount.AccName);
                    IsBusy = false;

                    if (result != null && !result.IsError())
                    {
                        // The result page receives both the server response and the original fund
                        // info.
                        var viewmodel = new RiskProfileAssessmentResultViewModel(result, FundInfoEntity);
                        await Application.Current.MainPage.Navigation.PushAsync(new RiskProfileAssessmentResult { BindingContext = viewmodel });
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("", StringResources.err_risk_profile, StringResources.error_button_ok);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Loads the questions first and then the accounts, each only while it is still null, so
        /// returning to this page keeps the loaded questions and their selections; IsBusy stays set
        /// across both loads.
        /// </summary>
        public override async void AppearingExecute()
        {
            IsBusy = true;

            if (Questions == null)
            {
                await LoadData();
            }

            if (Accounts == null)
            {
                await LoadFundHolders();
            }

            IsBusy = false;
        }
    }
}
