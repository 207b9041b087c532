/*
 * Exposes a Java class and its nested enum and inner class to .NET through JNI. Protected
 * properties read and write the Java object's instance fields directly, and each virtual method
 * forwards to the Java method named in its Register attribute. Calls go both ways. Managed calls
 * go out through the static _members table, keyed by "name.descriptor" strings. For managed
 * subclasses, Java calls come back through the static n_ methods, which the runtime finds by the
 * handler names in the Register attributes. Outgoing calls delete the local references they create
 * in finally and keep passed wrappers alive with GC.KeepAlive.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using Android.Runtime;
using Java.Interop;

        namespace Com.Evdemex.Sdk {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexCampaignDisplayer", DoNotGenerateAcw=true)]
	public class EvdemexCampaignDisplayer : global::Java.Lang.Object {


		// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/field[@name='messagesLeftToShow']"
		[Register ("messagesLeftToShow")]
		protected long MessagesLeftToShow {
			// The getter reads the Java field on every access, and no managed copy is kept. A
			// value written from the Java side is therefore seen on the next read.
			get {
				// The key is "field.descriptor", and J is the JNI descriptor for a Java long,
				// matching the C# long. If the descriptor disagrees with the Java field's declared
				// type, the field lookup fails at run time rather than at compile time.
				return _members.InstanceFields.GetInt64Value ("messagesLeftToShow.J", this);
			}
			// The setter assigns the Java field directly and does not call setMessagesLeftToShow,
			// so whatever that Java method does in addition is not done here.
			set {
				// The value travels as a primitive. No local reference is created, so this setter
				// needs no try/finally, unlike the object-typed fields below.
				_members.InstanceFields.SetValue ("messagesLeftToShow.J", this, value);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/field[@name='minDelayBetweenMessage']"
		[Register ("minDelayBetweenMessage")]
		protected int MinDelayBetweenMessage {
			get {
				return _members.InstanceFields.GetInt32Value ("minDelayBetweenMessage.I", this);
			}
			// Writing here changes only the Java field. It does not go through
			// setMinDelayBetweenMessage.
			set {
				// An int passes by value, so there is nothing to release afterwards.
				_members.InstanceFields.SetValue ("minDelayBetweenMessage.I", this, value);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/field[@name='showMessagesAfterDelay']"
		[Register ("showMessagesAfterDelay")]
		protected global::Java.Util.Date ShowMessagesAfterDelay {
			// The getter for an object-typed field returns a new JNI local reference to the Date
			// stored in the field.
			get {
				// TransferLocalRef gives that local reference to GetObject, which takes ownership
				// and releases it. With DoNotTransfer, each read would leave one local reference
				// behind in the current JNI frame.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (_members.InstanceFields.GetObjectValue ("showMessagesAfterDelay.Ljava/util/Date;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			// The setter stores a Java Date in the field. It needs a reference that stays valid
			// for the duration of the SetValue call.
			set {
				// ToLocalJniHandle creates a fresh local reference to the Java object behind
				// value. This reference is independent of the wrapper's own handle.
				var __v = JNIEnv.ToLocalJniHandle (value);
				// The try ensures that the local reference from the previous line is deleted even
				// if SetValue throws.
				try {
					// JniObjectReference wraps the raw handle so SetValue can store it. Once
					// assigned, the Java field holds the object by itself.
					_members.InstanceFields.SetValue ("showMessagesAfterDelay.Ljava/util/Date;", this, new JniObjectReference (__v));
				} finally {
				  // The local reference is deleted here. The field's stored value is unaffected,
				  // and repeated writes do not fill the local reference table.
				  JNIEnv.DeleteLocalRef (__v);
				}
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/field[@name='showMessagesAfterLaunch']"
		[Register ("showMessagesAfterLaunch")]
		protected global::Java.Util.Date ShowMessagesAfterLaunch {
			// This property has the same shape as ShowMessagesAfterDelay but addresses a different
			// Java field of the same Date type.
			get {
				// The local reference returned by GetObjectValue is owned and released by
				// GetObject through TransferLocalRef.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (_members.InstanceFields.GetObjectValue ("showMessagesAfterLaunch.Ljava/util/Date;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Writing the field directly skips the Java method setShowMessagesAfterLaunch, which
			// SetShowMessagesAfterLaunch further down calls instead.
			set {
				// This creates the local reference that the finally block below deletes.
				var __v = JNIEnv.ToLocalJniHandle (value);
				// The try/finally pairs the local reference with its deletion.
				try {
					// The descriptor "Ljava/util/Date;" must stay exactly as the Java field
					// declares it.
					_members.InstanceFields.SetValue ("showMessagesAfterLaunch.Ljava/util/Date;", this, new JniObjectReference (__v));
				} finally {
				  // The temporary local reference is released whether or not the assignment
				  // succeeded.
				  JNIEnv.DeleteLocalRef (__v);
				}
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/field[@name='timestampFormat']"
		[Register ("timestampFormat")]
		protected global::Java.Text.SimpleDateFormat TimestampFormat {
			// Same pattern, but the field type is java.text.SimpleDateFormat, so the wrapper
			// returned is a Java.Text.SimpleDateFormat.
			get {
				// Each read yields a managed wrapper around whatever formatter object the Java
				// field currently references.
				return global::Java.Lang.Object.GetObject<global::Java.Text.SimpleDateFormat> (_members.InstanceFields.GetObjectValue ("timestampFormat.Ljava/text/SimpleDateFormat;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Assigning replaces the Java object the field points to. It does not change the
			// settings of the formatter object previously stored.
			set {
				// This is the local reference for the new formatter, which must be released after
				// the assignment.
				var __v = JNIEnv.ToLocalJniHandle (value);
				// The try guards the release below.
				try {
					// The descriptor names SimpleDateFormat, matching the declared type of the
					// Java field.
					_members.InstanceFields.SetValue ("timestampFormat.Ljava/text/SimpleDateFormat;", this, new JniObjectReference (__v));
				} finally {
				  // This releases the temporary local reference. The field's own reference
				  // remains.
				  JNIEnv.DeleteLocalRef (__v);
				}
			}
		}
		/// <summary>
		/// This hides the base class_ref so that code in this type resolves the
		/// EvdemexCampaignDisplayer Java class rather than java.lang.Object.
		/// </summary>
		internal static new IntPtr class_ref {
			// The handle comes from the JniPeerType held by _members rather than being a new
			// reference, so callers use it without deleting it.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// DebuggerBrowsable(Never) and EditorBrowsable(Advanced) keep these plumbing members out
		/// of debugger views and the default member lists.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// The base class and the runtime look up this type's fields and methods through this
			// table. Returning the outer class's table from a nested type, or the reverse, would
			// point every lookup at the wrong Java class.
			get { return _members; }
		}

		/// <summary>
		/// These attributes hide the member in the same way as above.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// This is the Java class that bounds this binding. It is drawn from the same _members
			// as ThresholdType so the two always describe the same class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The member is hidden from browsing like the others.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			// This is the managed type paired with ThresholdClass. The managed and Java sides of
			// the threshold both come from _members, keeping them consistent.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java object that already exists, for example
		/// one returned from a Java call. The transfer argument says whether the wrapper takes over
		/// the incoming reference. Managed subclasses need a constructor of this shape for the
		/// runtime to wrap their instances.
		/// </summary>
		protected EvdemexCampaignDisplayer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// This is the single lookup table behind every field and method access in
		/// EvdemexCampaignDisplayer. Its JNI class name must equal the Register attribute on the
		/// class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexCampaignDisplayer", typeof (EvdemexCampaignDisplayer));
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/constructor[@name='EvdemexCampaignDisplayer' and count(parameter)=1]"
		[Register (".ctor", "(Lcom/evdemex/sdk/qa/EvdemexQAUser;)V", "")]
		public unsafe EvdemexCampaignDisplayer (global::Com.Evdemex.Sdk.QA.EvdemexQAUser qaUser) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle at this point means the managed object is being built for a Java
			// instance that already exists. Creating a second Java object would be wrong, so the
			// constructor returns early.
			if (Handle != IntPtr.Zero)
				return;

			// The try holds qaUser reachable across the whole native creation, including when
			// StartCreateInstance throws.
			try {
				// There is one stack slot for the constructor's single parameter. It is released
				// automatically when the method returns.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Only qaUser's raw handle is passed, and a null qaUser becomes Java null. The
				// KeepAlive in finally is what prevents that handle from becoming invalid
				// mid-call.
				__args [0] = new JniArgumentValue ((qaUser == null) ? IntPtr.Zero : ((global::Java.Lang.Object) qaUser).Handle);
				// The descriptor string selects which Java constructor runs, and GetType() decides
				// the Java class to instantiate. For this exact type that is the bound class, and
				// for a managed subclass it is that subclass's Java type.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/evdemex/sdk/qa/EvdemexQAUser;)V", GetType (), __args);
				// TransferLocalRef makes the managed object the owner of the new reference.
				// Setting the handle before FinishCreateInstance means that, for a managed
				// subclass, callbacks made from the Java constructor can already find this
				// instance.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// This completes construction. For a managed subclass, the Java constructor body
				// runs in this step with the same argument array.
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/evdemex/sdk/qa/EvdemexQAUser;)V", this, __args);
			} finally {
				// qaUser is kept alive until both creation steps have returned.
				global::System.GC.KeepAlive (qaUser);
			}
		}

		/// <summary>
		/// The delegate built on first request is cached here. The same delegate is handed out
		/// afterwards and stays referenced for as long as native code may call through it.
		/// </summary>
		static Delegate cb_buildResult_Lcom_evdemex_sdk_EvdemexCampaignDisplayer_DisplayResult_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// The third argument of the Register attribute names this method. The runtime calls it by
		/// that name when it registers native buildResult for the Java type behind a managed
		/// subclass, so renaming it without updating the attribute breaks the callback.
		/// </summary>
		static Delegate GetBuildResult_Lcom_evdemex_sdk_EvdemexCampaignDisplayer_DisplayResult_Ljava_lang_String_Handler ()
		{
			// The delegate is created lazily on the first call and reused afterwards.
			if (cb_buildResult_Lcom_evdemex_sdk_EvdemexCampaignDisplayer_DisplayResult_Ljava_lang_String_ == null)
				cb_buildResult_Lcom_evdemex_sdk_EvdemexCampaignDisplayer_DisplayResult_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_BuildResult_Lcom_evdemex_sdk_EvdemexCampaignDisplayer_DisplayResult_Ljava_lang_String_);
			// The cached delegate wraps n_BuildResult… with the marshal signature
			// _JniMarshal_PPLL_L: env and this pointers, two object references in, and an object
			// reference out.
			return cb_buildResult_Lcom_evdemex_sdk_EvdemexCampaignDisplayer_DisplayResult_Ljava_lang_String_;
		}

		/// <summary>
		/// Java reaches this entry point when buildResult is routed to managed code. The parameters
		/// follow the native order: JNI environment, the Java this, then the two arguments.
		/// </summary>
		static IntPtr n_BuildResult_Lcom_evdemex_sdk_EvdemexCampaignDisplayer_DisplayResult_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_resultCode, IntPtr native_resultText)
		{
			// The this handle belongs to the Java caller's frame. DoNotTransfer finds the managed
			// peer without taking ownership of it.
			global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The enum argument is wrapped as a DisplayResult, again without taking over the
			// reference.
			global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult resultCode = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult> (native_resultCode, JniHandleOwnership.DoNotTransfer);
			// GetString copies the Java string into a managed string. The Java reference stays
			// with the caller.
			string resultText = JNIEnv.GetString (native_resultText, JniHandleOwnership.DoNotTransfer);
			// This calls the virtual BuildResult, so a managed override runs. The returned Result
			// is converted to a new local reference that Java receives as the return value.
			var __ret = JNIEnv.ToLocalJniHandle (__this.BuildResult (resultCode, resultText));
			// The handle goes back to Java, which owns it from here on.
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/method[@name='buildResult' and count(parameter)=2 and parameter[1][@type='com.evdemex.sdk.EvdemexCampaignDisplayer.DisplayResult'] and parameter[2][@type='java.lang.String']]"
		[Register ("buildResult", "(Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexCampaignDisplayer$Result;", "GetBuildResult_Lcom_evdemex_sdk_EvdemexCampaignDisplayer_DisplayResult_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result BuildResult (global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult resultCode, string resultText)
		{
			// NewString creates a local reference that must be deleted. It is created before the
			// try, so the finally only runs once there is something to delete.
			IntPtr native_resultText = JNIEnv.NewString (resultText);
			// Cleanup in finally covers both the string reference and keeping resultCode alive.
			try {
				// There are two slots, in the order the Java descriptor lists them: DisplayResult
				// first, then String.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null resultCode is passed as Java null. Otherwise only its handle is passed.
				__args [0] = new JniArgumentValue ((resultCode == null) ? IntPtr.Zero : ((global::Java.Lang.Object) resultCode).Handle);
				// The string's local reference fills the second slot.
				__args [1] = new JniArgumentValue (native_resultText);
				// For a plain instance of this type, the call dispatches virtually. For a managed
				// subclass, this class's Java implementation is invoked nonvirtually, so calling
				// base.BuildResult from an override runs the Java code instead of re-entering the
				// override.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("buildResult.(Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexCampaignDisplayer$Result;", this, __args);
				// The returned local reference is handed to GetObject with TransferLocalRef, so
				// the wrapper owns and releases it.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// This frees the string's local reference created at the top.
				JNIEnv.DeleteLocalRef (native_resultText);
				// resultCode must stay reachable until the Java call has returned, because only
				// its handle was passed.
				global::System.GC.KeepAlive (resultCode);
			}
		}

		/// <summary>
		/// This caches the callback delegate for canTrigger, built once and kept referenced.
		/// </summary>
		static Delegate cb_canTrigger_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Map_;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this handler by the name in CanTrigger's Register attribute, as
		/// described for BuildResult.
		/// </summary>
		static Delegate GetCanTrigger_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Map_Handler ()
		{
			// The marshal type _JniMarshal_PPLLLL_Z reads as env, this, four object references,
			// and a boolean return.
			if (cb_canTrigger_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Map_ == null)
				cb_canTrigger_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_Z) n_CanTrigger_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Map_);
			// The same delegate is returned on every request after the first.
			return cb_canTrigger_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Map_;
		}

		/// <summary>
		/// This is the Java-to-managed path for canTrigger. Each native argument is converted
		/// before the managed virtual method is called.
		/// </summary>
		static bool n_CanTrigger_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_evdemexCampaign, IntPtr native_eventName, IntPtr native_payload, IntPtr native_campaignDisplayResults)
		{
			// The managed peer is found for the Java this without taking ownership.
			global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The campaign argument is wrapped as EvdemexBaseCampaign with a borrowed reference.
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign evdemexCampaign = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (native_evdemexCampaign, JniHandleOwnership.DoNotTransfer);
			// The event name is copied into a managed string.
			string eventName = JNIEnv.GetString (native_eventName, JniHandleOwnership.DoNotTransfer);
			// FromJniHandle gives an IDictionary view over the Java map. DoNotTransfer is used
			// because the map reference belongs to the Java caller.
			global::System.Collections.Generic.IDictionary<string, string> payload = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native_payload, JniHandleOwnership.DoNotTransfer);
			// The keys are Java.Lang.Integer objects rather than int, because the Java map holds
			// boxed integers.
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result> campaignDisplayResults = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result>.FromJniHandle (native_campaignDisplayResults, JniHandleOwnership.DoNotTransfer);
			// The virtual CanTrigger is called, so an override in a managed subclass decides the
			// answer.
			bool __ret = __this.CanTrigger (evdemexCampaign, eventName, payload, campaignDisplayResults);
			// A bool needs no reference handling on the way back to Java.
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/method[@name='canTrigger' and count(parameter)=4 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexBaseCampaign'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;'] and parameter[4][@type='java.util.Map&lt;java.lang.Integer, com.evdemex.sdk.EvdemexCampaignDisplayer.Result&gt;']]"
		[Register ("canTrigger", "(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;Ljava/lang/String;Ljava/util/Map;Ljava/util/Map;)Z", "GetCanTrigger_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Map_Handler")]
		protected virtual unsafe bool CanTrigger (global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign evdemexCampaign, string eventName, global::System.Collections.Generic.IDictionary<string, string> payload, global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result> campaignDisplayResults)
		{
			// This is the local reference for eventName, deleted in finally.
			IntPtr native_eventName = JNIEnv.NewString (eventName);
			// The payload dictionary is turned into a local Java map reference, which must also be
			// deleted after the call.
			IntPtr native_payload = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (payload);
			// The second map, with Integer keys and Result values, is turned into its own local
			// reference.
			IntPtr native_campaignDisplayResults = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result>.ToLocalJniHandle (campaignDisplayResults);
			// The finally below releases all three local references and keeps the passed wrappers
			// alive.
			try {
				// There are four slots, in descriptor order: campaign, String, Map, Map.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// Only the campaign's handle is passed, and a null campaign becomes Java null.
				__args [0] = new JniArgumentValue ((evdemexCampaign == null) ? IntPtr.Zero : ((global::Java.Lang.Object) evdemexCampaign).Handle);
				// This slot takes the event name's local reference.
				__args [1] = new JniArgumentValue (native_eventName);
				// The payload map goes in the third position, as Ljava/util/Map; in the
				// descriptor.
				__args [2] = new JniArgumentValue (native_payload);
				// The display-results map goes in the fourth position.
				__args [3] = new JniArgumentValue (native_campaignDisplayResults);
				// The Z at the end of the descriptor selects the boolean invoke. The same
				// virtual/nonvirtual choice as in BuildResult applies.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("canTrigger.(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;Ljava/lang/String;Ljava/util/Map;Ljava/util/Map;)Z", this, __args);
				// The Java boolean is returned unchanged.
				return __rm;
			} finally {
				// This deletes the event name reference created before the try.
				JNIEnv.DeleteLocalRef (native_eventName);
				// This deletes the payload map's local reference.
				JNIEnv.DeleteLocalRef (native_payload);
				// This deletes the display-results map's local reference.
				JNIEnv.DeleteLocalRef (native_campaignDisplayResults);
				// evdemexCampaign is held until after the call because only its handle crossed
				// into Java.
				global::System.GC.KeepAlive (evdemexCampaign);
				// The managed dictionaries are also kept reachable until the Java call has
				// finished.
				global::System.GC.KeepAlive (payload);
				// This is the last of the KeepAlive calls. eventName needs none because it is a
				// managed string already converted.
				global::System.GC.KeepAlive (campaignDisplayResults);
			}
		}

		/// <summary>
		/// This caches the callback delegate for checkAppCampaignRules.
		/// </summary>
		static Delegate cb_checkAppCampaignRules_ILjava_lang_String_Ljava_lang_String_Ljava_util_Date_;
#pragma warning disable 0169
		/// <summary>
		/// The handler named in CheckAppCampaignRules' Register attribute.
		/// </summary>
		static Delegate GetCheckAppCampaignRules_ILjava_lang_String_Ljava_lang_String_Ljava_util_Date_Handler ()
		{
			if (cb_checkAppCampaignRules_ILjava_lang_String_Ljava_lang_String_Ljava_util_Date_ == null)
				cb_checkAppCampaignRules_ILjava_lang_String_Ljava_lang_String_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILLL_Z) n_CheckAppCampaignRules_ILjava_lang_String_Ljava_lang_String_Ljava_util_Date_);
			// The cached delegate is returned.
			return cb_checkAppCampaignRules_ILjava_lang_String_Ljava_lang_String_Ljava_util_Date_;
		}

		/// <summary>
		/// campaignsCount arrives as a plain int, so it needs no conversion, unlike the three
		/// reference arguments.
		/// </summary>
		static bool n_CheckAppCampaignRules_ILjava_lang_String_Ljava_lang_String_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, int campaignsCount, IntPtr native_campaignType, IntPtr native_e, IntPtr native_now)
		{
			// This resolves the managed peer for the Java this.
			global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The campaign type string is copied into a managed string.
			string campaignType = JNIEnv.GetString (native_campaignType, JniHandleOwnership.DoNotTransfer);
			// The second string is copied the same way.
			string e = JNIEnv.GetString (native_e, JniHandleOwnership.DoNotTransfer);
			// The Date is wrapped with a borrowed reference.
			global::Java.Util.Date now = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_now, JniHandleOwnership.DoNotTransfer);
			// The virtual method is called with the converted arguments.
			bool __ret = __this.CheckAppCampaignRules (campaignsCount, campaignType, e, now);
			// The boolean result goes straight back to Java.
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/method[@name='checkAppCampaignRules' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.util.Date']]"
		[Register ("checkAppCampaignRules", "(ILjava/lang/String;Ljava/lang/String;Ljava/util/Date;)Z", "GetCheckAppCampaignRules_ILjava_lang_String_Ljava_lang_String_Ljava_util_Date_Handler")]
		protected virtual unsafe bool CheckAppCampaignRules (int campaignsCount, string campaignType, string e, global::Java.Util.Date now)
		{
			// This local reference for campaignType is released in finally.
			IntPtr native_campaignType = JNIEnv.NewString (campaignType);
			// The second string gets its own local reference, also released in finally.
			IntPtr native_e = JNIEnv.NewString (e);
			// The try covers the call so both strings are freed even on an exception.
			try {
				// There are four slots, matching (I, String, String, Date) in the descriptor.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// The int goes into the first slot directly.
				__args [0] = new JniArgumentValue (campaignsCount);
				// The first string reference goes into the second slot.
				__args [1] = new JniArgumentValue (native_campaignType);
				// The second string reference goes into the third slot.
				__args [2] = new JniArgumentValue (native_e);
				// now is passed by handle, and a null becomes Java null.
				__args [3] = new JniArgumentValue ((now == null) ? IntPtr.Zero : ((global::Java.Lang.Object) now).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("checkAppCampaignRules.(ILjava/lang/String;Ljava/lang/String;Ljava/util/Date;)Z", this, __args);
				// The result is returned unchanged.
				return __rm;
			} finally {
				// This releases the campaignType reference.
				JNIEnv.DeleteLocalRef (native_campaignType);
				// This releases the reference for the string e.
				JNIEnv.DeleteLocalRef (native_e);
				// now is kept alive because its handle was used. The strings were managed values
				// and need no KeepAlive.
				global::System.GC.KeepAlive (now);
			}
		}

		/// <summary>
		/// This caches the callback delegate for decrementMessagesLeftToShow.
		/// </summary>
		static Delegate cb_decrementMessagesLeftToShow;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this handler by the name in the Register attribute.
		/// </summary>
		static Delegate GetDecrementMessagesLeftToShowHandler ()
		{
			// _JniMarshal_PP_V carries only env and this, with a void return.
			if (cb_decrementMessagesLeftToShow == null)
				cb_decrementMessagesLeftToShow = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DecrementMessagesLeftToShow);
			// The cached delegate is returned.
			return cb_decrementMessagesLeftToShow;
		}

		/// <summary>
		/// This is the Java-to-managed path for a method with no arguments.
		/// </summary>
		static void n_DecrementMessagesLeftToShow (IntPtr jnienv, IntPtr native__this)
		{
			// The managed peer is found without taking ownership of the this reference.
			global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// An override in a managed subclass runs here instead of the Java method.
			__this.DecrementMessagesLeftToShow ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/method[@name='decrementMessagesLeftToShow' and count(parameter)=0]"
		[Register ("decrementMessagesLeftToShow", "()V", "GetDecrementMessagesLeftToShowHandler")]
		protected virtual unsafe void DecrementMessagesLeftToShow ()
		{
			// The method takes no arguments, so null replaces the argument array and the
			// descriptor is ()V. No references are created, so there is no try/finally.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("decrementMessagesLeftToShow.()V", this, null);
		}

		/// <summary>
		/// This caches the callback delegate for isCampaignActive.
		/// </summary>
		static Delegate cb_isCampaignActive_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_util_Date_Ljava_util_Map_;
#pragma warning disable 0169
		/// <summary>
		/// The handler named in IsCampaignActive's Register attribute.
		/// </summary>
		static Delegate GetIsCampaignActive_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_util_Date_Ljava_util_Map_Handler ()
		{
			// _JniMarshal_PPLLL_Z: env, this, three references, and a boolean result.
			if (cb_isCampaignActive_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_util_Date_Ljava_util_Map_ == null)
				cb_isCampaignActive_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_util_Date_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_Z) n_IsCampaignActive_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_util_Date_Ljava_util_Map_);
			// The cached delegate is returned.
			return cb_isCampaignActive_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_util_Date_Ljava_util_Map_;
		}

		/// <summary>
		/// The third native argument is the same Integer-to-Result map type that CanTrigger
		/// receives.
		/// </summary>
		static bool n_IsCampaignActive_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_util_Date_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_evdemexCampaign, IntPtr native_now, IntPtr native_campaignDisplayResult)
		{
			// This resolves the managed peer for the Java this.
			global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The campaign is wrapped with a borrowed reference.
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign evdemexCampaign = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (native_evdemexCampaign, JniHandleOwnership.DoNotTransfer);
			// The Date is wrapped with a borrowed reference.
			global::Java.Util.Date now = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_now, JniHandleOwnership.DoNotTransfer);
			// The map is wrapped as an IDictionary view owned by the caller.
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result> campaignDisplayResult = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result>.FromJniHandle (native_campaignDisplayResult, JniHandleOwnership.DoNotTransfer);
			// The virtual IsCampaignActive is called, so a managed override can answer.
			bool __ret = __this.IsCampaignActive (evdemexCampaign, now, campaignDisplayResult);
			// The result goes back to Java as a boolean.
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/method[@name='isCampaignActive' and count(parameter)=3 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexBaseCampaign'] and parameter[2][@type='java.util.Date'] and parameter[3][@type='java.util.Map&lt;java.lang.Integer, com.evdemex.sdk.EvdemexCampaignDisplayer.Result&gt;']]"
		[Register ("isCampaignActive", "(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;Ljava/util/Date;Ljava/util/Map;)Z", "GetIsCampaignActive_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_util_Date_Ljava_util_Map_Handler")]
		public virtual unsafe bool IsCampaignActive (global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign evdemexCampaign, global::Java.Util.Date now, global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result> campaignDisplayResult)
		{
			// The map's local reference is released in finally. evdemexCampaign and now are only
			// borrowed from their wrappers.
			IntPtr native_campaignDisplayResult = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result>.ToLocalJniHandle (campaignDisplayResult);
			// Cleanup of the map reference and the KeepAlive calls happen in the finally below.
			try {
				// There are three slots, in descriptor order: campaign, Date, Map.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// The campaign handle goes in the first slot, with null passed as Java null.
				__args [0] = new JniArgumentValue ((evdemexCampaign == null) ? IntPtr.Zero : ((global::Java.Lang.Object) evdemexCampaign).Handle);
				// The Date handle goes in the second slot, with null passed as Java null.
				__args [1] = new JniArgumentValue ((now == null) ? IntPtr.Zero : ((global::Java.Lang.Object) now).Handle);
				// The map's local reference goes in the third slot.
				__args [2] = new JniArgumentValue (native_campaignDisplayResult);
				// As in BuildResult, a managed subclass gets a nonvirtual call into this class's
				// Java code.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("isCampaignActive.(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;Ljava/util/Date;Ljava/util/Map;)Z", this, __args);
				// The Java boolean is returned unchanged.
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_campaignDisplayResult);
				// Each KeepAlive holds a wrapper whose handle was passed. They run after
				// DeleteLocalRef but still before the method returns.
				global::System.GC.KeepAlive (evdemexCampaign);
				global::System.GC.KeepAlive (now);
				global::System.GC.KeepAlive (campaignDisplayResult);
			}
		}

		/// <summary>
		/// This caches the callback delegate for setMessageMinDelayThrottle.
		/// </summary>
		static Delegate cb_setMessageMinDelayThrottle_Ljava_util_Date_;
#pragma warning disable 0169
		/// <summary>
		/// The handler named in SetMessageMinDelayThrottle's Register attribute.
		/// </summary>
		static Delegate GetSetMessageMinDelayThrottle_Ljava_util_Date_Handler ()
		{
			// _JniMarshal_PPL_V: one reference in, void return.
			if (cb_setMessageMinDelayThrottle_Ljava_util_Date_ == null)
				cb_setMessageMinDelayThrottle_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMessageMinDelayThrottle_Ljava_util_Date_);
			// The cached delegate is returned.
			return cb_setMessageMinDelayThrottle_Ljava_util_Date_;
		}

		/// <summary>
		/// This is the Java-to-managed path for the single-Date setter.
		/// </summary>
		static void n_SetMessageMinDelayThrottle_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_now)
		{
			// The managed peer is found without taking ownership.
			global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Date argument is wrapped with a borrowed reference.
			global::Java.Util.Date now = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_now, JniHandleOwnership.DoNotTransfer);
			// The virtual method is called, so a managed override runs.
			__this.SetMessageMinDelayThrottle (now);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/method[@name='setMessageMinDelayThrottle' and count(parameter)=1 and parameter[1][@type='java.util.Date']]"
		[Register ("setMessageMinDelayThrottle", "(Ljava/util/Date;)V", "GetSetMessageMinDelayThrottle_Ljava_util_Date_Handler")]
		public virtual unsafe void SetMessageMinDelayThrottle (global::Java.Util.Date now)
		{
			// No local reference is created here, so the finally only has to keep now alive.
			try {
				// There is one slot for the Date parameter.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The wrapper's own handle is passed, and a null Date becomes Java null.
				__args [0] = new JniArgumentValue ((now == null) ? IntPtr.Zero : ((global::Java.Lang.Object) now).Handle);
				// This invokes the Java method for its side effects. There is no return value.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setMessageMinDelayThrottle.(Ljava/util/Date;)V", this, __args);
			} finally {
				// now is held until the call returns.
				global::System.GC.KeepAlive (now);
			}
		}

		/// <summary>
		/// This caches the callback delegate for setMessagesLeftToShow.
		/// </summary>
		static Delegate cb_setMessagesLeftToShow_J;
#pragma warning disable 0169
		/// <summary>
		/// The handler named in SetMessagesLeftToShow's Register attribute.
		/// </summary>
		static Delegate GetSetMessagesLeftToShow_JHandler ()
		{
			// _JniMarshal_PPJ_V: J is one long passed by value.
			if (cb_setMessagesLeftToShow_J == null)
				cb_setMessagesLeftToShow_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_SetMessagesLeftToShow_J);
			// The cached delegate is returned.
			return cb_setMessagesLeftToShow_J;
		}

		/// <summary>
		/// The long arrives as a C# long without conversion.
		/// </summary>
		static void n_SetMessagesLeftToShow_J (IntPtr jnienv, IntPtr native__this, long messagesLeftToShow)
		{
			// This resolves the managed peer for the Java this.
			global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A managed override, if there is one, receives the value.
			__this.SetMessagesLeftToShow (messagesLeftToShow);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/method[@name='setMessagesLeftToShow' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setMessagesLeftToShow", "(J)V", "GetSetMessagesLeftToShow_JHandler")]
		protected virtual unsafe void SetMessagesLeftToShow (long messagesLeftToShow)
		{
			// The single primitive argument needs no reference cleanup, so there is no
			// try/finally.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The long fills the slot described by J in (J)V.
			__args [0] = new JniArgumentValue (messagesLeftToShow);
			// This calls the Java method. Unlike the MessagesLeftToShow setter, which writes the
			// field directly, whatever the method does around the assignment also happens.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setMessagesLeftToShow.(J)V", this, __args);
		}

		/// <summary>
		/// This caches the callback delegate for setMinDelayBetweenMessage.
		/// </summary>
		static Delegate cb_setMinDelayBetweenMessage_I;
#pragma warning disable 0169
		/// <summary>
		/// The handler named in SetMinDelayBetweenMessage's Register attribute.
		/// </summary>
		static Delegate GetSetMinDelayBetweenMessage_IHandler ()
		{
			// _JniMarshal_PPI_V: one int in, void return.
			if (cb_setMinDelayBetweenMessage_I == null)
				cb_setMinDelayBetweenMessage_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetMinDelayBetweenMessage_I);
			// The cached delegate is returned.
			return cb_setMinDelayBetweenMessage_I;
		}

		/// <summary>
		/// The int is passed through as is.
		/// </summary>
		static void n_SetMinDelayBetweenMessage_I (IntPtr jnienv, IntPtr native__this, int minDelayBetweenMessage)
		{
			// This resolves the managed peer for the Java this.
			global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The virtual setter is called, so an override can run.
			__this.SetMinDelayBetweenMessage (minDelayBetweenMessage);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/method[@name='setMinDelayBetweenMessage' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setMinDelayBetweenMessage", "(I)V", "GetSetMinDelayBetweenMessage_IHandler")]
		protected virtual unsafe void SetMinDelayBetweenMessage (int minDelayBetweenMessage)
		{
			// A primitive-only call, so no try/finally is needed.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (minDelayBetweenMessage);
			// This calls the Java method rather than writing the minDelayBetweenMessage field,
			// which the MinDelayBetweenMessage property does.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setMinDelayBetweenMessage.(I)V", this, __args);
		}

		/// <summary>
		/// This caches the callback delegate for setShowMessagesAfterLaunch.
		/// </summary>
		static Delegate cb_setShowMessagesAfterLaunch_Ljava_util_Date_;
#pragma warning disable 0169
		/// <summary>
		/// The handler named in SetShowMessagesAfterLaunch's Register attribute.
		/// </summary>
		static Delegate GetSetShowMessagesAfterLaunch_Ljava_util_Date_Handler ()
		{
			// This uses the same _JniMarshal_PPL_V shape as setMessageMinDelayThrottle.
			if (cb_setShowMessagesAfterLaunch_Ljava_util_Date_ == null)
				cb_setShowMessagesAfterLaunch_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetShowMessagesAfterLaunch_Ljava_util_Date_);
			// The cached delegate is returned.
			return cb_setShowMessagesAfterLaunch_Ljava_util_Date_;
		}

		/// <summary>
		/// This is the Java-to-managed path for the Date setter.
		/// </summary>
		static void n_SetShowMessagesAfterLaunch_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_showMessagesAfterLaunch)
		{
			// This resolves the managed peer for the Java this.
			global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Date is wrapped with a borrowed reference.
			global::Java.Util.Date showMessagesAfterLaunch = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_showMessagesAfterLaunch, JniHandleOwnership.DoNotTransfer);
			// The virtual method is called.
			__this.SetShowMessagesAfterLaunch (showMessagesAfterLaunch);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/method[@name='setShowMessagesAfterLaunch' and count(parameter)=1 and parameter[1][@type='java.util.Date']]"
		[Register ("setShowMessagesAfterLaunch", "(Ljava/util/Date;)V", "GetSetShowMessagesAfterLaunch_Ljava_util_Date_Handler")]
		protected virtual unsafe void SetShowMessagesAfterLaunch (global::Java.Util.Date showMessagesAfterLaunch)
		{
			// Only KeepAlive is needed afterwards, because no local reference is created.
			try {
				// There is one slot for the Date argument.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The handle is passed, and null becomes Java null.
				__args [0] = new JniArgumentValue ((showMessagesAfterLaunch == null) ? IntPtr.Zero : ((global::Java.Lang.Object) showMessagesAfterLaunch).Handle);
				// This calls the Java method. The ShowMessagesAfterLaunch property instead writes
				// the field directly.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setShowMessagesAfterLaunch.(Ljava/util/Date;)V", this, __args);
			} finally {
				// The Date wrapper is held until the call returns.
				global::System.GC.KeepAlive (showMessagesAfterLaunch);
			}
		}

		/// <summary>
		/// This caches the callback delegate for shouldShowCampaign, the method with the most
		/// parameters here.
		/// </summary>
		static Delegate cb_shouldShowCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_I;
#pragma warning disable 0169
		/// <summary>
		/// The handler named in ShouldShowCampaign's Register attribute.
		/// </summary>
		static Delegate GetShouldShowCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_IHandler ()
		{
			// _JniMarshal_PPLLLLLI_Z: five references and then one int, returning a boolean.
			if (cb_shouldShowCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_I == null)
				cb_shouldShowCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLLI_Z) n_ShouldShowCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_I);
			// The cached delegate is returned.
			return cb_shouldShowCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_I;
		}

		/// <summary>
		/// The native parameters follow the Java order: campaign, String, Map, Date, Map, int.
		/// </summary>
		static bool n_ShouldShowCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_I (IntPtr jnienv, IntPtr native__this, IntPtr native_evdemexCampaign, IntPtr native_e, IntPtr native_payload, IntPtr native_now, IntPtr native_campaignDisplayResults, int elementCount)
		{
			// This resolves the managed peer for the Java this.
			global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The campaign is wrapped with a borrowed reference.
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign evdemexCampaign = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (native_evdemexCampaign, JniHandleOwnership.DoNotTransfer);
			// The string e is copied into a managed string.
			string e = JNIEnv.GetString (native_e, JniHandleOwnership.DoNotTransfer);
			// The payload map is wrapped as an IDictionary view.
			global::System.Collections.Generic.IDictionary<string, string> payload = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native_payload, JniHandleOwnership.DoNotTransfer);
			// The Date is wrapped with a borrowed reference.
			global::Java.Util.Date now = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_now, JniHandleOwnership.DoNotTransfer);
			// The display-results map is wrapped as an IDictionary view.
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result> campaignDisplayResults = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result>.FromJniHandle (native_campaignDisplayResults, JniHandleOwnership.DoNotTransfer);
			// elementCount needs no conversion because it arrived as an int.
			bool __ret = __this.ShouldShowCampaign (evdemexCampaign, e, payload, now, campaignDisplayResults, elementCount);
			// The boolean result is returned to Java.
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer']/method[@name='shouldShowCampaign' and count(parameter)=6 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexBaseCampaign'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;'] and parameter[4][@type='java.util.Date'] and parameter[5][@type='java.util.Map&lt;java.lang.Integer, com.evdemex.sdk.EvdemexCampaignDisplayer.Result&gt;'] and parameter[6][@type='int']]"
		[Register ("shouldShowCampaign", "(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;Ljava/lang/String;Ljava/util/Map;Ljava/util/Date;Ljava/util/Map;I)Z", "GetShouldShowCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Ljava_lang_String_Ljava_util_Map_Ljava_util_Date_Ljava_util_Map_IHandler")]
		public virtual unsafe bool ShouldShowCampaign (global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign evdemexCampaign, string e, global::System.Collections.Generic.IDictionary<string, string> payload, global::Java.Util.Date now, global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result> campaignDisplayResults, int elementCount)
		{
			// This is the local reference for e, freed in finally.
			IntPtr native_e = JNIEnv.NewString (e);
			// This is the local reference for the payload map, freed in finally.
			IntPtr native_payload = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (payload);
			// This is the local reference for the display-results map, freed in finally.
			IntPtr native_campaignDisplayResults = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.Result>.ToLocalJniHandle (campaignDisplayResults);
			// The finally releases three local references and keeps four wrappers alive.
			try {
				// There are six slots, whose order must match the descriptor exactly. Swapping two
				// reference arguments would hand Java an object of the wrong type.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				// The campaign handle goes in the first slot, with null passed as Java null.
				__args [0] = new JniArgumentValue ((evdemexCampaign == null) ? IntPtr.Zero : ((global::Java.Lang.Object) evdemexCampaign).Handle);
				// The local reference for e goes in the second slot.
				__args [1] = new JniArgumentValue (native_e);
				// The payload map goes in the third slot.
				__args [2] = new JniArgumentValue (native_payload);
				// The Date handle goes in the fourth slot, with null passed as Java null.
				__args [3] = new JniArgumentValue ((now == null) ? IntPtr.Zero : ((global::Java.Lang.Object) now).Handle);
				// The display-results map goes in the fifth slot.
				__args [4] = new JniArgumentValue (native_campaignDisplayResults);
				__args [5] = new JniArgumentValue (elementCount);
				// The boolean invoke follows the same virtual/nonvirtual rule as the other
				// methods.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("shouldShowCampaign.(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;Ljava/lang/String;Ljava/util/Map;Ljava/util/Date;Ljava/util/Map;I)Z", this, __args);
				// The Java result is returned unchanged.
				return __rm;
			} finally {
				// This frees the string reference.
				JNIEnv.DeleteLocalRef (native_e);
				// This frees the payload map reference.
				JNIEnv.DeleteLocalRef (native_payload);
				// This frees the display-results map reference.
				JNIEnv.DeleteLocalRef (native_campaignDisplayResults);
				// The wrappers whose handles or contents crossed into Java stay reachable until
				// this point.
				global::System.GC.KeepAlive (evdemexCampaign);
				// The payload dictionary is kept alive until the call has finished.
				global::System.GC.KeepAlive (payload);
				// now is kept alive until the call has finished.
				global::System.GC.KeepAlive (now);
				// The display-results dictionary is kept alive until the call has finished.
				global::System.GC.KeepAlive (campaignDisplayResults);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.DisplayResult']"
		[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult", DoNotGenerateAcw=true)]
		public sealed class DisplayResult : global::Java.Lang.Enum {


			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.DisplayResult']/field[@name='CAMPAIGN_NOT_ACTIVE']"
			[Register ("CAMPAIGN_NOT_ACTIVE")]
			public static global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult CampaignNotActive {
				// Each access performs a JNI static-field read, and nothing is cached on the
				// managed side. Code that checks these constants in a loop pays that cost every
				// time.
				get {
					// The static field read returns a local reference, which GetObject owns and
					// releases through TransferLocalRef.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult> (_members.StaticFields.GetObjectValue ("CAMPAIGN_NOT_ACTIVE.Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.DisplayResult']/field[@name='CAMPAIGN_NOT_DOWNLOADED']"
			[Register ("CAMPAIGN_NOT_DOWNLOADED")]
			public static global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult CampaignNotDownloaded {
				get {
					// The descriptor uses $ because DisplayResult is a nested Java class, so its
					// JNI name is the outer class name plus $DisplayResult.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult> (_members.StaticFields.GetObjectValue ("CAMPAIGN_NOT_DOWNLOADED.Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.DisplayResult']/field[@name='CAMPAIGN_THROTTLE_LAUNCH_TIME']"
			[Register ("CAMPAIGN_THROTTLE_LAUNCH_TIME")]
			public static global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult CampaignThrottleLaunchTime {
				get {
					// The string before the dot must match the Java constant's name exactly. The
					// C# property name is free to differ.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult> (_members.StaticFields.GetObjectValue ("CAMPAIGN_THROTTLE_LAUNCH_TIME.Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.DisplayResult']/field[@name='CAMPAIGN_THROTTLE_MAX_IMPRESSIONS']"
			[Register ("CAMPAIGN_THROTTLE_MAX_IMPRESSIONS")]
			public static global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult CampaignThrottleMaxImpressions {
				get {
					// This getter follows the same fetch-on-every-read pattern as the others.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult> (_members.StaticFields.GetObjectValue ("CAMPAIGN_THROTTLE_MAX_IMPRESSIONS.Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.DisplayResult']/field[@name='CAMPAIGN_THROTTLE_RECENT']"
			[Register ("CAMPAIGN_THROTTLE_RECENT")]
			public static global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult CampaignThrottleRecent {
				get {
					// A constant missing from the Java enum makes this lookup fail at run time,
					// not at compile time.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult> (_members.StaticFields.GetObjectValue ("CAMPAIGN_THROTTLE_RECENT.Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.DisplayResult']/field[@name='CAMPAIGN_WRONG_ORIENTATION']"
			[Register ("CAMPAIGN_WRONG_ORIENTATION")]
			public static global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult CampaignWrongOrientation {
				get {
					// This also reads through the enum's own _members table, not the outer class's
					// table.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult> (_members.StaticFields.GetObjectValue ("CAMPAIGN_WRONG_ORIENTATION.Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.DisplayResult']/field[@name='ELIGIBLE_BUT_OTHER_CHOSEN']"
			[Register ("ELIGIBLE_BUT_OTHER_CHOSEN")]
			public static global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult EligibleButOtherChosen {
				get {
					// The getter follows the same pattern as the other constants.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult> (_members.StaticFields.GetObjectValue ("ELIGIBLE_BUT_OTHER_CHOSEN.Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.DisplayResult']/field[@name='ERROR_INVALID_TRIGGERS']"
			[Register ("ERROR_INVALID_TRIGGERS")]
			public static global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult ErrorInvalidTriggers {
				get {
					// The getter follows the same pattern as the other constants.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult> (_members.StaticFields.GetObjectValue ("ERROR_INVALID_TRIGGERS.Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.DisplayResult']/field[@name='ERROR_NO_VARIANT']"
			[Register ("ERROR_NO_VARIANT")]
			public static global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult ErrorNoVariant {
				get {
					// The getter follows the same pattern as the other constants.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult> (_members.StaticFields.GetObjectValue ("ERROR_NO_VARIANT.Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.DisplayResult']/field[@name='MATCH']"
			[Register ("MATCH")]
			public static global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult Match {
				get {
					// The getter follows the same pattern as the other constants.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult> (_members.StaticFields.GetObjectValue ("MATCH.Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.DisplayResult']/field[@name='NO_MATCH']"
			[Register ("NO_MATCH")]
			public static global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult NoMatch {
				get {
					// This is the last constant, read the same way as the others.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult> (_members.StaticFields.GetObjectValue ("NO_MATCH.Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// This reads the enum's own _members, so it resolves the $DisplayResult class rather
			/// than the outer class.
			/// </summary>
			internal static new IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// The enum's table is returned so that lookups made through the base class hit the
				// $DisplayResult class.
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass {
				// The threshold class is the enum class itself.
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				// The managed type paired with the enum's threshold class.
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// The constructor is internal and the class is sealed, so code outside the assembly
			/// cannot create DisplayResult wrappers. Instances come from the runtime wrapping
			/// existing Java constants.
			/// </summary>
			internal DisplayResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}


			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.DisplayResult']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;", "")]
			public static unsafe global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult ValueOf (string name)
			{
				// The name becomes a Java string, deleted in finally.
				IntPtr native_name = JNIEnv.NewString (name);
				// The try ensures the name reference is freed even when valueOf throws.
				try {
					// There is one slot for the name.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The name's local reference goes in the slot.
					__args [0] = new JniArgumentValue (native_name);
					// Static methods have no instance, so there is no virtual/nonvirtual choice
					// here. Java's enum valueOf throws IllegalArgumentException for a name that is
					// not one of the constants.
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;", __args);
					// The returned constant's local reference is owned by the wrapper.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// This releases the name reference created before the try.
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.DisplayResult']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;", "")]
			public static unsafe global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult[] Values ()
			{
				// JNIEnv.GetArray copies the Java array into a managed DisplayResult array and
				// takes the local reference to the Java array.
				return (global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult));
			}
			/// <summary>
			/// The nested enum's own table. As a static readonly initializer, it is set during type
			/// initialization, before any static member above can use it.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult", typeof (DisplayResult));
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.Result']"
		[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexCampaignDisplayer$Result", DoNotGenerateAcw=true)]
		public sealed class Result : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.Result']/field[@name='resultCode']"
			[Register ("resultCode")]
			public global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult ResultCode {
				// The getter returns the Java object's current resultCode field as a DisplayResult
				// wrapper.
				get {
					// The field read's local reference passes to GetObject with TransferLocalRef.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer.DisplayResult> (_members.InstanceFields.GetObjectValue ("resultCode.Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;", this).Handle, JniHandleOwnership.TransferLocalRef);
				}
				// The setter writes the Java resultCode field directly.
				set {
					// This is a temporary local reference to the enum constant.
					var __v = JNIEnv.ToLocalJniHandle (value);
					// The try ensures the temporary local reference is deleted.
					try {
						// The descriptor names the nested enum type with its $ form.
						_members.InstanceFields.SetValue ("resultCode.Lcom/evdemex/sdk/EvdemexCampaignDisplayer$DisplayResult;", this, new JniObjectReference (__v));
					} finally {
					  // The temporary local reference is freed. The field keeps its value.
					  JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.Result']/field[@name='resultText']"
			[Register ("resultText")]
			public string ResultText {
				// The getter reads the Java String field and converts it.
				get {
					// GetString copies the characters and, through TransferLocalRef, frees the
					// local reference. A zero handle yields a null string.
					return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("resultText.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
				}
				// The setter converts the managed string into a Java string first.
				set {
					// NewString returns a local reference, with a zero handle for a null value, so
					// the field can be set to Java null.
					var __v = JNIEnv.NewString (value);
					// The try ensures the string reference is released.
					try {
						// The string field is assigned through its descriptor.
						_members.InstanceFields.SetValue ("resultText.Ljava/lang/String;", this, new JniObjectReference (__v));
					} finally {
					  // The local reference is freed once the field holds the string.
					  JNIEnv.DeleteLocalRef (__v);
					}
				}
			}
			/// <summary>
			/// This uses Result's own table, so it resolves the $Result class.
			/// </summary>
			internal static new IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// Field and constructor lookups for Result go through this table.
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass {
				// The threshold class is Result's Java class.
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				// The managed type matching Result's threshold class.
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// The runtime uses this constructor to wrap Result objects returned from Java, such as
			/// the value BuildResult returns.
			/// </summary>
			internal Result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}


			/// <summary>
			/// The $ form of the JNI name matches the inner class's Register attribute.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexCampaignDisplayer$Result", typeof (Result));
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexCampaignDisplayer.Result']/constructor[@name='EvdemexCampaignDisplayer.Result' and count(parameter)=1]"
			[Register (".ctor", "(Lcom/evdemex/sdk/EvdemexCampaignDisplayer;)V", "")]
			public unsafe Result (global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Result is a Java inner class, so its constructor takes the enclosing displayer.
				// The signature is built from the declaring type: GetJniName gives
				// com/evdemex/sdk/EvdemexCampaignDisplayer, so __id is
				// (Lcom/evdemex/sdk/EvdemexCampaignDisplayer;)V.
				string __id = "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V";

				// As in the outer constructor, a Handle that is already set means a Java instance
				// exists and no second one must be created.
				if (Handle != IntPtr.Zero)
					return;

				// The try keeps __self reachable across both creation steps.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// __self supplies the enclosing EvdemexCampaignDisplayer instance that the Java
					// inner-class constructor expects as its only argument.
					__args [0] = new JniArgumentValue ((__self == null) ? IntPtr.Zero : ((global::Java.Lang.Object) __self).Handle);
					// __id is computed at run time rather than written as a constant, but it must
					// still match the Java constructor. Moving Result out of its declaring type
					// would change it.
					var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
					// The new instance's reference is owned by this wrapper from here on.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					// This finishes construction with the same descriptor and argument array.
					_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				} finally {
					// The enclosing instance's wrapper stays alive until its handle is no longer
					// in use.
					global::System.GC.KeepAlive (__self);
				}
			}
		}
	}
}
#pragma warning restore 1591
