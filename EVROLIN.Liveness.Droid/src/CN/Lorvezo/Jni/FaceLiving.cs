/*
 * Exposes the Java object cn/lorvezo/jni/FaceLiving as a managed peer, built the same way as
 * FaceInfo. One static JniPeerMembers binding is shared by all members, and the no-argument
 * constructor creates the Java object. Properties read and write Java fields live through JNI. It
 * holds fewer fields than FaceInfo; several have the same names and types, and it adds the code
 * and iAction ints and the keypt_x and keypt_y float arrays. Nothing links a FaceLiving to a
 * FaceInfo, so values move between them only when calling code copies them field by field.
 */
namespace CN.Lorvezo.Jni
{
	/// <summary>
	/// Binds the existing Java class cn/lorvezo/jni/FaceLiving. As with FaceInfo, no Java wrapper
	/// is emitted, so the class must ship with the app.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute("cn/lorvezo/jni/FaceLiving", DoNotGenerateAcw = true)]
	public class FaceLiving : global::Java.Lang.Object
	{
		/// <summary>
		/// The class name here must equal the Register name above. All field and constructor
		/// lookups in this class go through this one instance.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("cn/lorvezo/jni/FaceLiving", typeof (global::CN.Lorvezo.Jni.FaceLiving));
		/// <summary>
		/// Hides the base member and returns the raw JNI handle of the FaceLiving Java class.
		/// </summary>
		internal static new global::System.IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.IntPtr ThresholdClass {
			// Points the base class at FaceLiving's own Java class, so a managed subclass can be
			// told apart from this binding.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a FaceLiving that already exists on the Java side.
		/// </summary>
		protected FaceLiving (global::System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public unsafe FaceLiving () : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";
			// A non-zero handle means the Java object already exists, so a second one must not be
			// created.
			if (Handle != global::System.IntPtr.Zero)
				return;

			var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// Binds the new Java object to this peer and takes ownership of the local reference
			// before the constructor is finished.
			SetHandle (__o.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		[global::Android.Runtime.RegisterAttribute ("alignedData")]
		public global::System.Collections.Generic.IList<byte> AlignedData {
			get {
				const string __id = "alignedData.[B";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaArray<byte>.FromJniHandle (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "alignedData.[B";
				// Builds a Java byte[] from value, and the setter owns the local reference.
				global::System.IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
				try {
					var __dest = new global::Java.Interop.JniObjectReference (native_value);
					_members.InstanceFields.SetValue (__id, this, __dest);
				} finally {
					// Deleted even if SetValue throws; the field keeps its own reference to the
					// array.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::Android.Runtime.RegisterAttribute ("alignedH")]
		public int AlignedH {
			get {
				const string __id = "alignedH.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "alignedH.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("alignedW")]
		public int AlignedW {
			get {
				const string __id = "alignedW.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "alignedW.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Int field named code, kept separately from FaceInfo's Errcode.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("code")]
		public int Code {
			get {
				const string __id = "code.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "code.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("iAction")]
		public int IAction {
			get {
				const string __id = "iAction.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "iAction.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("keyptScore")]
		public float KeyptScore {
			get {
				const string __id = "keyptScore.F";
				var __v = _members.InstanceFields.GetSingleValue (__id, this);
				return __v;
			}
			set {
				const string __id = "keyptScore.F";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// The Register and __id strings use the Java spelling keypt_x with an underscore, while
		/// the C# name drops it. The property may be renamed, but the strings must keep the Java
		/// name.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("keypt_x")]
		public global::System.Collections.Generic.IList<float> KeyptX {
			get {
				const string __id = "keypt_x.[F";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaArray<float>.FromJniHandle (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "keypt_x.[F";
				global::System.IntPtr native_value = global::Android.Runtime.JavaArray<float>.ToLocalJniHandle (value);
				try {
					var __dest = new global::Java.Interop.JniObjectReference (native_value);
					_members.InstanceFields.SetValue (__id, this, __dest);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Set independently of KeyptX; nothing here checks that both arrays have the same length.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("keypt_y")]
		public global::System.Collections.Generic.IList<float> KeyptY {
			get {
				const string __id = "keypt_y.[F";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaArray<float>.FromJniHandle (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "keypt_y.[F";
				global::System.IntPtr native_value = global::Android.Runtime.JavaArray<float>.ToLocalJniHandle (value);
				try {
					var __dest = new global::Java.Interop.JniObjectReference (native_value);
					_members.InstanceFields.SetValue (__id, this, __dest);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::Android.Runtime.RegisterAttribute ("nChannels")]
		public int NChannels {
			get {
				const string __id = "nChannels.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "nChannels.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Does not change when KeyptX or KeyptY are set, and setting it does not resize them.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("nkeypt")]
		public int Nkeypt {
			get {
				const string __id = "nkeypt.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "nkeypt.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Pitch, Roll and Yaw are float fields here, matching the float fields of the same names
		/// in FaceInfo.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("pitch")]
		public float Pitch {
			get {
				const string __id = "pitch.F";
				var __v = _members.InstanceFields.GetSingleValue (__id, this);
				return __v;
			}
			set {
				const string __id = "pitch.F";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("roll")]
		public float Roll {
			get {
				const string __id = "roll.F";
				var __v = _members.InstanceFields.GetSingleValue (__id, this);
				return __v;
			}
			set {
				const string __id = "roll.F";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("yaw")]
		public float Yaw {
			get {
				const string __id = "yaw.F";
				var __v = _members.InstanceFields.GetSingleValue (__id, this);
				return __v;
			}
			set {
				const string __id = "yaw.F";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

	}
}
