/*
 * Keeps the signed-in user's identity (last user, customer hash, device GUID and dynamic token) in
 * a process-wide singleton backed by the secure data service. Init must run once before Current is
 * read: it first copies older values out of Application.Current.Properties into secure storage,
 * then loads all four values into memory, blocking the caller for both. Setters update the
 * in-memory property first and then persist it, checking each save by reading the value back. The
 * last user is stored AES-encrypted and decrypted on every read of LastUser.
 */
using Newtonsoft.Json.Serialization;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.SAL
{
    public sealed class SyrorelIdentity
    {
        /// <summary>
        /// Set only by Init, which refuses to run twice, so one instance serves the whole process.
        /// </summary>
        private static SyrorelIdentity current;
        public static SyrorelIdentity Current
        {
            get
            {
                if (current == null)
                {
                    throw ErrorUtils.LogExceptionToDebugConsole(new Exception("SyrorelIdentityInfo must be initialized before it can be used"));
                }
                return current;
            }
        }

		/// <summary>
		/// Number of save attempts SaveSecurePropertyAsync makes before it reports failure.
		/// </summary>
		private const int DefaultMaxRetry = 5;
		const string KeyLastUser = "lastuser";
        const string KeyCustIdMd5 = "custidmd5";
        const string KeyMyDeviceGuid = "mydeviceguid";
        const string keyDynamicToken = "kmadynamictoken";
        const string KeyIsAppDataMigrated = "isappdatamigrated";

		/// <summary>
		/// Pairs a secure-storage key with an optional function that derives that key's value from
		/// the migrated app-data value.
		/// </summary>
		class SecureDataMigrationObject
		{
			public string SecureDataKey { get; set; }
			public Func<string, string> ValueConverter { get; set; }
		}

		/// <summary>
		/// Deletes every stored key, including the migration flag, so the next Init repeats the
		/// migration; the in-memory Current instance keeps its values.
		/// </summary>
		public static async Task ClearAll()
        {
			await SaveSecurePropertyAsync(KeyIsAppDataMigrated, null).ConfigureAwait(false);
			await SaveSecurePropertyAsync(KeyLastUser, null).ConfigureAwait(false);
            await SaveSecurePropertyAsync(KeyCustIdMd5, null).ConfigureAwait(false);
            await SaveSecurePropertyAsync(KeyMyDeviceGuid, null).ConfigureAwait(false);
            await SaveSecurePropertyAsync(keyDynamicToken, null).ConfigureAwait(false);
        }

        /// <summary>
        /// A non-empty value is saved up to saveRetry times and counts as saved only when a
        /// read-back returns the same string; with the default of 5, five failed writes or
        /// mismatched reads return false, and a saveRetry of 0 returns false at once. An empty
        /// value deletes the key instead, and any exception becomes false.
        /// </summary>
        private static async Task<bool> SaveSecurePropertyAsync(string propertyName, string val, int saveRetry = DefaultMaxRetry, bool rereadSaveValue = true)
        {
			if (propertyName.IsNullOrEmpty())
            {
                return false;
            }
			try
            {
				if (val.IsNullOrEmpty() == false)
                {
					for(int i=0;i<saveRetry; i++) //retry save
                    {
						if (await DependencyService.Get<ISecureDataService>().Save(propertyName, val).ConfigureAwait(false))
                        {
							if (rereadSaveValue)
                            {
								if (await DependencyService.Get<ISecureDataService>().Get(propertyName).ConfigureAwait(false) == val)
                                {
									return true; //saved
								}
							}
							else
                            {
								return true; //accept saved
							}
						} //retry save
					}
					return false; //return failed saved.
				}
				else
				{
					return DependencyService.Get<ISecureDataService>().Delete(propertyName);
                }
			}
			catch (Exception)
            {
				return false;
            }
        }

        /// <summary>
        /// Yields "" for an empty key or any exception, so callers cannot tell a missing value from
        /// a failed read.
        /// </summary>
        private static async Task<string> GetSecurePropertyAsync(string propertyName)
        {
			if (propertyName.IsNullOrEmpty())
            {
                return "";
            }
			try
            {
				return await DependencyService.Get<ISecureDataService>().Get(propertyName).ConfigureAwait(false);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Each target key is filled only if secure storage has nothing for it yet, so existing
        /// secure values win. The app-data entry is set to null whether or not it held a value.
        /// Example: app data lastuser "u1" with an empty secure store saves "u1" under lastuser and
        /// the converter's result under custidmd5.
        /// </summary>
        private static async Task MigrateAppDataToSecureDataAsync(string appDataKey, SecureDataMigrationObject[] secureDataMigrations)
        {
            if (Application.Current.Properties.ContainsKey(appDataKey))
            {
                string appDataValue = (string)Application.Current.Properties[appDataKey];

                if (appDataValue.IsNullOrEmpty() == false)
                {
                    foreach (var secDataMigrationObj in secureDataMigrations)
                    {
                        var secDataKey = secDataMigrationObj.SecureDataKey;
                        var converter = secDataMigrationObj.ValueConverter;

                        if ((await GetSecurePropertyAsync(secDataKey).ConfigureAwait(false)).IsNullOrEmpty())
                        {
                            if (converter == null)
                            {
                                await SaveSecurePropertyAsync(secDataKey, appDataValue).ConfigureAwait(false);
                            }
                            else
                            {
                                await SaveSecurePropertyAsync(secDataKey, converter(appDataValue)).ConfigureAwait(false);
                            }
                        }
                    }
                }
                Application.Current.Properties[appDataKey] = null; //remove from app data
            }
        }

        /// <summary>
        /// Decrypts on every read, so callers see plain text while _lastUser holds the Base64
        /// ciphertext.
        /// </summary>
        public string LastUser
        {
            get
            {
                return DecryptName(_lastUser);
            }
        }
        public string CustIdMd5 { get; private set; }
        public string MyDeviceGuid { get; private set; }
        public string DynamicToken { get; private set; }

        /// <summary>
        /// Encrypted form of the last user, the same string that is written to secure storage.
        /// </summary>
        private string _lastUser;

        SyrorelIdentity()
        {
        }

        /// <summary>
        /// Migration runs before loading so that the values it copies are the ones LoadSecureData
        /// reads.
        /// </summary>
        public static void Init()
        {
            if (current != null)
            {
                throw ErrorUtils.LogExceptionToDebugConsole(new Exception("SyrorelIdentityInfo already initialized!"));
            }
            current = new SyrorelIdentity();

            //* load secure data
			current.MigrateAppDataToSecureData();
            current.LoadSecureData();
		}

		/// <summary>
		/// Runs inside Task.Run and blocks on the result, so the awaits do not resume on the
		/// caller's synchronization context. The flag value "1" makes later launches skip the copy.
		/// </summary>
		private void MigrateAppDataToSecureData()
        {
            Task.Run(async () =>
            {
                if (!string.Equals(await GetSecurePropertyAsync(KeyIsAppDataMigrated).ConfigureAwait(false), "1", StringComparison.OrdinalIgnoreCase))
                {
					await MigrateAppDataToSecureDataAsync(KeyLastUser,
						new[]{
							new SecureDataMigrationObject{  SecureDataKey = KeyLastUser },
							new SecureDataMigrationObject{  SecureDataKey = KeyCustIdMd5,
								ValueConverter = (lastUser) => { return lastUser.ToCustMD5(); }
							}
						}).ConfigureAwait(false);

					await MigrateAppDataToSecureDataAsync(KeyMyDeviceGuid,
						new[]{
							new SecureDataMigrationObject{ SecureDataKey = KeyMyDeviceGuid }
						}
					).ConfigureAwait(false);

					SaveSecurePropertyAsync(KeyIsAppDataMigrated, "1");
					// SavePropertiesAsync is started on the main thread so that the cleared
					// app-data entries are persisted.
					Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            Application.Current.SavePropertiesAsync();
                        }
                        catch { }
                    });
                }
            }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// All four reads start before any is awaited, so they run concurrently; the caller is
        /// blocked until every value is assigned.
        /// </summary>
        private void LoadSecureData()
        {
            Task.Run(async () =>
            {
                var lastuserTask = GetSecurePropertyAsync(KeyLastUser);
                var CustIdMd5Task = GetSecurePropertyAsync(KeyCustIdMd5);
                var myDeviceGuidTask = GetSecurePropertyAsync(KeyMyDeviceGuid);
                var dynamicTokenTask = GetSecurePropertyAsync(keyDynamicToken);


                _lastUser = await lastuserTask.ConfigureAwait(false);
                CustIdMd5 = await CustIdMd5Task.ConfigureAwait(false);
                MyDeviceGuid = await myDeviceGuidTask.ConfigureAwait(false);
                DynamicToken = await dynamicTokenTask.ConfigureAwait(false);
            }).GetAwaiter().GetResult();
        }
        private static readonly byte[] EncryptKey = Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");
        private static readonly byte[] InitialVector = Encoding.UTF8.GetBytes("IV_PLACEHOLDER16");

        /// <summary>
        /// Saves the four values in order and stops at the first failure. Values saved before the
        /// failure stay stored, and the in-memory property of the failed value already holds the
        /// new one.
        /// </summary>
        public async Task<bool> SetUserOnDevice(string custId, string custMd5, string deviceGuid, string dynamicToken)
        {
            bool success = await SetCustIdMd5(custMd5).ConfigureAwait(false);
            if (success) { success = await SetLastUser(custId).ConfigureAwait(false); }
            if (success) { success = await SetMyDeviceGuid(deviceGuid).ConfigureAwait(false); }
            if (success) { success = await SetDynamicToken(dynamicToken).ConfigureAwait(false); }
            return success;
        }

        /// <summary>
        /// Each removal runs even if an earlier one fails, because their results are ignored.
        /// </summary>
        public async Task ClearLoginUser()
        {
            await RemoveLastUser().ConfigureAwait(false);
            await RemoveCustIdMd5().ConfigureAwait(false);
            await RemoveMyDeviceGuid().ConfigureAwait(false);
            await RemoveDynamicToken().ConfigureAwait(false);
        }

        /// <summary>
        /// Null or empty input throws; removal has its own method. An unchanged value returns true
        /// without touching storage.
        /// </summary>
        public Task<bool> SetDynamicToken(string dynamicToken)
        {
            if (dynamicToken.IsNullOrEmpty())
            {
                throw ErrorUtils.LogExceptionToDebugConsole(new ArgumentNullException("Can't set DynamicToken to null or empty by this method. (To Remove DynamicToken, use RemoveDynamicToken method.)"));
            }
            if (DynamicToken == dynamicToken)
            {
                return Task.FromResult(true);
            }
            DynamicToken = dynamicToken;
            return SaveSecurePropertyAsync(keyDynamicToken, DynamicToken);
        }

        Task<bool> SetCustIdMd5(string custIdMd5)
        {
            if (custIdMd5.IsNullOrEmpty())
            {
                throw ErrorUtils.LogExceptionToDebugConsole(new ArgumentNullException("Can't set CustIdMd5 to null or empty by this method. (To Remove CustIdMd5, use RemoveCustIdMd5 method.)"));
            }
            if (CustIdMd5 == custIdMd5)
            {
                return Task.FromResult(true);
            }
            CustIdMd5 = custIdMd5;
            return SaveSecurePropertyAsync(KeyCustIdMd5, CustIdMd5);
        }

        /// <summary>
        /// Outside production builds the removal is logged through PrinoMex with the
        /// caller-supplied flow tag.
        /// </summary>
        Task<bool> RemoveCustIdMd5(string flowRemoveCustIdMd5 = "SyrorelSetting.cs-RemoveCustIdMd5")
        {
            if (!PrinoMex.IsProductionBuild)
            {
                PrinoMex.Current.Connection.MobileLogException("CustIdMd5 is set to null. flowRemoveCustIdMd5=" + flowRemoveCustIdMd5);
            }
            CustIdMd5 = null;
            return SaveSecurePropertyAsync(KeyCustIdMd5, CustIdMd5);
        }

        /// <summary>
        /// The comparison uses the decrypted LastUser against the plain argument, while the stored
        /// value is the encrypted form.
        /// </summary>
        private Task<bool> SetLastUser(string lastuser)
        {
            if (lastuser.IsNullOrEmpty())
            {
                throw ErrorUtils.LogExceptionToDebugConsole(new ArgumentNullException("Can't set Lastuser to null or empty by this method. (To Remove LastUser, use RemoveLastUser method.)"));
            }
            if (LastUser == lastuser)
            {
                return Task.FromResult(true);
            }
            string encryptedLastUser = EncryptLastUsername(lastuser);

            _lastUser = encryptedLastUser;
            return SaveSecurePropertyAsync(KeyLastUser, _lastUser);
        }

        /// <summary>
        /// DecryptName hands a null field back as null, both on its early return and in its catch,
        /// so this always saves null and takes the delete branch.
        /// </summary>
        private Task<bool> RemoveLastUser()
        {
            _lastUser = null;
            return SaveSecurePropertyAsync(KeyLastUser, LastUser);
        }

        Task<bool> SetMyDeviceGuid(string guid)
        {
            if (guid.IsNullOrEmpty())
            {
                throw ErrorUtils.LogExceptionToDebugConsole(new ArgumentNullException("Can't set MyDeviceGuid to null or empty by this method. (To Remove MyDeviceGuid, use RemoveMyDeviceGuid method.)"));
            }
            if (MyDeviceGuid == guid)
            {
                return Task.FromResult(true);
            }
            MyDeviceGuid = guid;
            return SaveSecurePropertyAsync(KeyMyDeviceGuid, MyDeviceGuid);
        }

        Task<bool> RemoveMyDeviceGuid()
        {
            MyDeviceGuid = null;
            return SaveSecurePropertyAsync(KeyMyDeviceGuid, MyDeviceGuid);
        }

        Task<bool> RemoveDynamicToken()
        {
            DynamicToken = null;
            return SaveSecurePropertyAsync(keyDynamicToken, DynamicToken);
        }

        /// <summary>
        /// Runs AES in CBC mode with PKCS7 padding, using the class's static key and IV.
        /// </summary>
        private byte[] Encrypt(byte[] data)
        {
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Mode = CipherMode.CBC;
                aesAlg.Padding = PaddingMode.PKCS7;

                using (ICryptoTransform encryptor = aesAlg.CreateEncryptor(EncryptKey, InitialVector))
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                        {
                            csEncrypt.Write(data, 0, data.Length);
                        }
                        // ToArray is called only after the CryptoStream is disposed, because
                        // disposal writes the final padded block into the stream.
                        return ms.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors Encrypt. Writing ciphertext through a write-mode CryptoStream yields plain text,
        /// and disposing it checks and strips the padding.
        /// </summary>
        private byte[] Decrypt(byte[] data)
        {
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Mode = CipherMode.CBC;
                aesAlg.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform decryptor = aesAlg.CreateDecryptor(EncryptKey, InitialVector))
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
                        {
                            csEncrypt.Write(data, 0, data.Length);
                        }
                        // Read after the CryptoStream is disposed so that the final block is
                        // included.
                        return ms.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value of the last entry enumerated, or "" for an empty dictionary; with the
        /// single entry used here, that is just that entry's value.
        /// </summary>
        string DictionaryToString(IDictionary<string, string> dictionary)
        {
            string result = "";
            foreach (KeyValuePair<string, string> keyValue in dictionary)
            {
                result = keyValue.Value;
            }
            return result;
        }

        /// <summary>
        /// Yields the same Base64 string as EncryptName for non-blank input. The single "encrypt"
        /// entry is unwrapped by DictionaryToString.
        /// </summary>
        private string EncryptLastUsername(string lastUsername)
        {
            IDictionary<string, string> encoding = new Dictionary<string, string>();

            encoding["encrypt"] = Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(lastUsername)));
            return DictionaryToString(encoding);
        }

        public string EncryptName(string name)
        {
            // Blank input is returned unchanged rather than encrypted.
            if (name.IsNullOrWhiteSpace()) { return name; }
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(name)));
        }

        public string DecryptName(string stringEncrytedData)
        {
            try
            {
                // Null or blank input is returned unchanged.
                if (stringEncrytedData.IsNullOrWhiteSpace()) return stringEncrytedData;
                var enctyptedBytes = Convert.FromBase64String(stringEncrytedData);
                var decryptBytes = Decrypt(enctyptedBytes);
                return Encoding.UTF8.GetString(decryptBytes, 0, decryptBytes.Length);
            }
            catch
            {
                // Input that is not valid Base64 or fails decryption is returned as given, so a
                // plain-text value read from storage comes back unchanged.
                return stringEncrytedData;
            }
        }
    }
    /// <summary>
    /// LogMessage is set only by the three-argument constructor and is null otherwise.
    /// </summary>
    public class SyrorelServiceException : Exception
    {
		public string ErrorCode;
        public string LogMessage;
        public SyrorelServiceException(string errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }
        public SyrorelServiceException(string errorCode, string message, string logMessage) : base(message)
        {
            ErrorCode = errorCode;
            LogMessage = logMessage;
        }
    }
}
