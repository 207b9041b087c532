/*
 * Pulls web addresses out of free text with one pattern. A match needs http, https, ftp or file
 * followed by "://", or a "www" prefix. It then needs a host made of letters, digits, dots and
 * hyphens, and may be followed by '/'-led path segments. GetUrlLink returns the first match,
 * GetUrlLinkList returns every match, and both trim trailing slashes.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BrasaRex.Services
{
    public class PrimeUtils
    {
        public PrimeUtils()
        {
        }
        
        public static string GetUrlLink(string message)
        {
            // Stays empty when message is null or empty, or when nothing matches.
            string url = "";
            if (!string.IsNullOrEmpty(message))
            {
                var urlRx = new Regex(@"((https?|ftp|file)\://|www.)[A-Za-z0-9\.\-]+(/[A-Za-z0-9\?\&\@\=;\+!'\(\)\*\-\._~%]*)*", RegexOptions.IgnoreCase);
                MatchCollection matches = urlRx.Matches(message);
                if (matches.Count > 0)
                {
                    // A match stops at the first character outside the allowed set, such as ',' or
                    // '#'. Trailing slashes are removed, so a path ending "/a/" comes back as
                    // "/a".
                    url = matches[0].Value.TrimEnd('/');
                }
            }
            return url;
        }

        public static List<string> GetUrlLinkList(string message)
        {
            // Returns an empty list, never null, for null, empty or matchless input.
            List<string> urlList = new List<string>();
            if (!string.IsNullOrEmpty(message))
            {
                var urlRx = new Regex(@"((https?|ftp|file)\://|www.)[A-Za-z0-9\.\-]+(/[A-Za-z0-9\?\&\@\=;\+!'\(\)\*\-\._~%]*)*", RegexOptions.IgnoreCase);
                MatchCollection matches = urlRx.Matches(message);
                foreach (Match match in matches)
                {
                    urlList.Add(match.Value.TrimEnd('/'));
                }
            }
            return urlList;
        }

    }
}
