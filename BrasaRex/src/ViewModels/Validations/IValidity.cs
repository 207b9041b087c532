/*
 * Single settable IsValid flag.
 */
namespace BrasaRex.ViewModels.Validations
{
    public interface IValidity
    {
        bool IsValid { get; set; }
    }
}
