/*
 * Exposes a Java class as a .NET object that can be written into an Android Parcel, and holds
 * three string fields plus a read-only DeviceT value. Each property and method makes a JNI call
 * through the shared _members descriptor, so every read and write goes to the Java object's
 * current state and nothing is cached on the managed side. Managed code calls into Java through
 * the public members. Java calls back into managed overrides through the static n_* callbacks,
 * which the Get*Handler methods create on demand. A Java instance must exist, through the public
 * constructor or the handle-taking one, before any instance member is used.
 */
using System;
using Android.Runtime;
using Java.Interop;
using System.Diagnostics.CodeAnalysis;

namespace Com.Talretia.Lisence 
{
	[global::Android.Runtime.Register ("com/talretia/lisence/DeviceFP", DoNotGenerateAcw=true)]
	public partial class DeviceFP : global::Java.Lang.Object, global::Android.OS.IParcelable {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DeviceFP']/field[@name='CREATOR']"
		[Register ("CREATOR")]
		public static global::Android.OS.IParcelableCreator Creator {
			// Each read fetches the static Java CREATOR field again. The returned wrapper takes
			// ownership of the local reference (TransferLocalRef), so this getter never has to
			// release it.
			get {
				return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (_members.StaticFields.GetObjectValue ("CREATOR.Landroid/os/Parcelable$Creator;").Handle, JniHandleOwnership.TransferLocalRef) !;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DeviceFP']/field[@name='androidid']"
		[Register ("androidid")]
		public string Androidid {
			// Each access reads the Java androidid field through JNI. A change made on the Java
			// side shows up on the next read.
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("androidid.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef) !;
			}
			set {
				// The Java string exists only as a local reference. The finally block deletes it
				// after SetValue, which keeps repeated sets from piling up local references. The
				// Java field keeps its own reference to the string.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("androidid.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DeviceFP']/field[@name='deviceid']"
		[Register ("deviceid")]
		public string Deviceid {
			get {
				// Same pattern as Androidid, against the Java deviceid field. The local reference
				// returned by the field read is released inside GetString.
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("deviceid.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef) !;
			}
			set {
				// Creates a temporary Java string that the finally block frees once the field
				// holds it.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("deviceid.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DeviceFP']/field[@name='simno']"
		[Register ("simno")]
		public string Simno {
			get {
				// Reads the Java simno field on every access, with no managed copy kept.
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("simno.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef) !;
			}
			set {
				// Same create, store, delete-local-reference order as the other setters. Deleting
				// the reference before SetValue would pass an invalid reference.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("simno.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Raw JNI class handle for com/talretia/lisence/DeviceFP, taken from the shared
		/// descriptor.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base Java.Lang.Object this class's descriptor, so inherited member lookups
		/// resolve against the DeviceFP Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Java class that this wrapper maps to, from the same descriptor as class_ref.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Reports the managed type registered in _members, paired with ThresholdClass above.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one. The transfer argument tells the
		/// base class whether the wrapper now owns javaReference.
		/// </summary>
		protected DeviceFP (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe DeviceFP () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A Java peer can already be attached by this point. If so, creating another Java
			// object would orphan it, so the constructor returns early.
			if (Handle != IntPtr.Zero)
				return;

			try {

				// GetType() rather than typeof(DeviceFP) lets a managed subclass get its own Java
				// class. SetHandle must run before FinishCreateInstance because the Java "()V"
				// constructor is run against this.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached callback delegate, filled lazily by GetGetDeviceTHandler and reused on later
		/// calls.
		/// </summary>
		static Delegate? cb_getDeviceT;
		/// <summary>
		/// Named in DeviceT's Register attribute. It supplies the delegate through which Java calls
		/// getDeviceT on a managed subclass.
		/// </summary>
		static Delegate GetGetDeviceTHandler ()
		{
			if (cb_getDeviceT is null)
				cb_getDeviceT = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDeviceT);
			return cb_getDeviceT;
		}

		/// <summary>
		/// Callback from Java. It finds the managed wrapper for native__this without taking
		/// ownership (DoNotTransfer) and reads the virtual DeviceT, so overrides run. It returns a
		/// new Java string reference for the caller.
		/// </summary>
		static IntPtr n_GetDeviceT (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Talretia.Lisence.DeviceFP __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.DeviceFP> (jnienv, native__this, JniHandleOwnership.DoNotTransfer) !;
			return JNIEnv.NewString (__this.DeviceT);
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only. Each read makes a virtual call to Java getDeviceT, so a Java subclass's
		/// override is the one that answers.
		/// </summary>
		public virtual unsafe string DeviceT {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DeviceFP']/method[@name='getDeviceT' and count(parameter)=0]"
			[Register ("getDeviceT", "()Ljava/lang/String;", "GetGetDeviceTHandler")]
			get {
				// GetString turns the returned local reference into a .NET string and releases the
				// reference.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getDeviceT.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef) !;
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Lazily created delegate that Java uses to reach the DescribeContents override.
		/// </summary>
		static Delegate? cb_describeContents;
		static Delegate GetDescribeContentsHandler ()
		{
			if (cb_describeContents is null)
				cb_describeContents = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_DescribeContents);
			return cb_describeContents;
		}

		/// <summary>
		/// Resolves the wrapper for the calling Java object and forwards to the virtual
		/// DescribeContents, returning its int to Java unchanged.
		/// </summary>
		static int n_DescribeContents (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Talretia.Lisence.DeviceFP __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.DeviceFP> (jnienv, native__this, JniHandleOwnership.DoNotTransfer) !;
			return __this.DescribeContents ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DeviceFP']/method[@name='describeContents' and count(parameter)=0]"
		[Register ("describeContents", "()I", "GetDescribeContentsHandler")]
		public virtual unsafe int DescribeContents ()
		{
			try {
				// Virtual JNI call to Java describeContents with no arguments. The int result
				// comes back as is.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("describeContents.()I", this, null);
				return __rm;
			} finally {
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for the writeToParcel callback, built on first request.
		/// </summary>
		static Delegate? cb_writeToParcel_Landroid_os_Parcel_I;
		static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler ()
		{
			if (cb_writeToParcel_Landroid_os_Parcel_I is null)
				cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_WriteToParcel_Landroid_os_Parcel_I);
			return cb_writeToParcel_Landroid_os_Parcel_I;
		}

		static void n_WriteToParcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, IntPtr native_dest, int native_flags)
		{
			// Java-to-managed entry for writeToParcel. Every reference is borrowed (DoNotTransfer)
			// because the Java caller still owns it.
			global::Com.Talretia.Lisence.DeviceFP __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.DeviceFP> (jnienv, native__this, JniHandleOwnership.DoNotTransfer) !;
			// dest can be null here if Java passed null, and it is forwarded as is.
			global::Android.OS.Parcel? dest = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_dest, JniHandleOwnership.DoNotTransfer);
			// The raw int becomes ParcelableWriteFlags unchanged, so bits with no enum name are
			// kept.
			global::Android.OS.ParcelableWriteFlags flags = (global::Android.OS.ParcelableWriteFlags) native_flags;
			__this.WriteToParcel (dest, flags);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DeviceFP']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int']]"
		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
		public virtual unsafe void WriteToParcel (global::Android.OS.Parcel dest, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
		{
			try {
				// Two JNI argument slots on the stack. A null dest is sent as a zero handle, which
				// Java sees as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((dest == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dest).Handle);
				__args [1] = new JniArgumentValue ((int) flags);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("writeToParcel.(Landroid/os/Parcel;I)V", this, __args);
			} finally {
				// Keeps dest's managed wrapper alive until the Java call has returned, so its
				// handle stays valid for the whole call.
				GC.KeepAlive (dest);
			}
		}

		/// <summary>
		/// Single descriptor shared by every member above. The JNI class name must match the Java
		/// class path exactly, or all field and method lookups fail.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/talretia/lisence/DeviceFP", typeof (DeviceFP));
	}
}
