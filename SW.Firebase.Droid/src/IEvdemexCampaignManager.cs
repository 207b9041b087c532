/*
 * Binds a Java campaign-manager interface into C#. Five read-only properties give its assets,
 * cache directory, config, start time and current time, and three methods report a pressed button
 * or a shown message and look up a store URL from an int. Every member dispatches by its JNI name
 * and descriptor to a handler on the invoker in SW.Firebase.Droid, so the Java and C# signatures
 * must stay in step.
 */
using Android.Runtime;
using Com.Evdemex.Sdk.Config;
using Com.Evdemex.Sdk.Messaging;
using Java.IO;
using Java.Util;
using System.Collections.Generic;

namespace Com.Evdemex.Sdk {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexCampaignManager']"
	[Register ("com/evdemex/sdk/IEvdemexCampaignManager", "", "Com.Evdemex.Sdk.IEvdemexCampaignManagerInvoker")]
	public interface IEvdemexCampaignManager : IJavaObject {
		/// <summary>
		/// The Java getter returns a java.util.Set, which is seen here as
		/// ICollection&lt;string&gt;. The rule against duplicates comes from the Java set, not from
		/// this C# type.
		/// </summary>
		ICollection<string> AssetsOnDisk {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexCampaignManager']/method[@name='getAssetsOnDisk' and count(parameter)=0]"
			[Register ("getAssetsOnDisk", "()Ljava/util/Set;", "GetGetAssetsOnDiskHandler:Com.Evdemex.Sdk.IEvdemexCampaignManagerInvoker, SW.Firebase.Droid")] get;
		}

		/// <summary>
		/// This is Java.IO.File from the Java.IO using, not a .NET file type. Its path comes from
		/// Java members such as AbsolutePath.
		/// </summary>
		File CacheDir {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexCampaignManager']/method[@name='getCacheDir' and count(parameter)=0]"
			[Register ("getCacheDir", "()Ljava/io/File;", "GetGetCacheDirHandler:Com.Evdemex.Sdk.IEvdemexCampaignManagerInvoker, SW.Firebase.Droid")] get;
		}

		/// <summary>
		/// The descriptor names com/evdemex/sdk/config/EvdemexConfigBase, so that Java class must
		/// correspond to the bound C# type.
		/// </summary>
		EvdemexConfigBase Config {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexCampaignManager']/method[@name='getConfig' and count(parameter)=0]"
			[Register ("getConfig", "()Lcom/evdemex/sdk/config/EvdemexConfigBase;", "GetGetConfigHandler:Com.Evdemex.Sdk.IEvdemexCampaignManagerInvoker, SW.Firebase.Droid")] get;
		}

		/// <summary>
		/// This is Java.Util.Date, not System.DateTime, and its Time value counts milliseconds
		/// since the Unix epoch.
		/// </summary>
		Date InitialisedTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexCampaignManager']/method[@name='getInitialisedTime' and count(parameter)=0]"
			[Register ("getInitialisedTime", "()Ljava/util/Date;", "GetGetInitialisedTimeHandler:Com.Evdemex.Sdk.IEvdemexCampaignManagerInvoker, SW.Firebase.Droid")] get;
		}

		/// <summary>
		/// This is also a Java Date, so the time since start is Now.Time minus
		/// InitialisedTime.Time. For example, 5000 minus 2000 gives 3000 ms.
		/// </summary>
		Date Now {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexCampaignManager']/method[@name='getNow' and count(parameter)=0]"
			[Register ("getNow", "()Ljava/util/Date;", "GetGetNowHandler:Com.Evdemex.Sdk.IEvdemexCampaignManagerInvoker, SW.Firebase.Droid")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexCampaignManager']/method[@name='buttonWasPressedByUser' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexButton']]"
		[Register ("buttonWasPressedByUser", "(Lcom/evdemex/sdk/messaging/EvdemexButton;)V", "GetButtonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_Handler:Com.Evdemex.Sdk.IEvdemexCampaignManagerInvoker, SW.Firebase.Droid")]
		void ButtonWasPressedByUser (EvdemexButton p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexCampaignManager']/method[@name='getAppStoreURLForApp' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getAppStoreURLForApp", "(I)Ljava/lang/String;", "GetGetAppStoreURLForApp_IHandler:Com.Evdemex.Sdk.IEvdemexCampaignManagerInvoker, SW.Firebase.Droid")]
		string GetAppStoreURLForApp (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexCampaignManager']/method[@name='messageWasShownToUser' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexMessageFormat']]"
		[Register ("messageWasShownToUser", "(Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;)V", "GetMessageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_Handler:Com.Evdemex.Sdk.IEvdemexCampaignManagerInvoker, SW.Firebase.Droid")]
		void MessageWasShownToUser (EvdemexMessageFormat p0);

	}
}
