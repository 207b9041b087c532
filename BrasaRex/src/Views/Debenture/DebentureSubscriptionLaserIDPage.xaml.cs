/*
 * Collects a laser ID in the masked form XXX-XXXXXXX-XX and submits it for validation. Each
 * assignment to LaserID reformats the text through GetMaskText, raises PropertyChanged, then calls
 * CheckLaserIdAndUpdateUI, which enables the Next button and shows the field icon only when the
 * masked text is 14 characters long and CheckLaser answers "go". Pressing Next strips the dashes
 * and lowercases the ID, then sends it on a background task. Depending on the response it shows an
 * error, opens the unsuccess page or moves on to the result page.
 */
using System;
using System.Text;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDIDExistingCasa;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureSubscriptionLaserIDPage : ContentPage {
        private static readonly string PageTag = nameof(DebentureSubscriptionLaserIDPage);

        #region Field
        /// <summary>
        /// Holds the masked text, dashes included, as produced by GetMaskText.
        /// </summary>
        private string laserID;
        private readonly CheckLaserId checkLaserId = new CheckLaserId();

        public string LaserID{
            get => laserID;
            set {
                // newValue is the raw text as typed, not the masked result. It and the previous
                // masked value are what the checker receives.
                var newValue = value ?? string.Empty;
                var oldValue = laserID ?? string.Empty;

                // The previous stored value is passed in so GetMaskText can tell typing from
                // deleting. Only ASCII letters, digits and the dash survive.
                laserID = GetMaskText(laserID, value, ch => (ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z'), "XXX-XXXXXXX-XX", 'X');
                OnPropertyChanged(nameof(LaserID));
                
                CheckLaserIdAndUpdateUI(oldValue, newValue);
            }
        }

        #endregion

        #region Constructor

        public DebentureSubscriptionLaserIDPage() {
            this.InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            txtLaser.IsVisibleIcon = false;
            txtLaser.PlaceHolder = "JC0-1234567-89";
            // MaxLength of 14 equals the length of the full mask pattern.
            txtLaser.MaxLength = 14;
            txtLaser.txtBoxData.Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"];
            txtLaser.IconImage2Tapped += (sender, e) => {
                DisplayAlert("", NDIDResources.personalinfo_laserid_info, StringResources.button_ok);
            };
            // Stays disabled until CheckLaserIdAndUpdateUI accepts a complete ID.
            btnNext.IsEnabled = false;
            // The page is its own binding context, so any binding on it resolves against its own
            // properties, such as LaserID.
            this.BindingContext = this;

        }
        #endregion

        #region Event
        private void btnBack_Clicked(object sender, EventArgs e) {
            this.PopPage();
        }

        private async void btnNext_Clicked(object sender, EventArgs e) {
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                /* Create Requset */
                var loweredLaserID = RemoveChar(LaserID, '-').ToLower();

                /* Send Requset */
                var result = await Task.Run(() => {
                    // The blocking connection call runs off the UI thread. The ID sent is LaserID
                    // with the dashes removed and lowercased, so "JC0-1234567-89" becomes
                    // "jc0123456789".
                    return PrinoMex.Current.Connection.DebentureValidateLaserIDCard(loweredLaserID);
                });

                if (result == null || result.IsError())
                {
                    // A null result shows the unexpected error message; otherwise IsUnsuccessPage
                    // decides between the unsuccess page and the error dialog.
                    if (result == null)
                    {
                        DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                    }
                    else if (result.IsUnsuccessPage == true)
                    {
                        // Only the error message is carried into a new ResultEntity for the
                        // unsuccess page.
                        var resultError = new ResultEntity();
                        resultError.ErrorMessage = result.ErrorMessage;
                        await Navigation.PushAsync(new DebentureDOPAUnsuccessPage(resultError));
                    }
                    else
                    {
                        ErrorUtils.ShowErrorDialog(this, result);
                    }
                }
                else if(!result.Result)
                {
                    // A response that is not an error but whose Result is false is still shown as
                    // the unexpected error.
                    DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                }
                else
                {
                    await Navigation.PushAsync(new DebentureLaserIDResultPage());
                }

            }
            catch (Exception ex) {
                DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
            }
            // Placed after the try/catch, so the waiting sign is removed whether the call returns
            // or throws.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void txtLaser_IconImage2Tapped(object sender, TappedEventArgs e) {
        }

        #endregion

        #region Method

        /// <summary>
        /// Returns null for null input. When text was deleted, it only filters out invalid
        /// characters, so that a trailing delimiter is not re-added and backspace can pass it. When
        /// text was inserted, it rebuilds the text from the non-delimiter characters, placing each
        /// mask delimiter at its position and cutting at the mask length.
        /// </summary>
        private string GetMaskText( string oldText, string newText, Predicate<char> isValidChar, string maskPattern, char charInMask = 'X', bool addDelimiterAtTheEnd = true)
        {
            if (newText == null)
            {
                return null;
            }

            /*Trim*/
            char[] allCharInMaskPattern = RemoveChar(maskPattern, charInMask).ToCharArray();

            /*Check condition suddenly press back space in a lot time*/
            bool isBackSpace = oldText != null && oldText.Length > newText.Length;


            /*Create StringBuilder*/
            StringBuilder rawTextBuilder = new StringBuilder();

            /*ถ้าเป็นการลบ character ออก จะไม่ต้องทำการ Append ข้อมูลเดิมเข้าไปอีก*/
            StringBuilder oldRawTextBuilder = null;
            // Only needed on insertion. It gathers the valid characters without delimiters, which
            // the mask is rebuilt from.
            if (!isBackSpace)
            {
                oldRawTextBuilder = new StringBuilder();
            }

            string rawText;

            /*Search all character*/
            foreach (var item in newText)
            {
                /*Check valid char, if valid Append into string builder*/
                if (isValidChar(item) || allCharInMaskPattern.Contains(item))
                {
                    rawTextBuilder.Append(item);

                    /*old string append is ok but must be not delete item and not masking character*/
                    if (!allCharInMaskPattern.Contains(item) && !isBackSpace)
                    {
                        oldRawTextBuilder.Append(item);
                    }
                }
            }

            /*Convert Raw Text from String Builder to string and save it*/
            rawText = rawTextBuilder.ToString();

            /*in case oldText is equal rawText skip mask process*/
            if (oldText == rawText)
            {
                // Filtering changed nothing relative to the stored text, so the text is returned
                // as it is.
                return rawText;
            }

            /*Do mask process*/
            if (!isBackSpace)
            {
                rawTextBuilder.Clear();

                var oldRawText = oldRawTextBuilder.ToString();
                // The pattern is indexed by rawIndex plus the delimiters emitted so far. With
                // "JC01", index 3 meets '-' in the pattern, so '-' and then '1' are appended,
                // giving "JC0-1". Characters past the 14th pattern position are dropped.
                for (int rawIndex = 0, maskIndex = 0; rawIndex < oldRawText.Length && rawIndex + maskIndex < maskPattern.Length; rawIndex++)
                {
                    var ch = oldRawText[rawIndex];

                    /*get will add character in maskPattern pos*/
                    var willCheckMaskChar = maskPattern[rawIndex + maskIndex];

                    /**
                      * Map newText with maskPattern
                      */
                    if (charInMask != willCheckMaskChar)
                    {
                        rawTextBuilder.Append(willCheckMaskChar);
                        maskIndex++; /*add maskIndex when append*/
                    }

                    rawTextBuilder.Append(ch);
                }

                // A delimiter due right after the last character is appended at once, so "JC0"
                // becomes "JC0-".
                if (addDelimiterAtTheEnd)
                {
                    int maskIndex = rawTextBuilder.Length;
                    if (maskPattern.Length > maskIndex && 
                        maskPattern[maskIndex] != charInMask)
                    {
                        rawTextBuilder.Append(maskPattern[maskIndex]);
                    }
                }
                rawText = rawTextBuilder.ToString();
            }
            

            return rawText;
        }

        /// <summary>
        /// Copies each character not in allCharToRemove into a buffer and returns only the filled
        /// part. Null input gives null.
        /// </summary>
        private string RemoveChar(string value, params char[] allCharToRemove) {
            if (value == null)
                return null;
            int length = value.Length;
            char[] chArray = new char[length];
            int index1 = 0;
            for (int index2 = 0; index2 < length; ++index2) {
                char ch = value[index2];
                if (Array.IndexOf<char>(allCharToRemove, ch) == -1)
                    chArray[index1++] = ch;
            }
            return new string(chArray, 0, index1);
        }

        private void CheckLaserIdAndUpdateUI(string oldLaserId, string newLaserId)
        {
            // A length of 14 means every mask position is filled.
            if (this.laserID != null && this.laserID.Length == 14)
            {
                var laserCheckResult = checkLaserId.CheckLaser(oldLaserId, newLaserId);
                // The second element of CheckLaser's result decides the state. "go" shows the icon
                // and enables Next, and anything else hides and disables them.
                if (laserCheckResult[1].Equals("go"))
                {
                    txtLaser.IsVisibleIcon = true;
                    btnNext.IsEnabled = true;
                }
                else
                {
                    txtLaser.IsVisibleIcon = false;
                    btnNext.IsEnabled = false;
                }
            }
            else
            {
                txtLaser.IsVisibleIcon = false;
                btnNext.IsEnabled = false;
            }
        }

        #endregion
    }
}
