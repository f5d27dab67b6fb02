using System.Threading;

namespace MelnoVia
{
	/// <summary>
	/// Runs one method on a thread of its own at the priority given.
	/// </summary>
	public class ThreadWorker
	{
		private ThreadPriority priority;
		private Thread thread;

		public ThreadWorker(ThreadPriority priority)
		{
			this.priority = priority;
		}

		public void Start(ThreadStart method, bool is_background)
		{
			thread = new Thread(method);
			thread.Priority = priority;
			thread.IsBackground = is_background;
			thread.Start();
		}

		/// <summary>
		/// Waits for the method to finish.
		/// </summary>
		public void End()
		{
			thread.Join();
		}
	}
}
