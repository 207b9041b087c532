/*
 * Keeps the TA flow's state in one static Current instance, so every page that reads Current sees
 * the same object until it is replaced. Data is stored in five numbered slots of each kind:
 * benefit codes and names, address strings and AddressModelPage objects, each kind with a tax
 * variant. Nested objects are created eagerly, so none of them is null by default. The status
 * array lists the four localized step titles in order.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;

namespace BrasaRex.Views.TA
{
    public class TADetailModel
    {
       
        /// <summary>
        /// Static and settable, so assigning a new TADetailModel resets all shared state at once;
        /// it starts as an empty instance.
        /// </summary>
        public static TADetailModel Current { get; set; } = new TADetailModel();

        public string benefitcode1 { get; set; }
        public string benefitcode2 { get; set; }
        public string benefitcode3 { get; set; }
        public string benefitcode4 { get; set; }
        public string benefitcode5 { get; set; }

        public string benefitname1 { get; set; }
        public string benefitname2 { get; set; }
        public string benefitname3 { get; set; }
        public string benefitname4 { get; set; }
        public string benefitname5 { get; set; }

        public string FullAddress1 { get; set; }
        public string FullAddress2 { get; set; }
        public string FullAddress3 { get; set; }
        public string FullAddress4 { get; set; }
        public string FullAddress5 { get; set; }

        public string TaxFullAddress1 { get; set; }
        public string TaxFullAddress2 { get; set; }
        public string TaxFullAddress3 { get; set; }
        public string TaxFullAddress4 { get; set; }
        public string TaxFullAddress5 { get; set; }

        public string RefNoTA { get; set; }
        public string Planname { get; set; }
        public string Country { get; set; }
        public string state { get; set; }
        /// <summary>
        /// Created empty so callers can fill members without null checks.
        /// </summary>
        public PreValidationAlvavikEntity alvavikEntity { get; set; } = new PreValidationAlvavikEntity();

        public TAInfoEntity TAInfo { get; set; } = new TAInfoEntity();

        public AddressModelPage Traverller1 { get; set; } = new AddressModelPage();
        public AddressModelPage Traverller2 { get; set; } = new AddressModelPage();
        public AddressModelPage Traverller3 { get; set; } = new AddressModelPage();
        public AddressModelPage Traverller4 { get; set; } = new AddressModelPage();
        public AddressModelPage Traverller5 { get; set; } = new AddressModelPage();

        public AddressModelPage TaxTraverller1 { get; set; } = new AddressModelPage();
        public AddressModelPage TaxTraverller2 { get; set; } = new AddressModelPage();
        public AddressModelPage TaxTraverller3 { get; set; } = new AddressModelPage();
        public AddressModelPage TaxTraverller4 { get; set; } = new AddressModelPage();
        public AddressModelPage TaxTraverller5 { get; set; } = new AddressModelPage();

        /// <summary>
        /// A public field, not a property; the titles are read from TAResources when each instance
        /// is constructed, so later changes to those values do not reach an existing array.
        /// </summary>
        public string[] status = { TAResources.select_plan, TAResources.fill_out_information, TAResources.review, TAResources.payment };

    }
    /// <summary>
    /// Location and tax data for one traveller; TaxAddress is the only flag, and the other members
    /// are unvalidated strings.
    /// </summary>
    public class AddressModelPage
    {
        public string Taxname { get; set; }
        public string Taxid { get; set; }
        public string Taxtype { get; set; }
        public bool TaxAddress { get; set; }
        public string Province { get; set; }
        public string District { get; set; }
        public string SubDistrict { get; set; }
        public string ZipCode { get; set; }
    }
}
