// Stand-in for ModernHttpClient's NativeCookieHandler: the cookie store that NativeMessageHandler fills
// from the responses it receives.
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace ModernHttpClient
{
    public class NativeCookieHandler
    {
        readonly List<Cookie> cookies = new List<Cookie>();

        public List<Cookie> Cookies
        {
            get { lock (cookies) return cookies.ToList(); }
        }

        internal void SetCookies(IEnumerable<Cookie> received)
        {
            lock (cookies)
            {
                foreach (var cookie in received)
                {
                    cookies.RemoveAll(c => c.Name == cookie.Name && c.Domain == cookie.Domain && c.Path == cookie.Path);
                    if (!cookie.Expired)
                        cookies.Add(cookie);
                }
            }
        }
    }
}
