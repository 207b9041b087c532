/*
 * Exposes a Java configuration object to C# so managed code can read and change its settings and
 * call its chained setter methods. Each property reads or writes one Java field directly through
 * JNI. Each method calls the Java method of the same name and wraps the object it returns. The
 * static n_ callbacks, with their cached delegates, let Java reach managed overrides when a C#
 * subclass overrides one of the virtual methods. All field ids, method ids and the class handle
 * are resolved through the single static _members, which every member shares.
 */
using System;

using Android.Runtime;
using Java.Interop;

namespace Talretia.Idcard.Camera
{
	// Metadata.xml XPath class reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']"
	[global::Android.Runtime.Register ("talretia/idcard/camera/CardOcrRecogConfigure", DoNotGenerateAcw=true)]
	public class CardOcrRecogConfigure : global::Java.Lang.Object
	{


		// Metadata.xml XPath field reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/field[@name='thaiCodeJpgPath']"
		[Register ("ThaiCodeJpgPath")]
		public bool ThaiCodeJpgPath {
			// The getter reads the live Java field on every call, and nothing is cached on the
			// managed side, so a value changed by Java code appears on the next read.
			get {
				// The id is the field name plus its JNI type letter, Z for boolean. The lookup is
				// case sensitive, so the id must use the Java field name exactly, thaiCodeJpgPath,
				// with its lower-case first letter.
				const string __id = "thaiCodeJpgPath.Z";

			// GetBooleanValue looks up the field id through the shared _members, keyed by the id
			// string, and then fetches the jboolean from the Java object this peer wraps.
			var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}

			// Assigning the property stores straight into the Java field. It does not call
			// SetThaiCodeJpgPath, so anything that Java method does beyond storing the value is
			// skipped.
			set {
				const string __id = "thaiCodeJpgPath.Z";
			_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/field[@name='flag']"
		[Register ("flag")]
		public int Flag {
			// The int fields use the same get and set pattern as the boolean ones, differing only
			// in the type letter and the read call.
			get {
				const string __id = "flag.I";

			// GetInt32Value returns the Java int unchanged, so any value from int.MinValue to
			// int.MaxValue passes through without a range check here.
			var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}

			// This writes the field directly, while SetFlag below invokes the Java method setFlag
			// instead. What that method does with the field is decided in Java.
			set {
				const string __id = "flag.I";
			_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/field[@name='isOpenGetThaiFeatureFuction']"
		[Register ("isOpenGetThaiFeatureFuction")]
		public bool IsOpenGetThaiFeatureFuction {
			// This and the following boolean properties repeat the thaiCodeJpgPath pattern: each
			// access is one JNI field read or write, keyed by the Java field name plus Z.
			get {
				const string __id = "isOpenGetThaiFeatureFuction.Z";

			var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}

			set {
				const string __id = "isOpenGetThaiFeatureFuction.Z";
			_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/field[@name='isOpenIDCopyFuction']"
		[Register ("isOpenIDCopyFuction")]
		public bool IsOpenIDCopyFuction {
			// The id copies the Java field name with its capital IDCopy. JNI field lookup is case
			// sensitive, so the spelling must stay exactly as the field is declared.
			get {
				const string __id = "isOpenIDCopyFuction.Z";

			var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}

			set {
				const string __id = "isOpenIDCopyFuction.Z";
			_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/field[@name='isSaveCut']"
		[Register ("isSaveCut")]
		public bool IsSaveCut {
			// Reading gives false until something sets the field, because Java initializes boolean
			// fields to false unless its own code assigns another value.
			get {
				const string __id = "isSaveCut.Z";

			var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}

			set {
				const string __id = "isSaveCut.Z";
			_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/field[@name='isSaveFullPic']"
		[Register ("isSaveFullPic")]
		public bool IsSaveFullPic {
			// Like the other flags, the value lives only in the Java object, so two peers wrapping
			// the same Java object see the same setting.
			get {
				const string __id = "isSaveFullPic.Z";

			var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}

			set {
				const string __id = "isSaveFullPic.Z";
			_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/field[@name='isSaveHeadPic']"
		[Register ("isSaveHeadPic")]
		public bool IsSaveHeadPic {
			get {
				const string __id = "isSaveHeadPic.Z";

			var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}

			set {
				const string __id = "isSaveHeadPic.Z";
			_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/field[@name='isSetIDCardRejectType']"
		[Register ("isSetIDCardRejectType")]
		public bool IsSetIDCardRejectType {
			// There is a matching SetSetIDCardRejectType method below that calls Java instead of
			// writing the field directly.
			get {
				const string __id = "isSetIDCardRejectType.Z";

			var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}

			set {
				const string __id = "isSetIDCardRejectType.Z";
			_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/field[@name='nCropType']"
		[Register ("nCropType")]
		public int NCropType {
			get {
				const string __id = "nCropType.I";

			var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}

			set {
				const string __id = "nCropType.I";
			_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/field[@name='nMainId']"
		[Register ("nMainId")]
		public int NMainId {
			get {
				const string __id = "nMainId.I";

			var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}

			set {
				const string __id = "nMainId.I";
			_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/field[@name='nSubID']"
		[Register ("nSubID")]
		public int NSubID {
			// The id keeps the capital ID of the Java field name nSubID. Because lookup is case
			// sensitive, "nSubId.I" would not resolve.
			get {
				const string __id = "nSubID.I";

			var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}

			set {
				const string __id = "nSubID.I";
			_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/field[@name='openDeepLearningRecognition']"
		[Register ("openDeepLearningRecognition")]
		public bool OpenDeepLearningRecognition {
			// No Java setter among the methods of this class covers openDeepLearningRecognition,
			// so from C# this property is the only way shown to change it.
			get {
				const string __id = "openDeepLearningRecognition.Z";

			var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}

			set {
				const string __id = "openDeepLearningRecognition.Z";
			_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/field[@name='savePath']"
		[Register ("savePath")]
		public global::Talretia.Idcard.Camera.ISavePath SavePath {
			// The field holds an object reference, so its id uses the JNI class type form, L, then
			// the slash-separated class path, then a semicolon, instead of a single letter.
			get {
				const string __id = "savePath.Lkernal/idcard/camera/SavePath;";

			// GetObjectValue returns a new local reference. A null Java field gives a zero handle,
			// and GetObject turns that into null.
			var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// TransferLocalRef lets GetObject take over and release the local reference, so
				// the getter does not leak one per read.
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.ISavePath> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}

			set {
				const string __id = "savePath.Lkernal/idcard/camera/SavePath;";
				// ToLocalJniHandle makes a fresh local reference for value, or IntPtr.Zero when
				// value is null, which stores null in the Java field.
				IntPtr native_value = JNIEnv.ToLocalJniHandle ((value));
				try {
			// The Java field holds the object on its own once SetValue returns, so the local
			// reference is needed only for the duration of this call.
			_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					// Deleting in finally releases the local reference even if SetValue throws.
					// This keeps repeated assignments on one thread from filling the JNI local
					// reference table.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Returns the JNI class handle that _members resolved. _members owns that reference, so
		/// callers use it without deleting it.
		/// </summary>
		internal static  IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Unable to change public API.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override JniPeerMembers JniPeerMembers {
			// Returning the shared _members makes the Java.Lang.Object base class use the same id
			// cache as the members of this class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Unable to change public API.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// ThresholdClass and ThresholdType tell the base class which Java class and which
			// managed type this binding stands for. Both come from _members, so they stay
			// consistent with the class name given there.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Unable to change public API.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java object that already exists, as
		/// GetObject does for the references returned throughout this class. The transfer argument
		/// says whether the new peer takes over the passed reference or leaves it with the caller.
		/// </summary>
		protected CardOcrRecogConfigure (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/constructor[@name='CardOcrRecogConfigure' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		protected unsafe CardOcrRecogConfigure () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle after the base constructor means this peer already has its Java
			// object, as when Java created the object and the runtime is activating the managed
			// side. Returning early keeps one Java object per peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference o;
				// StartCreateInstance uses GetType() instead of this class, so a managed subclass
				// gets a Java object of its own Java callable wrapper class. The null means the
				// ()V constructor takes no arguments.
				o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The handle is set between start and finish so the peer is bound before the Java
				// constructor runs. If that constructor calls an overridden member, the callback
				// can then find this instance. TransferLocalRef lets the peer take over the local
				// reference.
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				// FinishCreateInstance runs the ()V constructor on the new object, which completes
				// construction. It must follow SetHandle because it needs this peer's handle.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}


		/// <summary>
		/// Each cb_ field caches the delegate that Java calls through. It starts null and is built
		/// on first request by its matching Get...Handler method.
		/// </summary>
		static Delegate cb_initLanguage_Landroid_content_Context_;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method by the name given as the third Register argument on
		/// InitLanguage(Context). It is needed when binding the Java native method of a managed
		/// subclass that overrides InitLanguage.
		/// </summary>
		static Delegate GetInitLanguage_Landroid_content_Context_Handler ()
		{
			// The null check builds the delegate on first use and returns the cached one
			// afterward. The cast gives it the shape of n_InitLanguage_Landroid_content_Context_:
			// JNI env, Java this and one reference in, one reference out.
			if (cb_initLanguage_Landroid_content_Context_ == null)
				cb_initLanguage_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_InitLanguage_Landroid_content_Context_);
			return cb_initLanguage_Landroid_content_Context_;
		}

		/// <summary>
		/// Java enters here when a managed override must run. The callback maps both handles to
		/// managed objects, calls the virtual InitLanguage so the override executes, and returns
		/// its result as a new local reference.
		/// </summary>
		static IntPtr n_InitLanguage_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context)
		{
			// DoNotTransfer is used because the JNI call frame owns native__this, and the peer
			// looked up here must not release it.
			global::Talretia.Idcard.Camera.CardOcrRecogConfigure __this = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A zero native_context maps to a null context, which is passed on unchanged to the
			// override.
			global::Android.Content.Context context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			// If the override returns null, ToLocalJniHandle yields IntPtr.Zero, and Java receives
			// null.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.InitLanguage (context));
			return __ret;
		}
#pragma warning restore 0169

		static Delegate cb_initLanguage_I;
#pragma warning disable 0169
		static Delegate GetInitLanguage_IHandler ()
		{
			if (cb_initLanguage_I == null)
				cb_initLanguage_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_InitLanguage_I);
			return cb_initLanguage_I;
		}

		/// <summary>
		/// The int arrives by value, so only native__this needs a handle lookup.
		/// </summary>
		static IntPtr n_InitLanguage_I (IntPtr jnienv, IntPtr native__this, int language)
		{
			global::Talretia.Idcard.Camera.CardOcrRecogConfigure __this = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.InitLanguage (language));
		}
#pragma warning restore 0169

		static Delegate cb_setFlag_I;
#pragma warning disable 0169
		static Delegate GetSetFlag_IHandler ()
		{
			if (cb_setFlag_I == null)
				cb_setFlag_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_SetFlag_I);
			return cb_setFlag_I;
		}

		/// <summary>
		/// This maps the Java this and forwards flag to the virtual SetFlag, so a subclass override
		/// of SetFlag runs when Java calls setFlag.
		/// </summary>
		static IntPtr n_SetFlag_I (IntPtr jnienv, IntPtr native__this, int flag)
		{
			global::Talretia.Idcard.Camera.CardOcrRecogConfigure __this = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetFlag (flag));
		}
#pragma warning restore 0169

		static Delegate cb_setOpenGetThaiFeatureFuction_Z;
#pragma warning disable 0169
		static Delegate GetSetOpenGetThaiFeatureFuction_ZHandler ()
		{
			if (cb_setOpenGetThaiFeatureFuction_Z == null)
				cb_setOpenGetThaiFeatureFuction_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_L) n_SetOpenGetThaiFeatureFuction_Z);
			return cb_setOpenGetThaiFeatureFuction_Z;
		}

		/// <summary>
		/// Java calls this for setOpenGetThaiFeatureFuction on a managed subclass, and the bool is
		/// passed on as received.
		/// </summary>
		static IntPtr n_SetOpenGetThaiFeatureFuction_Z (IntPtr jnienv, IntPtr native__this, bool openGetThaiFeatureFuction)
		{
			global::Talretia.Idcard.Camera.CardOcrRecogConfigure __this = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetOpenGetThaiFeatureFuction (openGetThaiFeatureFuction));
		}
#pragma warning restore 0169

		static Delegate cb_setOpenIDCopyFuction_Z;
#pragma warning disable 0169
		static Delegate GetSetOpenIDCopyFuction_ZHandler ()
		{
			if (cb_setOpenIDCopyFuction_Z == null)
				cb_setOpenIDCopyFuction_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_L) n_SetOpenIDCopyFuction_Z);
			return cb_setOpenIDCopyFuction_Z;
		}

		static IntPtr n_SetOpenIDCopyFuction_Z (IntPtr jnienv, IntPtr native__this, bool openIDCopyFuction)
		{
			global::Talretia.Idcard.Camera.CardOcrRecogConfigure __this = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetOpenIDCopyFuction (openIDCopyFuction));
		}
#pragma warning restore 0169

		static Delegate cb_setSaveCut_Z;
#pragma warning disable 0169
		static Delegate GetSetSaveCut_ZHandler ()
		{
			if (cb_setSaveCut_Z == null)
				cb_setSaveCut_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_L) n_SetSaveCut_Z);
			return cb_setSaveCut_Z;
		}

		/// <summary>
		/// Same forwarding as the other Z callbacks, for setSaveCut.
		/// </summary>
		static IntPtr n_SetSaveCut_Z (IntPtr jnienv, IntPtr native__this, bool saveCut)
		{
			global::Talretia.Idcard.Camera.CardOcrRecogConfigure __this = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetSaveCut (saveCut));
		}
#pragma warning restore 0169

		static Delegate cb_setSaveFullPic_Z;
#pragma warning disable 0169
		static Delegate GetSetSaveFullPic_ZHandler ()
		{
			if (cb_setSaveFullPic_Z == null)
				cb_setSaveFullPic_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_L) n_SetSaveFullPic_Z);
			return cb_setSaveFullPic_Z;
		}

		static IntPtr n_SetSaveFullPic_Z (IntPtr jnienv, IntPtr native__this, bool saveFullPic)
		{
			global::Talretia.Idcard.Camera.CardOcrRecogConfigure __this = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetSaveFullPic (saveFullPic));
		}
#pragma warning restore 0169

		static Delegate cb_setSaveHeadPic_Z;
#pragma warning disable 0169
		static Delegate GetSetSaveHeadPic_ZHandler ()
		{
			if (cb_setSaveHeadPic_Z == null)
				cb_setSaveHeadPic_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_L) n_SetSaveHeadPic_Z);
			return cb_setSaveHeadPic_Z;
		}

		/// <summary>
		/// Same forwarding as the other Z callbacks, for setSaveHeadPic.
		/// </summary>
		static IntPtr n_SetSaveHeadPic_Z (IntPtr jnienv, IntPtr native__this, bool saveHeadPic)
		{
			global::Talretia.Idcard.Camera.CardOcrRecogConfigure __this = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetSaveHeadPic (saveHeadPic));
		}
#pragma warning restore 0169

		static Delegate cb_setSavePath_Lkernal_idcard_camera_SavePath_;
#pragma warning disable 0169
		static Delegate GetSetSavePath_Lkernal_idcard_camera_SavePath_Handler ()
		{
			if (cb_setSavePath_Lkernal_idcard_camera_SavePath_ == null)
				cb_setSavePath_Lkernal_idcard_camera_SavePath_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetSavePath_Lkernal_idcard_camera_SavePath_);
			return cb_setSavePath_Lkernal_idcard_camera_SavePath_;
		}

		/// <summary>
		/// This is the only callback besides the Context one that receives an object argument, so
		/// it maps two handles before calling the override.
		/// </summary>
		static IntPtr n_SetSavePath_Lkernal_idcard_camera_SavePath_ (IntPtr jnienv, IntPtr native__this, IntPtr native_savePath)
		{
			global::Talretia.Idcard.Camera.CardOcrRecogConfigure __this = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetObject<ISavePath> gives a managed ISavePath for the Java object, or null for a
			// zero handle. DoNotTransfer leaves the argument reference with the JNI frame.
			global::Talretia.Idcard.Camera.ISavePath savePath = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.ISavePath> (native_savePath, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetSavePath (savePath));
			return __ret;
		}
#pragma warning restore 0169

		static Delegate cb_setSetIDCardRejectType_Z;
#pragma warning disable 0169
		static Delegate GetSetSetIDCardRejectType_ZHandler ()
		{
			if (cb_setSetIDCardRejectType_Z == null)
				cb_setSetIDCardRejectType_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_L) n_SetSetIDCardRejectType_Z);
			return cb_setSetIDCardRejectType_Z;
		}

		/// <summary>
		/// Forwards the bool to SetSetIDCardRejectType, whose Java name setSetIDCardRejectType
		/// keeps its doubled Set.
		/// </summary>
		static IntPtr n_SetSetIDCardRejectType_Z (IntPtr jnienv, IntPtr native__this, bool setIDCardRejectType)
		{
			global::Talretia.Idcard.Camera.CardOcrRecogConfigure __this = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetSetIDCardRejectType (setIDCardRejectType));
		}
#pragma warning restore 0169

		static Delegate cb_setThaiCodeJpgPath_Z;
#pragma warning disable 0169
		static Delegate GetSetThaiCodeJpgPath_ZHandler ()
		{
			if (cb_setThaiCodeJpgPath_Z == null)
				cb_setThaiCodeJpgPath_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_L) n_SetThaiCodeJpgPath_Z);
			return cb_setThaiCodeJpgPath_Z;
		}

		/// <summary>
		/// Forwards to SetThaiCodeJpgPath. The Java parameter is a boolean even though the name
		/// ends in Path.
		/// </summary>
		static IntPtr n_SetThaiCodeJpgPath_Z (IntPtr jnienv, IntPtr native__this, bool thaiCodeJpgPath)
		{
			global::Talretia.Idcard.Camera.CardOcrRecogConfigure __this = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetThaiCodeJpgPath (thaiCodeJpgPath));
		}
#pragma warning restore 0169

		static Delegate cb_setnCropType_I;
#pragma warning disable 0169
		static Delegate GetSetnCropType_IHandler ()
		{
			if (cb_setnCropType_I == null)
				cb_setnCropType_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_SetnCropType_I);
			return cb_setnCropType_I;
		}

		/// <summary>
		/// Forwards the int to SetnCropType, whose name keeps the lower-case n of the Java method
		/// setnCropType.
		/// </summary>
		static IntPtr n_SetnCropType_I (IntPtr jnienv, IntPtr native__this, int nCropType)
		{
			global::Talretia.Idcard.Camera.CardOcrRecogConfigure __this = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetnCropType (nCropType));
		}
#pragma warning restore 0169

		static Delegate cb_setnMainId_I;
#pragma warning disable 0169
		static Delegate GetSetnMainId_IHandler ()
		{
			if (cb_setnMainId_I == null)
				cb_setnMainId_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_SetnMainId_I);
			return cb_setnMainId_I;
		}

		static IntPtr n_SetnMainId_I (IntPtr jnienv, IntPtr native__this, int nMainId)
		{
			global::Talretia.Idcard.Camera.CardOcrRecogConfigure __this = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetnMainId (nMainId));
		}
#pragma warning restore 0169

		static Delegate cb_setnSubID_I;
#pragma warning disable 0169
		static Delegate GetSetnSubID_IHandler ()
		{
			if (cb_setnSubID_I == null)
				cb_setnSubID_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_SetnSubID_I);
			return cb_setnSubID_I;
		}

		/// <summary>
		/// Forwards the int to SetnSubID, the last of the cached callbacks.
		/// </summary>
		static IntPtr n_SetnSubID_I (IntPtr jnienv, IntPtr native__this, int nSubID)
		{
			global::Talretia.Idcard.Camera.CardOcrRecogConfigure __this = global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetnSubID (nSubID));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='getInstance' and count(parameter)=0]"
		public static unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure Instance {
			// Each read of Instance calls the static Java method getInstance again, and the
			// property keeps no cached value of its own.
			[Register ("getInstance", "()Lkernal/idcard/camera/CardOcrRecogConfigure;", "")]
			get {
				// The id is the method name, a dot, and the JNI signature: no parameters,
				// returning this class type.
				const string __id = "getInstance.()Lkernal/idcard/camera/CardOcrRecogConfigure;";
				try {
					// Static methods need no target, so only the id and null arguments go in.
					// InvokeObjectMethod returns a local reference to the result.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// GetObject reuses a peer already registered for that Java object, or else
					// wraps it through the (IntPtr, JniHandleOwnership) constructor. It takes over
					// the local reference in either case.
					return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='initLanguage' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("initLanguage", "(Landroid/content/Context;)Lkernal/idcard/camera/CardOcrRecogConfigure;", "GetInitLanguage_Landroid_content_Context_Handler")]
		public virtual unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure InitLanguage (global::Android.Content.Context context)
		{
			// The id joins "initLanguage", a dot, and the signature with one Context parameter and
			// a return of this class type.
			const string __id = "initLanguage.(Landroid/content/Context;)Lkernal/idcard/camera/CardOcrRecogConfigure;";
			try {
				// stackalloc holds the single argument on the stack for this call only, with no
				// heap allocation or pinning. That is enough because the JNI call finishes before
				// the method returns.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context becomes a zero handle, which Java receives as null. Otherwise the
				// peer's existing handle is passed without creating a new reference.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// InvokeVirtualObjectMethod calls virtually when this object is exactly the bound
				// type. For a managed subclass it calls this class's Java method nonvirtually, so
				// an override that calls base does not loop back through the n_ callback.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The Java result is wrapped with TransferLocalRef, and a null result gives null.
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// KeepAlive keeps context reachable until the JNI call has returned, so the
				// collector cannot finalize it and release the handle placed in __args while Java
				// is still using it.
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='initLanguage' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("initLanguage", "(I)Lkernal/idcard/camera/CardOcrRecogConfigure;", "GetInitLanguage_IHandler")]
		public virtual unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure InitLanguage (int language)
		{
			const string __id = "initLanguage.(I)Lkernal/idcard/camera/CardOcrRecogConfigure;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The int is copied into the argument value, so unlike the Context overload there
				// is nothing to keep alive afterward.
				__args [0] = new JniArgumentValue (language);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='setFlag' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setFlag", "(I)Lkernal/idcard/camera/CardOcrRecogConfigure;", "GetSetFlag_IHandler")]
		public virtual unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure SetFlag (int flag)
		{
			// Every Set method below returns the CardOcrRecogConfigure that its Java method
			// returns, wrapped by GetObject. Whether that is this same instance is decided in
			// Java.
			const string __id = "setFlag.(I)Lkernal/idcard/camera/CardOcrRecogConfigure;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (flag);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='setOpenGetThaiFeatureFuction' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setOpenGetThaiFeatureFuction", "(Z)Lkernal/idcard/camera/CardOcrRecogConfigure;", "GetSetOpenGetThaiFeatureFuction_ZHandler")]
		public virtual unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure SetOpenGetThaiFeatureFuction (bool openGetThaiFeatureFuction)
		{
			const string __id = "setOpenGetThaiFeatureFuction.(Z)Lkernal/idcard/camera/CardOcrRecogConfigure;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// JniArgumentValue(bool) stores the value as a JNI boolean, true or false, in the
				// one slot of __args.
				__args [0] = new JniArgumentValue (openGetThaiFeatureFuction);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='setOpenIDCopyFuction' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setOpenIDCopyFuction", "(Z)Lkernal/idcard/camera/CardOcrRecogConfigure;", "GetSetOpenIDCopyFuction_ZHandler")]
		public virtual unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure SetOpenIDCopyFuction (bool openIDCopyFuction)
		{
			const string __id = "setOpenIDCopyFuction.(Z)Lkernal/idcard/camera/CardOcrRecogConfigure;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (openIDCopyFuction);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='setSaveCut' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setSaveCut", "(Z)Lkernal/idcard/camera/CardOcrRecogConfigure;", "GetSetSaveCut_ZHandler")]
		public virtual unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure SetSaveCut (bool saveCut)
		{
			const string __id = "setSaveCut.(Z)Lkernal/idcard/camera/CardOcrRecogConfigure;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (saveCut);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='setSaveFullPic' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setSaveFullPic", "(Z)Lkernal/idcard/camera/CardOcrRecogConfigure;", "GetSetSaveFullPic_ZHandler")]
		public virtual unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure SetSaveFullPic (bool saveFullPic)
		{
			const string __id = "setSaveFullPic.(Z)Lkernal/idcard/camera/CardOcrRecogConfigure;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (saveFullPic);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='setSaveHeadPic' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setSaveHeadPic", "(Z)Lkernal/idcard/camera/CardOcrRecogConfigure;", "GetSetSaveHeadPic_ZHandler")]
		public virtual unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure SetSaveHeadPic (bool saveHeadPic)
		{
			const string __id = "setSaveHeadPic.(Z)Lkernal/idcard/camera/CardOcrRecogConfigure;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (saveHeadPic);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='setSavePath' and count(parameter)=1 and parameter[1][@type='talretia.idcard.camera.SavePath']]"
		[Register ("setSavePath", "(Lkernal/idcard/camera/SavePath;)Lkernal/idcard/camera/CardOcrRecogConfigure;", "GetSetSavePath_Lkernal_idcard_camera_SavePath_Handler")]
		public virtual unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure SetSavePath (global::Talretia.Idcard.Camera.ISavePath savePath)
		{
			const string __id = "setSavePath.(Lkernal/idcard/camera/SavePath;)Lkernal/idcard/camera/CardOcrRecogConfigure;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// As with InitLanguage(Context), a null savePath is sent as a zero handle and any
				// other value as its own handle.
				__args [0] = new JniArgumentValue ((savePath == null) ? IntPtr.Zero : ((global::Java.Lang.Object) savePath).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// KeepAlive keeps savePath, and with it the handle passed to Java, alive until
				// setSavePath has returned.
				global::System.GC.KeepAlive (savePath);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='setSetIDCardRejectType' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setSetIDCardRejectType", "(Z)Lkernal/idcard/camera/CardOcrRecogConfigure;", "GetSetSetIDCardRejectType_ZHandler")]
		public virtual unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure SetSetIDCardRejectType (bool setIDCardRejectType)
		{
			const string __id = "setSetIDCardRejectType.(Z)Lkernal/idcard/camera/CardOcrRecogConfigure;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (setIDCardRejectType);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The returned wrapper comes from the Java result, and calls can be chained on it
				// as with the other setters.
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='setThaiCodeJpgPath' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setThaiCodeJpgPath", "(Z)Lkernal/idcard/camera/CardOcrRecogConfigure;", "GetSetThaiCodeJpgPath_ZHandler")]
		public virtual unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure SetThaiCodeJpgPath (bool thaiCodeJpgPath)
		{
			const string __id = "setThaiCodeJpgPath.(Z)Lkernal/idcard/camera/CardOcrRecogConfigure;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (thaiCodeJpgPath);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='setnCropType' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setnCropType", "(I)Lkernal/idcard/camera/CardOcrRecogConfigure;", "GetSetnCropType_IHandler")]
		public virtual unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure SetnCropType (int nCropType)
		{
			const string __id = "setnCropType.(I)Lkernal/idcard/camera/CardOcrRecogConfigure;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The int goes to Java unchecked, so any range rule for the crop type is enforced,
				// if at all, by the Java method.
				__args [0] = new JniArgumentValue (nCropType);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='setnMainId' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setnMainId", "(I)Lkernal/idcard/camera/CardOcrRecogConfigure;", "GetSetnMainId_IHandler")]
		public virtual unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure SetnMainId (int nMainId)
		{
			const string __id = "setnMainId.(I)Lkernal/idcard/camera/CardOcrRecogConfigure;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (nMainId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Same call pattern as SetnCropType, with the int passed to setnMainId.
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.idcard.camera']/class[@name='CardOcrRecogConfigure']/method[@name='setnSubID' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setnSubID", "(I)Lkernal/idcard/camera/CardOcrRecogConfigure;", "GetSetnSubID_IHandler")]
		public virtual unsafe global::Talretia.Idcard.Camera.CardOcrRecogConfigure SetnSubID (int nSubID)
		{
			const string __id = "setnSubID.(I)Lkernal/idcard/camera/CardOcrRecogConfigure;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (nSubID);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Same call pattern, with the int passed to setnSubID and the returned object
				// wrapped.
				return global::Java.Lang.Object.GetObject<global::Talretia.Idcard.Camera.CardOcrRecogConfigure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// _members is created once, when the type is first used, and binds the JNI class name to
		/// this managed type. Every field id, method id and class handle above is resolved through
		/// it and cached there on first use.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("talretia/idcard/camera/CardOcrRecogConfigure", typeof (CardOcrRecogConfigure));
	}
}
