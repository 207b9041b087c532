/*
 * Six predicates test whether a list-of-value entry's ID equals one of the page's stored title or
 * card-type values.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
    public partial class MFAOInfo2Child : ContentPage
    {
        /// <summary>
        /// The field is read on every call, so a delegate made from this method reflects later
        /// changes to TxtChildTitle1.
        /// </summary>
        bool IsChildTitle1(ListOfValueEntity x) => x.ListOfValueID == TxtChildTitle1;
        bool IsChildTitle2(ListOfValueEntity x) => x.ListOfValueID == TxtChildTitle2;
        bool IsChildTitle3(ListOfValueEntity x) => x.ListOfValueID == TxtChildTitle3;
        bool IsChildTypeCard1(ListOfValueEntity x) => x.ListOfValueID == TxtChildTypeCard1;
        bool IsChildTypeCard2(ListOfValueEntity x) => x.ListOfValueID == TxtChildTypeCard2;
        bool IsChildTypeCard3(ListOfValueEntity x) => x.ListOfValueID == TxtChildTypeCard3;
    }
}
