/*
 * Rule with a settable message and an async Check on an untyped value that resolves to a bool.
 */
using System.Threading.Tasks;

namespace BrasaRex.ViewModels.Validations
{
    public interface IValidationRule
    {
        string ValidationMessage { get; set; }
        Task<bool> Check(object value);
    }
}
