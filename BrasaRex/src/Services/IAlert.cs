/*
 * Declares one async alert call that takes a title, a message and two button texts and resolves to
 * a bool. Options that are left out default to isDestruction false, DestructionPosition.Right, and
 * both cancel flags true.
 */
using System.Threading.Tasks;

namespace BrasaRex.Services
{
    public interface IAlert
    {
        Task<bool> CustomDisplayAlert(string title, string message,
                                      string accept, string cancel,
                                      bool isDestruction = false,
                                      DestructionPosition destructionPosition = DestructionPosition.Right,
                                      bool canceledOnTouchOutside = true, bool canceledOnPressBackButton = true);
    }   
}
