/*
 * Collects a laser ID for debenture registration, enables Next once the ID is full length and
 * passes a check, then validates it remotely and routes to the next page. Each edit goes through
 * the LaserID setter, which reformats the text into the XXX-XXXXXXX-XX pattern with GetMaskText
 * and then calls CheckLaserIdAndUpdateUI to toggle the icon and button. Pressing Next strips the
 * dashes, lowercases the ID, and runs the DOPA validation and then the suitability lookup off the
 * UI thread. It shows alerts or pushes error, result or assessment pages depending on the returned
 * codes. The customer entity given to the constructor supplies the identity fields and is passed
 * on to later pages.
 */
using FENLAREX.SYROREL.DTO.DebentureCustInfo;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDIDExistingCasa;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureRegisterLaserIDPage : ContentPage
    {
        private static readonly string PageTag = "DebentureRegisterLaserIDPage";

        private DebentureCustInfoEntity _infoEntity;

        private string laserID;

        readonly CheckLaserId checkLaserId = new CheckLaserId();
        public string LaserID
        {
            get
            {
                return laserID;
            }
            set
            {
                // value is the raw new text despite the name oldID, while temp holds the previous
                // formatted ID, so the check sees both the before and after text.
                string oldID = value;
                string temp = laserID;
                laserID = GetMaskText(laserID, value,
                    (ch) => (ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z'),
                    "XXX-XXXXXXX-XX", 'X');
                OnPropertyChanged("LaserID");
                CheckLaserIdAndUpdateUI(temp ?? "", oldID ?? "");
            }
        }

        private void CheckLaserIdAndUpdateUI(string oldLaserId, string newLaserId)
        {
            // 14 is the full mask length (12 characters plus two dashes); any shorter ID keeps
            // Next disabled without consulting the checker.
            if (LaserID is null || LaserID.Length != 14)
            {
                txtLaser.IsVisibleIcon = false;
                btnNext.IsEnabled = false;
                return;
            }
            // The second element of the array returned by CheckLaser must equal "go" for the ID to
            // be accepted.
            if (checkLaserId.CheckLaser(oldLaserId, newLaserId)[1].Equals("go"))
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

        public DebentureRegisterLaserIDPage(DebentureCustInfoEntity custInfoEntity)
		{
            _infoEntity = custInfoEntity;
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            txtLaser.IsVisibleIcon = false;

            txtLaser.PlaceHolder = "JC0-1234567-89";
            // Matches the 14-character mask pattern, so the box cannot take more than one
            // formatted ID.
            txtLaser.MaxLength = 14;
            txtLaser.txtBoxData.Style = (Application.Current.Resources["Style-Label-MainBodyMedium"] as Style);
            txtLaser.IconImage2Tapped += (sender, e) => DisplayAlert("", NDIDResources.personalinfo_laserid_info, StringResources.button_ok);

            btnNext.IsEnabled = false;
            // Binding to the page itself lets its markup resolve against the page's own
            // properties.
            BindingContext = this;
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            ExtentionStaticClass.PopPage(this);
        }

        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            Custom.FullWaitingSign.ShowWaitingSign(this);
            try
            {
                // The server receives only the 12 alphanumeric characters, lowercased, e.g.
                // "JC0-1234567-89" becomes "jc0123456789".
                var loweredLaserID = RemoveChar(LaserID, '-').ToLower();
                var validateResult = await Task.Run(() => PrinoMex.Current.Connection.ValidateRegisterDOPA(_infoEntity.Citizen_ID, _infoEntity.First_Name, _infoEntity.Last_Name, _infoEntity.Date_Of_Birth.ToString("dd/MM/yyyy"), loweredLaserID));

                // For this code and M0563, Cancel makes DisplayAlert return false and leaves for
                // the overview page, while OK keeps the user here to edit the ID.
                if (validateResult.ErrorCode == "M0385")
                {
                    var resultPage = await DisplayAlert(RegisterResources.ErrorAlertMessage, validateResult.ErrorMessage, RegisterResources.OK, RegisterResources.CANCEL);

                    if (resultPage == false)
                        NavigationUtils.GoToOverviewPage();
                    return;
                }

                if (validateResult.ErrorCode == "M0563")
                {
                    var resultPage = await DisplayAlert(RegisterResources.ErrorAlertMessage, validateResult.ErrorMessage, RegisterResources.OK, RegisterResources.CANCEL);
                    if (resultPage == false)
                        NavigationUtils.GoToOverviewPage();
                    return;
                }

                if (validateResult.IsError())
                {
                    // The server decides between a dedicated failure page carrying its message and
                    // a generic error dialog.
                    if (validateResult.IsUnsuccessPage == true)
                    {
                        var unsuccessModel = new ResultEntity();

                        unsuccessModel.ErrorMessage = validateResult.ErrorMessage;

                        var debenture_validateDOPAUnsuccess = new DebentureDOPAUnsuccessPage(unsuccessModel);

                        await Navigation.PushAsync(debenture_validateDOPAUnsuccess);
                    }
                    else
                    {
                        ErrorUtils.ShowErrorDialog(this, validateResult);
                    }
                    return;
                }

                var getCasaResult = await Task.Run(() =>  PrinoMex.Current.Connection.GetCustSuitInfo());

                if (getCasaResult.ErrorCode == "M0492")
                {
                    var resultPage = await DisplayAlert(RegisterResources.ErrorAlertMessage, getCasaResult.ErrorMessage, RegisterResources.OK, RegisterResources.CANCEL);
                    if (resultPage == false)
                        NavigationUtils.GoToOverviewPage();
                    return;
                }

                // M0144 is not treated as a failure here; flow continues to the custName check as
                // if the lookup succeeded.
                if (getCasaResult.IsError() && getCasaResult.ErrorCode != "M0144")
                {
                    ErrorUtils.ShowErrorDialog(this, getCasaResult);
                    return;
                }


                // A customer name means a suitability result already exists, so the assessment is
                // skipped and the result page opens instead.
                if (getCasaResult.custName != null)
                {
                    await Navigation.PushAsync(new DebentureRegistrationSuitResultPage(getCasaResult, _infoEntity, true));
                    return;
                }

                await Navigation.PushAsync(new DebentureRegistrationSuitAssessmentPage(_infoEntity));
            }
            catch (Exception ex)
            {
                Custom.FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Rebuilds the masked text from scratch on each edit instead of patching it, so pasted or
        /// mixed input is normalised in one pass.
        /// </summary>
        private string GetMaskText(string oldText, string newText, Predicate<char> isValidChar, string maskPattern, char charInMask = 'X', bool addDelimiterAtTheEnd = true)
        {
            if (newText == null)
                return null;

            // Keeps only the delimiter characters of the pattern, here the two dashes.
            char[] mask = RemoveChar(maskPattern, charInMask).ToCharArray();

            // On deletion the filtered text is returned without reformatting, so backspace can
            // remove a trailing dash instead of having it re-added.
            var isDelete = oldText != null && oldText.Length > newText.Length;

            StringBuilder result = new StringBuilder();

            StringBuilder pureText = null;
            if (!isDelete)
                pureText = new StringBuilder();

            foreach (var ch in newText)
            {
                // Characters that are neither valid nor delimiters are dropped; delimiters stay in
                // result but are left out of pureText.
                if (isValidChar(ch) || mask.Contains(ch))
                {
                    result.Append(ch);
                    if (!mask.Contains(ch) && !isDelete)
                        pureText.Append(ch);
                }
            }

            string newMaskedText = result.ToString();

            if (oldText == newMaskedText)
                return newMaskedText;

            if (!isDelete)
            {
                result.Clear();
                var pureTextStr = pureText.ToString();
                // j walks the pure characters and i counts inserted delimiters, so j + i is the
                // position in the pattern; input beyond the pattern length is dropped. Example:
                // "JC01" gives J, C, 0, then pattern[3] is '-', so "-" is added before 1, giving
                // "JC0-1".
                for (int i = 0, j = 0; j < pureTextStr.Length && (j + i) < maskPattern.Length; j++)
                {
                    char pureCharOnText = pureTextStr[j];
                    char maskCharInDefinedPattern = maskPattern[j + i];
                    if (charInMask != maskCharInDefinedPattern)
                    {
                        result.Append(maskCharInDefinedPattern);
                        i++;
                    }
                    result.Append(pureCharOnText);
                }

                // Appends the next delimiter as soon as a group is full, e.g. "JC0" has length 3
                // and pattern[3] is '-', so the result becomes "JC0-".
                if (addDelimiterAtTheEnd)
                {
                    var resultLen = result.Length;
                    if ((maskPattern.Length) > resultLen && maskPattern[resultLen] != charInMask)
                    {
                        result.Append(maskPattern[resultLen]);
                    }
                }

                newMaskedText = result.ToString();
            }
            return newMaskedText;
        }
        /// <summary>
        /// Copies every character not in the removal set into a buffer sized to the input and
        /// returns only the filled part; null input returns null.
        /// </summary>
        private string RemoveChar(string value, params char[] allCharToRemove)
        {
            if (value == null)
                return null;

            int valLen = value.Length;
            char[] result = new char[valLen];
            int indexOfResultArr = 0;
            for (int i = 0; i < valLen; i++)
            {
                char charInVal = value[i];
                if (Array.IndexOf(allCharToRemove, charInVal) == -1)
                {
                    result[indexOfResultArr++] = charInVal;
                }
            }
            return new string(result, 0, indexOfResultArr);
        }

        
        private void txtLaser_IconImage2Tapped(object sender, TappedEventArgs e)
        {
            
        }
    }
}
