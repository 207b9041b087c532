/*
 * Lets managed code hold and call a Java talretia/sun/misc/CharacterDecoder object whose runtime
 * class has no managed counterpart. The two abstract size methods are forwarded through JNI to
 * that Java object's own implementation, using one per-class member table keyed by name and
 * signature.
 */
using System;
using Android.Runtime;

namespace Talretia.Sun.Misc {
	[Register ("talretia/sun/misc/CharacterDecoder", DoNotGenerateAcw=true)]
	internal class CharacterDecoderInvoker : global::Talretia.Sun.Misc.CharacterDecoder {
		/// <summary>
		/// One table for the Java class, shared by every instance; it resolves method IDs from
		/// strings such as "bytesPerAtom.()I".
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("talretia/sun/misc/CharacterDecoder", typeof (CharacterDecoderInvoker));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing JNI reference; transfer tells the base whether this object takes over
		/// that handle.
		/// </summary>
		public CharacterDecoderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.sun.misc']/class[@name='CharacterDecoder']/method[@name='bytesPerAtom' and count(parameter)=0]"
		[Register ("bytesPerAtom", "()I", "GetBytesPerAtomHandler")]
		protected override unsafe int BytesPerAtom ()
		{
			const string __id = "bytesPerAtom.()I";
			var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='talretia.sun.misc']/class[@name='CharacterDecoder']/method[@name='bytesPerLine' and count(parameter)=0]"
		[Register ("bytesPerLine", "()I", "GetBytesPerLineHandler")]
		protected override unsafe int BytesPerLine ()
		{
			const string __id = "bytesPerLine.()I";
			// Same dispatch for the line size, returning the Java int unchanged.
			var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			return __rm;
		}
	}
}
