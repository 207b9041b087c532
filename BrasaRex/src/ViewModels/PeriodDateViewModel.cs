/*
 * Lets the user pick a year from a list that counts down from the current year. LoadData reads the
 * "MF" config for MAX_LTF_YEAR, builds the years newest first and selects the year passed in.
 * Setting SelectedYearIndex updates DisplayTitle, which shows a this-year text for the current
 * year, and SaveCommand hands the chosen year string to Callback. Both constructors start LoadData
 * without awaiting it.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.PersonalData;
using BrasaRex.ViewModels.Popup;
using System;
using System.ArrayExtention;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.ViewModels
{
    public class PeriodDateViewModel : ViewModelBase
    {
        #region Properties
        string _displayTitle;
        public string DisplayTitle
        {
            get => _displayTitle;
            set
            {
                _displayTitle = value;
                RaisePropertyChanged(() => DisplayTitle);
            }
        }

        List<string> _years;
        public List<string> Years
        {
            get => _years;
            set
            {
                _years = value;
                RaisePropertyChanged(() => Years);
            }
        }

        /// <summary>
        /// The title is refreshed before the change is raised, so both reflect the new index.
        /// </summary>
        int _selectedYearIndex;
        public int SelectedYearIndex
        {
            get => _selectedYearIndex;
            set
            {
                _selectedYearIndex = value;
                UpdateDisplayDate();
                RaisePropertyChanged(() => SelectedYearIndex);
            }
        }

        ICommand _saveComand;
        public ICommand SaveCommand
        {
            get
            {
                _saveComand = new Command(SaveExecute);
                return _saveComand;
            }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// This is the inclusive lower bound of the year list.
        /// </summary>
        int min_year;

        public PeriodDateViewModel(int selectedYear) : base()
        {
            Years = new List<string>();
            // Not awaited, so the object is constructed before the years arrive; LoadData catches
            // its own exceptions.
            LoadData(selectedYear).ConfigureAwait(false);
        }

        public PeriodDateViewModel(int selectedYear, bool dividend) : base()
        {
            Years = new List<string>();
            LoadData(selectedYear, dividend).ConfigureAwait(false);
        }


        #endregion

        #region Method

        /// <summary>
        /// An index outside Years, such as -1, throws here and is swallowed, so nothing is sent.
        /// </summary>
        private void SaveExecute(object obj)
        {
            try
            {
                Callback?.DestViewModelCallback(Years[SelectedYearIndex]);
            }
            catch (Exception)
            {

            }
        }

        private async Task LoadData(int selectedYear, bool dividend = false)
        {
            try
            {
                IsBusy = true;
                var systemConfig = await connection.ListConfigByConfigName("MF");
                // FirstOrDefault gives null when the key is absent; in the non-dividend path
                // int.Parse then throws, the catch runs, and Years stays empty.
                var maxLTFYear = systemConfig.Configs.Where(x => x.ConfigName == "MAX_LTF_YEAR").Select(x => x.ConfigValue).FirstOrDefault();
                IsBusy = false;

                int current_year = System.DateTime.Now.Year;

                // For current year Y, the range is Y down to Y−9, which is ten entries;
                // MAX_LTF_YEAR is not used in this path.
                if (dividend)
                {
                    //dividend 10Y before
                    min_year = current_year - 9
                        ;
                }
                else
                {
                    // For example, a value of "5" gives Y down to Y−5, which is six entries.
                    min_year = current_year - int.Parse(maxLTFYear);
                }

                List<string> years = new List<string>();
                for (int year = current_year; year >= min_year; year--)
                    years.Add(string.Format("{0}", year));

                Years = years; ;
                // Uses the current index, which is 0 on first load, before the requested year is
                // selected below.
                UpdateDisplayDate();

                // IndexOf gives -1 when selectedYear falls outside the built range.
                SelectedYearIndex = Years.IndexOf(string.Format("{0}", selectedYear));
            }
            catch (Exception)
            {
                IsBusy = false;
            }
        }

        private void UpdateDisplayDate()
        {
            if (Years != null && Years.Count > 0)
            {
                // Compared as strings against the current year.
                if (Years[SelectedYearIndex] == System.DateTime.Now.Year.ToString())
                {
                    DisplayTitle = MutualFundResources.LTF_RMF_this_year;
                }
                else
                {
                    DisplayTitle = Years[SelectedYearIndex];
                }
            }
        }


        #endregion

    }
}
