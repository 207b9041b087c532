/*
 * Lets managed code read Java messaging model objects (Arg, Args, Conditions, Trigger) through
 * JNI, and exposes a constant from a Java local storage class. Each class keeps a static
 * JniPeerMembers bound to its Java class name. Every getter calls the Java method through a
 * "name.signature" key, then turns the returned local reference into a string, list, enum or
 * wrapper. The n_ methods run the other way: when Java calls a getter on a managed subclass, they
 * find the managed peer and hand its value back as a new local reference. Trigger.FromJson turns
 * JSON into Triggers, whose Conditions expose Arg lists and an Op enum.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Messaging.Model {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Arg']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/model/Arg", DoNotGenerateAcw=true)]
	public partial class Arg : global::Java.Lang.Object {
		/// <summary>
		/// Holds the JNI delegate for n_GetKey once GetGetKeyHandler has built it, so later lookups
		/// reuse that delegate instead of wrapping the method again.
		/// </summary>
		static Delegate cb_getKey;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method by the name given in the Register attribute on Key's
		/// getter when a managed subclass of Arg registers its overrides with Java. Renaming it
		/// without updating that attribute breaks the override from Java's side.
		/// </summary>
		static Delegate GetGetKeyHandler ()
		{
			if (cb_getKey == null)
				cb_getKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetKey);
			return cb_getKey;
		}

		/// <summary>
		/// Entry point Java calls for getKey on an object whose class is a managed subclass. It
		/// finds the managed peer for the Java this reference and reads Key through the virtual
		/// property, so an override supplies the value. It then returns a fresh local string
		/// reference for Java to own.
		/// </summary>
		static IntPtr n_GetKey (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the this reference belongs to the current JNI call frame, and
			// the wrapper must not release it. The trailing ! only silences the nullable warning,
			// so a missing peer surfaces as an exception on the next line.
			Arg __this = global::Java.Lang.Object.GetObject<Arg> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Key);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Same lazy pattern as GetGetKeyHandler, this time for getValue. The cache field
		/// cb_getValue is declared further down, which C# allows for static fields.
		/// </summary>
		static Delegate GetGetValueHandler ()
		{
			if (cb_getValue == null)
				cb_getValue = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetValue);
			return cb_getValue;
		}

		/// <summary>
		/// Java-to-managed path for getValue: it resolves the peer without taking over its
		/// reference, then returns Value as a new local Java string.
		/// </summary>
		static IntPtr n_GetValue (IntPtr jnienv, IntPtr native__this)
		{
			Arg __this = global::Java.Lang.Object.GetObject<Arg> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Value);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Builds and caches the delegate for n_GetOp, the handler named by the Register attribute
		/// on GetOp.
		/// </summary>
		static Delegate GetGetOpHandler ()
		{
			if (cb_getOp == null)
				cb_getOp = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOp);
			return cb_getOp;
		}

		static IntPtr n_GetOp (IntPtr jnienv, IntPtr native__this)
		{
			Arg __this = global::Java.Lang.Object.GetObject<Arg> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed Op wrapper keeps its own reference, so Java is given a separate local
			// reference to the same enum object, which it is free to release.
			return JNIEnv.ToLocalJniHandle (__this.GetOp ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Cache fields for the Value and Op handlers. They start null and are filled on the first
		/// handler lookup.
		/// </summary>
		static Delegate cb_getValue;
		static Delegate cb_getOp;

		/// <summary>
		/// Raw handle of Arg's Java class, taken from _members. The new modifier hides the
		/// inherited class_ref, so code inside Arg gets this class and not the base one.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Gives the base Java.Lang.Object this class's member table, so base-class calls on an
			// Arg resolve against Arg's Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Arg's own Java class handle, as opposed to the actual class of an instance that may
			// be a managed subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			// Managed counterpart of ThresholdClass: the type _members was created with,
			// typeof(Arg), not the runtime type of this instance.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// One table per class, shared by every Arg, that caches method and field IDs under the
		/// keys used below. The class name string must match the Java class exactly, or the first
		/// lookup fails at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/model/Arg", typeof (Arg));

		/// <summary>
		/// Used when a Java Arg already exists and needs a managed wrapper. The transfer value says
		/// whether the wrapper takes over the given reference or leaves it with the caller.
		/// </summary>
		protected Arg (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Arg']/constructor[@name='Arg' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Arg () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle here means Java created the object first and the runtime is
			// attaching this managed peer. Returning early avoids creating a second Java instance.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() lets a managed subclass get an instance of its own Java
			// counterpart class instead of plain Arg. The "()V" signature selects the no-argument
			// constructor.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The wrapper takes ownership of the new local reference. This must happen before
			// FinishCreateInstance, which runs the Java constructor on that handle.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor on the object allocated by
			// StartCreateInstance. Both calls must use the same signature string.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Calls Java getKey virtually on each read, so a Java override wins and nothing is cached
		/// on the managed side. A null Java string comes back as null.
		/// </summary>
		public virtual unsafe string? Key {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Arg']/method[@name='getKey' and count(parameter)=0]"
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::Android.Runtime.Register ("getKey", "()Ljava/lang/String;", "GetGetKeyHandler")]
			get {
				// The key is the method name, a dot, then the JNI signature. _members resolves and
				// caches the method ID under this key, so it must stay in step with the Register
				// attribute above.
				const string __id = "getKey.()Ljava/lang/String;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef makes GetString release the returned local reference after
				// copying the characters, so repeated reads do not pile up references in the JNI
				// frame.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same read path as Key, against getValue: one virtual Java call per read, with the local
		/// string reference released after conversion.
		/// </summary>
		public virtual unsafe string? Value {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Arg']/method[@name='getValue' and count(parameter)=0]"
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::Android.Runtime.Register ("getValue", "()Ljava/lang/String;", "GetGetValueHandler")]
			get {
				const string __id = "getValue.()Ljava/lang/String;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Arg']/method[@name='getOp' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::Android.Runtime.Register ("getOp", "()Lcom/evdemex/sdk/messaging/model/Arg$Op;", "GetGetOpHandler")]
		public virtual unsafe global::Com.Evdemex.Sdk.Messaging.Model.Arg.Op? GetOp ()
		{
			// Returns the Java enum constant as an Op wrapper. GetObject may hand back a wrapper
			// already registered for that Java object rather than a new one.
			const string __id = "getOp.()Lcom/evdemex/sdk/messaging/model/Arg$Op;";
		
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.Model.Arg.Op> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Arg']/class[@name='Op']"
		[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/model/Arg$Op", DoNotGenerateAcw=true)]
		public sealed partial class Op : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Arg']/class[@name='Op']/field[@name='EQ']"
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::Android.Runtime.Register ("EQ")]
			public static global::Com.Evdemex.Sdk.Messaging.Model.Arg.Op? Eq {
				get {
					// The key pairs the static field name with its JNI type. It is read through
					// JNI on every access, and nothing is cached here.
					const string __id = "EQ.Lcom/evdemex/sdk/messaging/model/Arg$Op;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					// The enum constant is the same Java object on every read. Only this call's
					// local reference is handed to the wrapper and released by it.
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.Model.Arg.Op> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Handle of the nested Java enum class, distinct from Arg's own class_ref.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// Points the Enum base at Op's own member table, so inherited Enum calls are
				// looked up on the nested Java class.
				get { return _members; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// The new modifier hides Java.Lang.Enum's _members, so static field and method lookups
			/// in Op target the nested Java enum class rather than java.lang.Enum.
			/// </summary>
			static readonly new JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/model/Arg$Op", typeof (Op));

			/// <summary>
			/// Internal, because Op values are only obtained from Java (through Eq, ValueOf, Values
			/// or GetOp) and never constructed by callers.
			/// </summary>
			internal Op (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Arg']/class[@name='Op']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/evdemex/sdk/messaging/model/Arg$Op;", "")]
			public static unsafe global::Com.Evdemex.Sdk.Messaging.Model.Arg.Op? ValueOf (string? name)
			{
				// The name becomes a new local Java string owned by this method, and the finally
				// block deletes it whether the call returns or throws. A name that matches no
				// constant makes Java's valueOf throw, which reaches managed code as an exception.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					// One argument slot on the stack is enough for the single String parameter.
					// The pointer is used only during the synchronous call below.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					// Static call, so no instance is needed. The key repeats the JNI signature
					// from the Register attribute and must match it.
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/evdemex/sdk/messaging/model/Arg$Op;", __args);
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.Model.Arg.Op> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Arg']/class[@name='Op']/method[@name='values' and count(parameter)=0]"
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::Android.Runtime.Register ("values", "()[Lcom/evdemex/sdk/messaging/model/Arg$Op;", "")]
			public static unsafe global::Com.Evdemex.Sdk.Messaging.Model.Arg.Op []? Values ()
			{
				// Java's values() returns a fresh array in declaration order. GetArray copies it
				// into a managed Op[] of wrappers and releases the local array reference, so each
				// call builds a new array.
				return (global::Com.Evdemex.Sdk.Messaging.Model.Arg.Op [])JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/evdemex/sdk/messaging/model/Arg$Op;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Evdemex.Sdk.Messaging.Model.Arg.Op));
			}
		}

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Args']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/model/Args", DoNotGenerateAcw=true)]
	public partial class Args : global::Java.Lang.Object {

		/// <summary>
		/// Handler cache for Args, separate from the cb_getArgs in Conditions even though both
		/// serve a getArgs method.
		/// </summary>
		static Delegate cb_getArgs;
#pragma warning disable 0169
		/// <summary>
		/// Looked up by the name in the Register attribute on GetArgs when a managed subclass
		/// overrides that method.
		/// </summary>
		static Delegate GetGetArgsHandler ()
		{
			if (cb_getArgs == null)
				cb_getArgs = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetArgs);
			return cb_getArgs;
		}

		/// <summary>
		/// Java-to-managed path for getArgs: it calls the managed subclass's GetArgs and converts
		/// the result for the Java caller.
		/// </summary>
		static IntPtr n_GetArgs (IntPtr jnienv, IntPtr native__this)
		{
			Args __this = global::Java.Lang.Object.GetObject<Args> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// JavaList.ToLocalJniHandle turns the returned managed IList of Arg into a local Java
			// List reference.
			return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.Model.Arg>.ToLocalJniHandle (__this.GetArgs ());
		}
#pragma warning restore 0169

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Binds Args to its Java class. Every GetArgs call and constructor below looks up its IDs
		/// here.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/model/Args", typeof (Args));

		protected Args (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Args']/constructor[@name='Args' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Args () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early exit as in Arg: a peer attached to an existing Java object must not
			// construct another one.
			if (Handle != IntPtr.Zero)
				return;

			// GetType() lets a subclass create its own Java counterpart. The handle is then set
			// before the Java constructor runs.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Args']/method[@name='getArgs' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::Android.Runtime.Register ("getArgs", "()Ljava/util/List;", "GetGetArgsHandler")]
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.Model.Arg>? GetArgs ()
		{
			// Args exposes getArgs as a method, while Conditions exposes the same Java getter as a
			// property. Both use this identical key.
			const string __id = "getArgs.()Ljava/util/List;";
		
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Wraps the returned java.util.List as a JavaList of Arg, taking over the local
			// reference so it is released by the wrapper.
			return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.Model.Arg>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Conditions']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/model/Conditions", DoNotGenerateAcw=true)]
	public partial class Conditions : global::Java.Lang.Object {

		/// <summary>
		/// Conditions keeps its own delegate caches, independent of those in Arg and Args with the
		/// same names.
		/// </summary>
		static Delegate cb_getArgs;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on the Args property getter.
		/// </summary>
		static Delegate GetGetArgsHandler ()
		{
			if (cb_getArgs == null)
				cb_getArgs = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetArgs);
			return cb_getArgs;
		}

		/// <summary>
		/// Java-to-managed path for getArgs on a managed subclass of Conditions.
		/// </summary>
		static IntPtr n_GetArgs (IntPtr jnienv, IntPtr native__this)
		{
			Conditions __this = global::Java.Lang.Object.GetObject<Conditions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Inside Conditions, Args names the property below and not the Args class, so this
			// reads the list through the virtual property.
			return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.Model.Arg>.ToLocalJniHandle (__this.Args);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_GetKey for Conditions, the same way Arg does for its own getKey.
		/// </summary>
		static Delegate GetGetKeyHandler ()
		{
			if (cb_getKey == null)
				cb_getKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetKey);
			return cb_getKey;
		}

		/// <summary>
		/// Returns the managed Key value to Java as a new local string, without taking over the
		/// this reference.
		/// </summary>
		static IntPtr n_GetKey (IntPtr jnienv, IntPtr native__this)
		{
			Conditions __this = global::Java.Lang.Object.GetObject<Conditions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Key);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Builds the getValue handler once, then reuses it from cb_getValue.
		/// </summary>
		static Delegate GetGetValueHandler ()
		{
			if (cb_getValue == null)
				cb_getValue = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetValue);
			return cb_getValue;
		}

		/// <summary>
		/// Reads Value from the managed peer and returns it as a local Java string.
		/// </summary>
		static IntPtr n_GetValue (IntPtr jnienv, IntPtr native__this)
		{
			Conditions __this = global::Java.Lang.Object.GetObject<Conditions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Value);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Delegate for n_GetOp, referenced by name from the Register attribute on GetOp.
		/// </summary>
		static Delegate GetGetOpHandler ()
		{
			if (cb_getOp == null)
				cb_getOp = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOp);
			return cb_getOp;
		}

		static IntPtr n_GetOp (IntPtr jnienv, IntPtr native__this)
		{
			Conditions __this = global::Java.Lang.Object.GetObject<Conditions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Hands Java a fresh local reference to the Conditions.Op object held by the managed
			// wrapper.
			return JNIEnv.ToLocalJniHandle (__this.GetOp ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Cache fields declared after the handlers that fill them. Each starts null until its
		/// handler is first requested.
		/// </summary>
		static Delegate cb_getKey;
		static Delegate cb_getValue;
		static Delegate cb_getOp;

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Table for the Conditions Java class. Its keys are separate from Arg's, even where the
		/// method names are the same.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/model/Conditions", typeof (Conditions));

		protected Conditions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Conditions']/constructor[@name='Conditions' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Conditions () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means Java created this object first, so no new Java
			// instance is made.
			if (Handle != IntPtr.Zero)
				return;

			// Allocates a Java instance of the runtime type's class, hands the local reference to
			// this wrapper, then runs the no-argument constructor.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// The property is named Args and shares that name with the Args class. Its type is a list
		/// of Arg, not an Args object.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.Model.Arg>? Args {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Conditions']/method[@name='getArgs' and count(parameter)=0]"
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::Android.Runtime.Register ("getArgs", "()Ljava/util/List;", "GetGetArgsHandler")]
			get {
				const string __id = "getArgs.()Ljava/util/List;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Each read wraps a new local reference from Java, so two reads yield two separate
				// list wrappers over whatever Java returns.
				return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.Model.Arg>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public virtual unsafe string? Key {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Conditions']/method[@name='getKey' and count(parameter)=0]"
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::Android.Runtime.Register ("getKey", "()Ljava/lang/String;", "GetGetKeyHandler")]
			get {
				// Same key as in Arg, but it is resolved against the Conditions class through this
				// class's _members.
				const string __id = "getKey.()Ljava/lang/String;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads Value by calling Java getValue on each access, with no managed-side caching.
		/// </summary>
		public virtual unsafe string? Value {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Conditions']/method[@name='getValue' and count(parameter)=0]"
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::Android.Runtime.Register ("getValue", "()Ljava/lang/String;", "GetGetValueHandler")]
			get {
				const string __id = "getValue.()Ljava/lang/String;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Conditions']/method[@name='getOp' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::Android.Runtime.Register ("getOp", "()Lcom/evdemex/sdk/messaging/model/Conditions$Op;", "GetGetOpHandler")]
		public virtual unsafe global::Com.Evdemex.Sdk.Messaging.Model.Conditions.Op? GetOp ()
		{
			// Returns Conditions.Op, a different Java enum from Arg.Op even though both have an EQ
			// constant. Values from one cannot stand in for the other.
			const string __id = "getOp.()Lcom/evdemex/sdk/messaging/model/Conditions$Op;";
		
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.Model.Conditions.Op> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Conditions']/class[@name='Op']"
		[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/model/Conditions$Op", DoNotGenerateAcw=true)]

		public sealed partial class Op : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Conditions']/class[@name='Op']/field[@name='AND']"
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::Android.Runtime.Register ("AND")]
			public static global::Com.Evdemex.Sdk.Messaging.Model.Conditions.Op? And {
				get {
					// Reads the AND constant from the nested Java enum's static field on every
					// access.
					const string __id = "AND.Lcom/evdemex/sdk/messaging/model/Conditions$Op;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.Model.Conditions.Op> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Conditions']/class[@name='Op']/field[@name='EQ']"
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::Android.Runtime.Register ("EQ")]
			public static global::Com.Evdemex.Sdk.Messaging.Model.Conditions.Op? Eq {
				get {
					// The EQ of Conditions.Op, looked up in Conditions$Op rather than Arg$Op.
					const string __id = "EQ.Lcom/evdemex/sdk/messaging/model/Conditions$Op;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.Model.Conditions.Op> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Handle of the Conditions$Op Java class, hiding the base class_ref.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// The new modifier hides Enum's _members, so lookups in this Op go to Conditions$Op.
			/// </summary>
			static readonly new JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/model/Conditions$Op", typeof (Op));

			/// <summary>
			/// Internal constructor: instances only come from Java through the static fields,
			/// ValueOf, Values or GetOp.
			/// </summary>
			internal Op (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Conditions']/class[@name='Op']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/evdemex/sdk/messaging/model/Conditions$Op;", "")]
			public static unsafe global::Com.Evdemex.Sdk.Messaging.Model.Conditions.Op? ValueOf (string? name)
			{
				// The local Java string made from name is freed in the finally block, even when
				// valueOf throws for an unknown name.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					// Static valueOf call with one String argument. Its key must match the
					// Register signature above.
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/evdemex/sdk/messaging/model/Conditions$Op;", __args);
					return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.Model.Conditions.Op> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Conditions']/class[@name='Op']/method[@name='values' and count(parameter)=0]"
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::Android.Runtime.Register ("values", "()[Lcom/evdemex/sdk/messaging/model/Conditions$Op;", "")]
			public static unsafe global::Com.Evdemex.Sdk.Messaging.Model.Conditions.Op []? Values ()
			{
				// Copies Java's declaration-ordered values() array into a new managed array of
				// Conditions.Op wrappers on each call.
				return (global::Com.Evdemex.Sdk.Messaging.Model.Conditions.Op [])JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/evdemex/sdk/messaging/model/Conditions$Op;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Evdemex.Sdk.Messaging.Model.Conditions.Op));
			}
		}

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Trigger']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/messaging/model/Trigger", DoNotGenerateAcw=true)]
	public partial class Trigger : global::Java.Lang.Object {
		/// <summary>
		/// Handler cache for getConditions, set the first time GetGetConditionsHandler runs.
		/// </summary>
		static Delegate cb_getConditions;
#pragma warning disable 0169
		static Delegate GetGetConditionsHandler ()
		{
			if (cb_getConditions == null)
				cb_getConditions = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetConditions);
			return cb_getConditions;
		}

		/// <summary>
		/// Java-to-managed path for getConditions on a managed subclass of Trigger.
		/// </summary>
		static IntPtr n_GetConditions (IntPtr jnienv, IntPtr native__this)
		{
			Trigger __this = global::Java.Lang.Object.GetObject<Trigger> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns a new local reference to the Java object behind the managed Conditions
			// wrapper.
			return JNIEnv.ToLocalJniHandle (__this.Conditions);
		}
#pragma warning restore 0169

		/// <summary>
		/// Handler cache for getEventName, filled by GetGetEventNameHandler.
		/// </summary>
		static Delegate cb_getEventName;
#pragma warning disable 0169
		static Delegate GetGetEventNameHandler ()
		{
			if (cb_getEventName == null)
				cb_getEventName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEventName);
			return cb_getEventName;
		}

		static IntPtr n_GetEventName (IntPtr jnienv, IntPtr native__this)
		{
			Trigger __this = global::Java.Lang.Object.GetObject<Trigger> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed EventName to a local Java string for the caller.
			return JNIEnv.NewString (__this.EventName);
		}
#pragma warning restore 0169

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Binds Trigger to its Java class, so Conditions, EventName and FromJson all resolve
		/// through this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/messaging/model/Trigger", typeof (Trigger));

		protected Trigger (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Trigger']/constructor[@name='Trigger' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Trigger () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips Java construction when the runtime is attaching this peer to an object Java
			// already created.
			if (Handle != IntPtr.Zero)
				return;

			// The runtime type picks the Java class to instantiate, so a managed subclass gets its
			// own Java counterpart.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// The return type is spelled with the full namespace because, inside Trigger, the bare
		/// name Conditions refers to this property.
		/// </summary>
		public virtual unsafe global::Com.Evdemex.Sdk.Messaging.Model.Conditions? Conditions {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Trigger']/method[@name='getConditions' and count(parameter)=0]"
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::Android.Runtime.Register ("getConditions", "()Lcom/evdemex/sdk/messaging/model/Conditions;", "GetGetConditionsHandler")]
			get {
				const string __id = "getConditions.()Lcom/evdemex/sdk/messaging/model/Conditions;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned Java object as a Conditions wrapper, possibly reusing an
				// existing peer, and takes over the local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.Model.Conditions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public virtual unsafe string? EventName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Trigger']/method[@name='getEventName' and count(parameter)=0]"
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
			[global::Android.Runtime.Register ("getEventName", "()Ljava/lang/String;", "GetGetEventNameHandler")]
			get {
				const string __id = "getEventName.()Ljava/lang/String;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The local reference returned by getEventName is released once the string has
				// been copied.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging.model']/class[@name='Trigger']/method[@name='fromJson' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Types preserved by the generator will be preserved by the runtime")]
		[global::Android.Runtime.Register ("fromJson", "(Ljava/lang/String;I)Ljava/util/List;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.Model.Trigger>? FromJson (string? json, int id)
		{
			// The json text becomes a local Java string owned here and freed in the finally block.
			// The id is passed directly as an int. The result wraps whatever List Java's fromJson
			// returns as a list of Trigger.
			IntPtr native_json = JNIEnv.NewString (json);
			try {
				// Two slots, filled in signature order: String first, then int. Any other order
				// would not match the method's JNI signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_json);
				__args [1] = new JniArgumentValue (id);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("fromJson.(Ljava/lang/String;I)Ljava/util/List;", __args);
				// Wraps the returned java.util.List as a JavaList of Trigger and takes over the
				// local reference.
				return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.Model.Trigger>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_json);
			}
		}

	}

}
namespace Com.Evdemex.Sdk.Localstorage {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/class[@name='LocalStorage']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/localstorage/LocalStorage", DoNotGenerateAcw=true)]
	public abstract partial class LocalStorage : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/class[@name='LocalStorage']/field[@name='SIGNATURE_SUFFIX']"
		[Register ("SIGNATURE_SUFFIX")]
		public const string SignatureSuffix = (string) "_SGT";

		/// <summary>
		/// The internal constructor keeps other assemblies from deriving from LocalStorage. Nothing
		/// here creates a Java instance, so the class serves as a holder for SignatureSuffix.
		/// </summary>
		internal LocalStorage ()
		{
		}

	}

	[global::Android.Runtime.Register ("com/evdemex/sdk/localstorage/LocalStorage", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("Use the \'LocalStorage\' type. This type will be removed in a future release.", true)]
	public abstract partial class LocalStorageConsts : global::Com.Evdemex.Sdk.Localstorage.LocalStorage {

		/// <summary>
		/// The private constructor rules out instances and subclasses. Together with the Obsolete
		/// attribute set to error, any use of LocalStorageConsts fails to compile and points
		/// callers to LocalStorage, where SignatureSuffix is defined.
		/// </summary>
		private LocalStorageConsts ()
		{
		}
	}
}
