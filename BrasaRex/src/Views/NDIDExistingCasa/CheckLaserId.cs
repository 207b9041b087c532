/*
 * Normalizes a typed laser ID toward the form of two letters, one digit, a dash, seven digits, a
 * dash and two digits, and returns a two-item array holding the resulting text and a status. Only
 * text already in that form, or the same twelve characters without dashes, gets "go". Each partial
 * form gets a dash inserted or appended and "ng". The patterns are tested in a fixed order, and
 * the first matching branch decides the result.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace BrasaRex.Views.NDIDExistingCasa
{
    public class CheckLaserId
    {
        public CheckLaserId()
        {
        }

        /// <summary>
        /// Index 0 of the result is the text to show and index 1 is "go" or "ng". Reformatting
        /// happens only when the new text is at least as long as the old one. Shorter text, like
        /// text that matches none of the patterns, comes back unchanged with "ng". A null argument
        /// throws on the Length check.
        /// </summary>
        public string[] CheckLaser(string oldLaserId, string newLaserId)
        {
            if (newLaserId.Length >= oldLaserId.Length)
            {
                Regex checkLaser = new Regex(@"^[a-zA-Z][a-zA-Z]\d$");
                Regex checkLaser1 = new Regex(@"^[a-zA-Z][a-zA-Z]\d-\d{7}$");
                Regex checkLaser2 = new Regex(@"^[a-zA-Z][a-zA-Z]\d\d{7}\d\d$");
                Regex checkLaser3 = new Regex(@"^[a-zA-Z][a-zA-Z]\d-\d{7}-\d\d$");
                Regex checkLaser4 = new Regex(@"^[a-zA-Z][a-zA-Z]\d-\d{8}$");
                Regex checkLaser5 = new Regex(@"^[a-zA-Z][a-zA-Z]\d{2}$");

                var currentLaserId = newLaserId;

                bool isLaserId = checkLaser.IsMatch(currentLaserId);
                bool isLaserId1 = checkLaser1.IsMatch(currentLaserId);
                bool isLaserId2 = checkLaser2.IsMatch(currentLaserId);
                bool isLaserId3 = checkLaser3.IsMatch(currentLaserId);
                bool isLaserId4 = checkLaser4.IsMatch(currentLaserId);
                bool isLaserId5 = checkLaser5.IsMatch(currentLaserId);
                // The finished dashed form is checked first and returned as typed.
                if (isLaserId3 == true)
                {
                    string laser = currentLaserId;
                    string status = "go";
                    string[] resultArray = { laser, status };
                    return resultArray;
                }

                if (isLaserId2 == true)
                {
                    // The twelve undashed characters are split 3/7/2, so "AB1123456789" becomes
                    // "AB1-1234567-89" with status "go".
                    string firstLaser = currentLaserId.Substring(0, 3);
                    string secondLaser = currentLaserId.Substring(3, 7);
                    string laser3 = currentLaserId.Substring(10, 2);

                    string laser = firstLaser + '-' + secondLaser + '-' + laser3;
                    string status = "go";
                    string[] resultArray = { laser, status };
                    return resultArray;
                }
                if (isLaserId1 == true)
                {
                    // A first part plus seven digits gets a trailing dash: "AB1-1234567" becomes
                    // "AB1-1234567-".
                    string laser = currentLaserId = currentLaserId + '-';
                    string status = "ng";

                    string[] resultArray = { laser, status };
                    return resultArray;
                }
                // Two letters and a digit get a trailing dash: "AB1" becomes "AB1-".
                if (isLaserId == true)
                {
                    var laser = currentLaserId = currentLaserId + '-';
                    string status = "ng";

                    string[] resultArray = { laser, status };
                    return resultArray;
                }
                if (isLaserId4 == true)
                {
                    // An eighth digit after the first dash is moved behind a new dash:
                    // "AB1-12345678" becomes "AB1-1234567-8".
                    string firstLaser = currentLaserId.Substring(0, 11);
                    string secondLaser = currentLaserId.Substring(11, 1);

                    string laser = firstLaser + '-' + secondLaser;
                    string status = "ng";
                    string[] resultArray = { laser, status };
                    return resultArray;
                }
                if (isLaserId5 == true)
                {
                    // A second digit after the letters is moved behind a dash: "AB12" becomes
                    // "AB1-2".
                    string firstLaser = currentLaserId.Substring(0, 3);
                    string secondLaser = currentLaserId.Substring(3, 1);

                    string laser = firstLaser + '-' + secondLaser;
                    string status = "ng";
                    string[] resultArray = { laser, status };
                    return resultArray;
                }
            }
            string[] defaultArray = { newLaserId, "ng" };
            return defaultArray;
        }
    }
}
