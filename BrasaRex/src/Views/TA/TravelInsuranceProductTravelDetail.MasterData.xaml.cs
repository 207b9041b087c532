/*
 * Loads picker data from a pending service result whose first entry holds master data JSON and
 * second a country list JSON. Master data entries with IDs "2" and "3" become the status and
 * traveler option lists, announced through property change notifications; if either entry or the
 * country list is missing, an error page is pushed instead.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using BrasaRex.DTO;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Newtonsoft.Json.Linq;
using System.Linq;
using BrasaRex.SAL;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceProductTravelDetail : ContentPage
    {
        async Task GetData()
        {
            try
            {
                // Awaits the task held in the resultList field, so nothing below runs until that
                // request completes.
                ResultList resultList = await this.resultList;
                this.MasterDataList = JsonConvert.DeserializeObject<MasterDataList>(resultList.Result[0].ResultValue);
                this.countryTA = JsonConvert.DeserializeObject<CountryTAList>(resultList.Result[1].ResultValue);
                MFAOMasterDataValueEntity status = this.MasterDataList.MasterData.Find(x => x.MasterDataID == "2");
                MFAOMasterDataValueEntity traveler = this.MasterDataList.MasterData.Find(x => x.MasterDataID == "3");
                if (status != null &&
                    traveler != null &&
                    this.countryTA != null)
                {
                    this.StatusOptionList = new ObservableCollection<string>(status.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    this.OnPropertyChanged("StatusOptionList");
                    this.TravelerOptionList = new ObservableCollection<string>(traveler.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    this.OnPropertyChanged("TravelerOptionList");
                    // Selects the first traveler option by default, or null when that list is
                    // empty.
                    this.PeopleNo = this.TravelerOptionList.FirstOrDefault();
                }
                else
                {
                    _ = PrinoMex.Current.IsWriteLog;
                    await this.PushPageWithoutTabBar(new TAAddUnitHolderPage(TAResources.Error_TranSessionState));
                }

            }
            catch (Exception)
            {
                // Any exception, such as a missing result index or unparsable JSON, ends the
                // method with no page change.
                return;
            }
        }
    }
}
