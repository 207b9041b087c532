using Android.Runtime;
using Java.Util;
using System.Collections.Generic;

namespace Com.Evdemex.Sdk.Localstorage {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']"
	[Register ("com/evdemex/sdk/localstorage/LocalStorage", "", "Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker")]
	public interface ILocalStorage : IJavaObject {

		/// <summary>
		/// Every member of this interface is resolved by the JNI name and descriptor in its
		/// Register attribute. The connector string
		/// "Get…Handler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid" must
		/// name an existing static handler in that invoker type and that exact assembly. Renaming
		/// the assembly or the invoker without updating every string leaves the interface compiling
		/// but failing at runtime. Elements here are boxed Java.Lang.Integer, not int, because the
		/// Java side returns a java.util.List. GetFirstNEvents likewise takes a Java.Lang.Integer
		/// count and returns a raw Java.Util.LinkedHashMap, which keeps Java insertion order rather
		/// than being converted to a .NET dictionary. RemoveEvents takes
		/// ICollection&lt;Java.Lang.Long&gt;, matching the long ids returned by AddEvent, so ids
		/// from AddEvent must be boxed before being passed back. SaveNotificationAuthenticated's
		/// "(IJ)V" descriptor means an int followed by a long. Swapping the C# parameter types
		/// would no longer match the descriptor.
		/// </summary>
		IList<Java.Lang.Integer> NotificationsAuthenticated {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='getNotificationsAuthenticated' and count(parameter)=0]"
			[Register ("getNotificationsAuthenticated", "()Ljava/util/List;", "GetGetNotificationsAuthenticatedHandler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='addEvent' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("addEvent", "(Ljava/lang/String;Ljava/lang/String;)J", "GetAddEvent_Ljava_lang_String_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		long AddEvent (string p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='deleteNotificationsAuthenticated' and count(parameter)=0]"
		[Register ("deleteNotificationsAuthenticated", "()V", "GetDeleteNotificationsAuthenticatedHandler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		void DeleteNotificationsAuthenticated ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='deleteUser' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deleteUser", "(Ljava/lang/String;)V", "GetDeleteUser_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		void DeleteUser (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='getCacheItem' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("getCacheItem", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/Object;", "GetGetCacheItem_Ljava_lang_String_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		Java.Lang.Object GetCacheItem (string p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='getFirstNEvents' and count(parameter)=2 and parameter[1][@type='java.lang.Integer'] and parameter[2][@type='java.lang.String']]"
		[Register ("getFirstNEvents", "(Ljava/lang/Integer;Ljava/lang/String;)Ljava/util/LinkedHashMap;", "GetGetFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		Java.Util.LinkedHashMap GetFirstNEvents (Java.Lang.Integer p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='getOfflineCampaign' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("getOfflineCampaign", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		string GetOfflineCampaign (string p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='getSecureCacheEntryForUser' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("getSecureCacheEntryForUser", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		string GetSecureCacheEntryForUser (string p0, string p1, string p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='getUserByExternalUserId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getUserByExternalUserId", "(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexUser;", "GetGetUserByExternalUserId_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		EvdemexUser GetUserByExternalUserId (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='getUserByEvdemexUserId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getUserByEvdemexUserId", "(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexUser;", "GetGetUserByEvdemexUserId_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		EvdemexUser GetUserByEvdemexUserId (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='removeEvents' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Collection&lt;java.lang.Long&gt;']]"
		[Register ("removeEvents", "(Ljava/lang/String;Ljava/util/Collection;)V", "GetRemoveEvents_Ljava_lang_String_Ljava_util_Collection_Handler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		void RemoveEvents (string p0, ICollection<Java.Lang.Long> p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='saveNotificationAuthenticated' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='long']]"
		[Register ("saveNotificationAuthenticated", "(IJ)V", "GetSaveNotificationAuthenticated_IJHandler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		void SaveNotificationAuthenticated (int p0, long p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='saveOfflineCampaign' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("saveOfflineCampaign", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetSaveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		void SaveOfflineCampaign (string p0, string p1, string p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='saveUser' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.EvdemexUser']]"
		[Register ("saveUser", "(Lcom/evdemex/sdk/EvdemexUser;)V", "GetSaveUser_Lcom_evdemex_sdk_EvdemexUser_Handler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		void SaveUser (EvdemexUser p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='setCacheEntry' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("setCacheEntry", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetSetCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		void SetCacheEntry (string p0, string p1, string p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='setSecureCacheEntryForUser' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register ("setSecureCacheEntryForUser", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetSetSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		void SetSecureCacheEntryForUser (string p0, string p1, string p2, string p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/interface[@name='LocalStorage']/method[@name='truncateNotificationsAuthenticated' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("truncateNotificationsAuthenticated", "(I)V", "GetTruncateNotificationsAuthenticated_IHandler:Com.Evdemex.Sdk.Localstorage.ILocalStorageInvoker, SW.Firebase.Droid")]
		void TruncateNotificationsAuthenticated (int p0);

	}
}
