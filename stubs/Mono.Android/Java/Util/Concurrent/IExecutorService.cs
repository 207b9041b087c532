// Stand-in for the Android host (Mono.Android): java.util.concurrent.ExecutorService.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Java.Util.Concurrent
{
	public partial interface IExecutorService : IJavaObject, Java.Interop.IJavaPeerable
	{
	}
}
