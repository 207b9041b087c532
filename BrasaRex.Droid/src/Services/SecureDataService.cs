using System.Threading.Tasks;
using Xamarin.Essentials;
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.SecureDataService))]
namespace BrasaRex.Droid.Services
{
    /// <summary>
    /// Keeps the identity values of the returning user (last user, customer id hash, device GUID,
    /// dynamic token) in the device's secure storage, where they survive app restarts. Delete
    /// answers whether there was a value to remove; Get answers null for a key never saved.
    /// </summary>
    public class SecureDataService : ISecureDataService
    {
        public bool Delete(string key)
        {
            return SecureStorage.Remove(key);
        }

        public Task<string> Get(string key)
        {
            return SecureStorage.GetAsync(key);
        }

        public async Task<bool> Save(string key, string value)
        {
            await SecureStorage.SetAsync(key, value).ConfigureAwait(false);
            return true;
        }
    }
}
