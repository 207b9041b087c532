/*
 * Declares KseUtils, a public class with no members.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public class KseUtils
    {
    }
}
