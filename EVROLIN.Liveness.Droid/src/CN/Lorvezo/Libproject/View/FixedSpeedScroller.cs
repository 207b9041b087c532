/*
 * Wraps the Java class cn/lorvezo/libproject/view/FixedSpeedScroller, which extends
 * android.widget.Scroller, and exposes its two constructors and the getmDuration/setmDuration pair
 * to managed code. The public constructors create the Java object and bind its handle, while the
 * protected IntPtr constructor wraps an object that already exists. GetmDuration and SetmDuration
 * work only through Java method calls, and the wrapper keeps no duration of its own, so each get
 * returns whatever the Java object holds at that moment. Each method also has a cached handler and
 * an n_ callback, so Java calls reach a managed subclass that overrides it.
 */
using System;
using System.Collections.Concurrent;
using Android.Runtime;
using Java.Interop;


namespace CN.Lorvezo.Libproject.View {
	[Register ("cn/lorvezo/libproject/view/FixedSpeedScroller", DoNotGenerateAcw=true)]
	public partial class FixedSpeedScroller : global::Android.Widget.Scroller {
		/// <summary>
		/// Hides the Scroller class_ref and returns the JNI class handle of FixedSpeedScroller,
		/// taken from _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Points the runtime at this type's members table, so lookups use FixedSpeedScroller and
		/// not Scroller.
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
		/// Declaring Java class and managed type, which the runtime uses to tell this class apart
		/// from managed subclasses when it dispatches calls.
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
		/// Wraps an existing Java object; the runtime calls this one and does not create a new Java
		/// instance.
		/// </summary>
		protected FixedSpeedScroller (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Builds a new Java FixedSpeedScroller for context, using the no-interpolator Java
		/// constructor.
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
		public unsafe FixedSpeedScroller (global::Android.Content.Context? context)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means the Java object already exists and this managed peer is being
			// attached to it, so nothing more is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// GetType() makes a managed subclass create its own Java class instead of
				// FixedSpeedScroller.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
				// The wrapper must own the handle before FinishCreateInstance runs the Java
				// constructor, because that constructor may call back into overridden managed
				// methods on this instance.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps the context wrapper alive while Java reads its raw handle from __args.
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
		[Register (".ctor", "(Landroid/content/Context;Landroid/view/animation/Interpolator;)V", "")]
		public unsafe FixedSpeedScroller (global::Android.Content.Context? context, global::Android.Views.Animations.IInterpolator? interpolator)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same flow as the one-argument constructor, with the interpolator passed as a second
			// argument.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// A null interpolator is passed as a Java null; the Java constructor decides what
				// to do with it.
				__args [1] = new JniArgumentValue ((interpolator == null) ? IntPtr.Zero : ((global::Java.Lang.Object) interpolator).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/view/animation/Interpolator;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/view/animation/Interpolator;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				// Each reference argument is kept alive until the JNI calls are done.
				global::System.GC.KeepAlive (interpolator);
			}
		}

		/// <summary>
		/// Lazily created delegate for the getmDuration callback, reused after the first request.
		/// </summary>
		static Delegate? cb_getmDuration;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in GetmDuration's Register attribute; the runtime calls it only when it
		/// registers native methods for a managed subclass.
		/// </summary>
		static Delegate GetGetmDurationHandler ()
		{
			if (cb_getmDuration == null)
				cb_getmDuration = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetmDuration);
			return cb_getmDuration;
		}

		/// <summary>
		/// Java-to-managed entry for getmDuration: it finds the peer of native__this without taking
		/// ownership and returns the virtual managed result, so an override's value goes back to
		/// Java.
		/// </summary>
		static int n_GetmDuration (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<FixedSpeedScroller> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.GetmDuration ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setmDuration callback, created on first use.
		/// </summary>
		static Delegate? cb_setmDuration_I;
#pragma warning disable 0169
		static Delegate GetSetmDuration_IHandler ()
		{
			if (cb_setmDuration_I == null)
				cb_setmDuration_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetmDuration_I);
			return cb_setmDuration_I;
		}

		/// <summary>
		/// Java-to-managed entry for setmDuration, which passes time unchanged to the virtual
		/// managed method.
		/// </summary>
		static void n_SetmDuration_I (IntPtr jnienv, IntPtr native__this, int time)
		{
			var __this = global::Java.Lang.Object.GetObject<FixedSpeedScroller> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetmDuration (time);
		}
#pragma warning restore 0169

		[Register ("getmDuration", "()I", "GetGetmDurationHandler")]
		public virtual unsafe int GetmDuration ()
		{
			const string __id = "getmDuration.()I";
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026", Justification="Has no side effects as this simply returns the result of " +
		           "a virtual method invocation chain which is already preserved through " +
		           "the virtual method invocation which must preserve newly overriden methods. " +
		           "I.e. the code in the215 constructor must preserve all overriden methods.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2067", Justification="Has no side effects as this simply returns the result of " +
		           "a virtual method invocation chain which is already preserved through " +
		           "the virtual method invocation which must preserve newly overriden methods. " +
		           "I.e. the code in the215 constructor must preserve all overriden methods.")]
		[Register ("setmDuration", "(I)V", "GetSetmDuration_IHandler")]
		public virtual unsafe void SetmDuration (int time)
		{
			// time is passed as a JNI int without any range check here; negative or zero values go
			// to Java unchanged.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (time);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setmDuration.(I)V", this, __args);
		}

		/// <summary>
		/// Must name the same Java class as the Register attribute, because all method IDs above
		/// resolve against it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("cn/lorvezo/libproject/view/FixedSpeedScroller", typeof (FixedSpeedScroller));
	}
}
