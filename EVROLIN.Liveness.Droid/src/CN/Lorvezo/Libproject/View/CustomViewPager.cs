/*
 * Wraps the Java class cn/lorvezo/libproject/view/CustomViewPager, which extends the AndroidX
 * ViewPager, so managed code can create it and call its setPagingEnabled method over JNI. Every
 * Java lookup goes through the static _members table, which ties the Java class name to this
 * managed type and caches class and method IDs. The public constructors create a new Java object
 * and bind its handle to this wrapper, while the protected IntPtr constructor wraps a Java object
 * that already exists. Calls go both ways: SetPagingEnabled calls into Java, and the handler and
 * n_ callback pair let Java call back into a managed override.
 */
using System;
using System.Collections.Concurrent;
using Android.Runtime;
using Java.Interop;


namespace CN.Lorvezo.Libproject.View {
	[Register ("cn/lorvezo/libproject/view/CustomViewPager", DoNotGenerateAcw=true)]
	public partial class CustomViewPager : global::AndroidX.ViewPager.Widget.ViewPager {
		/// <summary>
		/// Hides the base class_ref so code in this type gets the JNI class handle of the
		/// CustomViewPager Java class rather than that of ViewPager.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Overridden so the runtime's field and method lookups for this instance resolve against
		/// this type's Java class and not the base class's members table.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026", Justification="Has no side effects as this simply returns the result of " +
		           "a virtual method invocation chain which is already preserved through " +
		           "the virtual method invocation which must preserve newly overriden methods. " +
		           "I.e. the code in the215 constructor must preserve all overriden methods.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the declaring Java class and managed type, which
		/// the runtime uses to tell this type apart from managed subclasses when it dispatches
		/// calls.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java object that already exists; transfer
		/// says whether the wrapper takes over the given reference or leaves it with the caller.
		/// </summary>
		protected CustomViewPager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java CustomViewPager for context; the base gets a zero handle, so no Java
		/// object exists until the body makes one.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026", Justification="Has no side effects as this simply returns the result of " +
		           "a virtual method invocation chain which is already preserved through " +
		           "the virtual method invocation which must preserve newly overriden methods. " +
		           "I.e. the code in the215 constructor must preserve all overriden methods.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2067", Justification="Has no side effects as this simply returns the result of " +
		           "a virtual method invocation chain which is already preserved through " +
		           "the virtual method invocation which must preserve newly overriden methods. " +
		           "I.e. the code in the215 constructor must preserve all overriden methods.")]
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe CustomViewPager (global::Android.Content.Context? context)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when Java built the object first and the runtime is now
			// making its managed peer; returning here avoids creating a second Java instance.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The argument block is on the stack, and a null context is passed to Java as a
				// null reference (IntPtr.Zero).
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// StartCreateInstance allocates the object using GetType(), so a managed subclass
				// gets an instance of its own Java class; the Java constructor runs later in
				// FinishCreateInstance, after SetHandle has bound the reference.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
				// TransferLocalRef hands the returned local reference to this wrapper, which then
				// owns it.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				// __args holds only raw handles, so context is kept reachable until the JNI calls
				// end; otherwise its wrapper could be collected while Java still uses the handle.
				global::System.GC.KeepAlive (context);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026", Justification="Has no side effects as this simply returns the result of " +
		           "a virtual method invocation chain which is already preserved through " +
		           "the virtual method invocation which must preserve newly overriden methods. " +
		           "I.e. the code in the215 constructor must preserve all overriden methods.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2067", Justification="Has no side effects as this simply returns the result of " +
		           "a virtual method invocation chain which is already preserved through " +
		           "the virtual method invocation which must preserve newly overriden methods. " +
		           "I.e. the code in the215 constructor must preserve all overriden methods.")]
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe CustomViewPager (global::Android.Content.Context? context, global::Android.Util.IAttributeSet? attrs)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same sequence as the Context-only constructor, with attrs as a second argument;
			// either may be null and is then passed as a Java null.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// Cached callback delegate, built on first request and reused afterwards.
		/// </summary>
		static Delegate? cb_setPagingEnabled_Z;
#pragma warning disable 0169
		/// <summary>
		/// Named as the connector in the Register attribute of SetPagingEnabled; the runtime asks
		/// for it when it registers native methods for a managed subclass.
		/// </summary>
		static Delegate GetSetPagingEnabled_ZHandler ()
		{
			if (cb_setPagingEnabled_Z == null)
				cb_setPagingEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetPagingEnabled_Z);
			return cb_setPagingEnabled_Z;
		}

		/// <summary>
		/// Called by Java: native__this is looked up as its managed peer without taking ownership,
		/// because Java still owns that reference, and the virtual call runs the most-derived
		/// managed override.
		/// </summary>
		static void n_SetPagingEnabled_Z (IntPtr jnienv, IntPtr native__this, bool b)
		{
			var __this = global::Java.Lang.Object.GetObject<CustomViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetPagingEnabled (b);
		}
#pragma warning restore 0169

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026", Justification="Has no side effects as this simply returns the result of " +
		           "a virtual method invocation chain which is already preserved through " +
		           "the virtual method invocation which must preserve newly overriden methods. " +
		           "I.e. the code in the215 constructor must preserve all overriden methods.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2067", Justification="Has no side effects as this simply returns the result of " +
		           "a virtual method invocation chain which is already preserved through " +
		           "the virtual method invocation which must preserve newly overriden methods. " +
		           "I.e. the code in the215 constructor must preserve all overriden methods.")]
		[Register ("setPagingEnabled", "(Z)V", "GetSetPagingEnabled_ZHandler")]
		public virtual unsafe void SetPagingEnabled (bool b)
		{
			// Passes b as a JNI boolean to setPagingEnabled(Z)V; the method ID is found by the
			// name.signature key and cached in _members.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (b);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setPagingEnabled.(Z)V", this, __args);
		}

		/// <summary>
		/// The class name must match the Register attribute, because every handle, ID and call in
		/// this class resolves through this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("cn/lorvezo/libproject/view/CustomViewPager", typeof (CustomViewPager));
	}
}
