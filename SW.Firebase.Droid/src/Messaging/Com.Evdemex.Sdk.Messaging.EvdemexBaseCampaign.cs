/*
 * Exposes a Java campaign base class to .NET through JNI. Each property and method forwards to the
 * matching Java field or method by its name and JNI signature, looked up through the shared static
 * _members table. Calls run both ways. Managed callers go out through _members, while Java calls
 * to overridable members come back through the static n_ callbacks, which the Get...Handler
 * methods wrap in cached delegates named by each Register attribute. Object results cross as JNI
 * local references: each getter hands them to the runtime to wrap and free, and each callback
 * makes a fresh one for Java to own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Messaging {

	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/EvdemexBaseCampaign", DoNotGenerateAcw=true)]
	public abstract partial class EvdemexBaseCampaign : global::Java.Lang.Object {
		/// <summary>
		/// Raw JNI handle of the Java class, taken from the same peer type that _members resolved
		/// from the class name. It is internal so other code in the assembly can make class-level
		/// JNI calls without another lookup.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the runtime this class's own member table, so member lookups through
		/// JniPeerMembers resolve against the Java class named in _members rather than against
		/// java.lang.Object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType both come from _members, so the Java class and managed
		/// type the runtime uses for this level of the hierarchy stay consistent with the
		/// registered class name.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists, for example when a Java instance of this class
		/// or a subclass first reaches managed code. transfer states whether javaReference is left
		/// alone, copied or taken over.
		/// </summary>
		protected EvdemexBaseCampaign (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// One lookup table for the whole class, keyed by the JNI class name, which caches field
		/// and method IDs on first use. Every accessor below goes through it, so the name must
		/// match the Java class exactly or each lookup fails at run time.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/evdemex/sdk/messaging/EvdemexBaseCampaign", typeof (EvdemexBaseCampaign));

		/// <summary>
		/// Java static fields are found by name plus a JNI type code, here .I for int. Getter and
		/// setter read and write the one Java field, so a set changes the value for every instance
		/// and for Java code too.
		/// </summary>
		[Register ("DEFAULT_DELAY_FIRST_MESSAGE")]
		protected static int DefaultDelayFirstMessage {
			get { return _members.StaticFields.GetInt32Value ("DEFAULT_DELAY_FIRST_MESSAGE.I"); }
			set { _members.StaticFields.SetValue ("DEFAULT_DELAY_FIRST_MESSAGE.I", value); }
		}

		/// <summary>
		/// Same static int pattern as DefaultDelayFirstMessage: a set here rewrites the Java static
		/// field for the whole process.
		/// </summary>
		[Register ("DEFAULT_MAX_IMPRESSIONS")]
		protected static int DefaultMaxImpressions {
			get { return _members.StaticFields.GetInt32Value ("DEFAULT_MAX_IMPRESSIONS.I"); }
			set { _members.StaticFields.SetValue ("DEFAULT_MAX_IMPRESSIONS.I", value); }
		}

		/// <summary>
		/// Static int field read and written through the same name-plus-.I key; there is no managed
		/// copy, so each get goes to Java.
		/// </summary>
		[Register ("DEFAULT_MIN_DELAY_BETWEEN_MSGS")]
		protected static int DefaultMinDelayBetweenMsgs {
			get { return _members.StaticFields.GetInt32Value ("DEFAULT_MIN_DELAY_BETWEEN_MSGS.I"); }
			set { _members.StaticFields.SetValue ("DEFAULT_MIN_DELAY_BETWEEN_MSGS.I", value); }
		}

		/// <summary>
		/// Reads and writes the protected Java field directly, with no Java getter or setter
		/// involved, so any logic in Java accessors is bypassed.
		/// </summary>
		[Register ("campaignDisplayer")]
		protected global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer CampaignDisplayer {
			get {
				// GetObjectValue returns a new local reference; TransferLocalRef lets GetObject
				// take it over and release it, returning the existing managed wrapper if one
				// exists, or null when the field is null.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer> (_members.InstanceFields.GetObjectValue ("campaignDisplayer.Lcom/evdemex/sdk/EvdemexCampaignDisplayer;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// ToLocalJniHandle makes a fresh local reference (zero for null), and the field
				// store keeps its own reference in the Java field. The finally deletes the local
				// one whether or not the store throws, so repeated sets do not fill the local
				// reference table.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("campaignDisplayer.Lcom/evdemex/sdk/EvdemexCampaignDisplayer;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Same field access as CampaignDisplayer, but typed as an interface; GetObject returns a
		/// managed object implementing IEvdemexCampaignManager for the stored Java reference.
		/// </summary>
		[Register ("campaignManager")]
		protected global::Com.Evdemex.Sdk.IEvdemexCampaignManager CampaignManager {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexCampaignManager> (_members.InstanceFields.GetObjectValue ("campaignManager.Lcom/evdemex/sdk/IEvdemexCampaignManager;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// The local reference made here lives only for the store; the finally frees it
				// even if SetValue throws.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("campaignManager.Lcom/evdemex/sdk/IEvdemexCampaignManager;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// .Z is the JNI code for boolean; primitive fields need no reference creation or cleanup.
		/// </summary>
		[Register ("messageCenter")]
		protected bool MessageCenter {
			get {
				return _members.InstanceFields.GetBooleanValue ("messageCenter.Z", this);
			}
			set {
				_members.InstanceFields.SetValue ("messageCenter.Z", this, value);
			}
		}

		/// <summary>
		/// Int field read and written in place on the Java object; a set is visible at once to Java
		/// code reading the same field.
		/// </summary>
		[Register ("minDelayBetweenMessage")]
		protected int MinDelayBetweenMessage {
			get {
				return _members.InstanceFields.GetInt32Value ("minDelayBetweenMessage.I", this);
			}
			set {
				_members.InstanceFields.SetValue ("minDelayBetweenMessage.I", this, value);
			}
		}

		/// <summary>
		/// Protected boolean field; the public IsRandomOrder below calls a Java method instead, so
		/// the two can differ if that method is overridden.
		/// </summary>
		[Register ("randomOrder")]
		protected bool RandomOrder {
			get {
				return _members.InstanceFields.GetBooleanValue ("randomOrder.Z", this);
			}
			set {
				_members.InstanceFields.SetValue ("randomOrder.Z", this, value);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk.messaging']/class[@name='EvdemexBaseCampaign']/constructor[@name='EvdemexBaseCampaign' and count(parameter)=3 and parameter[1][@type='com.evdemex.sdk.IEvdemexCampaignManager'] and parameter[2][@type='com.evdemex.sdk.EvdemexCampaignDisplayer'] and parameter[3][@type='org.json.JSONObject']]"
		[Register (".ctor", "(Lcom/evdemex/sdk/IEvdemexCampaignManager;Lcom/evdemex/sdk/EvdemexCampaignDisplayer;Lorg/json/JSONObject;)V", "")]
		public unsafe EvdemexBaseCampaign (global::Com.Evdemex.Sdk.IEvdemexCampaignManager campaignManager, global::Com.Evdemex.Sdk.EvdemexCampaignDisplayer campaignDisplayer, global::Org.Json.JSONObject campaignData) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means this managed object is already bound to a Java instance
			// before the body runs, so building a second Java object here would orphan one of
			// them.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Three argument slots on the stack, in the same order as the Java constructor
				// signature; a null argument is passed as a null Java reference rather than
				// throwing.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((campaignManager == null) ? IntPtr.Zero : ((global::Java.Lang.Object) campaignManager).Handle);
				__args [1] = new JniArgumentValue ((campaignDisplayer == null) ? IntPtr.Zero : ((global::Java.Lang.Object) campaignDisplayer).Handle);
				__args [2] = new JniArgumentValue ((campaignData == null) ? IntPtr.Zero : ((global::Java.Lang.Object) campaignData).Handle);
				// Passing GetType() lets a managed subclass get an instance of its own Java peer
				// class rather than this one; the returned reference is a local one.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/evdemex/sdk/IEvdemexCampaignManager;Lcom/evdemex/sdk/EvdemexCampaignDisplayer;Lorg/json/JSONObject;)V", GetType (), __args);
				// The handle is attached before FinishCreateInstance runs the Java constructor, so
				// any virtual call Java makes during construction can already find this managed
				// object and reach its overrides.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/evdemex/sdk/IEvdemexCampaignManager;Lcom/evdemex/sdk/EvdemexCampaignDisplayer;Lorg/json/JSONObject;)V", this, __args);
			} finally {
				// Only raw handles were copied into the argument array, which the collector cannot
				// see; KeepAlive keeps each wrapper, and so its handle, valid until the JNI calls
				// have finished.
				global::System.GC.KeepAlive (campaignManager);
				global::System.GC.KeepAlive (campaignDisplayer);
				global::System.GC.KeepAlive (campaignData);
			}
		}

		/// <summary>
		/// Cached delegate for Java-to-managed calls of getEndDate, filled on first request by the
		/// handler named in the Register attribute and then reused.
		/// </summary>
		static Delegate cb_getEndDate;
		public virtual unsafe global::Java.Util.Date EndDate {
			[global::Android.Runtime.Register ("getEndDate", "()Ljava/util/Date;", "GetGetEndDateHandler")]
			get {
				// InvokeVirtualObjectMethod returns a local reference that GetObject takes over
				// and frees; a null Java date becomes null.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getEndDate.()Ljava/util/Date;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetGetEndDateHandler ()
		{
			// Builds the delegate once and reuses it afterwards. The _JniMarshal_ type names read
			// from their signatures: PP is the JNI environment and Java this pointer, and after
			// the underscore L, I, Z or V is an object handle, int, boolean or void result; PPI_V
			// and PPL_V add one int or object argument.
			if (cb_getEndDate == null)
				cb_getEndDate = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEndDate);
			return cb_getEndDate;
		}

		static IntPtr n_GetEndDate (IntPtr jnienv, IntPtr native__this)
		{
			// Entry point when Java calls getEndDate on an instance whose managed class overrides
			// EndDate. DoNotTransfer because Java keeps ownership of native__this; the lookup
			// returns the existing managed peer.
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a new local reference that it owns, or zero when EndDate
			// is null.
			return JNIEnv.ToLocalJniHandle (__this.EndDate);
		}

		static Delegate cb_getId;
		public virtual unsafe int Id {
			[global::Android.Runtime.Register ("getId", "()I", "GetGetIdHandler")]
			get {
				// InvokeVirtual... dispatches virtually only when the instance's type is exactly
				// this class. For a managed subclass it calls this class's Java method
				// non-virtually, so an override that calls base.Id reaches the Java code instead
				// of looping back into itself.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getId.()I", this, null);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetGetIdHandler ()
		{
			// Lazily built callback for getId; the PP_I delegate returns a plain int, so no
			// reference handling is needed on the way back.
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetId);
			return cb_getId;
		}

		static int n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			// Resolves the managed peer and reads Id through it, so a managed override supplies
			// the value Java sees.
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Id;
		}

		static Delegate cb_getImpressions;
		static Delegate cb_setImpressions_I;
		public virtual unsafe int Impressions {
			[global::Android.Runtime.Register ("getImpressions", "()I", "GetGetImpressionsHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getImpressions.()I", this, null);
			}
			[global::Android.Runtime.Register ("setImpressions", "(I)V", "GetSetImpressions_IHandler")]
			set {
				// One int slot on the stack; primitive arguments need neither a reference nor
				// KeepAlive.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setImpressions.(I)V", this, __args);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetGetImpressionsHandler ()
		{
			// Impressions has separate cached delegates for its getter and setter, each matched to
			// its own Register handler name.
			if (cb_getImpressions == null)
				cb_getImpressions = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetImpressions);
			return cb_getImpressions;
		}

		static int n_GetImpressions (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Impressions;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetSetImpressions_IHandler ()
		{
			// The setter callback uses PPI_V: environment, this, one int argument, no result.
			if (cb_setImpressions_I == null)
				cb_setImpressions_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetImpressions_I);
			return cb_setImpressions_I;
		}

		static void n_SetImpressions_I (IntPtr jnienv, IntPtr native__this, int impressions)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java's new count goes through the managed setter, so a managed override of
			// Impressions sees every write Java makes.
			__this.Impressions = impressions;
		}

		static Delegate cb_isMessageCenter;
		public virtual unsafe bool IsMessageCenter {
			[global::Android.Runtime.Register ("isMessageCenter", "()Z", "GetIsMessageCenterHandler")]
			get {
				// Calls the Java isMessageCenter method rather than reading the messageCenter
				// field, so a Java or managed override of the method decides the answer.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isMessageCenter.()Z", this, null);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetIsMessageCenterHandler ()
		{
			// Cached like the other getters; PP_Z marks a boolean result.
			if (cb_isMessageCenter == null)
				cb_isMessageCenter = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsMessageCenter);
			return cb_isMessageCenter;
		}

		static bool n_IsMessageCenter (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsMessageCenter;
		}

		static Delegate cb_isRandomOrder;
		public virtual unsafe bool IsRandomOrder {
			[global::Android.Runtime.Register ("isRandomOrder", "()Z", "GetIsRandomOrderHandler")]
			get {
				// Calls the Java isRandomOrder method, not the randomOrder field above.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isRandomOrder.()Z", this, null);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetIsRandomOrderHandler ()
		{
			if (cb_isRandomOrder == null)
				cb_isRandomOrder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsRandomOrder);
			return cb_isRandomOrder;
		}

		static bool n_IsRandomOrder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsRandomOrder;
		}

		static Delegate cb_getMaxImpressions;
		public virtual unsafe int MaxImpressions {
			[global::Android.Runtime.Register ("getMaxImpressions", "()I", "GetGetMaxImpressionsHandler")]
			get {
				// Int result read by a virtual Java call; like Id, a managed subclass reaches this
				// class's Java code directly.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getMaxImpressions.()I", this, null);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetGetMaxImpressionsHandler ()
		{
			if (cb_getMaxImpressions == null)
				cb_getMaxImpressions = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMaxImpressions);
			return cb_getMaxImpressions;
		}

		static int n_GetMaxImpressions (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed override's value to Java as a plain int.
			return __this.MaxImpressions;
		}

		static Delegate cb_getNext;
		public virtual unsafe int Next {
			[global::Android.Runtime.Register ("getNext", "()I", "GetGetNextHandler")]
			get {
				// Int result of the Java getNext method, passed through without change.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getNext.()I", this, null);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetGetNextHandler ()
		{
			if (cb_getNext == null)
				cb_getNext = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetNext);
			return cb_getNext;
		}

		static int n_GetNext (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Lets a managed override of Next supply the value that Java callers receive.
			return __this.Next;
		}

		static Delegate cb_getSaveableState;
		static Delegate cb_setSaveableState_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_;
		public virtual unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState SaveableState {
			[global::Android.Runtime.Register ("getSaveableState", "()Lcom/evdemex/sdk/messaging/EvdemexCampaignState;", "GetGetSaveableStateHandler")]
			get {
				// The returned state object is wrapped from a local reference that GetObject
				// releases; null stays null.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSaveableState.()Lcom/evdemex/sdk/messaging/EvdemexCampaignState;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setSaveableState", "(Lcom/evdemex/sdk/messaging/EvdemexCampaignState;)V", "GetSetSaveableState_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_Handler")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null state is sent as a null Java reference; the finally keeps value alive
					// across the call even if it throws.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setSaveableState.(Lcom/evdemex/sdk/messaging/EvdemexCampaignState;)V", this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetGetSaveableStateHandler ()
		{
			if (cb_getSaveableState == null)
				cb_getSaveableState = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSaveableState);
			return cb_getSaveableState;
		}

		static IntPtr n_GetSaveableState (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Hands Java a new local reference to the state the managed override returns, or zero
			// for null.
			return JNIEnv.ToLocalJniHandle (__this.SaveableState);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetSetSaveableState_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_Handler ()
		{
			if (cb_setSaveableState_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_ == null)
				cb_setSaveableState_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSaveableState_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_);
			return cb_setSaveableState_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_;
		}

		static void n_SetSaveableState_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_ (IntPtr jnienv, IntPtr native__this, IntPtr native_saveableState)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming state is wrapped with DoNotTransfer, since Java still owns
			// native_saveableState after the call returns.
			global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState saveableState = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState> (native_saveableState, JniHandleOwnership.DoNotTransfer);
			__this.SaveableState = saveableState;
		}

		static Delegate cb_getShowMessagesAfterLaunch;
		public virtual unsafe global::Java.Util.Date ShowMessagesAfterLaunch {
			[global::Android.Runtime.Register ("getShowMessagesAfterLaunch", "()Ljava/util/Date;", "GetGetShowMessagesAfterLaunchHandler")]
			get {
				// Date result wrapped from a local reference that GetObject frees once wrapped.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getShowMessagesAfterLaunch.()Ljava/util/Date;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetGetShowMessagesAfterLaunchHandler ()
		{
			if (cb_getShowMessagesAfterLaunch == null)
				cb_getShowMessagesAfterLaunch = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetShowMessagesAfterLaunch);
			return cb_getShowMessagesAfterLaunch;
		}

		static IntPtr n_GetShowMessagesAfterLaunch (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the override's date into a local reference for Java, or zero for null.
			return JNIEnv.ToLocalJniHandle (__this.ShowMessagesAfterLaunch);
		}

		static Delegate cb_getStartDate;
		public virtual unsafe global::Java.Util.Date StartDate {
			[global::Android.Runtime.Register ("getStartDate", "()Ljava/util/Date;", "GetGetStartDateHandler")]
			get {
				// Same date pattern as EndDate: a virtual Java call, then the local reference is
				// taken over.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getStartDate.()Ljava/util/Date;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetGetStartDateHandler ()
		{
			if (cb_getStartDate == null)
				cb_getStartDate = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetStartDate);
			return cb_getStartDate;
		}

		static IntPtr n_GetStartDate (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java receives its own local reference to the StartDate value.
			return JNIEnv.ToLocalJniHandle (__this.StartDate);
		}

		static Delegate cb_getStatus;
		static Delegate cb_setStatus_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_Status_;
		public virtual unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status Status {
			[global::Android.Runtime.Register ("getStatus", "()Lcom/evdemex/sdk/messaging/EvdemexCampaignState$Status;", "GetGetStatusHandler")]
			get {
				// Status is a Java type nested in EvdemexCampaignState, hence the $ in its JNI
				// signature; the local result reference is taken over by GetObject.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getStatus.()Lcom/evdemex/sdk/messaging/EvdemexCampaignState$Status;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setStatus", "(Lcom/evdemex/sdk/messaging/EvdemexCampaignState$Status;)V", "GetSetStatus_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_Status_Handler")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Null becomes a null Java reference; KeepAlive in the finally protects
					// value's handle for the duration of the call.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setStatus.(Lcom/evdemex/sdk/messaging/EvdemexCampaignState$Status;)V", this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetGetStatusHandler ()
		{
			if (cb_getStatus == null)
				cb_getStatus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetStatus);
			return cb_getStatus;
		}

		static IntPtr n_GetStatus (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed status to a local reference Java owns.
			return JNIEnv.ToLocalJniHandle (__this.Status);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetSetStatus_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_Status_Handler ()
		{
			if (cb_setStatus_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_Status_ == null)
				cb_setStatus_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_Status_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetStatus_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_Status_);
			return cb_setStatus_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_Status_;
		}

		static void n_SetStatus_Lcom_evdemex_sdk_messaging_EvdemexCampaignState_Status_ (IntPtr jnienv, IntPtr native__this, IntPtr native_status)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The status argument is wrapped without taking over native_status, which stays owned
			// by the Java caller.
			global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status status = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexCampaignState.Status> (native_status, JniHandleOwnership.DoNotTransfer);
			__this.Status = status;
		}

		static Delegate cb_getSubject;
		public virtual unsafe string Subject {
			[global::Android.Runtime.Register ("getSubject", "()Ljava/lang/String;", "GetGetSubjectHandler")]
			get {
				// GetString copies the Java string into a .NET string and, with TransferLocalRef,
				// frees the local reference; a null Java string gives null.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSubject.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetGetSubjectHandler ()
		{
			if (cb_getSubject == null)
				cb_getSubject = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSubject);
			return cb_getSubject;
		}

		static IntPtr n_GetSubject (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString builds a new Java string as a local reference for the caller from the
			// override's Subject.
			return JNIEnv.NewString (__this.Subject);
		}

		static Delegate cb_getTriggers;
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.Model.Trigger> Triggers {
			[global::Android.Runtime.Register ("getTriggers", "()Ljava/util/List;", "GetGetTriggersHandler")]
			get {
				// FromJniHandle wraps the returned java.util.List as an IList of Trigger and takes
				// over the local reference.
				return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.Model.Trigger>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getTriggers.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetGetTriggersHandler ()
		{
			if (cb_getTriggers == null)
				cb_getTriggers = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTriggers);
			return cb_getTriggers;
		}

		static IntPtr n_GetTriggers (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Turns the override's IList into a local java.util.List reference for Java.
			return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.Model.Trigger>.ToLocalJniHandle (__this.Triggers);
		}

		/// <summary>
		/// Delegate caches for the method callbacks below, filled lazily on first request like the
		/// property ones.
		/// </summary>
		static Delegate cb_areAssetsReady_Ljava_util_Set_;
		static Delegate cb_incrementImpressions;
		static Delegate cb_isActive_Ljava_util_Date_;
		static Delegate cb_messageWasShownToUser;
		static Delegate cb_setMessageMinDelayThrottle;
		static Delegate cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
		/// <summary>
		/// Abstract: a managed subclass must supply this, and Java calls reach it through
		/// n_AreAssetsReady_Ljava_util_Set_. The Java parameter is a Set, exposed here as
		/// ICollection of string.
		/// </summary>
		[global::Android.Runtime.Register ("areAssetsReady", "(Ljava/util/Set;)Z", "GetAreAssetsReady_Ljava_util_Set_Handler")]
		public abstract bool AreAssetsReady (global::System.Collections.Generic.ICollection<string> p0);

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetAreAssetsReady_Ljava_util_Set_Handler ()
		{
			if (cb_areAssetsReady_Ljava_util_Set_ == null)
				cb_areAssetsReady_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_AreAssetsReady_Ljava_util_Set_);
			return cb_areAssetsReady_Ljava_util_Set_;
		}

		static bool n_AreAssetsReady_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// JavaSet wraps the caller's set without taking over native_p0, which Java still owns.
			global::System.Collections.Generic.ICollection<string> p0 = global::Android.Runtime.JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.AreAssetsReady (p0);
		}

		[global::Android.Runtime.Register ("incrementImpressions", "()V", "GetIncrementImpressionsHandler")]
		public virtual unsafe void IncrementImpressions ()
		{
			// No arguments, so null is passed as the argument pointer.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("incrementImpressions.()V", this, null);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetIncrementImpressionsHandler ()
		{
			if (cb_incrementImpressions == null)
				cb_incrementImpressions = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_IncrementImpressions);
			return cb_incrementImpressions;
		}

		static void n_IncrementImpressions (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Routes Java's call into the managed method, so a managed override of
			// IncrementImpressions runs instead of the Java body.
			__this.IncrementImpressions ();
		}

		[global::Android.Runtime.Register ("isActive", "(Ljava/util/Date;)Z", "GetIsActive_Ljava_util_Date_Handler")]
		public virtual unsafe bool IsActive (global::Java.Util.Date date)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null date is sent as a null Java reference; the finally keeps date's handle
				// valid until the call returns.
				__args [0] = new JniArgumentValue ((date == null) ? IntPtr.Zero : ((global::Java.Lang.Object) date).Handle);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isActive.(Ljava/util/Date;)Z", this, __args);
			} finally {
				global::System.GC.KeepAlive (date);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetIsActive_Ljava_util_Date_Handler ()
		{
			if (cb_isActive_Ljava_util_Date_ == null)
				cb_isActive_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsActive_Ljava_util_Date_);
			return cb_isActive_Ljava_util_Date_;
		}

		static bool n_IsActive_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_date)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The date argument is wrapped without taking ownership, then passed to the managed
			// IsActive, which may be overridden.
			global::Java.Util.Date date = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_date, JniHandleOwnership.DoNotTransfer);
			return __this.IsActive (date);
		}

		[global::Android.Runtime.Register ("messageWasShownToUser", "()V", "GetMessageWasShownToUserHandler")]
		public virtual unsafe void MessageWasShownToUser ()
		{
			// Void call with no arguments, dispatched the same way as the other virtual members.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("messageWasShownToUser.()V", this, null);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetMessageWasShownToUserHandler ()
		{
			if (cb_messageWasShownToUser == null)
				cb_messageWasShownToUser = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_MessageWasShownToUser);
			return cb_messageWasShownToUser;
		}

		static void n_MessageWasShownToUser (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java calls to messageWasShownToUser run the managed override when a subclass
			// provides one.
			__this.MessageWasShownToUser ();
		}

		[global::Android.Runtime.Register ("setMessageMinDelayThrottle", "()V", "GetSetMessageMinDelayThrottleHandler")]
		protected virtual unsafe void SetMessageMinDelayThrottle ()
		{
			// Protected, so only subclasses can call or override it; it takes no arguments and
			// returns nothing.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setMessageMinDelayThrottle.()V", this, null);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetSetMessageMinDelayThrottleHandler ()
		{
			if (cb_setMessageMinDelayThrottle == null)
				cb_setMessageMinDelayThrottle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_SetMessageMinDelayThrottle);
			return cb_setMessageMinDelayThrottle;
		}

		static void n_SetMessageMinDelayThrottle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Sends Java's call on to the managed SetMessageMinDelayThrottle, including any
			// override.
			__this.SetMessageMinDelayThrottle ();
		}

		/// <summary>
		/// Abstract: a managed subclass must implement it, and Java calls arrive through
		/// n_SupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_.
		/// </summary>
		[global::Android.Runtime.Register ("supportsOrientation", "(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Z", "GetSupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler")]
		public abstract bool SupportsOrientation (global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation p0);

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Gendarme.Rules.Correctness", "UseManagedMethodsWithRegisteredNativesRule",
			Justification = "This is a false-positive in this case, see https://github.com/xamarin/java.interop/issues/452.")]
		static Delegate GetSupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler ()
		{
			if (cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ == null)
				cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_SupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_);
			return cb_supportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
		}

		static bool n_SupportsOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The orientation argument is wrapped with DoNotTransfer, and the override's boolean
			// answer goes back to Java unchanged.
			global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation> (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.SupportsOrientation (p0);
		}

	}
}
