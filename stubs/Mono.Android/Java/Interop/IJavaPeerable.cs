// Stand-in for the Android host (Java.Interop): a managed object that is the peer of a Java object.
using System;

namespace Java.Interop
{
	public interface IJavaPeerable : IDisposable
	{
		JniPeerMembers JniPeerMembers { get; }
		JniObjectReference PeerReference { get; }
	}
}
