using System.ComponentModel;
using System.Threading;

namespace Fenvevo.Core.Workspace.Migration
{
	/// <summary>
	/// The worker of a workspace refresh. Suspend pauses the worker thread at its next progress
	/// report until Resume; other threads never wait.
	/// </summary>
	public class RefreshBackgroundWorker : BackgroundWorker
	{
		#region Private Fields

		private Thread workerThread = null;
		private ManualResetEvent evtRunning = new ManualResetEvent(true);

		#endregion

		#region Public Properties

		/// <summary>
		/// The thread running DoWork; DoWork sets it first.
		/// </summary>
		public Thread WorkerThread
		{
			get
			{
				return workerThread;
			}
			set
			{
				workerThread = value;
			}
		}

		#endregion

		#region Public Methods

		public void Suspend()
		{
			evtRunning.Reset();
		}

		public void Resume()
		{
			evtRunning.Set();
		}

		/// <summary>
		/// Reports progress, first waiting while the worker is suspended.
		/// </summary>
		public new void ReportProgress(int percentProgress)
		{
			WaitWhileSuspended();
			base.ReportProgress(percentProgress);
		}

		/// <summary>
		/// Reports progress with user state, first waiting while the worker is suspended.
		/// </summary>
		public new void ReportProgress(int percentProgress, object userState)
		{
			WaitWhileSuspended();
			base.ReportProgress(percentProgress, userState);
		}

		#endregion

		#region Private Methods

		private void WaitWhileSuspended()
		{
			if (Thread.CurrentThread == workerThread)
			{
				evtRunning.WaitOne();
			}
		}

		#endregion
	}
}
