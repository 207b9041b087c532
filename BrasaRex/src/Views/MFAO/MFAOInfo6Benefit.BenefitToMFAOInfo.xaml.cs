/*
 * Copies the values entered on the benefit form into MFAOInfo and the full benefit address into
 * FullAddress. It also holds two predicates that match a list-of-value entity by id against the
 * selected title or the selected card type.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO
{
    public partial class MFAOInfo6Benefit : ContentPage
    {

        #region Validate query predicate helpers

        /// <summary>
        /// True when the entity's id equals the value in TxtBenefitTitle.
        /// </summary>
        private bool MatchesListOfValueId(ListOfValueEntity x) =>
            x.ListOfValueID == this.TxtBenefitTitle;

        /// <summary>
        /// Makes the same id test as the title predicate, but against TxtBenefitTypeCard.
        /// </summary>
        private bool MatchesListOfValueIdFinal(ListOfValueEntity x) =>
            x.ListOfValueID == this.TxtBenefitTypeCard;

        #endregion

        /// <summary>
        /// Nothing is awaited, so the whole body runs synchronously. If any assignment throws, the
        /// copy stops there and the exception is discarded, so later fields keep their earlier
        /// values.
        /// </summary>
        private async void SetMFAOInfo2()
        {
            try
            {
                MFAOInfo.BnfOther = this.RSBenefit;
                MFAOInfo.BnfTitleName = this.TxtBenefitTitle;
                MFAOInfo.BnfTitleNameOther = this.TxtBenefitTitleOther;
                MFAOInfo.BnfName = this.TxtBenefitName;
                MFAOInfo.BnfLastname = this.TxtBenefitLastname;

                MFAOInfo.BnfTypeCard = this.TxtBenefitTypeCard;

                MFAOInfo.BnfCitizenID = this.checkCitizenId;
                // MFAOInfo.BnfRelationshipType must be set before this runs. The value "3" takes
                // TxtBenefitRelation2, and any other value, including null, takes
                // TxtBenefitRelation.
                if (MFAOInfo.BnfRelationshipType == "3")
                {
                    MFAOInfo.BnfRelationship = this.TxtBenefitRelation2;
                }
                else
                {
                    MFAOInfo.BnfRelationship = this.TxtBenefitRelation;
                }

                MFAOInfo.BnfMobileNo = this.TxtBenefitMobileTel;
                MFAOInfo.BnfEmail = this.TxtBenefitEmail;
                // When isBnfCheckCID is 2, the expiry is fixed at 31/12/9999, parsed with
                // theCultureInfo. Otherwise the personal expiry field is used.
                if (MFAOInfo.isBnfCheckCID == 2)
                {
                    MFAOInfo.BnfCitizenExpiredDate = Convert.ToDateTime("31/12/9999", theCultureInfo);
                }
                else
                {
                    MFAOInfo.BnfCitizenExpiredDate = this.TxtPersonalCitizenExpiredDate;
                }

                // The fields ending in 5 receive the parts of the benefit address.
                MFAOInfo.BuildingNo5 = this.TxtBenefitNo;
                MFAOInfo.Moo5 = this.TxtBenefitMoo;
                MFAOInfo.Building5 = this.TxtBenefitBuilding;
                MFAOInfo.Floor5 = this.TxtBenefitFloor;
                MFAOInfo.Alley5 = this.TxtBenefitAlley;
                MFAOInfo.Road5 = this.TxtBenefitRoad;
                MFAOInfo.Province5 = this.TxtBenefitProvince;
                MFAOInfo.District5 = this.TxtBenefitAmphur;
                MFAOInfo.SubDistrict5 = this.TxtBenefitDistrict;
                MFAOInfo.ZipCode5 = this.TxtBenefitZipCode;
                MFAOInfo.ProvinceCode5 = this.TxtBenefitProvinceID;
                FullAddress.FullAddressBenefits = this.TxtBenefitAddress;

            }
            catch (Exception)
            {
                
            }
        }
    }
}
