/*
 * Wraps the Java class cn/lorvezo/libproject/view/HorizontalProgressBarWithNumber, which extends
 * android.widget.ProgressBar, for use from managed code. Its protected properties read and write
 * the Java object's instance fields over JNI on every access, so the wrapper caches nothing and a
 * change from either side is seen at once. Dp2px and Sp2px pass an int to the Java implementation
 * and return its int result, and each has a handler and n_ callback so Java calls reach a managed
 * override. Two public constructors create the Java object, and the protected IntPtr constructor
 * wraps one that already exists.
 */
using System;
using System.Collections.Concurrent;
using Android.Runtime;
using Java.Interop;


namespace CN.Lorvezo.Libproject.View {
	[global::Android.Runtime.Register ("cn/lorvezo/libproject/view/HorizontalProgressBarWithNumber", DoNotGenerateAcw=true)]
	public partial class HorizontalProgressBarWithNumber : global::Android.Widget.ProgressBar {
		[global::Android.Runtime.Register ("mIfDrawText")]
		protected bool MIfDrawText {
			get {
				const string __id = "mIfDrawText.Z";
				// Reads the live Java value on every get, so two gets can differ if Java code
				// changed the field in between.
				var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}
			// Writes the Java field directly; no Java method runs, so nothing else on the Java
			// side reacts to the change.
			set {
				const string __id = "mIfDrawText.Z";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// This is the one object-typed field here, so unlike the int and boolean fields its
		/// accessors must handle JNI references.
		/// </summary>
		[global::Android.Runtime.Register ("mPaint")]
		protected global::Android.Graphics.Paint MPaint {
			get {
				const string __id = "mPaint.Landroid/graphics/Paint;";
				// GetObjectValue returns a local reference; only its raw handle is kept, and
				// ownership passes to GetObject on the next line.
				IntPtr __rm = _members.InstanceFields.GetObjectValue (__id, this).Handle;
				// TransferLocalRef lets GetObject take over and release that local reference,
				// returning the existing managed Paint peer or a new wrapper; a Java null gives
				// null.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Paint> (__rm, JniHandleOwnership.TransferLocalRef)!;
			}
			set {
				const string __id = "mPaint.Landroid/graphics/Paint;";
				// ToLocalJniHandle makes a temporary local reference for value, or zero when value
				// is null, which stores a Java null in the field.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					// The temporary reference is deleted even if SetValue throws; the Java field
					// holds its own reference to the Paint, so deleting this one does not free it.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Like every int property below, the value is copied in or out as a plain int, and setting
		/// it does not redraw or re-measure the view by itself.
		/// </summary>
		[global::Android.Runtime.Register ("mReachedBarColor")]
		protected int MReachedBarColor {
			get {
				const string __id = "mReachedBarColor.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "mReachedBarColor.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Int field read and written over JNI on each access, with no conversion on the managed
		/// side.
		/// </summary>
		[global::Android.Runtime.Register ("mReachedProgressBarHeight")]
		protected int MReachedProgressBarHeight {
			get {
				const string __id = "mReachedProgressBarHeight.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "mReachedProgressBarHeight.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Direct view of the Java int field; values set here can be overwritten by the Java code.
		/// </summary>
		[global::Android.Runtime.Register ("mRealWidth")]
		protected int MRealWidth {
			get {
				const string __id = "mRealWidth.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "mRealWidth.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Int field copied as is; any packing of the value is decided by the Java class.
		/// </summary>
		[global::Android.Runtime.Register ("mTextColor")]
		protected int MTextColor {
			get {
				const string __id = "mTextColor.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "mTextColor.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Int field accessed directly, with no range check on either side of the call.
		/// </summary>
		[global::Android.Runtime.Register ("mTextOffset")]
		protected int MTextOffset {
			get {
				const string __id = "mTextOffset.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "mTextOffset.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Int field passed to and from Java unchanged, with no unit conversion here.
		/// </summary>
		[global::Android.Runtime.Register ("mTextSize")]
		protected int MTextSize {
			get {
				const string __id = "mTextSize.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "mTextSize.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Int field copied as a plain int in both directions.
		/// </summary>
		[global::Android.Runtime.Register ("mUnReachedBarColor")]
		protected int MUnReachedBarColor {
			get {
				const string __id = "mUnReachedBarColor.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "mUnReachedBarColor.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Last of the int fields, accessed the same way as the others.
		/// </summary>
		[global::Android.Runtime.Register ("mUnReachedProgressBarHeight")]
		protected int MUnReachedProgressBarHeight {
			get {
				const string __id = "mUnReachedProgressBarHeight.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "mUnReachedProgressBarHeight.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Compile-time copy of the Java constant VISIBLE; callers get the value 0 baked in and do
		/// not read the Java class at run time.
		/// </summary>
		[Register ("VISIBLE")]
		protected const int Visible = (int) 0;
		/// <summary>
		/// Hides ProgressBar's class_ref and returns the JNI class handle of this Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Points the runtime at this type's members table instead of ProgressBar's.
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
		/// Declaring Java class and managed type, used by the runtime to tell this class from
		/// managed subclasses when it dispatches calls.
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
		/// Wraps an existing Java object and creates no new instance.
		/// </summary>
		protected HorizontalProgressBarWithNumber (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates the Java view from context and attrs; the base gets a zero handle until the Java
		/// object exists.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026", Justification="Has no side effects as this simply returns the result of " +
		           "a virtual method invocation chain which is already preserved through " +
		           "the virtual method invocation which must preserve newly overriden methods. " +
		           "I.e. the code in the215 constructor must preserve all overriden methods.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2067", Justification="Has no side effects as this simply returns the result of " +
		           "a virtual method invocation chain which is already preserved through " +
		           "the virtual method invocation which must preserve newly overriden methods. " +
		           "I.e. the code in the215 constructor must preserve all overriden methods.")]
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe HorizontalProgressBarWithNumber (global::Android.Content.Context? context, global::Android.Util.IAttributeSet? attrs)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns at once when Java created the object first and only the managed peer is
			// being attached.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Null context or attrs are passed as Java nulls; the constructor does not check
				// them itself.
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
		/// Same creation steps as the two-argument constructor, plus the int defStyle.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026", Justification="Has no side effects as this simply returns the result of " +
		           "a virtual method invocation chain which is already preserved through " +
		           "the virtual method invocation which must preserve newly overriden methods. " +
		           "I.e. the code in the215 constructor must preserve all overriden methods.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2067", Justification="Has no side effects as this simply returns the result of " +
		           "a virtual method invocation chain which is already preserved through " +
		           "the virtual method invocation which must preserve newly overriden methods. " +
		           "I.e. the code in the215 constructor must preserve all overriden methods.")]
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe HorizontalProgressBarWithNumber (global::Android.Content.Context? context, global::Android.Util.IAttributeSet? attrs, int defStyle)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				// defStyle is a plain value copied into the argument block, so unlike the
				// reference arguments it needs no KeepAlive.
				__args [2] = new JniArgumentValue (defStyle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", this, __args);
			} finally {
				// Keeps the context and attrs wrappers reachable until Java has finished with
				// their raw handles.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// Cached delegate for the dp2px callback, built on the first request.
		/// </summary>
		static Delegate? cb_dp2px_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in Dp2px's Register attribute; the runtime uses it to bind Java calls to
		/// a managed override.
		/// </summary>
		static Delegate GetDp2px_IHandler ()
		{
			if (cb_dp2px_I == null)
				cb_dp2px_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_Dp2px_I);
			return cb_dp2px_I;
		}

		/// <summary>
		/// Called from Java: it finds the managed peer of native__this without taking ownership and
		/// returns the virtual Dp2px result to Java.
		/// </summary>
		static int n_Dp2px_I (IntPtr jnienv, IntPtr native__this, int dpVal)
		{
			var __this = global::Java.Lang.Object.GetObject<HorizontalProgressBarWithNumber> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Dp2px (dpVal);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the sp2px callback, built on the first request.
		/// </summary>
		static Delegate? cb_sp2px_I;
#pragma warning disable 0169
		static Delegate GetSp2px_IHandler ()
		{
			if (cb_sp2px_I == null)
				cb_sp2px_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_Sp2px_I);
			return cb_sp2px_I;
		}

		/// <summary>
		/// Java-to-managed entry for sp2px; a managed override's return value goes back to Java
		/// unchanged.
		/// </summary>
		static int n_Sp2px_I (IntPtr jnienv, IntPtr native__this, int spVal)
		{
			var __this = global::Java.Lang.Object.GetObject<HorizontalProgressBarWithNumber> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Sp2px (spVal);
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
		[global::Android.Runtime.Register ("dp2px", "(I)I", "GetDp2px_IHandler")]
		protected virtual unsafe int Dp2px (int dpVal)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (dpVal);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("dp2px.(I)I", this, __args);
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
		[global::Android.Runtime.Register ("sp2px", "(I)I", "GetSp2px_IHandler")]
		protected virtual unsafe int Sp2px (int spVal)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (spVal);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("sp2px.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Must name the Java class from the Register attribute, because every field and method key
		/// above is looked up against it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("cn/lorvezo/libproject/view/HorizontalProgressBarWithNumber", typeof (HorizontalProgressBarWithNumber));
	}
}
