/*
 * Lets C# code use a Java class that holds four Verdict-valued properties (AA, BAC, EAC and PACE),
 * along with its nested Java enum, Verdict, through JNI. Calls from C# go through each property's
 * getter or setter, which finds the Java method by its "name.signature" string in the shared
 * static _members table and calls it on the wrapped Java object. Calls from Java come back through
 * the n_ methods, which wrap the Java pointers and read or assign the same managed properties, so
 * C# subclass overrides run. The delegates for the n_ methods are created on first use by the
 * handler methods named in each Register attribute. Verdict reads its constants from Java static
 * fields on each access and calls Java's static valueOf and values methods.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Shadow.Idinspector.Mrtd {
	/// <summary>
	/// Register ties this managed type to the Java class name. DoNotGenerateAcw=true means no Java
	/// wrapper class is produced for it, so the named Java class must already be present at run
	/// time.
	/// </summary>
	[global::Android.Runtime.Register ("com/shadow/idinspector/mrtd/PassportFeatures", DoNotGenerateAcw=true)]
	public class PassportFeatures : global::Java.Lang.Object {


		/// <summary>
		/// Shared by all instances. It resolves the Java class from this name and looks up fields
		/// and methods by the "name.signature" strings used in this class, so each string must
		/// match the Java declaration exactly or the lookup fails at the call.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/shadow/idinspector/mrtd/PassportFeatures", typeof (global::Com.Shadow.Idinspector.Mrtd.PassportFeatures));

		/// <summary>
		/// Gives the raw JNI class handle of the bound Java class to code that needs a jclass value
		/// directly.
		/// </summary>
		internal static new global::System.IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this class's own _members makes the base Java.Lang.Object plumbing resolve
		/// members against this Java class instead of java.lang.Object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the JNI class handle from _members. Together with ThresholdType, it marks the
		/// class where this binding sits, which the runtime compares against an instance's actual
		/// type when it dispatches calls.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// The managed counterpart of ThresholdClass, taken from the same _members table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Used when the runtime wraps a Java object that already exists. The transfer value
		/// decides whether this wrapper takes over the JNI reference (TransferLocalRef) or leaves
		/// it with the caller (DoNotTransfer).
		/// </summary>
		protected PassportFeatures (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe PassportFeatures () : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object is already bound to this instance, so the
			// constructor returns without creating a second one.
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;

			// The instance's actual type is passed, so a C# subclass gets its own Java peer.
			// SetHandle adopts the new local reference before FinishCreateInstance runs, which
			// means construction completes with this instance already bound to its handle.
			global::Java.Interop.JniObjectReference native_p0 = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			base.SetHandle (native_p0.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Holds the delegate once it is created, so every later request reuses one instance and it
		/// stays referenced for as long as Java may call through it.
		/// </summary>
		static Delegate cb_getAA;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on AA's getter. It builds the Java-to-C# delegate on the
		/// first request and returns the cached one after that.
		/// </summary>
		static Delegate GetGetAAHandler ()
		{
			if (cb_getAA == null)
				cb_getAA = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAA);
			return cb_getAA;
		}

		/// <summary>
		/// Wraps native__this without taking its reference (DoNotTransfer), because the reference
		/// still belongs to Java. It then reads AA, so a C# override is the code that runs, and
		/// returns a fresh local reference that Java takes over.
		/// </summary>
		static IntPtr n_GetAA (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.PassportFeatures __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AA);
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the delegate for the AA setter callback, in the same way cb_getAA does for the
		/// getter.
		/// </summary>
		static Delegate cb_setAA_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on AA's setter. It creates the delegate once and reuses
		/// it afterwards.
		/// </summary>
		static Delegate GetSetAA_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_Handler ()
		{
			if (cb_setAA_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_ == null)
				cb_setAA_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAA_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_);
			return cb_setAA_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_;
		}

		/// <summary>
		/// Both the target pointer and the argument are wrapped with DoNotTransfer, because Java
		/// keeps ownership of them; a zero argument handle becomes a null Verdict.
		/// </summary>
		static void n_SetAA_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Shadow.Idinspector.Mrtd.PassportFeatures __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict p0 = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.AA = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the BAC getter callback, used in the same way as cb_getAA.
		/// </summary>
		static Delegate cb_getBAC;
#pragma warning disable 0169
		/// <summary>
		/// Named by BAC's getter registration. It creates the delegate on the first call only.
		/// </summary>
		static Delegate GetGetBACHandler ()
		{
			if (cb_getBAC == null)
				cb_getBAC = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBAC);
			return cb_getBAC;
		}

		/// <summary>
		/// Reads BAC through the managed property, so an override is honoured, and returns a new
		/// local reference for Java to take over.
		/// </summary>
		static IntPtr n_GetBAC (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.PassportFeatures __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.BAC);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the BAC setter callback.
		/// </summary>
		static Delegate cb_setBAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_;
#pragma warning disable 0169
		/// <summary>
		/// Named by BAC's setter registration. It creates the delegate lazily and reuses it
		/// afterwards.
		/// </summary>
		static Delegate GetSetBAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_Handler ()
		{
			if (cb_setBAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_ == null)
				cb_setBAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetBAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_);
			return cb_setBAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_;
		}

		/// <summary>
		/// Java keeps ownership of both handles, so neither wrapper takes over its reference before
		/// the value is assigned to BAC.
		/// </summary>
		static void n_SetBAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Shadow.Idinspector.Mrtd.PassportFeatures __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict p0 = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.BAC = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the EAC getter callback.
		/// </summary>
		static Delegate cb_getEAC;
#pragma warning disable 0169
		/// <summary>
		/// Named by EAC's getter registration. It creates the delegate once and reuses it
		/// afterwards.
		/// </summary>
		static Delegate GetGetEACHandler ()
		{
			if (cb_getEAC == null)
				cb_getEAC = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEAC);
			return cb_getEAC;
		}

		/// <summary>
		/// Routes Java's getEAC call to the managed EAC property and passes the result back as a
		/// new local reference.
		/// </summary>
		static IntPtr n_GetEAC (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.PassportFeatures __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.EAC);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the EAC setter callback.
		/// </summary>
		static Delegate cb_setEAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_;
#pragma warning disable 0169
		/// <summary>
		/// Named by EAC's setter registration, and it follows the same lazy pattern as the other
		/// handlers.
		/// </summary>
		static Delegate GetSetEAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_Handler ()
		{
			if (cb_setEAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_ == null)
				cb_setEAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetEAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_);
			return cb_setEAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_;
		}

		/// <summary>
		/// Wraps the target and the argument without taking ownership, then assigns the argument to
		/// EAC.
		/// </summary>
		static void n_SetEAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Shadow.Idinspector.Mrtd.PassportFeatures __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict p0 = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.EAC = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the PACE getter callback.
		/// </summary>
		static Delegate cb_getPACE;
#pragma warning disable 0169
		/// <summary>
		/// Named by PACE's getter registration. It creates the delegate on first use.
		/// </summary>
		static Delegate GetGetPACEHandler ()
		{
			if (cb_getPACE == null)
				cb_getPACE = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPACE);
			return cb_getPACE;
		}

		/// <summary>
		/// Routes Java's getPACE call to the managed PACE property and returns a new local
		/// reference.
		/// </summary>
		static IntPtr n_GetPACE (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.PassportFeatures __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PACE);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the PACE setter callback.
		/// </summary>
		static Delegate cb_setPACE_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_;
#pragma warning disable 0169
		/// <summary>
		/// Named by PACE's setter registration. It creates the delegate once and returns the same
		/// one on every later call.
		/// </summary>
		static Delegate GetSetPACE_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_Handler ()
		{
			if (cb_setPACE_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_ == null)
				cb_setPACE_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetPACE_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_);
			return cb_setPACE_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_;
		}

		/// <summary>
		/// Wraps both handles without taking ownership, then stores the argument through the
		/// managed PACE setter.
		/// </summary>
		static void n_SetPACE_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Shadow.Idinspector.Mrtd.PassportFeatures __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict p0 = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.PACE = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Each get and set crosses into Java; nothing is stored on the managed side. The getter
		/// calls getAA virtually and lets the wrapper take over the returned local reference, so no
		/// separate delete is needed.
		/// </summary>
		public virtual unsafe global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict AA {
			[global::Android.Runtime.Register ("getAA", "()Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;", "GetGetAAHandler")]
			get {
				const string __id = "getAA.()Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setAA", "(Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;)V", "GetSetAA_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_Handler")]
			set {
				// Passes one JNI argument: a null value is sent as a zero handle, so Java receives
				// null. KeepAlive in the finally block keeps value from being collected until the
				// Java call has finished with its handle.
				const string __id = "setAA.(Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Works like AA but calls Java's getBAC and setBAC. The getter's wrapper takes over the
		/// local reference it receives.
		/// </summary>
		public virtual unsafe global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict BAC {
			[global::Android.Runtime.Register ("getBAC", "()Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;", "GetGetBACHandler")]
			get {
				const string __id = "getBAC.()Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setBAC", "(Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;)V", "GetSetBAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_Handler")]
			set {
				// A null value is sent as a zero handle, and KeepAlive keeps the argument's Java
				// object alive across the call.
				const string __id = "setBAC.(Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Works like AA but calls Java's getEAC and setEAC.
		/// </summary>
		public virtual unsafe global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict EAC {
			[global::Android.Runtime.Register ("getEAC", "()Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;", "GetGetEACHandler")]
			get {
				const string __id = "getEAC.()Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setEAC", "(Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;)V", "GetSetEAC_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_Handler")]
			set {
				// The same one-argument marshalling as the other setters: null becomes a zero
				// handle, and the value is kept alive until the call returns.
				const string __id = "setEAC.(Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Works like AA but calls Java's getPACE and setPACE.
		/// </summary>
		public virtual unsafe global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict PACE {
			[global::Android.Runtime.Register ("getPACE", "()Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;", "GetGetPACEHandler")]
			get {
				const string __id = "getPACE.()Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setPACE", "(Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;)V", "GetSetPACE_Lcom_shadow_idinspector_mrtd_PassportFeatures_Verdict_Handler")]
			set {
				// A null value reaches Java as null, and KeepAlive holds the value until Java has
				// returned.
				const string __id = "setPACE.(Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// A sealed wrapper over the nested Java enum. Its values come only from the Java side,
		/// through the constants, ValueOf or Values.
		/// </summary>
		[global::Android.Runtime.Register ("com/shadow/idinspector/mrtd/PassportFeatures$Verdict", DoNotGenerateAcw=true)]
		public sealed class Verdict : global::Java.Lang.Enum {


			/// <summary>
			/// This table is separate from the outer class's table and is resolved against the
			/// nested Java class name, which contains the $ separator.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/shadow/idinspector/mrtd/PassportFeatures$Verdict", typeof (global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict));
			/// <summary>
			/// Reads the Java static field on every access and wraps the returned local reference,
			/// taking it over.
			/// </summary>
			[global::Android.Runtime.Register ("NOT_PRESENT")]
			public static global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict NotPresent {
				get {
					const string __id = "NOT_PRESENT.Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;";

					var __rm = _members.StaticFields.GetObjectValue (__id);
					var __r = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
					return __r;
				}
			}

			/// <summary>
			/// Like NotPresent, but reads the PRESENT static field each time the property is
			/// accessed.
			/// </summary>
			[global::Android.Runtime.Register ("PRESENT")]
			public static global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict Present {
				get {
					const string __id = "PRESENT.Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;";

					var __rm = _members.StaticFields.GetObjectValue (__id);
					var __r = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
					return __r;
				}
			}

			/// <summary>
			/// Like the other constants, but reads the UNKNOWN static field each time the property
			/// is accessed.
			/// </summary>
			[global::Android.Runtime.Register ("UNKNOWN")]
			public static global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict Unknown {
				get {
					const string __id = "UNKNOWN.Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;";

					var __rm = _members.StaticFields.GetObjectValue (__id);
					var __r = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
					return __r;
				}
			}

			/// <summary>
			/// JNI class handle of the Java enum type itself.
			/// </summary>
			internal static new global::System.IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Returning the enum's own _members makes the base Java.Lang.Enum plumbing resolve
			/// members against this class.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// The enum's JNI class handle, returned in the same way as the outer class's
			/// ThresholdClass.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.IntPtr ThresholdClass {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// The enum's managed type, taken from its own _members table.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get {
					return _members.ManagedPeerType;
				}
			}

			/// <summary>
			/// Internal, so only the runtime wraps existing Java enum objects; code outside this
			/// assembly cannot construct a Verdict.
			/// </summary>
			internal Verdict (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Builds a Java string from p0 and calls Java's static valueOf. For example, "PRESENT"
			/// returns the same Java constant as Present. A name that matches no constant makes
			/// Java throw, and the finally block still deletes the string's local reference.
			/// </summary>
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;", "")]
			public static unsafe global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict ValueOf (string p0)
			{
				IntPtr native_p0 = JNIEnv.NewString ((string)p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;", __args);
					return global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			[global::Android.Runtime.Register ("values", "()[Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;", "")]
			public static unsafe global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict[] Values ()
			{
				// Calls Java's static values method and copies the returned Java array into a
				// managed Verdict array. The result keeps Java's declaration order, and GetArray
				// takes over the array's local reference.
				const string __id = "values.()[Lcom/shadow/idinspector/mrtd/PassportFeatures$Verdict;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return (global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict[]) JNIEnv.GetArray (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (global::Com.Shadow.Idinspector.Mrtd.PassportFeatures.Verdict));
			}

		}

	}
}
