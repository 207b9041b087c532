/*
 * Lets managed code use any Java object that implements the checker interface when no managed
 * class wraps it. Outgoing calls use HasPermission, which looks up the method on the object's own
 * class and sends a context plus either a string array or a list. Incoming calls arrive through
 * the static n_ handlers, which convert the Java arguments and forward them to
 * IPermissionChecker.HasPermission. The class reference taken in the constructor is shared by both
 * outgoing overloads and freed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Selrania.Permission.Checker
{
	/// <summary>
	/// Mapped to the Java interface type; Validate rejects any handle whose object does not
	/// implement it.
	/// </summary>
	[global::Android.Runtime.Register ("com/selrania/permission/checker/PermissionChecker", DoNotGenerateAcw=true)]
	internal class IPermissionCheckerInvoker : global::Java.Lang.Object, global::Com.Selrania.Permission.Checker.IPermissionChecker {
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/checker/PermissionChecker", typeof (IPermissionCheckerInvoker));

		/// <summary>
		/// Global reference to the wrapped object's concrete class. The method IDs for both
		/// outgoing overloads are resolved against it.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns the existing managed peer for the handle when there is one, otherwise a new
		/// wrapper; transfer decides reference ownership.
		/// </summary>
		public static new global::Com.Selrania.Permission.Checker.IPermissionChecker GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Checker.IPermissionChecker> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor, so a handle of the wrong type fails with
		/// InvalidCastException before any peer state exists.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.selrania.permission.checker.PermissionChecker"));
			return handle;
		}
		
		/// <summary>
		/// class_ref is zeroed after deletion, so disposing twice will not free the same global
		/// reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IPermissionCheckerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference becomes a global one so it outlives this JNI frame, and
			// the local copy is released at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		
		/// <summary>
		/// Delegate built on the first request and reused for every later one.
		/// </summary>
		static Delegate cb_hasPermission_Landroid_content_Context_arrayLjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetHasPermission_Landroid_content_Context_arrayLjava_lang_String_Handler ()
		{
			if (cb_hasPermission_Landroid_content_Context_arrayLjava_lang_String_ == null)
				cb_hasPermission_Landroid_content_Context_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_Z) n_HasPermission_Landroid_content_Context_arrayLjava_lang_String_);
			return cb_hasPermission_Landroid_content_Context_arrayLjava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for the array overload. The Java String[] is converted into a
		/// managed array. After the call, its elements are copied back so changes made by the
		/// managed implementation appear in the Java array. A null array skips the copy.
		/// </summary>
		static bool n_HasPermission_Landroid_content_Context_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Selrania.Permission.Checker.IPermissionChecker __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Checker.IPermissionChecker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::System.String[]? p1 = (global::System.String[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (global::System.String));
			bool __ret = __this.HasPermission (p0, p1);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cached per instance; zero means it has not been looked up yet.
		/// </summary>
		IntPtr id_hasPermission_Landroid_content_Context_arrayLjava_lang_String_;
		public unsafe bool HasPermission (global::Android.Content.Context? p0, params global::System.String[]? p1)
		{
			if (id_hasPermission_Landroid_content_Context_arrayLjava_lang_String_ == IntPtr.Zero)
				id_hasPermission_Landroid_content_Context_arrayLjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "hasPermission", "(Landroid/content/Context;[Ljava/lang/String;)Z");
			// NewArray builds the Java array for the call. Afterwards the elements are copied back
			// into p1 and the local reference is freed, but only when p1 is not null.
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (native_p1);
			bool __result = JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_hasPermission_Landroid_content_Context_arrayLjava_lang_String_, __args);
			if (p1 != null) {
				JNIEnv.CopyArray (native_p1, p1);
				JNIEnv.DeleteLocalRef (native_p1);
			}
			return __result;
		}

		static Delegate cb_hasPermission_Landroid_content_Context_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetHasPermission_Landroid_content_Context_Ljava_util_List_Handler ()
		{
			if (cb_hasPermission_Landroid_content_Context_Ljava_util_List_ == null)
				cb_hasPermission_Landroid_content_Context_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_Z) n_HasPermission_Landroid_content_Context_Ljava_util_List_);
			return cb_hasPermission_Landroid_content_Context_Ljava_util_List_;
		}

		/// <summary>
		/// Java-to-managed entry for the list overload. The Java list is presented as an
		/// IList&lt;string&gt;, and no copy-back step follows, unlike the array overload.
		/// </summary>
		static bool n_HasPermission_Landroid_content_Context_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Selrania.Permission.Checker.IPermissionChecker __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Checker.IPermissionChecker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IList<string>? p1 = global::Android.Runtime.JavaList<string>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer)!;
			return __this.HasPermission (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached separately from the array overload's ID because the two overloads have different
		/// JNI signatures.
		/// </summary>
		IntPtr id_hasPermission_Landroid_content_Context_Ljava_util_List_;
		public unsafe bool HasPermission (global::Android.Content.Context? p0, global::System.Collections.Generic.IList<string?>? p1)
		{
			if (id_hasPermission_Landroid_content_Context_Ljava_util_List_ == IntPtr.Zero)
				id_hasPermission_Landroid_content_Context_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "hasPermission", "(Landroid/content/Context;Ljava/util/List;)Z");
			// ToLocalJniHandle turns the managed list into a Java list local reference, which is
			// deleted right after the call.
			IntPtr native_p1 = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (native_p1);
			bool __result = JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_hasPermission_Landroid_content_Context_Ljava_util_List_, __args);
			JNIEnv.DeleteLocalRef (native_p1);
			return __result;
		}

	}

}
