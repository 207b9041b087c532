// Stand-in for the Android host (Mono.Android): java.nio's Buffer and ByteBuffer. A direct buffer is JVM
// memory, which this host does not have.
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Runtime;

namespace Java.Nio
{
	public abstract class Buffer : Java.Lang.Object
	{
	}

	public abstract class ByteBuffer : Buffer
	{
		public static ByteBuffer AllocateDirect (int capacity) => throw new JavaNotPresentException ("java.nio.ByteBuffer.allocateDirect (no JVM memory here)");

		public IntPtr GetDirectBufferAddress () => throw new JavaNotPresentException ("java.nio.Buffer.address");
	}
}
