/*
 * Backs the KYC review page where the user picks occupation, income, source of deposit and open
 * objective. The constructor builds four picker lists from the passed value lists, each headed by
 * a placeholder choice with value "999". The view turns picker positions into values through the
 * Select methods and turns stored values back into positions through GetPickerIndex. Both write
 * into the shared Info object and store null for the placeholder. ValidateData marks missing
 * fields red, and UpdateKYCReview then saves Info and submits the review in two server calls.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.KYCReview;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrasaRex.ViewModels.KYCReview
{
    public class KYCReviewOccupationInfoPageViewModel : Base.ViewModelBase
    {
        /// <summary>
        /// Picker lists whose index 0 is the placeholder, so list positions line up with picker
        /// indexes.
        /// </summary>
        private List<PickerChoice> occupations;
        private List<PickerChoice> incomes;
        private List<PickerChoice> sourceOfDeposits;
        private List<PickerChoice> openObjectives;

        /// <summary>
        /// Line colors for the four pickers; ValidateData only ever sets them to Red, for fields
        /// left empty.
        /// </summary>
        private ColorLineEntry occupationLineColor;
        private ColorLineEntry incomeLineColor;
        private ColorLineEntry sourceOfDepositLineColor;
        private ColorLineEntry openObjectiveLineColor;

        /// <summary>
        /// One-element list holding the placeholder choice. Each picker list is a new list copied
        /// from it, so all four share that PickerChoice object but not the list itself.
        /// </summary>
        private List<PickerChoice> pleaseSelectPicker;

        public List<PickerChoice> Occupations
        {
            get
            {
                return occupations;
            }
            set
            {
                occupations = value;
                OnPropertyChanged(nameof(Occupations));
            }
        }

        public List<PickerChoice> Incomes
        {
            get
            {
                return incomes;
            }
            set
            {
                incomes = value;
                OnPropertyChanged(nameof(Incomes));
            }
        }

        public List<PickerChoice> SourceOfDeposits
        {
            get
            {
                return sourceOfDeposits;
            }
            set
            {
                sourceOfDeposits = value;
                OnPropertyChanged(nameof(SourceOfDeposits));
            }
        }

        public List<PickerChoice> OpenObjectives
        {
            get
            {
                return openObjectives;
            }
            set
            {
                openObjectives = value;
                OnPropertyChanged(nameof(OpenObjectives));
            }
        }

        public ColorLineEntry OccupationLineColor
        {
            get
            {
                return occupationLineColor;
            }
            set
            {
                occupationLineColor = value;
                OnPropertyChanged(nameof(OccupationLineColor));
            }
        }

        public ColorLineEntry IncomeLineColor
        {
            get
            {
                return incomeLineColor;
            }
            set
            {
                incomeLineColor = value;
                OnPropertyChanged(nameof(IncomeLineColor));
            }
        }

        public ColorLineEntry SourceOfDepositLineColor
        {
            get
            {
                return sourceOfDepositLineColor;
            }
            set
            {
                sourceOfDepositLineColor = value;
                OnPropertyChanged(nameof(SourceOfDepositLineColor));
            }
        }

        public ColorLineEntry OpenObjectiveLineColor
        {
            get
            {
                return openObjectiveLineColor;
            }
            set
            {
                openObjectiveLineColor = value;
                OnPropertyChanged(nameof(OpenObjectiveLineColor));
            }
        }

        /// <summary>
        /// Holds the current selections; the Select methods and GetPickerIndex write into it, and
        /// UpdateKYCReview sends it.
        /// </summary>
        public KYCReviewPersonalInfo Info { get; private set; }

        /// <summary>
        /// The failing response from the last UpdateKYCReview call, or null; it is also null when
        /// the server returned no response at all.
        /// </summary>
        public BaseEntity Error { get; private set; }

        public KYCReviewOccupationInfoPageViewModel(KYCReviewOccupationInfoPageParameters parameters) : base(null)
        {
            // The placeholder must exist before InitializeData copies it into each list. It uses
            // the same label for both languages.
            pleaseSelectPicker = new List<PickerChoice> {
                new PickerChoice() {
                    LabelEN = KYCReviewResources.kyc_please_select,
                    LabelTH = KYCReviewResources.kyc_please_select,
                    Value = "999"
                }
            };

            Info = parameters.Info;
            InitializeData(parameters);
        }

        /// <summary>
        /// Each picker is built only if its ListValue is non-null; otherwise that list property
        /// stays null.
        /// </summary>
        private void InitializeData(KYCReviewOccupationInfoPageParameters parameters)
        {
            InitializeOccupationPicker(parameters.Occupations);
            InitializeIncomePicker(parameters.Incomes);
            InitializeSourceOfDepositPicker(parameters.SourceOfDeposits);
            InitializeOpenObjectivePicker(parameters.OpenObjectives);
        }

        private void InitializeOccupationPicker(KYCListOfValueList data)
        {
            if (data.ListValue != null)
            {
                // The setter raises a change while the list holds only the placeholder. List<T>
                // raises no change events of its own, so the second notification after AddRange
                // makes bindings read the full list again. Each value entry becomes a choice with
                // English and Thai labels and its ID as Value.
                Occupations = new List<PickerChoice>(pleaseSelectPicker);
                Occupations.AddRange(data.ListValue.Select(occupation => new PickerChoice { LabelEN = occupation.ListOfValueName, LabelTH = occupation.ListOfValueNameTH, Value = occupation.ListOfValueID }).ToList());
                OnPropertyChanged(nameof(Occupations));
            }
        }

        private void InitializeIncomePicker(KYCListOfValueList data)
        {
            if (data.ListValue != null)
            {
                // Built the same way as the occupation list.
                Incomes = new List<PickerChoice>(pleaseSelectPicker);
                Incomes.AddRange(data.ListValue.Select(income => new PickerChoice { LabelEN = income.ListOfValueName, LabelTH = income.ListOfValueNameTH, Value = income.ListOfValueID }).ToList());
                OnPropertyChanged(nameof(Incomes));
            }
        }

        private void InitializeSourceOfDepositPicker(KYCListOfValueList data)
        {
            if (data.ListValue != null)
            {
                SourceOfDeposits = new List<PickerChoice>(pleaseSelectPicker);
                SourceOfDeposits.AddRange(data.ListValue.Select(sourceOfDeposit => new PickerChoice { LabelEN = sourceOfDeposit.ListOfValueName, LabelTH = sourceOfDeposit.ListOfValueNameTH, Value = sourceOfDeposit.ListOfValueID }).ToList());
                OnPropertyChanged(nameof(SourceOfDeposits));
            }
        }

        private void InitializeOpenObjectivePicker(KYCListOfValueList data)
        {
            if (data.ListValue != null)
            {
                OpenObjectives = new List<PickerChoice>(pleaseSelectPicker);
                OpenObjectives.AddRange(data.ListValue.Select(openObjective => new PickerChoice { LabelEN = openObjective.ListOfValueName, LabelTH = openObjective.ListOfValueNameTH, Value = openObjective.ListOfValueID }).ToList());
                OnPropertyChanged(nameof(OpenObjectives));
            }
        }

        /// <summary>
        /// Index 0, the placeholder, stores null so that ValidateData fails. Any other index below
        /// Count stores that choice's Value, and an index at or beyond Count leaves Info unchanged.
        /// </summary>
        public void SelectOccupation(int index)
        {
            if (index < Occupations.Count)
            {
                if (Occupations[index].Value != "999") //not "PLEASE SELECT"
                {
                    Info.Occupation = Occupations[index].Value;
                }
                else
                {
                    Info.Occupation = null;
                }
            }
        }

        /// <summary>
        /// Same mapping as SelectOccupation, applied to income.
        /// </summary>
        public void SelectIncome(int index)
        {
            if (index < Incomes.Count)
            {
                if (Incomes[index].Value != "999") //not "PLEASE SELECT"
                {
                    Info.Income = Incomes[index].Value;
                }
                else
                {
                    Info.Income = null;
                }
            }
        }

        /// <summary>
        /// Same mapping as SelectOccupation, applied to source of deposit.
        /// </summary>
        public void SelectSourceOfDeposit(int index)
        {
            if (index < SourceOfDeposits.Count)
            {
                if (SourceOfDeposits[index].Value != "999") //not "PLEASE SELECT"
                {
                    Info.SourceOfDeposit = SourceOfDeposits[index].Value;
                }
                else
                {
                    Info.SourceOfDeposit = null;
                }
            }
        }

        /// <summary>
        /// Same mapping as SelectOccupation, applied to open objective.
        /// </summary>
        public void SelectOpenObjective(int index)
        {
            if (index < OpenObjectives.Count)
            {
                if (OpenObjectives[index].Value != "999") //not "PLEASE SELECT"
                {
                    Info.OpenObjective = OpenObjectives[index].Value;
                }
                else
                {
                    Info.OpenObjective = null;
                }
            }
        }

        /// <summary>
        /// Get index of item in List
        /// </summary>
        /// <param name="picker">The list to get index from</param>
        /// <returns>int index</returns>
        public int GetPickerIndex(KYCReviewPicker picker)
        {
            // When nothing matches, or the match is the placeholder, the result is 0 and the
            // stored value is cleared, so a value that is not in the list is dropped from Info.
            var index = 0;
            switch (picker)
            {
                // Occupation is matched by exact string equality only.
                case KYCReviewPicker.Occupation:
                    var occupation = Occupations.Where(o => o.Value == Info.Occupation).FirstOrDefault();
                    index = occupation == null ? 0 : Occupations.IndexOf(occupation);
                    if(index == 0)
                    {
                        Info.Occupation = null;
                    }
                    break;
                case KYCReviewPicker.Income:
                    PickerChoice income;
                    // Income is compared as integers when Info's value parses, so a stored "05"
                    // matches a choice whose Value is "5"; otherwise exact string equality is
                    // used. Example: Info.Income "05" with a choice "5" at position 3 returns 3,
                    // while "999" matches the placeholder at 0 and is cleared to null.
                    if(int.TryParse(Info.Income, out int incomeID))
                    {
                        income = Incomes.Where(o => int.TryParse(o.Value, out int x) && x == incomeID).FirstOrDefault();
                    }
                    else
                    {
                        income = Incomes.Where(o => o.Value == Info.Income).FirstOrDefault();
                    }
                    index = income == null ? 0 : Incomes.IndexOf(income);
                    if (index == 0)
                    {
                        Info.Income = null;
                    }
                    break;
                // Same integer-first match as income.
                case KYCReviewPicker.SourceOfDeposit:
                    PickerChoice sourceOfDeposit;
                    if (int.TryParse(Info.SourceOfDeposit, out int sourceOfDepositID))
                    {
                        sourceOfDeposit = SourceOfDeposits.Where(o => int.TryParse(o.Value, out int x) && x == sourceOfDepositID).FirstOrDefault();
                    }
                    else
                    {
                        sourceOfDeposit = SourceOfDeposits.Where(o => o.Value == Info.SourceOfDeposit).FirstOrDefault();
                    }
                    index = sourceOfDeposit == null ? 0 : SourceOfDeposits.IndexOf(sourceOfDeposit);
                    if (index == 0)
                    {
                        Info.SourceOfDeposit = null;
                    }
                    break;
                // Same integer-first match as income.
                case KYCReviewPicker.OpenObjective:
                    PickerChoice openObjective;
                    if (int.TryParse(Info.OpenObjective, out int openObjectiveID))
                    {
                        openObjective = OpenObjectives.Where(o => int.TryParse(o.Value, out int x) && x == openObjectiveID).FirstOrDefault();
                    }
                    else
                    {
                        openObjective = OpenObjectives.Where(o => o.Value == Info.OpenObjective).FirstOrDefault();
                    }
                    index = openObjective == null ? 0 : OpenObjectives.IndexOf(openObjective);
                    if (index == 0)
                    {
                        Info.OpenObjective = null;
                    }
                    break;
            }
            return index;
        }

        /// <summary>
        /// Checks all four fields, not just the first empty one, so every empty picker turns red in
        /// a single pass. Returns true only when none of them is null, empty or whitespace.
        /// </summary>
        public bool ValidateData()
        {
            if (Info.Occupation.IsNullOrEmptyOrWhiteSpace()
                || Info.Income.IsNullOrEmptyOrWhiteSpace()
                || Info.SourceOfDeposit.IsNullOrEmptyOrWhiteSpace()
                || Info.OpenObjective.IsNullOrEmptyOrWhiteSpace())
            {
                if (Info.Occupation.IsNullOrEmptyOrWhiteSpace())
                {
                    OccupationLineColor = ColorLineEntry.Red;
                }
                if (Info.Income.IsNullOrEmptyOrWhiteSpace())
                {
                    IncomeLineColor = ColorLineEntry.Red;
                }
                if (Info.SourceOfDeposit.IsNullOrEmptyOrWhiteSpace())
                {
                    SourceOfDepositLineColor = ColorLineEntry.Red;
                }
                if (Info.OpenObjective.IsNullOrEmptyOrWhiteSpace())
                {
                    OpenObjectiveLineColor = ColorLineEntry.Red;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves Info under the UpdateOccupation state and only then submits the review; if the
        /// first call fails, the second is not made. On false, Error holds the failing response,
        /// which may itself be null when no reply came back.
        /// </summary>
        public async Task<bool> UpdateKYCReview()
        {
            Error = null;
            var res1 = await PrinoMex.Current.Connection.UpdateKYCStates(KYCReviewSessionState.UpdateOccupation, Info);
            if(res1 != null && !res1.IsError())
            {
                var res2 = await PrinoMex.Current.Connection.UpdateKYCReview();
                if(res2 != null && !res2.IsError())
                {
                    return true;
                }
                else
                {
                    Error = res2;
                    return false;
                }
            }
            else
            {
                Error = res1;
                return false;
            }
        }
    }
}
