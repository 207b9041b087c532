// Stand-in for the Android host (Mono.Android): android.os.MessageQueue, the queue behind a Looper
// (Looper.getQueue(), API 23). The host (the launcher) asks it whether the main thread is idle, as
// android.app.Instrumentation.waitForIdleSync does.
namespace Android.OS
{
	public sealed partial class Looper
	{
		MessageQueue messageQueue;

		public MessageQueue Queue => messageQueue ?? (messageQueue = new MessageQueue (this));

		/// <summary>True when no action is due now (later ones may wait).</summary>
		internal bool HasNothingDue {
			get {
				lock (gate)
					return queue.Count == 0 || queue [0].Due > clock.ElapsedMilliseconds;
			}
		}
	}

	public sealed class MessageQueue : Java.Lang.Object
	{
		readonly Looper looper;

		internal MessageQueue (Looper looper)
		{
			this.looper = looper;
		}

		/// <summary>True when the looper has no pending action that is due to run.</summary>
		public bool IsIdle => looper.HasNothingDue;
	}
}
