/*
 * Exposes a Java verification-result object to managed code through JNI. Each property or method
 * looks up its Java member in the shared _members table by name and signature, calls it, and turns
 * the returned reference, string, array or boolean into a managed value. Calls can also run the
 * other way, for managed subclasses: Java invokes the static n_ callbacks, which find the managed
 * instance and forward to its virtual member. The Get...Handler methods build those callbacks once
 * and cache them in the cb_ fields. The nested Verdict type wraps a Java enum whose constants are
 * read as static fields. The nested DgHashMatcher type wraps a Java object built from two byte
 * arrays.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

#nullable restore

namespace Com.Shadow.Idinspector.Mrtd
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']"
	[global::Android.Runtime.RegisterAttribute ("com/shadow/idinspector/mrtd/VerificationResult", DoNotGenerateAcw=true)]
	public class VerificationResult : global::Java.Lang.Object {
		/// <summary>
		/// Raw JNI handle of the Java class held by _members, for code in this assembly that needs
		/// the class reference directly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the runtime this type's member table, so lookups made through base
		/// Java.Lang.Object members resolve against the same Java class as the calls below.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
		                 Justification = "Trimmer doesn't support JniPeerMembers.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override  global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the runtime which Java class this wrapper stands for.
		/// The runtime uses this to tell an exact VerificationResult apart from a managed subclass
		/// when it chooses how to dispatch a call.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
		                 Justification = "Trimmer doesn't support JniPeerMembers.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// ManagedPeerType is the typeof(VerificationResult) passed to _members. A managed subclass
		/// inherits this value unchanged, which is what makes its runtime type differ from the
		/// threshold.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
		                 Justification = "Trimmer doesn't support JniPeerMembers.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Wraps an existing Java object. transfer says whether this peer takes over the given
		/// reference (TransferLocalRef or TransferGlobalRef) or leaves it with the caller
		/// (DoNotTransfer). The runtime uses this path when it turns a Java reference into a
		/// managed peer.
		/// </summary>
		protected VerificationResult (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Member table for the Java class named here. Every method and field id below is looked up
		/// through it with a "name.signature" key, so a key that doesn't match the Java declaration
		/// fails when it is called, not when it is compiled.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =
			new global::Android.Runtime.XAPeerMembers ("com/shadow/idinspector/mrtd/VerificationResult", typeof (VerificationResult));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/constructor[@name='VerificationResult' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public unsafe VerificationResult () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle here means the Java side has already created the object and is
			// activating this managed peer for it, so a second Java instance must not be made.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Passing the runtime type lets a managed subclass be created as its own Java class
			// rather than as the base one. The "()V" signature selects the no-argument Java
			// constructor.
			global::Java.Interop.JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			// Taking over the local reference makes it the peer's lasting handle; a bare local
			// reference would stop being valid once the current JNI frame ends.
			SetHandle (o.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			// Completes construction. StartCreateInstance and FinishCreateInstance must be called
			// in this order, with the same signature and arguments.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached callback for Java's getAA, built on first request by GetGetAAHandler. Each cb_
		/// field below follows the same pattern for its own Java method.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
		                 Justification = "This method is native-interop friendly.")]
		static Delegate? cb_getAA;
#pragma warning disable CA1416
		/// <summary>
		/// Named in the Register attribute on AA's getter, so the runtime asks for it when it
		/// registers native methods for a managed subclass. The delegate is created once and reused
		/// after that.
		/// </summary>
		static Delegate GetGetAAHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_GetAA so that a managed exception is raised
			// as a pending Java exception instead of crossing the JNI boundary unhandled.
			if (cb_getAA is null)
				cb_getAA = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAA);
			return cb_getAA;
		}

		/// <summary>
		/// Java calls this when getAA runs on an object whose class is a managed subclass. It finds
		/// the managed peer for native__this and returns that peer's AA value to Java.
		/// </summary>
		static IntPtr n_GetAA (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because Java still owns native__this; the runtime only finds
			// or wraps the peer and does not take the reference.
			global::Com.Shadow.Idinspector.Mrtd.VerificationResult __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle gives Java a fresh local reference it may free. A null AA becomes
			// IntPtr.Zero, which Java sees as null.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.AA);
		}
#pragma warning restore CA1416

		// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/method[@name='getAA' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2046:'RequiresUnreferencedCodeAttribute' annotations must match across all interface implementations or overrides.", Justification = "https://github.com/dotnet/android/issues/7953")]
		public unsafe virtual global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict AA {
			// The Register attribute ties this getter to Java's getAA, and to GetGetAAHandler for
			// subclasses that override the property.
			[global::Android.Runtime.Register ("getAA", "()Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;", "GetGetAAHandler")]
			get {
				// The key is the Java method name and its JNI signature joined by a dot, and it
				// must match the Java declaration exactly.
				const string __id = "getAA.()Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;";
				// InvokeVirtualObjectMethod compares the object's type with ThresholdType. An
				// exact VerificationResult gets an ordinary virtual call. A managed subclass gets
				// a non-virtual call to this class's Java method, so an override that reads
				// base.AA doesn't loop back into itself.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// With TransferLocalRef, GetObject releases the returned local reference after it
				// finds or creates the managed Verdict. A null Java result gives null.
				return global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
		                 Justification = "This method is native-interop friendly.")]
		static Delegate? cb_getAAReason;
#pragma warning disable CA1416
		/// <summary>
		/// Lazily builds and caches the getAAReason callback, in the same way as GetGetAAHandler.
		/// </summary>
		static Delegate GetGetAAReasonHandler ()
		{
			if (cb_getAAReason is null)
				cb_getAAReason = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAAReason);
			return cb_getAAReason;
		}

		/// <summary>
		/// Java calls this for getAAReason on a managed subclass instance; it reads AAReason from
		/// the managed peer.
		/// </summary>
		static IntPtr n_GetAAReason (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.VerificationResult __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// NewString creates a Java string local reference that Java now owns. A null reason is
			// returned as IntPtr.Zero.
			return global::Android.Runtime.JNIEnv.NewString (__this.AAReason);
		}
#pragma warning restore CA1416

		// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/method[@name='getAAReason' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2046:'RequiresUnreferencedCodeAttribute' annotations must match across all interface implementations or overrides.", Justification = "https://github.com/dotnet/android/issues/7953")]
		public unsafe virtual string? AAReason {
			// Reads the reason text that goes with the AA verdict from Java.
			[global::Android.Runtime.Register ("getAAReason", "()Ljava/lang/String;", "GetGetAAReasonHandler")]
			get {
				const string __id = "getAAReason.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetString copies the Java string into a managed string and frees the local
				// reference. A null Java string gives null.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback for getDataGroupHashes; it and its handler follow the getAA pattern.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
		                 Justification = "This method is native-interop friendly.")]
		static Delegate? cb_getDataGroupHashes;
#pragma warning disable CA1416
		static Delegate GetGetDataGroupHashesHandler ()
		{
			if (cb_getDataGroupHashes is null)
				cb_getDataGroupHashes = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDataGroupHashes);
			return cb_getDataGroupHashes;
		}

		/// <summary>
		/// Java calls this for getDataGroupHashes on a managed subclass; it hands the peer's
		/// dictionary back to Java as a Map.
		/// </summary>
		static IntPtr n_GetDataGroupHashes (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.VerificationResult __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// A dictionary that already wraps a Java map is returned as a new reference to that
			// same map. Any other dictionary is first copied into a new Java map.
			return global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer?, global::Com.Shadow.Idinspector.Mrtd.VerificationResult.DgHashMatcher?>.ToLocalJniHandle (__this.DataGroupHashes);
		}
#pragma warning restore CA1416

		// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/method[@name='getDataGroupHashes' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2046:'RequiresUnreferencedCodeAttribute' annotations must match across all interface implementations or overrides.", Justification = "https://github.com/dotnet/android/issues/7953")]
		public unsafe virtual global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer?, global::Com.Shadow.Idinspector.Mrtd.VerificationResult.DgHashMatcher?> DataGroupHashes {
			// Returns a managed view over the Java Map returned by getDataGroupHashes; keys are
			// Java.Lang.Integer, so a lookup needs a Java integer such as new
			// Java.Lang.Integer(1), not a C# int.
			[global::Android.Runtime.Register ("getDataGroupHashes", "()Ljava/util/Map;", "GetGetDataGroupHashesHandler")]
			get {
				const string __id = "getDataGroupHashes.()Ljava/util/Map;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// JavaDictionary wraps the Java map instead of copying its entries, so each read
				// or write goes through JNI to that same map. TransferLocalRef lets the wrapper
				// take over the returned reference.
				return global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer?, global::Com.Shadow.Idinspector.Mrtd.VerificationResult.DgHashMatcher?>.FromJniHandle (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Cached callback for getDetails, built by GetGetDetailsHandler.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
		                 Justification = "This method is native-interop friendly.")]
		static Delegate? cb_getDetails;
#pragma warning disable CA1416
		/// <summary>
		/// Builds the getDetails callback on first use and returns the cached one afterwards.
		/// </summary>
		static Delegate GetGetDetailsHandler ()
		{
			if (cb_getDetails is null)
				cb_getDetails = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDetails);
			return cb_getDetails;
		}

		/// <summary>
		/// Java calls this for getDetails on a managed subclass instance; it returns Details as a
		/// new Java string, or IntPtr.Zero for null.
		/// </summary>
		static IntPtr n_GetDetails (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.VerificationResult __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.NewString (__this.Details);
		}
#pragma warning restore CA1416

		// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/method[@name='getDetails' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2046:'RequiresUnreferencedCodeAttribute' annotations must match across all interface implementations or overrides.", Justification = "https://github.com/dotnet/android/issues/7953")]
		public unsafe virtual string? Details {
			// Reads the details string from Java; the conversion and null handling are the same as
			// for AAReason.
			[global::Android.Runtime.Register ("getDetails", "()Ljava/lang/String;", "GetGetDetailsHandler")]
			get {
				const string __id = "getDetails.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback for getEAC; it follows the getAA pattern.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
		                 Justification = "This method is native-interop friendly.")]
		static Delegate? cb_getEAC;
#pragma warning disable CA1416
		/// <summary>
		/// Builds the getEAC callback once and reuses it afterwards.
		/// </summary>
		static Delegate GetGetEACHandler ()
		{
			if (cb_getEAC is null)
				cb_getEAC = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEAC);
			return cb_getEAC;
		}

		/// <summary>
		/// Java calls this for getEAC on a managed subclass instance; it returns the peer's EAC
		/// verdict as a local reference.
		/// </summary>
		static IntPtr n_GetEAC (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.VerificationResult __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.EAC);
		}
#pragma warning restore CA1416

		// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/method[@name='getEAC' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2046:'RequiresUnreferencedCodeAttribute' annotations must match across all interface implementations or overrides.", Justification = "https://github.com/dotnet/android/issues/7953")]
		public unsafe virtual global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict EAC {
			// Reads the EAC verdict from Java; dispatch, reference ownership and null handling
			// work as they do for AA.
			[global::Android.Runtime.Register ("getEAC", "()Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;", "GetGetEACHandler")]
			get {
				const string __id = "getEAC.()Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback for getEACReason.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
		                 Justification = "This method is native-interop friendly.")]
		static Delegate? cb_getEACReason;
#pragma warning disable CA1416
		/// <summary>
		/// Builds the getEACReason callback once and reuses it afterwards.
		/// </summary>
		static Delegate GetGetEACReasonHandler ()
		{
			if (cb_getEACReason is null)
				cb_getEACReason = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEACReason);
			return cb_getEACReason;
		}

		/// <summary>
		/// Java calls this for getEACReason on a managed subclass; it returns EACReason as a Java
		/// string, or IntPtr.Zero for null.
		/// </summary>
		static IntPtr n_GetEACReason (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.VerificationResult __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.NewString (__this.EACReason);
		}
#pragma warning restore CA1416

		// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/method[@name='getEACReason' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2046:'RequiresUnreferencedCodeAttribute' annotations must match across all interface implementations or overrides.", Justification = "https://github.com/dotnet/android/issues/7953")]
		public unsafe virtual string? EACReason {
			// Reads the reason text that goes with the EAC verdict from Java, copying it into a
			// managed string.
			[global::Android.Runtime.Register ("getEACReason", "()Ljava/lang/String;", "GetGetEACReasonHandler")]
			get {
				const string __id = "getEACReason.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback for getPA.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
		                 Justification = "This method is native-interop friendly.")]
		static Delegate? cb_getPA;
#pragma warning disable CA1416
		/// <summary>
		/// Builds the getPA callback once and reuses it afterwards.
		/// </summary>
		static Delegate GetGetPAHandler ()
		{
			if (cb_getPA is null)
				cb_getPA = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPA);
			return cb_getPA;
		}

		/// <summary>
		/// Java calls this for getPA on a managed subclass instance; it returns the peer's PA
		/// verdict as a local reference.
		/// </summary>
		static IntPtr n_GetPA (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.VerificationResult __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.PA);
		}
#pragma warning restore CA1416

		// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/method[@name='getPA' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2046:'RequiresUnreferencedCodeAttribute' annotations must match across all interface implementations or overrides.", Justification = "https://github.com/dotnet/android/issues/7953")]
		public unsafe virtual global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict PA {
			// Reads the PA verdict from Java; the returned local reference is released once it has
			// been wrapped.
			[global::Android.Runtime.Register ("getPA", "()Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;", "GetGetPAHandler")]
			get {
				const string __id = "getPA.()Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback for getPAReason.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
		                 Justification = "This method is native-interop friendly.")]
		static Delegate? cb_getPAReason;
#pragma warning disable CA1416
		/// <summary>
		/// Builds the getPAReason callback once and reuses it afterwards.
		/// </summary>
		static Delegate GetGetPAReasonHandler ()
		{
			if (cb_getPAReason is null)
				cb_getPAReason = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPAReason);
			return cb_getPAReason;
		}

		/// <summary>
		/// Java calls this for getPAReason on a managed subclass; it returns PAReason as a Java
		/// string.
		/// </summary>
		static IntPtr n_GetPAReason (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.VerificationResult __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.NewString (__this.PAReason);
		}
#pragma warning restore CA1416

		// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/method[@name='getPAReason' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2046:'RequiresUnreferencedCodeAttribute' annotations must match across all interface implementations or overrides.", Justification = "https://github.com/dotnet/android/issues/7953")]
		public unsafe virtual string? PAReason {
			// Reads the reason text that goes with the PA verdict from Java.
			[global::Android.Runtime.Register ("getPAReason", "()Ljava/lang/String;", "GetGetPAReasonHandler")]
			get {
				const string __id = "getPAReason.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback for Java's two-argument setAA. The long name spells out the JNI
		/// parameter types, so a setAA with other parameters would get a separate field.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
		                 Justification = "This method is native-interop friendly.")]
		static Delegate? cb_setAA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_;
#pragma warning disable CA1416
		/// <summary>
		/// _JniMarshal_PPLL_V describes a callback that takes the JNI environment, the object and
		/// two references, and returns void.
		/// </summary>
		static Delegate GetSetAA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_Handler ()
		{
			if (cb_setAA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_ is null)
				cb_setAA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_SetAA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_);
			return cb_setAA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_;
		}

		/// <summary>
		/// Java calls this when setAA runs on a managed subclass instance. Java keeps ownership of
		/// both arguments, so they are read with DoNotTransfer.
		/// </summary>
		static void n_SetAA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Shadow.Idinspector.Mrtd.VerificationResult __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// A null native_p0 gives null here, and that null is passed on to SetAA unchanged.
			global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict p0 = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// GetString copies the Java string into a managed one. The Java reference itself stays
			// with the caller and is not freed here.
			string p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// This is a virtual call, so a managed override of SetAA receives calls that start on
			// the Java side.
			__this.SetAA (p0, p1);
		}
#pragma warning restore CA1416

		// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/method[@name='setAA' and count(parameter)=2 and parameter[1][@type='com.shadow.idinspector.mrtd.VerificationResult.Verdict'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setAA", "(Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;Ljava/lang/String;)V", "GetSetAA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_Handler")]
		public unsafe virtual void SetAA (global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict? p0, string? p1)
		{
			// The reason becomes a Java local reference before the try block, so the finally block
			// can always delete it. A null p1 becomes IntPtr.Zero.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			const string __id = "setAA.(Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;Ljava/lang/String;)V";
			try {
				// Slots follow the Java parameter order, verdict then reason. The stackalloc array
				// lives only for the duration of this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null verdict is passed to Java as a null reference.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				// Uses the same threshold-based dispatch as the getters; setAA returns nothing.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees only the string reference created above. The verdict's handle belongs to
				// its managed peer and is left alone.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				// Keeps p0 reachable until the Java call is done, so its peer can't be finalized
				// and release its handle while Java is still using the raw handle taken from it.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Cached callback for Java's three-argument setPA.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
		                 Justification = "This method is native-interop friendly.")]
		static Delegate? cb_setPA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_Ljava_util_Map_;
#pragma warning disable CA1416
		/// <summary>
		/// _JniMarshal_PPLLL_V describes a callback that takes the environment, the object and
		/// three references, and returns void.
		/// </summary>
		static Delegate GetSetPA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_Ljava_util_Map_Handler ()
		{
			if (cb_setPA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_Ljava_util_Map_ is null)
				cb_setPA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_Ljava_util_Map_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_SetPA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_Ljava_util_Map_);
			return cb_setPA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_Ljava_util_Map_;
		}

		/// <summary>
		/// Java calls this when setPA runs on a managed subclass instance; all three arguments stay
		/// owned by Java.
		/// </summary>
		static void n_SetPA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Shadow.Idinspector.Mrtd.VerificationResult __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict p0 = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// FromJniHandle with DoNotTransfer wraps the caller's Map without taking over its
			// reference, so SetPA works with the Java map itself rather than with a copy.
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer?, global::Com.Shadow.Idinspector.Mrtd.VerificationResult.DgHashMatcher?>? p2 = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer?, global::Com.Shadow.Idinspector.Mrtd.VerificationResult.DgHashMatcher?>.FromJniHandle (native_p2, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// This is a virtual call, so a managed override of SetPA receives calls that start on
			// the Java side.
			__this.SetPA (p0, p1, p2);
		}
#pragma warning restore CA1416

		// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/method[@name='setPA' and count(parameter)=3 and parameter[1][@type='com.shadow.idinspector.mrtd.VerificationResult.Verdict'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.util.Map&lt;java.lang.Integer, com.shadow.idinspector.mrtd.VerificationResult.DgHashMatcher&gt;']]"
		[global::Android.Runtime.Register ("setPA", "(Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;Ljava/lang/String;Ljava/util/Map;)V", "GetSetPA_Lcom_shadow_idinspector_mrtd_VerificationResult_Verdict_Ljava_lang_String_Ljava_util_Map_Handler")]
		public unsafe virtual void SetPA (global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict? p0, string? p1, global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer?, global::Com.Shadow.Idinspector.Mrtd.VerificationResult.DgHashMatcher?>? p2)
		{
			// The reason is turned into a Java string local reference, or IntPtr.Zero for null.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			// A null p2 becomes IntPtr.Zero. Otherwise this is a local reference to a Java map
			// holding p2's entries, which the finally block deletes.
			IntPtr native_p2 = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer?, global::Com.Shadow.Idinspector.Mrtd.VerificationResult.DgHashMatcher?>.ToLocalJniHandle (p2);
			const string __id = "setPA.(Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;Ljava/lang/String;Ljava/util/Map;)V";
			try {
				// Slots follow the Java parameter order: verdict, reason, then the map of
				// data-group hashes.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Both local references made above are freed even when the Java call throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				// p0 and p2 are kept alive because only raw handles taken from them were passed to
				// Java.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}

		/// <summary>
		/// Cached callback for Java's succeeded.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
		                 Justification = "This method is native-interop friendly.")]
		static Delegate? cb_succeeded;
#pragma warning disable CA1416
		/// <summary>
		/// _JniMarshal_PP_Z describes a callback that returns a JNI boolean.
		/// </summary>
		static Delegate GetSucceededHandler ()
		{
			if (cb_succeeded is null)
				cb_succeeded = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_Succeeded);
			return cb_succeeded;
		}

		/// <summary>
		/// Java calls this when succeeded runs on a managed subclass instance; it forwards to the
		/// virtual Succeeded.
		/// </summary>
		static bool n_Succeeded (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.VerificationResult __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Succeeded ();
		}
#pragma warning restore CA1416

		// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/method[@name='succeeded' and count(parameter)=0]"
		[global::Android.Runtime.Register ("succeeded", "()Z", "GetSucceededHandler")]
		public unsafe virtual bool Succeeded ()
		{
			// Calls Java's succeeded; how the overall outcome is decided is left to the Java
			// method.
			const string __id = "succeeded.()Z";
			// The boolean comes back as a plain value, so unlike the object getters there is no
			// reference to release.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		/// <summary>
		/// Wraps a nested Java class built from two byte arrays. The type is sealed and its methods
		/// register no handler names, so Java never calls into managed code for them.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/shadow/idinspector/mrtd/VerificationResult$DgHashMatcher", DoNotGenerateAcw=true)]
		public sealed class DgHashMatcher : global::Java.Lang.Object {
			/// <summary>
			/// The new modifier hides the outer class_ref, so this returns the nested Java class's
			/// own handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Gives the runtime this nested class's own member table instead of the outer one.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			                 Justification = "Trimmer doesn't support JniPeerMembers.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Threshold class for the nested Java type; since the type is sealed, the runtime type
			/// always equals it.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			                 Justification = "Trimmer doesn't support JniPeerMembers.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// The threshold type is DgHashMatcher itself.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			                 Justification = "Trimmer doesn't support JniPeerMembers.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java DgHashMatcher; the runtime uses this when the object comes
			/// back from a Java call, for example out of the data-group map.
			/// </summary>
			internal DgHashMatcher (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// JNI names a nested class with a $ between the outer and inner class names.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/shadow/idinspector/mrtd/VerificationResult$DgHashMatcher", typeof (DgHashMatcher));

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/class[@name='DgHashMatcher']/constructor[@name='DgHashMatcher' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='byte[]']]"
			[global::Android.Runtime.RegisterAttribute (".ctor", "([B[B)V", "")]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
			                 Justification = "Array likely contains reference types.")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage ("Trimming", "IL2091:DynamicallyAccessedMembers",
			                 Justification = "Array likely contains reference types.")]
			public unsafe DgHashMatcher (byte[]? p0, byte[]? p1) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
			{
				// Returns early when Java has already created the object and is only activating
				// this peer.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

				// NewArray copies each managed array into a new Java byte array, and a null array
				// is passed as IntPtr.Zero. The ! operator only silences the nullable warning.
				IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0!);
				IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewArray (p1!);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (native_p0);
					__args [1] = new JniArgumentValue (native_p1);
					// "([B[B)V" selects the Java constructor that takes two byte arrays, in the
					// order p0 then p1.
					global::Java.Interop.JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("([B[B)V", this.GetType (), __args);
					SetHandle (o.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("([B[B)V", this, __args);
				} finally {
					// CopyArray writes the Java array's contents back into p0, so any change the
					// Java constructor made to it shows up in the caller's array. The temporary
					// Java array is then freed. Both steps are skipped for null, since no Java
					// array was made.
					if (p0 != null) {
						global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
						global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
					}
					// Same copy-back and release for p1, done independently of p0.
					if (p1 != null) {
						global::Android.Runtime.JNIEnv.CopyArray (native_p1, p1);
						global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
					}
					// Keeps both managed arrays reachable until the copy-back has finished.
					GC.KeepAlive (p0);
					GC.KeepAlive (p1);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/class[@name='DgHashMatcher']/method[@name='getCalculatedHash' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getCalculatedHash", "()[B", "")]
			public unsafe byte[]? GetCalculatedHash ()
			{
				// Reads the calculated hash from Java as a byte array.
				const string __id = "getCalculatedHash.()[B";
				// InvokeAbstractObjectMethod always dispatches virtually; a sealed type needs no
				// threshold check.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// GetArray copies the Java bytes into a new managed byte[] and frees the local
				// reference. A null Java result gives null, and later edits to the returned array
				// don't reach the Java object.
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (byte));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/class[@name='DgHashMatcher']/method[@name='getExpectedHash' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getExpectedHash", "()[B", "")]
			public unsafe byte[]? GetExpectedHash ()
			{
				// Reads the expected hash from Java, converting it the same way as
				// GetCalculatedHash.
				const string __id = "getExpectedHash.()[B";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (byte));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/class[@name='DgHashMatcher']/method[@name='match' and count(parameter)=0]"
			[global::Android.Runtime.Register ("match", "()Z", "")]
			public unsafe bool Match ()
			{
				// Returns the result of Java's match method; how it compares the two hashes is
				// decided on the Java side.
				const string __id = "match.()Z";
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
				return __rm;
			}

		}

		/// <summary>
		/// Managed wrapper over a Java enum. Values come only from the static properties, ValueOf
		/// or Values, because the only constructor wraps an existing Java object.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/shadow/idinspector/mrtd/VerificationResult$Verdict", DoNotGenerateAcw=true)]
		public sealed class Verdict : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/class[@name='Verdict']/field[@name='FAILED']"
			[global::Android.Runtime.Register ("FAILED")]
			public static global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict? Failed {
				// Each read fetches the FAILED static field over JNI. GetObject wraps it and,
				// because of TransferLocalRef, releases the field's local reference.
				get {
					const string __id = "FAILED.Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict> (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/class[@name='Verdict']/field[@name='NOT_CHECKED']"
			[global::Android.Runtime.Register ("NOT_CHECKED")]
			public static global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict? NotChecked {
				// Reads the NOT_CHECKED constant the same way as Failed.
				get {
					const string __id = "NOT_CHECKED.Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict> (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/class[@name='Verdict']/field[@name='NOT_PRESENT']"
			[global::Android.Runtime.Register ("NOT_PRESENT")]
			public static global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict? NotPresent {
				// Reads the NOT_PRESENT constant the same way as Failed.
				get {
					const string __id = "NOT_PRESENT.Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict> (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/class[@name='Verdict']/field[@name='SUCCEEDED']"
			[global::Android.Runtime.Register ("SUCCEEDED")]
			public static global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict? Succeeded {
				// Reads the SUCCEEDED constant. This is a static member of Verdict, separate from
				// the instance method VerificationResult.Succeeded.
				get {
					const string __id = "SUCCEEDED.Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict> (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/class[@name='Verdict']/field[@name='UNKNOWN']"
			[global::Android.Runtime.Register ("UNKNOWN")]
			public static global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict? Unknown {
				// Reads the UNKNOWN constant the same way as Failed.
				get {
					const string __id = "UNKNOWN.Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict> (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// The new modifier hides the inherited class_ref, so this returns the enum class's own
			/// handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Gives the runtime the enum's own member table.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			                 Justification = "Trimmer doesn't support JniPeerMembers.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Threshold class for the enum type.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			                 Justification = "Trimmer doesn't support JniPeerMembers.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// The threshold type is Verdict itself.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode",
			                 Justification = "Trimmer doesn't support JniPeerMembers.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java enum constant; every Verdict instance reaches managed code
			/// through this path.
			/// </summary>
			internal Verdict (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Member table for the nested enum class, also named with a $ separator.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/shadow/idinspector/mrtd/VerificationResult$Verdict", typeof (Verdict));

			// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/class[@name='Verdict']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;", "")]
			public static unsafe global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict ValueOf (string? p0)
			{
				// The name must match the Java constant name exactly: "NOT_PRESENT" works, but the
				// managed property name "NotPresent" makes Java's valueOf throw. That failure
				// reaches managed code as an exception, after the finally block has deleted the
				// string reference.
				IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					// A static call, so no instance handle is passed.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.shadow.idinspector.mrtd']/class[@name='VerificationResult']/class[@name='Verdict']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;", "")]
			public static unsafe global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict[] Values ()
			{
				// Java's values() builds a new array on each call. GetArray copies its elements
				// into a managed Verdict[], in declaration order, and frees the array reference.
				const string __id = "values.()[Lcom/shadow/idinspector/mrtd/VerificationResult$Verdict;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return (global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (global::Com.Shadow.Idinspector.Mrtd.VerificationResult.Verdict))!;
				} finally {
				}
			}

		}

	}
}
