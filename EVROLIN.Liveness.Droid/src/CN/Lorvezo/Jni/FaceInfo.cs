/*
 * Exposes the Java object cn/lorvezo/jni/FaceInfo to managed code as a peer whose properties read
 * and write its Java fields directly through JNI. One static JniPeerMembers instance holds the
 * class binding and is shared by every property, both constructors and the threshold overrides. No
 * field value is kept on the managed side. Each get asks the Java object for the field's current
 * value, and each set writes it back at once, so Java and managed code see the same data. Scalar
 * fields go through typed field calls, while array fields travel as JNI references that must be
 * released after use.
 */
namespace CN.Lorvezo.Jni
{
	/// <summary>
	/// Binds the existing Java class cn/lorvezo/jni/FaceInfo by its JNI name. DoNotGenerateAcw
	/// stops a Java wrapper class being emitted, so the Java class must already be in the app at
	/// runtime, and this string must match its package path exactly.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute("cn/lorvezo/jni/FaceInfo", DoNotGenerateAcw = true)]
	public class FaceInfo : global::Java.Lang.Object
	{
		/// <summary>
		/// _members binds the Java class named here and looks up fields and constructors by the
		/// __id strings used below. Its class name must equal the Register name above; a mismatch
		/// would bind to another class or fail when the class is first resolved.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("cn/lorvezo/jni/FaceInfo", typeof (global::CN.Lorvezo.Jni.FaceInfo));
		/// <summary>
		/// Hides the base member of the same name and returns the raw JNI handle of the FaceInfo
		/// Java class, for code that calls JNI on this class directly.
		/// </summary>
		internal static new global::System.IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the shared _members lets the Java.Lang.Object machinery use this class's
		/// bindings. The two attributes only hide the member from the debugger and editor lists.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType together tell the base class which Java class and
		/// managed type mark this binding's own level. This lets it tell a managed subclass apart
		/// from FaceInfo itself.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java FaceInfo that already exists, such as
		/// one returned from Java. transfer says whether this peer takes over the given reference
		/// or leaves it with the caller.
		/// </summary>
		protected FaceInfo (global::System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public unsafe FaceInfo () : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";
			// A non-zero handle means the Java object was created first and this managed
			// constructor is running on its behalf. Returning here avoids creating a second Java
			// object.
			if (Handle != global::System.IntPtr.Zero)
				return;

			// Passing GetType() makes a managed subclass get its own Java type rather than plain
			// FaceInfo. "()V" is the JNI signature of the no-argument constructor.
			var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// SetHandle must run before FinishCreateInstance. It binds the new object to this
			// peer, and TransferLocalRef turns the local reference into one this peer owns, so the
			// handle stays valid after the current JNI frame ends.
			SetHandle (__o.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			// Completes the construction started above, using the same "()V" signature.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Byte array field. In __id, the text before the dot must match the Java field name
		/// exactly, and [B after it is the JNI descriptor for Java byte[].
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("alignedData")]
		public global::System.Collections.Generic.IList<byte> AlignedData {
			get {
				const string __id = "alignedData.[B";
				// GetObjectValue yields a new local reference on each read. TransferLocalRef hands
				// that reference to the returned list, so the caller must not delete it, and
				// repeated reads each build a fresh wrapper.
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaArray<byte>.FromJniHandle (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "alignedData.[B";
				// ToLocalJniHandle gives a local reference to a Java byte[] built from value, and
				// the setter owns that reference.
				global::System.IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
				try {
					var __dest = new global::Java.Interop.JniObjectReference (native_value);
					_members.InstanceFields.SetValue (__id, this, __dest);
				} finally {
					// The local reference is deleted even when SetValue throws. The Java field
					// keeps its own reference to the array, so deleting this one does not clear
					// the field.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Int fields use descriptor I. They are read and written as 32-bit ints with no conversion
		/// or range check on the managed side.
		/// </summary>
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

		[global::Android.Runtime.RegisterAttribute ("attack")]
		public int Attack {
			get {
				const string __id = "attack.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "attack.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Float fields use descriptor F. Reading a float field with an int call, or the reverse,
		/// fails the field lookup, so each descriptor must change with its Java field's type.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("brightness")]
		public float Brightness {
			get {
				const string __id = "brightness.F";
				var __v = _members.InstanceFields.GetSingleValue (__id, this);
				return __v;
			}
			set {
				const string __id = "brightness.F";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("clarity")]
		public float Clarity {
			get {
				const string __id = "clarity.F";
				var __v = _members.InstanceFields.GetSingleValue (__id, this);
				return __v;
			}
			set {
				const string __id = "clarity.F";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("detected")]
		public int Detected {
			get {
				const string __id = "detected.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "detected.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Float array field with descriptor [F. It follows the same reference handling as
		/// AlignedData: a new wrapper on each read, and a deleted local reference after each write.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("drawpointX")]
		public global::System.Collections.Generic.IList<float> DrawpointX {
			get {
				const string __id = "drawpointX.[F";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaArray<float>.FromJniHandle (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "drawpointX.[F";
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
		/// Set separately from DrawpointX; nothing here keeps the two arrays the same length.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("drawpointY")]
		public global::System.Collections.Generic.IList<float> DrawpointY {
			get {
				const string __id = "drawpointY.[F";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaArray<float>.FromJniHandle (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "drawpointY.[F";
				global::System.IntPtr native_value = global::Android.Runtime.JavaArray<float>.ToLocalJniHandle (value);
				try {
					var __dest = new global::Java.Interop.JniObjectReference (native_value);
					_members.InstanceFields.SetValue (__id, this, __dest);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::Android.Runtime.RegisterAttribute ("errcode")]
		public int Errcode {
			get {
				const string __id = "errcode.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "errcode.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("eyeAct")]
		public int EyeAct {
			get {
				const string __id = "eyeAct.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "eyeAct.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("faceId")]
		public int FaceId {
			get {
				const string __id = "faceId.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "faceId.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// HeadPitch and HeadYaw are int fields, while Pitch, Yaw and Roll further down are floats.
		/// Each property's C# type and descriptor follow its own Java field.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("headPitch")]
		public int HeadPitch {
			get {
				const string __id = "headPitch.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "headPitch.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("headYaw")]
		public int HeadYaw {
			get {
				const string __id = "headYaw.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "headYaw.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("height")]
		public int Height {
			get {
				const string __id = "height.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "height.I";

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

		[global::Android.Runtime.RegisterAttribute ("mouthAct")]
		public int MouthAct {
			get {
				const string __id = "mouthAct.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "mouthAct.I";

				_members.InstanceFields.SetValue (__id, this, value);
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
		/// Nkeypt is a separate int field. Setting it does not resize PointX or PointY, and setting
		/// those arrays does not update Nkeypt.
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

		[global::Android.Runtime.RegisterAttribute ("opType")]
		public int OpType {
			get {
				const string __id = "opType.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "opType.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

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

		/// <summary>
		/// Every access is a new JNI call that builds a new wrapper. When several elements are
		/// needed, read the list once into a local variable.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("pointX")]
		public global::System.Collections.Generic.IList<float> PointX {
			get {
				const string __id = "pointX.[F";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaArray<float>.FromJniHandle (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "pointX.[F";
				global::System.IntPtr native_value = global::Android.Runtime.JavaArray<float>.ToLocalJniHandle (value);
				try {
					var __dest = new global::Java.Interop.JniObjectReference (native_value);
					_members.InstanceFields.SetValue (__id, this, __dest);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::Android.Runtime.RegisterAttribute ("pointY")]
		public global::System.Collections.Generic.IList<float> PointY {
			get {
				const string __id = "pointY.[F";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaArray<float>.FromJniHandle (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "pointY.[F";
				global::System.IntPtr native_value = global::Android.Runtime.JavaArray<float>.ToLocalJniHandle (value);
				try {
					var __dest = new global::Java.Interop.JniObjectReference (native_value);
					_members.InstanceFields.SetValue (__id, this, __dest);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::Android.Runtime.RegisterAttribute ("qualityScore")]
		public float QualityScore {
			get {
				const string __id = "qualityScore.F";
				var __v = _members.InstanceFields.GetSingleValue (__id, this);
				return __v;
			}
			set {
				const string __id = "qualityScore.F";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Rectx, Recty, Rectwidth and Rectheight are four separate int fields, each read with its
		/// own JNI call. Reading all four is therefore not one snapshot if Java code changes them
		/// in between.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("rectheight")]
		public int Rectheight {
			get {
				const string __id = "rectheight.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "rectheight.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("rectwidth")]
		public int Rectwidth {
			get {
				const string __id = "rectwidth.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "rectwidth.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("rectx")]
		public int Rectx {
			get {
				const string __id = "rectx.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "rectx.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("recty")]
		public int Recty {
			get {
				const string __id = "recty.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "recty.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("reportImageChannel")]
		public int ReportImageChannel {
			get {
				const string __id = "reportImageChannel.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "reportImageChannel.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Byte array like AlignedData. Its length is not checked here against ReportImageW,
		/// ReportImageH or ReportImageChannel.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("reportImageData")]
		public global::System.Collections.Generic.IList<byte> ReportImageData {
			get {
				const string __id = "reportImageData.[B";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaArray<byte>.FromJniHandle (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "reportImageData.[B";
				global::System.IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
				try {
					var __dest = new global::Java.Interop.JniObjectReference (native_value);
					_members.InstanceFields.SetValue (__id, this, __dest);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::Android.Runtime.RegisterAttribute ("reportImageH")]
		public int ReportImageH {
			get {
				const string __id = "reportImageH.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "reportImageH.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("reportImageW")]
		public int ReportImageW {
			get {
				const string __id = "reportImageW.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "reportImageW.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Descriptor J is Java long, so this field is read and written as a 64-bit value.
		/// TimeStamp further down is a float field, so the two need an explicit conversion to be
		/// compared.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("reportTimeStamp")]
		public long ReportTimeStamp {
			get {
				const string __id = "reportTimeStamp.J";
				var __v = _members.InstanceFields.GetInt64Value (__id, this);
				return __v;
			}
			set {
				const string __id = "reportTimeStamp.J";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Float array handled the same way as PointX; ReportpointY below is a separate field of
		/// its own.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("reportpointX")]
		public global::System.Collections.Generic.IList<float> ReportpointX {
			get {
				const string __id = "reportpointX.[F";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaArray<float>.FromJniHandle (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "reportpointX.[F";
				global::System.IntPtr native_value = global::Android.Runtime.JavaArray<float>.ToLocalJniHandle (value);
				try {
					var __dest = new global::Java.Interop.JniObjectReference (native_value);
					_members.InstanceFields.SetValue (__id, this, __dest);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::Android.Runtime.RegisterAttribute ("reportpointY")]
		public global::System.Collections.Generic.IList<float> ReportpointY {
			get {
				const string __id = "reportpointY.[F";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaArray<float>.FromJniHandle (__v.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "reportpointY.[F";
				global::System.IntPtr native_value = global::Android.Runtime.JavaArray<float>.ToLocalJniHandle (value);
				try {
					var __dest = new global::Java.Interop.JniObjectReference (native_value);
					_members.InstanceFields.SetValue (__id, this, __dest);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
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

		/// <summary>
		/// Float F field, unlike the long ReportTimeStamp. A 32-bit float holds only about seven
		/// significant digits, so large counts lose their low digits here.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("timeStamp")]
		public float TimeStamp {
			get {
				const string __id = "timeStamp.F";
				var __v = _members.InstanceFields.GetSingleValue (__id, this);
				return __v;
			}
			set {
				const string __id = "timeStamp.F";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("width")]
		public int Width {
			get {
				const string __id = "width.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "width.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// The Java fields are named x and y, and the ids "x.I" and "y.I" must keep those exact
		/// names even if the C# properties are renamed.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("x")]
		public int X {
			get {
				const string __id = "x.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "x.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("y")]
		public int Y {
			get {
				const string __id = "y.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "y.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Last of the float fields, handled the same way as Pitch and Roll.
		/// </summary>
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
