/*
 * Delegate taking a ccy string and returning nothing.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public delegate void LoadTransaction(string ccy);
}
