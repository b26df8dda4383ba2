using System.Collections.Concurrent; using System.Collections.Generic; using System.Linq; using System.Threading; using System.Threading.Tasks; using System;
namespace KeyedTaskHost
{
	internal partial class TokenSession : IDisposable
	{
		private ConcurrentDictionary<object, PeriodicTasks.PeriodicWorker> workers = new ConcurrentDictionary<object, PeriodicTasks.PeriodicWorker>();
		public void Register(object key, TimeSpan interval, Func<CancellationToken, Task> work)
		{
			// Any job already registered under this key is stopped and removed first, so
			// registering again replaces it. A run that ends removes its own job only, never the
			// one that replaced it.
			Remove(key);
			var worker = new PeriodicTasks.PeriodicWorker(interval).WithWork(work);
			workers.TryAdd(key, worker);
			worker.Start(() => { if (((ICollection<KeyValuePair<object, PeriodicTasks.PeriodicWorker>>)workers).Remove(new KeyValuePair<object, PeriodicTasks.PeriodicWorker>(key, worker))) { worker.Stop(); worker.Dispose(); } });
		}
		private void Remove(object key) { if (workers.TryRemove(key, out var worker)) { worker.Stop(); worker.Dispose(); } }
		/// <summary>
		/// Counts jobs that are still pending or running.
		/// </summary>
		public int GetWorkerCount() { return workers.Count; }
		public void Dispose() { var all = workers.Values.ToArray(); workers.Clear(); foreach (var worker in all) { worker.Stop(); worker.Dispose(); } }
	}
}
