// Tests of the rules the jobs rest on, through the first commit's own code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.ViewModels.AccountInfo;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace BrasaRex.Tests
{
    /// <summary>
    /// Each test reaches hidden members by reflection, so renaming a private method or field named
    /// here breaks the test when it runs, not when it compiles.
    /// </summary>
    public class RuleTests
    {
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        [Fact]
        public void EveryDesignerResourceKey_HasItsValue()
        {
            var missing = new List<string>();
            // Picks each type of the app's assembly with a static ResourceManager property, the
            // shape of designer resource classes, then reads each static string property of that
            // type.
            foreach (var type in typeof(App).Assembly.GetTypes().Where(t => t.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)?.PropertyType == typeof(ResourceManager)))
                foreach (var prop in type.GetProperties(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Where(p => p.PropertyType == typeof(string)))
                {
                    string value;
                    // Reading a property runs its getter, and a throwing getter surfaces as
                    // TargetInvocationException; the inner exception's type name is recorded so
                    // that every key is still checked.
                    try { value = (string)prop.GetValue(null); }
                    catch (TargetInvocationException e) { missing.Add(type.Name + "." + prop.Name + " (" + e.InnerException.GetType().Name + ")"); continue; }
                    // A null value means the resource manager found no entry for the key.
                    if (value == null)
                        missing.Add(type.Name + "." + prop.Name);
                }
            // The count covers every missing key, but only the first 20 names go into the failure
            // message.
            Assert.True(missing.Count == 0, missing.Count + " keys without a value: " + string.Join(", ", missing.Take(20)));
        }

        [Fact]
        public void ProductionMode_ServerUrl_IsTheHostTheAppWasBuiltWith()
        {
            // The expected host is read from a metadata entry of the test assembly; Single throws
            // if that entry is absent or repeated.
            string built = typeof(RuleTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "BrasaRexServerHost").Value;
            var url = (string)typeof(PrinoMex).GetMethod("GetServerURL", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { PrinoMex.Production });
            // An empty or null built host falls back to the default host, and Authority also
            // carries any non-default port.
            Assert.Equal(string.IsNullOrEmpty(built) ? "www.mobilebank.example" : built, new Uri(url).Authority);
        }

        [Fact]
        public void RequestBody_AesEncryption_RoundTrips()
        {
            var connection = new SyrorelConnection(PrinoMex.Production, "https://127.0.0.1:8443", "https://127.0.0.1:8443");
            // The 32-byte key is set directly in the private field, so the round trip does not
            // depend on a key exchange with a server.
            typeof(SyrorelConnection).GetField("EncryptKey", Hidden).SetValue(connection, Encoding.UTF8.GetBytes("0123456789abcdef0123456789abcdef"));
            byte[] body = Encoding.UTF8.GetBytes("{\"CustomerID\":\"1234567890\",\"Password\":\"Passw0rd1\"}");
            // Invokes a private method by name, with the data and null as its two arguments.
            byte[] Call(string name, byte[] data) => (byte[])typeof(SyrorelConnection).GetMethod(name, Hidden).Invoke(connection, new object[] { data, null });

            byte[] sealedBody = Call("Encrypt", body);
            // The 50-byte body must come back padded to a whole number of 16-byte blocks, such as
            // 64 bytes.
            Assert.Equal(0, sealedBody.Length % 16);
            // Compares only the first 50 bytes, so any output that begins with the plain body
            // fails.
            Assert.NotEqual(body, sealedBody.Take(body.Length));
            Assert.Equal(body, Call("Decrypt", sealedBody));
        }

        // The account number's rules run in order and the first that fails shows its message.
        [Theory]
        [InlineData("123", "Error_AccountNoValid")]                        // too short
        [InlineData("1235567890", "error_message_invalid_information")]    // fourth digit not 0, 1, 4 or 9
        [InlineData("1230567890", null)]                                   // passes (masked 123-0-56789-0)
        public void AccountNo_Validation_AlertsTheFirstFailingRule(string typed, string errorKey)
        {
            var alerts = new List<AlertArguments>();
            // Catches the signal a page sends for an alert; SetResult(true) answers the alert so
            // that validation can go on.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => { alerts.Add(a); a.SetResult(true); });
            try
            {
                var field = new AccountInfoViewModel().AccountNo;
                field.Value = typed;
                // A page sends the alert signal only while IsPlatformEnabled is set; Result blocks
                // until validation ends.
                bool valid = field.ValidateData(new ContentPage { IsPlatformEnabled = true }).Result;

                Assert.Equal(errorKey == null, valid);
                // Expects no alert when the value passes, otherwise exactly one alert carrying the
                // RegisterResources message for errorKey.
                Assert.Equal(errorKey == null ? new string[0] : new[] { Phone.Res("RegisterResources", errorKey) }, alerts.Select(a => a.Message));
            }
            finally
            {
                // The subscription is static, so removing it here stops it from catching alerts
                // raised by other tests.
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            }
        }

        [Fact]
        public void EveryServiceThat007Implements_ResolvesAfterStart()
        {
            using var phone = new Phone();
            phone.Start();
            // The one-argument Get of DependencyService is made generic below, once for each
            // interface.
            var get = typeof(DependencyService).GetMethods().Single(m => m.Name == "Get" && m.GetParameters().Length == 1);
            // Gathers the distinct non-generic interfaces of the app's assembly that concrete
            // Android classes implement, and keeps those that Get still resolves to null after
            // Start.
            var missing = Assembly.Load("BrasaRex.Droid").GetTypes().Where(t => t.IsClass && !t.IsAbstract)
                .SelectMany(t => t.GetInterfaces()).Where(i => i.Assembly == typeof(App).Assembly && !i.IsGenericType).Distinct()
                .Where(i => get.MakeGenericMethod(i).Invoke(null, new object[] { DependencyFetchTarget.GlobalInstance }) == null);
            Assert.Empty(missing.Select(i => i.Name));
        }

        [Theory]
        [InlineData(null, false)]
        [InlineData("0000", false)]
        [InlineData("X03", true)]
        public void ServerResult_IsError_OnlyForANonZeroCode(string code, bool isError)
        {
            // Null and "0000" count as success, while any other code, such as "X03", counts as an
            // error.
            Assert.Equal(isError, new BaseEntity { ErrorCode = code }.IsError());
        }
    }
}
