/*
 * Single void call that hides the keyboard.
 */
namespace BrasaRex.Services
{
    public interface IKeyboardService
    {
        void HideKeyboard();
    }
}
