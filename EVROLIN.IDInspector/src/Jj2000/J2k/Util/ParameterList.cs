/*
 * Wraps the Java class jj2000/j2k/util/ParameterList, a java.util.Properties subclass, so managed
 * code can call its methods through JNI. Each instance method comes as a pair. The public virtual
 * method converts its arguments to JNI values and invokes the Java method by a name.signature id
 * through the shared _members table. A static n_ callback, handed to the runtime through a lazily
 * cached delegate named in the Register attribute, lets Java calls reach managed overrides. Array
 * arguments are copied into new Java arrays and copied back after the call, so changes made on the
 * other side become visible to the caller.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jj2000.J2k.Util {
	/// <summary>
	/// DoNotGenerateAcw=true means no Java callable wrapper is generated for this type, so the Java
	/// class named in the attribute is bound as it already exists.
	/// </summary>
	[global::Android.Runtime.Register ("jj2000/j2k/util/ParameterList", DoNotGenerateAcw=true)]
	public class ParameterList : global::Java.Util.Properties {
		/// <summary>
		/// Delegate caches for the n_ callbacks, one per overridable Java method; each stays null
		/// until its Get...Handler method is first called and is then reused for every later
		/// request.
		/// </summary>
		static Delegate? cb_getDefaultParameterList;
		static Delegate? cb_checkList_CarrayLjava_lang_String_;
		static Delegate? cb_checkList_arrayCarrayLjava_lang_String_;
		static Delegate? cb_getBooleanParameter_Ljava_lang_String_;
		static Delegate? cb_getFloatParameter_Ljava_lang_String_;
		static Delegate? cb_getIntParameter_Ljava_lang_String_;
		static Delegate? cb_getParameter_Ljava_lang_String_;
		static Delegate? cb_parseArgs_arrayLjava_lang_String_;
		/// <summary>
		/// JNI class handle for jj2000/j2k/util/ParameterList, read from _members; new hides the
		/// class_ref inherited from Java.Util.Properties so code in this class resolves its own
		/// Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Deliberate trimming.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "Deliberate trimming.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Deliberate trimming.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "Deliberate trimming.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Deliberate trimming.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "Deliberate trimming.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference without creating a Java object; transfer tells the base
		/// whether this wrapper takes over the reference or only borrows it.
		/// </summary>
		protected ParameterList (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static readonly JniPeerMembers _members =  new XAPeerMembers ("jj2000/j2k/util/ParameterList", typeof (ParameterList));
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Deliberate trimming.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "Deliberate trimming.")]
		public unsafe ParameterList () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor is given IntPtr.Zero, so Handle is normally zero here; a
			// non-zero Handle means a Java peer is already attached, and no second Java object is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// GetType() rather than typeof(ParameterList) lets a managed subclass be constructed
			// through its own registered Java type; Handle is set between the start and finish
			// steps so the wrapper is bound to the Java object before construction completes.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		[global::Android.Runtime.Register (".ctor", "(Ljj2000/j2k/util/ParameterList;)V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Deliberate trimming.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "Deliberate trimming.")]
		public unsafe ParameterList (global::Jj2000.J2k.Util.ParameterList? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				var __args = stackalloc JniArgumentValue [1];
				// A null p0 is passed as a null Java reference; otherwise the handle of the
				// wrapped Java object is passed directly.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljj2000/j2k/util/ParameterList;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljj2000/j2k/util/ParameterList;)V", this, __args);
			} finally {
				// Keeps p0 reachable until the JNI call has returned, so its managed wrapper is
				// not collected while the handle taken from it is still in use.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Connector named in the Register attribute of DefaultParameterList; the delegate is
		/// created on the first call, stored in cb_getDefaultParameterList and returned from there
		/// afterwards.
		/// </summary>
		static Delegate GetGetDefaultParameterListHandler ()
		{
			if (cb_getDefaultParameterList == null)
				cb_getDefaultParameterList = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDefaultParameterList);
			return cb_getDefaultParameterList;
		}

		/// <summary>
		/// Entry point for Java calls to getDefaultParameterList: finds the managed object for
		/// native__this without taking ownership of that reference, reads the virtual property so a
		/// managed override runs, and returns the result as a new local reference.
		/// </summary>
		static IntPtr n_GetDefaultParameterList (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jj2000.J2k.Util.ParameterList> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.DefaultParameterList);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Deliberate trimming.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "Deliberate trimming.")]
		public virtual unsafe global::Jj2000.J2k.Util.ParameterList DefaultParameterList {
			// Metadata.xml XPath method reference: path="/api/package[@name='jj2000.j2k.util']/class[@name='ParameterList']/method[@name='getDefaultParameterList' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getDefaultParameterList", "()Ljj2000/j2k/util/ParameterList;", "GetGetDefaultParameterListHandler")]
			get {
				const string __id = "getDefaultParameterList.()Ljj2000/j2k/util/ParameterList;";
		
				// Virtual dispatch, so an override in a Java subclass is honoured; GetObject with
				// TransferLocalRef takes ownership of the returned local reference.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Jj2000.J2k.Util.ParameterList> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate GetCheckList_CarrayLjava_lang_String_Handler ()
		{
			if (cb_checkList_CarrayLjava_lang_String_ == null)
				cb_checkList_CarrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPCL_V) n_CheckList_CarrayLjava_lang_String_);
			return cb_checkList_CarrayLjava_lang_String_;
		}

		/// <summary>
		/// The Java char arrives by value and the String[] as a Java array reference. The array is
		/// copied into a managed string[] and passed to the managed CheckList. It is then copied
		/// back, so element changes made in managed code reach the Java array. A null array is
		/// passed on as null and nothing is copied back.
		/// </summary>
		static void n_CheckList_CarrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, char p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jj2000.J2k.Util.ParameterList> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p1 = (string[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (string));
			__this.CheckList (p0, p1!);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
		}

		[global::Android.Runtime.Register ("checkList", "(C[Ljava/lang/String;)V", "GetCheckList_CarrayLjava_lang_String_Handler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Deliberate trimming.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "Deliberate trimming.")]
		public virtual unsafe void CheckList (char p0, string[] p1)
		{
			const string __id = "checkList.(C[Ljava/lang/String;)V";
			// A Java copy of p1 is made before the call; in finally its elements are copied back
			// into p1 and the local reference is deleted, even if the Java method throws, and when
			// p1 is null neither step runs.
			var native_p1 = JNIEnv.NewArray (p1);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
				GC.KeepAlive (p1);
			}
		}

		static Delegate GetCheckList_arrayCarrayLjava_lang_String_Handler ()
		{
			if (cb_checkList_arrayCarrayLjava_lang_String_ == null)
				cb_checkList_arrayCarrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_CheckList_arrayCarrayLjava_lang_String_);
			return cb_checkList_arrayCarrayLjava_lang_String_;
		}

		/// <summary>
		/// Same scheme as the single-char overload but with two arrays: p0 becomes a char[], p1 a
		/// string[], and each non-null array is copied back to its Java array after the managed
		/// call.
		/// </summary>
		static void n_CheckList_arrayCarrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jj2000.J2k.Util.ParameterList> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = (char[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (char));
			var p1 = (string[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (string));
			__this.CheckList (p0!, p1!);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
		}

		[global::Android.Runtime.Register ("checkList", "([C[Ljava/lang/String;)V", "GetCheckList_arrayCarrayLjava_lang_String_Handler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Deliberate trimming.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "Deliberate trimming.")]
		public virtual unsafe void CheckList (char[] p0, string[] p1)
		{
			const string __id = "checkList.([C[Ljava/lang/String;)V";
			// Both Java copies are made before the try; the finally copies each back and deletes
			// its reference on its own, so a null p0 does not stop p1 from being copied back.
			var native_p0 = JNIEnv.NewArray (p0);
			var native_p1 = JNIEnv.NewArray (p1);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		static Delegate GetGetBooleanParameter_Ljava_lang_String_Handler ()
		{
			if (cb_getBooleanParameter_Ljava_lang_String_ == null)
				cb_getBooleanParameter_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_GetBooleanParameter_Ljava_lang_String_);
			return cb_getBooleanParameter_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string argument to a managed string without owning its reference, then
		/// returns the managed result as a JNI boolean.
		/// </summary>
		static bool n_GetBooleanParameter_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jj2000.J2k.Util.ParameterList> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.GetBooleanParameter (p0);
			return __ret;
		}

		[global::Android.Runtime.Register ("getBooleanParameter", "(Ljava/lang/String;)Z", "GetGetBooleanParameter_Ljava_lang_String_Handler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Deliberate trimming.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "Deliberate trimming.")]
		public virtual unsafe bool GetBooleanParameter (string p0)
		{
			const string __id = "getBooleanParameter.(Ljava/lang/String;)Z";
			// The Java string is a local reference made for this call only and deleted in finally,
			// whether the invocation returns or throws.
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Virtual dispatch through the JNI id, so a Java-side override of
				// getBooleanParameter is the one that runs.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate GetGetFloatParameter_Ljava_lang_String_Handler ()
		{
			if (cb_getFloatParameter_Ljava_lang_String_ == null)
				cb_getFloatParameter_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_F) n_GetFloatParameter_Ljava_lang_String_);
			return cb_getFloatParameter_Ljava_lang_String_;
		}

		/// <summary>
		/// Same pattern as the boolean callback, handing the managed float back to Java as the
		/// method result.
		/// </summary>
		static float n_GetFloatParameter_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jj2000.J2k.Util.ParameterList> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			float __ret = __this.GetFloatParameter (p0);
			return __ret;
		}

		[global::Android.Runtime.Register ("getFloatParameter", "(Ljava/lang/String;)F", "GetGetFloatParameter_Ljava_lang_String_Handler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Deliberate trimming.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "Deliberate trimming.")]
		public virtual unsafe float GetFloatParameter (string p0)
		{
			const string __id = "getFloatParameter.(Ljava/lang/String;)F";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Single is the .NET name for the 32-bit float that F in the signature denotes.
				var __rm = _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate GetGetIntParameter_Ljava_lang_String_Handler ()
		{
			if (cb_getIntParameter_Ljava_lang_String_ == null)
				cb_getIntParameter_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_GetIntParameter_Ljava_lang_String_);
			return cb_getIntParameter_Ljava_lang_String_;
		}

		/// <summary>
		/// Same pattern as the boolean callback, returning the managed override's int to Java.
		/// </summary>
		static int n_GetIntParameter_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jj2000.J2k.Util.ParameterList> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.GetIntParameter (p0);
			return __ret;
		}

		[global::Android.Runtime.Register ("getIntParameter", "(Ljava/lang/String;)I", "GetGetIntParameter_Ljava_lang_String_Handler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Deliberate trimming.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "Deliberate trimming.")]
		public virtual unsafe int GetIntParameter (string p0)
		{
			const string __id = "getIntParameter.(Ljava/lang/String;)I";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate GetGetParameter_Ljava_lang_String_Handler ()
		{
			if (cb_getParameter_Ljava_lang_String_ == null)
				cb_getParameter_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetParameter_Ljava_lang_String_);
			return cb_getParameter_Ljava_lang_String_;
		}

		/// <summary>
		/// The managed result is turned into a new Java string local reference, which Java receives
		/// as the return value.
		/// </summary>
		static IntPtr n_GetParameter_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jj2000.J2k.Util.ParameterList> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			var __ret = JNIEnv.NewString (__this.GetParameter (p0));
			return __ret;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Deliberate trimming.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "Deliberate trimming.")]
		// Metadata.xml XPath method reference: path="/api/package[@name='jj2000.j2k.util']/class[@name='ParameterList']/method[@name='getParameter' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getParameter", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetParameter_Ljava_lang_String_Handler")]
		public virtual unsafe string GetParameter (string p0)
		{
			const string __id = "getParameter.(Ljava/lang/String;)Ljava/lang/String;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// TransferLocalRef lets GetString release the returned local reference after
				// reading its characters.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate GetParseArgs_arrayLjava_lang_String_Handler ()
		{
			if (cb_parseArgs_arrayLjava_lang_String_ == null)
				cb_parseArgs_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ParseArgs_arrayLjava_lang_String_);
			return cb_parseArgs_arrayLjava_lang_String_;
		}

		/// <summary>
		/// Copies the Java String[] into a managed array, calls the virtual ParseArgs so a managed
		/// override runs, then copies any element changes back into the Java array.
		/// </summary>
		static void n_ParseArgs_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jj2000.J2k.Util.ParameterList> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = (string[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (string));
			__this.ParseArgs (p0!);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Deliberate trimming.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "Deliberate trimming.")]
		// Metadata.xml XPath method reference: path="/api/package[@name='jj2000.j2k.util']/class[@name='ParameterList']/method[@name='parseArgs' and count(parameter)=1 and parameter[1][@type='java.lang.String[]']]"
		[global::Android.Runtime.Register ("parseArgs", "([Ljava/lang/String;)V", "GetParseArgs_arrayLjava_lang_String_Handler")]
		public virtual unsafe void ParseArgs (string[] p0)
		{
			const string __id = "parseArgs.([Ljava/lang/String;)V";
			// A Java copy of p0 is made for the call and, when p0 is not null, copied back and
			// freed in finally, so p0 reflects any elements the Java method replaced.
			var native_p0 = JNIEnv.NewArray (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				GC.KeepAlive (p0);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Deliberate trimming.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "Deliberate trimming.")]
		// Metadata.xml XPath method reference: path="/api/package[@name='jj2000.j2k.util']/class[@name='ParameterList']/method[@name='toNameArray' and count(parameter)=1 and parameter[1][@type='java.lang.String[][]']]"
		[global::Android.Runtime.Register ("toNameArray", "([[Ljava/lang/String;)[Ljava/lang/String;", "")]
		public static unsafe string[] ToNameArray (string[][] p0)
		{
			const string __id = "toNameArray.([[Ljava/lang/String;)[Ljava/lang/String;";
			// The jagged string[][] becomes a Java String[][], whose contents are copied back into
			// p0 after the call.
			var native_p0 = JNIEnv.NewArray (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The returned Java String[] is converted to a managed string[], and
				// TransferLocalRef lets the conversion release the returned reference.
				return (string[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (string));
			} finally {
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				GC.KeepAlive (p0);
			}
		}

	}
}
