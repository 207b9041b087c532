/*
 * Exposes the Java class cn/lorvezo/libproject/Contants to C# as a peer object whose handle points
 * at a Java instance. Its five values are C# const fields, so reading them never calls into Java.
 * Because the compiler copies const values into calling code, callers do not see later changes on
 * the Java side. The shared static _members object supplies the JNI class and the constructor that
 * the members below use.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CN.Lorvezo.Libproject {
	/// <summary>
	/// <para>常量
	/// </para>
	/// </summary>
	/// <java-name>
	/// cn/lorvezo/libproject/Contants
	/// </java-name>
	[global::Android.Runtime.Register ("cn/lorvezo/libproject/Contants", DoNotGenerateAcw=true)]
	public partial class Contants : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='Contants']/field[@name='ACTION_BROADCAST_LIVE']"
		[Register ("ACTION_BROADCAST_LIVE")]
		public const string ActionBroadcastLive = (string) "action.broadcast.live";
		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='Contants']/field[@name='ACTION_BROADCAST_SERVER_LIVE']"
		[Register ("ACTION_BROADCAST_SERVER_LIVE")]
		public const string ActionBroadcastServerLive = (string) "action.broadcast.server";
		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='Contants']/field[@name='JPG_QUALITY']"
		[Register ("JPG_QUALITY")]
		public const int JpgQuality = (int) 90;
		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='Contants']/field[@name='PREVIEW_H']"
		[Register ("PREVIEW_H")]
		public const int PreviewH = (int) 480;
		// Metadata.xml XPath field reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='Contants']/field[@name='PREVIEW_W']"
		[Register ("PREVIEW_W")]
		public const int PreviewW = (int) 640;

		/// <summary>
		/// Raw JNI handle of the Java class, taken from the shared _members lookup rather than from
		/// any instance.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands Java.Interop the static _members so that field and method lookups resolve
			// against this Java class instead of a base class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Threshold class and type mark this class as the point where member lookups stop
			// climbing the hierarchy.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer decides whether this wrapper takes
		/// over the incoming reference or leaves it with the caller.
		/// </summary>
		protected Contants (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Built once per type and shared by every instance; it caches the JNI class and its member
		/// IDs.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("cn/lorvezo/libproject/Contants", typeof (Contants));
		// Metadata.xml XPath constructor reference: path="/api/package[@name='cn.lorvezo.libproject']/class[@name='Contants']/constructor[@name='Contants' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		unsafe public Contants () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already present when the Java object was created first and is only being
			// wrapped, so a second Java instance must not be made.
			if (Handle != IntPtr.Zero)
				return;

			// Runs the Java no-argument constructor "()V" for this object's runtime type.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			// The handle must be set before FinishCreateInstance, because that step completes the
			// link between this wrapper and the new Java object.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
	}
}
