/*
 * Groups the insurance policies of one insurance group, totals their coverage and picks a hex
 * colour for the group. The total is null when every policy has null coverage or an error, and
 * also when the list is empty. Otherwise it adds each non-null coverage, even from policies that
 * report an error.
 */
using BrasaRex.DTO;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.KSE
{
    public class InsuranceSubGroup
    {
        public InsuranceGroup InsuGroup;

        public string DisplayInsuGroup;

        public List<InsuranceEntity> InsuranceList;

        /// <summary>
        /// InsuranceList has no initializer, so the constructor always leaves an empty list.
        /// </summary>
        public InsuranceSubGroup()
        {
            if (InsuranceList == null)
            {
                InsuranceList = new List<InsuranceEntity>();
            }
        }

        public bool CheckSumInsuranceIsNullOrError()
        {
            // Stays true only if every policy lacks coverage or is in error, or if there are no
            // policies.
            bool isNullOrError = true;
            foreach (var acc in InsuranceList)
            {
                bool isNull = false;
                if ((acc.coverage == null) || acc.IsError())
                {
                    isNull = true;
                }
                else
                {
                    isNull = false;
                }
                isNullOrError &= isNull;
            }
            return isNullOrError;
        }

        public decimal? GetSumAvaiBal()
        {
            if (CheckSumInsuranceIsNullOrError())
            {
                return null;
            }
            else
            {
                decimal sum = 0;
                foreach (var acc in InsuranceList)
                {
                    // Only coverage is checked here: coverages 500, null and 250 give 750.
                    if (acc.coverage != null)
                    {
                        sum = sum + (decimal)acc.coverage;
                    }
                }
                return sum;
            }
        }

        public string GetDisplayColorCode()
        {
            // Any other group value keeps black.
            string displayColorCode = "#000000";
            switch (InsuGroup)
            {
                case InsuranceGroup.LifeInsurance:
                    displayColorCode = "#751CEC";
                    break;
                case InsuranceGroup.NonLifeInsurance:
                    displayColorCode = "#9577FF";
                    break;
                case InsuranceGroup.UnitLink:
                    displayColorCode = "#E0BBFE";
                    break;
            }
            return displayColorCode;
        }
    }
}
