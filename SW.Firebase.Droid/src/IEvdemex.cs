using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Evdemex.Sdk {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemex']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/IEvdemex", "", "Com.Evdemex.Sdk.IEvdemexInvoker")]
	public interface IEvdemex : global::Com.Evdemex.Sdk.IEvdemexBase {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemex']/method[@name='iapPlay' and count(parameter)=6 and parameter[1][@type='java.lang.String'] and parameter[2][@type='double'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.evdemex.sdk.EvdemexIAPRewards'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String']]"
		[Register ("iapPlay", "(Ljava/lang/String;DLjava/lang/String;Lcom/evdemex/sdk/EvdemexIAPRewards;Ljava/lang/String;Ljava/lang/String;)V", "GetIapPlay_Ljava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Ljava_lang_String_Ljava_lang_String_Handler:Com.Evdemex.Sdk.IEvdemexInvoker, SW.Firebase.Droid")]
		void IapPlay (string p0, double p1, string p2, global::Com.Evdemex.Sdk.EvdemexIAPRewards p3, string p4, string p5);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemex']/method[@name='iapPlay' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='double'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String']]"
		[Register ("iapPlay", "(Ljava/lang/String;DLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetIapPlay_Ljava_lang_String_DLjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Evdemex.Sdk.IEvdemexInvoker, SW.Firebase.Droid")]
		void IapPlay (string p0, double p1, string p2, string p3, string p4);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemex']/method[@name='onTokenRefresh' and count(parameter)=0]"
		[Register ("onTokenRefresh", "()V", "GetOnTokenRefreshHandler:Com.Evdemex.Sdk.IEvdemexInvoker, SW.Firebase.Droid")]
		void OnTokenRefresh ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemex']/method[@name='setRegistrationId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setRegistrationId", "(Ljava/lang/String;)V", "GetSetRegistrationId_Ljava_lang_String_Handler:Com.Evdemex.Sdk.IEvdemexInvoker, SW.Firebase.Droid")]
		void SetRegistrationId (string p0);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/IEvdemexBase", "", "Com.Evdemex.Sdk.IEvdemexBaseInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string[] {"T", "C extends com.evdemex.sdk.config.EvdemexConfigBase"})]
	public interface IEvdemexBase : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getApiKey' and count(parameter)=0]"
		string ApiKey { [Register ("getApiKey", "()Ljava/lang/String;", "GetGetApiKeyHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getCacheDir' and count(parameter)=0]"
		global::Java.IO.File CacheDir { [Register ("getCacheDir", "()Ljava/io/File;", "GetGetCacheDirHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getConfig' and count(parameter)=0]"
		global::Java.Lang.Object Config { [Register ("getConfig", "()Lcom/evdemex/sdk/config/EvdemexConfigBase;", "GetGetConfigHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getCustomButtonListener' and count(parameter)=0]"
		global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListener CustomButtonListener { [Register ("getCustomButtonListener", "()Lcom/evdemex/sdk/messaging/EvdemexCustomButtonListener;", "GetGetCustomButtonListenerHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] get; [Register ("setCustomButtonListener", "(Lcom/evdemex/sdk/messaging/EvdemexCustomButtonListener;)V", "GetSetCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] set; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getDeviceInfo' and count(parameter)=0]"
		global::Org.Json.JSONObject DeviceInfo { [Register ("getDeviceInfo", "()Lorg/json/JSONObject;", "GetGetDeviceInfoHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getDismissButtonListener' and count(parameter)=0]"
		global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListener DismissButtonListener { [Register ("getDismissButtonListener", "()Lcom/evdemex/sdk/messaging/EvdemexDismissButtonListener;", "GetGetDismissButtonListenerHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] get; [Register ("setDismissButtonListener", "(Lcom/evdemex/sdk/messaging/EvdemexDismissButtonListener;)V", "GetSetDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] set; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getExternalUserId' and count(parameter)=0]"
		string ExternalUserId { [Register ("getExternalUserId", "()Ljava/lang/String;", "GetGetExternalUserIdHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getInitialisedTime' and count(parameter)=0]"
		global::Java.Util.Date InitialisedTime { [Register ("getInitialisedTime", "()Ljava/util/Date;", "GetGetInitialisedTimeHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getInstallButtonListener' and count(parameter)=0]"
		global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListener InstallButtonListener { [Register ("getInstallButtonListener", "()Lcom/evdemex/sdk/messaging/EvdemexInstallButtonListener;", "GetGetInstallButtonListenerHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] get; [Register ("setInstallButtonListener", "(Lcom/evdemex/sdk/messaging/EvdemexInstallButtonListener;)V", "GetSetInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] set; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='isStarted' and count(parameter)=0]"
		bool IsStarted { [Register ("isStarted", "()Z", "GetIsStartedHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getLanguage' and count(parameter)=0]"
		string Language { [Register ("getLanguage", "()Ljava/lang/String;", "GetGetLanguageHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getMessageCenterCampaigns' and count(parameter)=0]"
		global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> MessageCenterCampaigns { [Register ("getMessageCenterCampaigns", "()Ljava/util/List;", "GetGetMessageCenterCampaignsHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getResourceManager' and count(parameter)=0]"
		global::Com.Evdemex.Sdk.EvdemexResourceManager ResourceManager { [Register ("getResourceManager", "()Lcom/evdemex/sdk/EvdemexResourceManager;", "GetGetResourceManagerHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getUserId' and count(parameter)=0]"
		string UserId { [Register ("getUserId", "()Ljava/lang/String;", "GetGetUserIdHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")] get; }

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='buttonWasPressedByUser' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexButton']]"
		[Register ("buttonWasPressedByUser", "(Lcom/evdemex/sdk/messaging/EvdemexButton;)V", "GetButtonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void ButtonWasPressedByUser (global::Com.Evdemex.Sdk.Messaging.EvdemexButton p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='currencyGiven' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='double']]"
		[Register ("currencyGiven", "(Ljava/lang/String;D)V", "GetCurrencyGiven_Ljava_lang_String_DHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void CurrencyGiven (string p0, double p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='event' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("event", "(Ljava/lang/String;)V", "GetEvent_Ljava_lang_String_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void Event (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='event' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map']]"
		[Register ("event", "(Ljava/lang/String;Ljava/util/Map;)V", "GetEvent_Ljava_lang_String_Ljava_util_Map_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void Event (string p0, global::System.Collections.Generic.IDictionary<string, string> p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='flushToDisk' and count(parameter)=0]"
		[Register ("flushToDisk", "()V", "GetFlushToDiskHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void FlushToDisk ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getAppStoreURLForApp' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getAppStoreURLForApp", "(I)Ljava/lang/String;", "GetGetAppStoreURLForApp_IHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		string GetAppStoreURLForApp (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getMessageCenterCampaigns' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexOrientation']]"
		[Register ("getMessageCenterCampaigns", "(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Ljava/util/List;", "GetGetMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> GetMessageCenterCampaigns (global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getUserResources' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.EvdemexUserResourcesListener']]"
		[Register ("getUserResources", "(Lcom/evdemex/sdk/EvdemexUserResourcesListener;)V", "GetGetUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void GetUserResources (global::Com.Evdemex.Sdk.IEvdemexUserResourcesListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='getUserResourcesDiff' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.EvdemexUserResourcesDiffListener']]"
		[Register ("getUserResourcesDiff", "(Lcom/evdemex/sdk/EvdemexUserResourcesDiffListener;)V", "GetGetUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void GetUserResourcesDiff (global::Com.Evdemex.Sdk.IEvdemexUserResourcesDiffListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='handleDeeplink' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
		[Register ("handleDeeplink", "(Landroid/os/Bundle;)V", "GetHandleDeeplink_Landroid_os_Bundle_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void HandleDeeplink (global::Android.OS.Bundle p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='handleDeferredDeeplink' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
		[Register ("handleDeferredDeeplink", "(Landroid/os/Bundle;)V", "GetHandleDeferredDeeplink_Landroid_os_Bundle_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void HandleDeferredDeeplink (global::Android.OS.Bundle p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='iap' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='double'] and parameter[4][@type='java.lang.String']]"
		[Register ("iap", "(ILjava/lang/String;DLjava/lang/String;)V", "GetIap_ILjava_lang_String_DLjava_lang_String_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void Iap (int p0, string p1, double p2, string p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='iap' and count(parameter)=5 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='double'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='com.evdemex.sdk.EvdemexIAPRewards']]"
		[Register ("iap", "(ILjava/lang/String;DLjava/lang/String;Lcom/evdemex/sdk/EvdemexIAPRewards;)V", "GetIap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void Iap (int p0, string p1, double p2, string p3, global::Com.Evdemex.Sdk.EvdemexIAPRewards p4);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='identify' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.evdemex.sdk.EvdemexIdentityResponse']]"
		[Register ("identify", "(Ljava/lang/String;Lcom/evdemex/sdk/EvdemexIdentityResponse;)V", "GetIdentify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void Identify (string p0, global::Com.Evdemex.Sdk.IEvdemexIdentityResponse p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='messageWasShownToUser' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexMessageFormat']]"
		[Register ("messageWasShownToUser", "(Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;)V", "GetMessageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void MessageWasShownToUser (global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='purchase' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("purchase", "(Ljava/lang/String;Ljava/lang/String;II)V", "GetPurchase_Ljava_lang_String_Ljava_lang_String_IIHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void Purchase (string p0, string p1, int p2, int p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='refreshCampaignsAndResources' and count(parameter)=0]"
		[Register ("refreshCampaignsAndResources", "()V", "GetRefreshCampaignsAndResourcesHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void RefreshCampaignsAndResources ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='removeMessageCenterCampaign' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexBaseCampaign']]"
		[Register ("removeMessageCenterCampaign", "(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;)V", "GetRemoveMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void RemoveMessageCenterCampaign (global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='sendQueuedEvents' and count(parameter)=0]"
		[Register ("sendQueuedEvents", "()V", "GetSendQueuedEventsHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void SendQueuedEvents ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='sessionEnd' and count(parameter)=0]"
		[Register ("sessionEnd", "()V", "GetSessionEndHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void SessionEnd ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='sessionStart' and count(parameter)=0]"
		[Register ("sessionStart", "()V", "GetSessionStartHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void SessionStart ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='setCustomPayloadForConversationInput' and count(parameter)=1 and parameter[1][@type='java.util.Map']]"
		[Register ("setCustomPayloadForConversationInput", "(Ljava/util/Map;)V", "GetSetCustomPayloadForConversationInput_Ljava_util_Map_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void SetCustomPayloadForConversationInput (global::System.Collections.IDictionary p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='setLanguage' and count(parameter)=1 and parameter[1][@type='java.util.Locale']]"
		[Register ("setLanguage", "(Ljava/util/Locale;)V", "GetSetLanguage_Ljava_util_Locale_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void SetLanguage (global::Java.Util.Locale p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='setMessageListener' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexMessageListener']]"
		[Register ("setMessageListener", "(Lcom/evdemex/sdk/messaging/EvdemexMessageListener;)V", "GetSetMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void SetMessageListener (global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='setResourcesListener' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.EvdemexResourcesListener']]"
		[Register ("setResourcesListener", "(Lcom/evdemex/sdk/EvdemexResourcesListener;)V", "GetSetResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void SetResourcesListener (global::Com.Evdemex.Sdk.IEvdemexResourcesListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='showMessageCenterCampaign' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexBaseCampaign']]"
		[Register ("showMessageCenterCampaign", "(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;)Z", "GetShowMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		bool ShowMessageCenterCampaign (global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='shutdown' and count(parameter)=0]"
		[Register ("shutdown", "()V", "GetShutdownHandler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void Shutdown ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='start' and count(parameter)=1 and parameter[1][@type='android.app.Activity']]"
		[Register ("start", "(Landroid/app/Activity;)V", "GetStart_Landroid_app_Activity_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void Start (global::Android.App.Activity p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='start' and count(parameter)=2 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='java.lang.String']]"
		[Register ("start", "(Landroid/app/Activity;Ljava/lang/String;)V", "GetStart_Landroid_app_Activity_Ljava_lang_String_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void Start (global::Android.App.Activity p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='userUpdate' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Date']]"
		[Register ("userUpdate", "(Ljava/lang/String;Ljava/util/Date;)V", "GetUserUpdate_Ljava_lang_String_Ljava_util_Date_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void UserUpdate (string p0, global::Java.Util.Date p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexBase']/method[@name='userUpdate' and count(parameter)=1 and parameter[1][@type='java.util.Map']]"
		[Register ("userUpdate", "(Ljava/util/Map;)V", "GetUserUpdate_Ljava_util_Map_Handler:Com.Evdemex.Sdk.IEvdemexBaseInvoker, SW.Firebase.Droid")]
		void UserUpdate (global::System.Collections.Generic.IDictionary<string, string> p0);

	}
}
