/*
 * Copies the beneficiary values held on the page into MFAOInfo.MFAODetail, field by field, and
 * puts the benefit address text into FullAddress. Two fields depend on a flag: the relationship
 * text depends on BnfRelationshipType, and the citizen ID expiry depends on isBnfCheckCID. Nothing
 * is read back or checked here, so the detail object ends up matching the page.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Utils;
using BrasaRex.Validations;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
    public partial class FlipRegisterPage8Benefit : ContentPage
    {
        private async void SaveBenefitInfo()
        {
            try
            {
                this.MFAOInfo.MFAODetail.BnfOther = this.RSBenefit;
                this.MFAOInfo.MFAODetail.BnfTitleName = this.TxtBenefitTitle;
                this.MFAOInfo.MFAODetail.BnfTitleNameOther = this.TxtBenefitTitleOther;
                this.MFAOInfo.MFAODetail.BnfName = this.TxtBenefitName;
                this.MFAOInfo.MFAODetail.BnfLastname = this.TxtBenefitLastname;
                this.MFAOInfo.MFAODetail.BnfTypeCard = this.TxtBenefitTypeCard;
                this.MFAOInfo.MFAODetail.BnfCitizenID = this.checkCitizenId;
                // Relationship type "3" takes its text from the second relationship field. Every
                // other value, null included, takes the first.
                if (this.MFAOInfo.MFAODetail.BnfRelationshipType == "3")
                {
                    this.MFAOInfo.MFAODetail.BnfRelationship = this.TxtBenefitRelation2;
                }
                else
                {
                    this.MFAOInfo.MFAODetail.BnfRelationship = this.TxtBenefitRelation;
                }
                this.MFAOInfo.MFAODetail.BnfMobileNo = this.TxtBenefitMobileTel;
                this.MFAOInfo.MFAODetail.BnfEmail = this.TxtBenefitEmail;
                // When isBnfCheckCID is 2, the page's expiry date is ignored and a fixed
                // far-future date is stored instead.
                if (this.MFAOInfo.MFAODetail.isBnfCheckCID == 2)
                {
                    // The literal is written day/month/year, so theCultureInfo must parse day
                    // first. A month-first culture would read 31 as the month and throw.
                    this.MFAOInfo.MFAODetail.BnfCitizenExpiredDate = Convert.ToDateTime("31/12/9999", theCultureInfo);
                }
                else
                {
                    this.MFAOInfo.MFAODetail.BnfCitizenExpiredDate = this.TxtPersonalCitizenExpiredDate;
                }
                // The fields ending in 5 receive the beneficiary address parts. Note that
                // District5 takes TxtBenefitAmphur and SubDistrict5 takes TxtBenefitDistrict.
                this.MFAOInfo.MFAODetail.BuildingNo5 = this.TxtBenefitNo;
                this.MFAOInfo.MFAODetail.Moo5 = this.TxtBenefitMoo;
                this.MFAOInfo.MFAODetail.Building5 = this.TxtBenefitBuilding;
                this.MFAOInfo.MFAODetail.Floor5 = this.TxtBenefitFloor;
                this.MFAOInfo.MFAODetail.Alley5 = this.TxtBenefitAlley;
                this.MFAOInfo.MFAODetail.Road5 = this.TxtBenefitRoad;
                this.MFAOInfo.MFAODetail.Province5 = this.TxtBenefitProvince;
                this.MFAOInfo.MFAODetail.District5 = this.TxtBenefitAmphur;
                this.MFAOInfo.MFAODetail.SubDistrict5 = this.TxtBenefitDistrict;
                this.MFAOInfo.MFAODetail.ZipCode5 = this.TxtBenefitZipCode;
                this.MFAOInfo.MFAODetail.ProvinceCode5 = this.TxtBenefitProvinceID;
                this.FullAddress.FullAddressBenefits = this.TxtBenefitAddress;
            }
            catch (Exception)
            {
            }
        }
    }
}
