// Issue 14's jobs, from the real start through the bank's servers' stand-in: sign-in on a new device, the
// returning PIN sign-in, the overview and an account's detail and statement.
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace BrasaRex.Tests
{
    public class SignInTests : System.IDisposable
    {
        readonly Phone phone = new Phone().WithBank();

        public void Dispose() => phone.Dispose();

        [Fact]
        public void NewDevice_SignsIn_BindsTheDevice_AndShowsTheOverviewWithTheStoresBalance()
        {
            phone.SignIn();

            Assert.Equal("MainPage", phone.Top.GetType().Name);
            Assert.True(phone.OnScreen("50,000.00"), phone.Host.Screen.Render());
            var device = Assert.Single(phone.Bank.Bank.Customer("1000000001")["Devices"]);
            Assert.Equal((string)device["Guid"], BrasaRex.SAL.SyrorelIdentity.Current.MyDeviceGuid);
        }
    }
}
