/*
 * Loads the four reference lists for the SWIFT landing page from the shared connection: countries,
 * currencies, vostro banks and bank charge types. GetMasterData requests them together, stores
 * each result in a property, and reports through Error which list failed first.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.SAL;
using System.Threading.Tasks;
namespace BrasaRex.ViewModels.TransferSwift
{
    public class TransferSwiftLandingPageViewModel
    {
        private SyrorelConnection connection;
        public ListCountrySwift Countries { get; set; }

        public ListCurrencySwift Currencies { get; set; }

        public ListVostroBank VostroBanks { get; set; }

        public ListBankChargeTypeSwift BankChargeTypes { get; set; }

        public BaseEntity Error { get; private set; }

        public TransferSwiftLandingPageViewModel()
        {
            this.connection = PrinoMex.Current.Connection;
        }

        /// <summary>
        /// All four requests start before any await, so they run concurrently. Task.WhenAll waits
        /// for all of them, and if one throws, the await rethrows and none of the properties are
        /// assigned.
        /// </summary>
        public async Task<bool> GetMasterData()
        {
            // Cleared so that an error from an earlier call does not survive a successful reload.
            Error = null;
            Task<ListCountrySwift> taskCountry = this.connection.ListCountrySwift();
            Task<ListCurrencySwift> taskCurrency = this.connection.ListCurrencySwift();
            Task<ListVostroBank> taskVostro = this.connection.ListVostroBankSwift();
            Task<ListBankChargeTypeSwift> taskBankChargeType = this.connection.ListBankChargeTypeSwift();
            await Task.WhenAll(taskCountry, taskCurrency, taskVostro, taskBankChargeType);

            this.Countries = taskCountry.Result;
            this.Currencies = taskCurrency.Result;
            this.VostroBanks = taskVostro.Result;
            this.BankChargeTypes = taskBankChargeType.Result;

            var result = true;
            // The checks run in a fixed order, so Error holds the first failing list. A null
            // result sets Error to null, but the method still returns false.
            if (Countries == null || Countries.IsError())
            {
                Error = Countries;
                result = false;
            }
            else if (Currencies == null || Currencies.IsError())
            {
                Error = Currencies;
                result = false;
            }
            else if (VostroBanks == null || VostroBanks.IsError())
            {
                Error = VostroBanks;
                result = false;
            }
            else if (BankChargeTypes == null || BankChargeTypes.IsError())
            {
                Error = BankChargeTypes;
                result = false;
            }

            return result;
        }
    }
}
