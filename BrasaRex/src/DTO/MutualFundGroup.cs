/*
 * Groups customer holdings under a FundGroupName in an ObservableCollection, which raises change
 * notifications as items are added or removed.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BrasaRex.DTO
{
    public class MutualFundGroup : ObservableCollection<MutualFundCutomerEntity>
    {
        public string FundGroupName { get; set; }
    }
}
