/*
 * Runs a job once after a delay. Start waits one interval and then invokes the work, unless Stop
 * was called. It calls the callback at the end in every case: when the work finished, when it was
 * cancelled, or when it threw.
 */
using System.Threading; using System.Threading.Tasks; using System;
namespace PeriodicTasks
{
	internal partial class PeriodicWorker : IDisposable
	{
		private readonly TimeSpan interval;
		private CancellationTokenSource cancellation;
		private Func<CancellationToken, Task> work;
		public PeriodicWorker(TimeSpan interval)
		{
			this.interval = interval;
			cancellation = new CancellationTokenSource();
		}
		public PeriodicWorker WithWork(Func<CancellationToken, Task> work)
		{
			this.work = work;
			return this;
		}
		public void Dispose() { cancellation?.Dispose(); }
		public async Task Start(Action callback)
		{
			try
			{
				// When Stop cancels during the wait, this throws and skips the work. The finally
				// block still runs the callback.
				await Task.Delay(interval, cancellation.Token);
				var token = cancellation.Token;
				if (token.IsCancellationRequested == false)
				{
					if (work != null)
					{
						await work.Invoke(cancellation.Token);
					}
				}
			}
			finally
			{
				callback();
			}
		}
		public void Stop() { cancellation.Cancel(); work = null; }
	}
}
