// The stand-in for the bank's servers: its SMS gateway. Each OTP request makes a 6-digit code and a reference,
// prints "SMS to <mobile>: OTP <code> (ref <ref>)", and the code is checked when the app sends it back.
using System.Collections.Generic;
using System.Security.Cryptography;

namespace BrasaRex.Gateway
{
    sealed class Otps
    {
        readonly Dictionary<string, string> codes = new Dictionary<string, string>();
        readonly Dictionary<Session, string> lastReference = new Dictionary<Session, string>();

        public string Send(Call call, string mobile)
        {
            string code = RandomNumberGenerator.GetInt32(1000000).ToString("D6");
            string reference = Gateway.RandomText(4).ToUpperInvariant();
            lock (codes)
            {
                codes[reference] = code;
                if (call.Session != null)
                    lastReference[call.Session] = reference;
            }
            call.Print($"SMS to {mobile}: OTP {code} (ref {reference})");
            return reference;
        }

        public bool Check(Session session, string reference, string code)
        {
            lock (codes)
            {
                if (string.IsNullOrEmpty(reference) && session != null)
                    lastReference.TryGetValue(session, out reference);
                if (reference == null || !codes.TryGetValue(reference, out string sent) || sent != code)
                    return false;
                codes.Remove(reference);
                return true;
            }
        }
    }
}
