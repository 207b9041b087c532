/*
 * Declares an empty model class with only a parameterless constructor.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO
{
    public class MFAOListOfValueModel
    {
        public MFAOListOfValueModel()
        {
        }
    }
}
