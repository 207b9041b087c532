/*
 * Biometric login contract: it sets up or removes the stored user login and checks enablement and
 * enrollment changes. It also authenticates to get a UserTouchEntity and reports the biometry
 * type. A revalidate flag is written by SetFlagRevalidateTouchID and read by
 * HasFlagRevalidateTouchID.
 */
using BrasaRex.DTO;
using System.Threading.Tasks;

namespace BrasaRex.Services
{
    /// <summary>
    /// TouchID Service interface
    /// </summary>
    public interface ITouchIDService
    {
        bool HasUsernameLoginWithTouchID();
        string SetupUserLogin();
        void RemoveUserLogin(bool removeFlagActivateNewTouchID = true);
        bool IsTouchIDEnabled();
        Task<UserTouchEntity> AuthenticateTouchID();
        string GetBiometryType();
        bool IsEnrolledTouchIDChanged();
        void SetFlagRevalidateTouchID(bool revalidateTouchID);
        bool HasFlagRevalidateTouchID();
    }
}
