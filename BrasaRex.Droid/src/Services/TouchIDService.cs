/*
 * Sets up and runs fingerprint login backed by the Android keystore. Once IsTouchIDEnabled passes,
 * SetupUserLogin creates an RSA signing key pair and an AES key, stores a hasLogin flag in private
 * shared preferences, and returns the Base64 public key. AuthenticateTouchID shows a dialog
 * fragment holding a cipher built on the AES key and awaits its TaskCompletionSource. On success
 * it signs 16 random bytes with the private key and returns the signature and the signed bytes as
 * Base64. IsEnrolledTouchIDChanged detects new fingerprint enrollment by trying to initialise that
 * cipher. All keystore work relies on the constructor having loaded the keystore.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware.Fingerprints;
using Android.OS;
using Android.Security.Keystore;
using AndroidX.Core.Hardware.Fingerprint;
using BrasaRex.Droid.Views.Fingerprint;
using Plugin.CurrentActivity;
using System;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Application = Android.App.Application;
using Javax.Security.Auth.X500;
using Javax.Crypto;
using Javax.Crypto.Spec;
using Javax.Security.Cert;
using Java.Security;
using Java.Security.Spec;
using BrasaRex.SAL;
using BrasaRex.Services;
using X = System.Convert;
using BrasaRex.Helpers;
using BrasaRex.DTO;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.TouchIDService))]
namespace BrasaRex.Droid.Services
{
    public class TouchIDService : ITouchIDService
    {

        public const string PACKAGE_NAME = "com.dalviro.syrorel";

        public const string KEYSTORE_NAME = "AndroidKeyStore";

        private const string REVALIDATE_FLAG_NAME = "revalidateTouchID";

        /// <summary>
        /// Parameters of the symmetric key that the fingerprint dialog's cipher uses.
        /// TRANSFORMATION joins to AES/CBC/PKCS7Padding, which must match the block mode and
        /// padding the key is generated with, since keystore keys only allow the modes and paddings
        /// set at creation.
        /// </summary>
        private static class FingerprintKeyGenParameters
        {
            public static readonly String KEY_ALGORITHM = "AES";
            public static readonly String BLOCK_MODE = "CBC";
            public static readonly String ENCRYPTION_PADDING = "PKCS7Padding";
            public static readonly String TRANSFORMATION = KEY_ALGORITHM + "/" + BLOCK_MODE + "/" + ENCRYPTION_PADDING;
            public static readonly int KEY_SIZE = 256;
            public static readonly String KEY_NAME = "com.dalviro.syrorel.Fingerprint_Key";
        }

        /// <summary>
        /// Parameters of the login signing key pair. Signing uses SHA512withRSA, which needs the
        /// SHA-512 digest and PKCS1 signature padding the key is generated with; a keystore key
        /// rejects any digest or padding it was not created for.
        /// </summary>
        private static class SyrorelAuthenKeyGenParameters
        {
            public static readonly String KEY_ALGORITHM = "RSA";
            public static readonly String BLOCK_MODE = "ECB";
            public static readonly String ENCRYPTION_PADDING = "PKCS1Padding";
            public static readonly String KEY_DIGEST = "SHA-512";
            public static readonly String SIGNATURE_PADDING = "PKCS1";
            public static readonly String SIGNATURE_ALGORITHM = "SHA512withRSA";
            public static readonly String TRANSFORMATION = KEY_ALGORITHM + "/" + BLOCK_MODE + "/" + ENCRYPTION_PADDING;
            public static readonly int KEY_SIZE = 2048;
            public static readonly String KEY_NAME = "com.dalviro.syrorel.Authen_key";
        }

        private readonly KeyguardManager keyguardManager;
        private static readonly string DIALOG_FRAGMENT_TAG = "fingerprint_auth_fragment";
        /// <summary>
        /// Holds the result of the most recent fingerprint dialog, set in AuthenticateTouchID.
        /// </summary>
        private FingerprintAuthenStatus resultFingerPrint;
        /// <summary>
        /// Stays null below API 26 or when IsEnableFingerPrintAndroid is off; RemoveUserLogin
        /// checks for null, but the key methods do not.
        /// </summary>
        private readonly KeyStore keystore;




        public TouchIDService()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

            FingerprintManagerCompat fingerprintManager = null;
            // The keystore is loaded only on API 26+; otherwise it stays null, and the key
            // methods that use it fail.
            if (PrinoMex.IsEnableFingerPrintAndroid)
            {
                fingerprintManager = FingerprintManagerCompat.From(activity);
            }
            // The keyguard manager is fetched on every API level; IsTouchIDEnabled uses it to
            // require a secure lock screen.
            this.keyguardManager = Application.Context.GetSystemService(Context.KeyguardService) as KeyguardManager;

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O && PrinoMex.IsEnableFingerPrintAndroid)
            {
                Application.Context.CheckSelfPermission(Android.Manifest.Permission.UseFingerprint);
                this.keystore = KeyStore.GetInstance(KEYSTORE_NAME);
                this.keystore.Load(null);
            }
        }

        /// <summary>
        /// Throws NotSupportedException when IsTouchIDEnabled is false. Generating under the fixed
        /// aliases replaces any keys from an earlier setup, so an earlier public key stops
        /// matching. Returns the Base64 X.509 encoding of the new public key, or "" when no
        /// certificate is found.
        /// </summary>
        public String SetupUserLogin()
        {
            if (!this.IsTouchIDEnabled())
            {
                throw new System.NotSupportedException("Touch ID not supported on this device!");
            }
            this.GenerateNewAuthenKeyPair();
            this.GenerateNewFingerprintKey();

            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

            var preferences = activity.GetSharedPreferences(PACKAGE_NAME, FileCreationMode.Private);
            var preferencesEdit = preferences.Edit();
            preferencesEdit.PutBoolean("hasLogin", true);
            // Commit writes synchronously, so the flag is stored before the public key is
            // returned.
            preferencesEdit.Commit();

            return this.GetAuthenPublicKey();
        }

        /// <summary>
        /// Returns false whenever IsEnableFingerPrintAndroid is off, regardless of the stored flag.
        /// </summary>
        public Boolean HasUsernameLoginWithTouchID()
        {
            if (!PrinoMex.IsEnableFingerPrintAndroid)
            {
                return false;
            }
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var preferences = activity.GetSharedPreferences(PACKAGE_NAME, FileCreationMode.Private);

            return preferences.GetBoolean("hasLogin", false);
        }

        /// <summary>
        /// True only when all of these hold: IsEnableFingerPrintAndroid is on, API 26 or above,
        /// UseFingerprint permission granted, hardware present, a secure lock screen set, and at
        /// least one fingerprint enrolled. The first failing check gives false.
        /// </summary>
        public Boolean IsTouchIDEnabled()
        {
            bool result = false;

            if (PrinoMex.IsEnableFingerPrintAndroid)
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
                    var fingerprintManager = FingerprintManagerCompat.From(activity);
                    if (Application.Context.CheckSelfPermission(
                           Android.Manifest.Permission.UseFingerprint) == Permission.Granted)
                    {
                        if (fingerprintManager.IsHardwareDetected)
                        {
                            if (keyguardManager.IsKeyguardSecure)
                            {
                                if (fingerprintManager.HasEnrolledFingerprints)
                                {
                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                }
                            }
                            else
                            {
                                result = false;
                            }
                        }
                        else
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            return result;

        }

        /// <summary>
        /// Deletes both key aliases when the keystore was loaded and sets hasLogin to false. The
        /// revalidate flag is removed only when the argument is true, its default, so callers can
        /// keep that flag across removal.
        /// </summary>
        public void RemoveUserLogin(bool removeFlagActivateNewTouchID = true)
        {
            if (this.keystore != null)
            {
                this.keystore.DeleteEntry(FingerprintKeyGenParameters.KEY_NAME);
                this.keystore.DeleteEntry(SyrorelAuthenKeyGenParameters.KEY_NAME);
            }
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var preferences = activity.GetSharedPreferences(PACKAGE_NAME, FileCreationMode.Private);
            var preferencesEdit = preferences.Edit();
            if (removeFlagActivateNewTouchID)
            {
                preferencesEdit.Remove(REVALIDATE_FLAG_NAME);
            }
            preferencesEdit.PutBoolean("hasLogin", false);
            preferencesEdit.Commit();
        }

        /// <summary>
        /// The cipher is created before the dialog is shown, so a key invalidated by new enrollment
        /// throws from here and no dialog appears.
        /// </summary>
        public async Task<UserTouchEntity> AuthenticateTouchID()
        {
            FingerprintApiDialogFragment newFragment = FingerprintApiDialogFragment.NewInstance();
            newFragment.Init(true);
            newFragment.CryptObjectHelper = this.GetCryptoObject();
            var trigger = new TaskCompletionSource<FingerprintAuthenStatus>();
            newFragment.Trigger = trigger;
            newFragment.Show(((Android.App.Activity)CrossCurrentActivity.Current.Activity).FragmentManager, DIALOG_FRAGMENT_TAG);

            // Completes when the dialog fragment sets a result on the trigger it was given.
            this.resultFingerPrint = await trigger.Task;

            UserTouchEntity result = new UserTouchEntity
            {
                IsSuccess = this.resultFingerPrint.Status
            };

            // A signature is requested only after success. GetLoginSignature returns an empty
            // entity on failure, so Signature can be null even when IsSuccess is true.
            if (resultFingerPrint.Status)
            {
                UserTouchEntity signature = this.GetLoginSignature();
                result.Signature = signature.Signature;
                result.SignatureData = signature.SignatureData;
            }
            return result;
        }

        public string GetBiometryType()
        {
            return "Fingerprint";
        }

        /// <summary>
        /// Returns true only when cipher initialisation throws KeyPermanentlyInvalidatedException,
        /// which happens once a fingerprint is enrolled after the key was made. Any other
        /// exception, such as a null keystore, gives false. A missing AES key is generated as a
        /// side effect.
        /// </summary>
        public bool IsEnrolledTouchIDChanged()
        {
            try
            {
                GetFingerprintCipher();

            }
            catch (Android.Security.Keystore.KeyPermanentlyInvalidatedException)
            {
                return true;
            }
            catch
            {
            }
            return false;
        }

        public void SetFlagRevalidateTouchID(bool revalidateTouchID)
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var preferences = activity.GetSharedPreferences(PACKAGE_NAME, FileCreationMode.Private);
            var preferencesEdit = preferences.Edit();
            preferencesEdit.PutBoolean(REVALIDATE_FLAG_NAME, revalidateTouchID);
            preferencesEdit.Commit();
        }

        /// <summary>
        /// Reads the flag from the same preferences file. On any exception it logs in a
        /// fire-and-forget task and returns false.
        /// </summary>
        public bool HasFlagRevalidateTouchID()
        {
            try
            {
                var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
                var preferences = activity.GetSharedPreferences(PACKAGE_NAME, FileCreationMode.Private);
                return preferences.GetBoolean(REVALIDATE_FLAG_NAME, false);
            }
            catch (Exception ex)
            {
                string logData = string.Format("HasFlagRevalidateTouchID error occurs : exception={0} : {1}",
                             ex.GetType().Name, ex);

                // The discarded task keeps the log call from blocking or throwing into this
                // method.
                _ = Task.Run(() => PrinoMex.Current.Connection.MobileLogException(logData, "LOGSLOGIN"));
                return false;
            }
        }

     

        //INTERNAL METHOD
        private IKey GetFingerprintKey()
        {
            if (!this.keystore.IsKeyEntry(FingerprintKeyGenParameters.KEY_NAME))
            {
                this.GenerateNewFingerprintKey();
            }
            return this.keystore.GetKey(FingerprintKeyGenParameters.KEY_NAME, null);
        }

        /// <summary>
        /// SetUserAuthenticationRequired means the key can be used only through a CryptoObject that
        /// a fingerprint has authenticated.
        /// </summary>
        private void GenerateNewFingerprintKey()
        {
            KeyGenerator keyGenerator = KeyGenerator.GetInstance(KeyProperties.KeyAlgorithmAes, KEYSTORE_NAME);
            KeyGenParameterSpec keyGenSpec =
                       new KeyGenParameterSpec.Builder(FingerprintKeyGenParameters.KEY_NAME, KeyStorePurpose.Encrypt | KeyStorePurpose.Decrypt)
                        .SetBlockModes(FingerprintKeyGenParameters.BLOCK_MODE)
                        .SetEncryptionPaddings(FingerprintKeyGenParameters.ENCRYPTION_PADDING)
                        .SetKeySize(FingerprintKeyGenParameters.KEY_SIZE)
                        .SetUserAuthenticationRequired(true)
                        // Invalidate the keys if the user has registered a new biometric
                        // credential, such as a new fingerprint. Can call this method only
                        // on Android 7.0 (API level 24) or higher. The variable
                        // "invalidatedByBiometricEnrollment" is true by default.
                        .SetInvalidatedByBiometricEnrollment(true)
                        .Build();

            keyGenerator.Init(keyGenSpec);
            keyGenerator.GenerateKey();
        }

        private FingerprintManagerCompat.CryptoObject GetCryptoObject()
        {
            // Wrapping the cipher lets the fingerprint dialog authenticate this particular cipher.
            return new FingerprintManagerCompat.CryptoObject(this.GetFingerprintCipher());
        }

        private Cipher GetFingerprintCipher()
        {
            Cipher cipher = Cipher.GetInstance(FingerprintKeyGenParameters.TRANSFORMATION);
            IKey key = this.GetFingerprintKey();
            // Encrypt mode lets Init run without a caller-supplied IV; the keystore supplies a
            // random one. Init is also where an invalidated key throws.
            cipher.Init(Javax.Crypto.CipherMode.EncryptMode, key);

            return cipher;
        }

        /// <summary>
        /// Returns 16 bytes from a cryptographic RNG, new on each call, so every login signature
        /// covers different data.
        /// </summary>
        private byte[] GetDataToSign()
        {
            byte[] salt = new byte[16];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(salt);
            }

            return salt;
        }

        /// <summary>
        /// The RSA key can sign only within 5 seconds of a successful user authentication. For
        /// example, if signing starts 6 seconds after the fingerprint succeeds, InitSign throws and
        /// GetLoginSignature returns an empty entity. The placeholder certificate subject is needed
        /// because the keystore stores the public key in a self-signed certificate, which
        /// GetAuthenPublicKey reads.
        /// </summary>
        private void GenerateNewAuthenKeyPair()
        {
            KeyPairGenerator keyPairGenerator = KeyPairGenerator.GetInstance(SyrorelAuthenKeyGenParameters.KEY_ALGORITHM, KEYSTORE_NAME);
            KeyGenParameterSpec keyGenParameterSpec = new KeyGenParameterSpec.Builder(SyrorelAuthenKeyGenParameters.KEY_NAME, KeyStorePurpose.Sign)
                                                        .SetCertificateSubject(new X500Principal("CN=unused"))
                                                        .SetDigests(SyrorelAuthenKeyGenParameters.KEY_DIGEST)
                                                        .SetBlockModes(SyrorelAuthenKeyGenParameters.BLOCK_MODE)
                                                        .SetEncryptionPaddings(SyrorelAuthenKeyGenParameters.ENCRYPTION_PADDING)
                                                        .SetSignaturePaddings(SyrorelAuthenKeyGenParameters.SIGNATURE_PADDING)
                                                        .SetKeySize(SyrorelAuthenKeyGenParameters.KEY_SIZE)
                                                        .SetUserAuthenticationValidityDurationSeconds(5)
                                                        .SetUserAuthenticationRequired(true)
                                                        .SetInvalidatedByBiometricEnrollment(true)
                                                        .Build();
            keyPairGenerator.Initialize(keyGenParameterSpec);
            keyPairGenerator.GenerateKeyPair();
        }

        private String GetAuthenPublicKey()
        {
            // Reads the public key from the self-signed certificate stored with the key pair.
            var cert = this.keystore.GetCertificate(SyrorelAuthenKeyGenParameters.KEY_NAME);
            if (cert != null && cert.PublicKey != null)
            {
                return X.ToBase64String(cert.PublicKey.GetEncoded());
            }
            return "";

        }

        /// <summary>
        /// Signs fresh random bytes with the private key and returns both as Base64. When the entry
        /// is missing, is not a private key entry, or signing throws, it returns a UserTouchEntity
        /// with no signature.
        /// </summary>
        private UserTouchEntity GetLoginSignature()
        {
            try
            {
                KeyStore.PrivateKeyEntry privateKeyEntry = this.keystore.GetEntry(SyrorelAuthenKeyGenParameters.KEY_NAME, null) as KeyStore.PrivateKeyEntry;
                if (privateKeyEntry != null)
                {
                    Java.Security.Signature signature = Java.Security.Signature.GetInstance(SyrorelAuthenKeyGenParameters.SIGNATURE_ALGORITHM);
                    signature.InitSign(privateKeyEntry.PrivateKey);
                    byte[] dataToSign = this.GetDataToSign();
                    signature.Update(dataToSign);

                    return new UserTouchEntity
                    {
                        Signature = X.ToBase64String(signature.Sign()),
                        SignatureData = X.ToBase64String(dataToSign)
                    };

                }
            }
            catch (Exception)
            {

            }
            return new UserTouchEntity();
        }



    }

    /// <summary>
    /// Result reported by the fingerprint dialog through the trigger; only Status is read in this
    /// service.
    /// </summary>
    public class FingerprintAuthenStatus
    {
        public bool Status { get; set; }
        public FingerprintState FingerprintStatus { get; set; }
    }
}
