/*
 * Runs queued actions on up to one worker thread per processor, holding back the head of the queue
 * until its memory estimate fits within MemoryInfo.AvailableVirtualMemory. QueueWork enqueues
 * under a lock on the queue, then wakes an idle worker or starts a new one. Each worker drains the
 * shared queue in order and then sleeps in one-second steps until interrupted. A separate
 * management thread checks the workers every second and retires one idle worker per pass. ShutDown
 * stops the management thread, joins every worker and discards any work still queued.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace BRASATEC.Application
{
	/// <summary>
	/// A simple threading pool implementation that balances discretion with the current memory environment
	/// </summary>
	public class ThreadPool : IDisposable
	{
		private Thread threadManagement;
		private Queue<WorkItem> queWorkQueue = new Queue<WorkItem>();
		private List<WorkThread> lstThreads = new List<WorkThread>();

		/// <summary>
		/// Only ShutDown clears this flag. The management loop tests it once per pass, so stopping
		/// waits out the one-second sleep unless that sleep is interrupted.
		/// </summary>
		private bool bKeepManagementThreadRunning = true;

		// Settings
		private readonly int iIdleTimeThreshold = 5; // idle seconds
		/// <summary>
		/// Upper bound on live workers; once the list reaches this count, QueueWork starts no new
		/// worker.
		/// </summary>
		private readonly int iMaxThreads = Environment.ProcessorCount;

		/// <summary>
		/// Length of work queue
		/// </summary>
		public int QueueLength
		{
			get
			{
				return queWorkQueue.Count();
			}
		}
		internal Queue<WorkItem> Queue
		{
			get
			{
				return queWorkQueue;
			}
		}

		/// <summary>
		/// Acquire count of threads having been created
		/// </summary>
		public int ThreadCount
		{
			get
			{
				return lstThreads.Count;
			}
		}

		/// <summary>
		/// Current memory estimate required by what's the the head of the work queue
		/// </summary>
		public long PeekMemoryEstimate
		{
			get
			{
				// An empty queue reports 0, so the memory wait in Worker never holds on an empty
				// queue.
				if (queWorkQueue.Count == 0)
				{
					return 0;
				}
				else
				{
					return queWorkQueue.Peek().MemoryEstimate;
				}
			}
		}

		/// <summary>
		/// Configures the pool and starts up its internal maintenance thread
		/// </summary>
		public ThreadPool()
		{
			// Start up management thread; like the workers it is a background thread, so a pool
			// that is never shut down does not keep the process alive.
			threadManagement = new Thread(ManagementWorker);
			threadManagement.IsBackground = true;
			threadManagement.Start();
		}
		~ThreadPool()
		{
			Dispose();
		}

		/// <summary>
		/// Queue up work
		/// </summary>
		/// <param name="lMemoryEstimate">An estimate on the memory needed by this operation</param>
		/// <param name="action">The actual code to run</param>
		public void QueueWork(long lMemoryEstimate, Action action)
		{
			// Create a work item
			var item = new WorkItem
			{
				MemoryEstimate = lMemoryEstimate,
				Action = action
			};

			// Add work item to the queue
			lock (queWorkQueue)
			{
				queWorkQueue.Enqueue(item);
			}

			// The worker list is locked while it is walked and grown, so the management thread
			// can neither change it during the walk nor retire the worker woken here.
			lock (lstThreads)
			{
				// Wake a thread if found
				bool bFound = false;
				// Waking one idle worker is enough, because a woken worker keeps dequeuing until the
				// queue is empty.
				foreach (var thread in lstThreads)
				{
					if (!thread.Busy)
					{
						// WakeUp also marks the worker busy, so the next QueueWork call looks past it
						// and the management thread leaves it alone.
						thread.WakeUp();
						bFound = true;
						break;
					}
				}

				// Create one if capacity allows
				if (!bFound && lstThreads.Count < iMaxThreads)
				{
					// The new worker's thread starts in its constructor and finds the item on its
					// first pass through the queue.
					var newthread = new WorkThread(this);
					lstThreads.Add(newthread);
				}
			}
		}

		/// <summary>
		/// Call to shutdown thread pool
		/// </summary>
		public void ShutDown()
		{
			bKeepManagementThreadRunning = false;

			if (threadManagement != null)
			{
				// Only a sleeping management thread is interrupted, which ends its one-second
				// Sleep early. The resulting ThreadInterruptedException is swallowed by the catch
				// around that Sleep, and the loop then sees the cleared flag.
				if (threadManagement.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
				{
					threadManagement.Interrupt();
				}
				threadManagement.Join();
			}
			threadManagement = null;

			// Shut them down
			foreach (var thread in lstThreads)
			{
				// Each worker's ShutDown joins its thread, so this waits for any action already
				// running to return.
				thread.ShutDown();
			}
			lstThreads.Clear();
			// Items that never started are dropped here without running.
			queWorkQueue.Clear();
		}

		/// <summary>
		/// Management worker will shut down threads that are not being used
		/// </summary>
		private void ManagementWorker()
		{
			while (bKeepManagementThreadRunning)
			{
				try
				{
					// At most one worker is retired per pass, because removing from lstThreads
					// while enumerating it would make the enumerator throw; the loop therefore
					// breaks right after the removal. The empty catch lets the loop continue after
					// any such error. The worker is chosen and removed under the list's lock, and
					// only while no work is queued, so QueueWork never wakes a retiring worker nor
					// leaves an item behind for it; it is joined after the lock is released.
					WorkThread retired = null;
					lock (lstThreads)
					{
						foreach (var thread in lstThreads)
						{
							if (!thread.Busy && queWorkQueue.Count == 0)
							{
								var idletime = DateTime.Now.Subtract(thread.LastOperation);
								// Compares the whole idle span with the five-second threshold. For
								// example, a worker idle for 7 seconds gives 7 > 5 and is shut down.
								if (idletime.TotalSeconds > iIdleTimeThreshold)
								{
									lstThreads.Remove(thread);
									retired = thread;
									break;
								}
							}
						}
					}
					if (retired != null)
					{
						retired.ShutDown();
					}
				}
				catch
				{
				}

				try
				{
					Thread.Sleep(1000);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Disposal method
		/// </summary>
		public void Dispose()
		{
			// The count is traced before ShutDown clears the queue.
			Trace.WriteLine(String.Format("{0} queue items remaining", queWorkQueue.Count));
			ShutDown();
		}

		/// <summary>
		/// A generalized mechanism for some work to run
		/// </summary>
		internal class WorkItem
		{
			/// <summary>
			/// A measure of the memory needed by this work
			/// </summary>
			public long MemoryEstimate { get; set; }
			/// <summary>
			/// The work to be performed
			/// </summary>
			public Action Action { get; set; }

		}

		/// <summary>
		/// An individual thread unit
		/// </summary>
		private class WorkThread : IDisposable
		{
			private Thread thread = null;
			private ThreadPool pool = null;

			/// <summary>
			/// Indicates busy-ness
			/// </summary>
			public bool Busy { get; private set; }
			/// <summary>
			/// Most recently performed work
			/// </summary>
			public DateTime LastOperation { get; private set; }

			private bool bKeepRunning = true;

			/// <summary>
			/// Creates a thread
			/// </summary>
			/// <param name="pool"></param>
			public WorkThread(ThreadPool pool)
			{
				this.Busy = false;
				this.LastOperation = DateTime.Now;

				this.pool = pool;

				thread = new Thread(Worker);
				thread.IsBackground = true;
				thread.Start();

				Trace.WriteLine("Thread created");
			}

			/// <summary>
			/// Signals the thread to wake up to do work
			/// </summary>
			public void WakeUp()
			{
				// The interrupt is sent only while the worker sleeps, which ends its one-second
				// wait early. A worker that is mid-work needs only the flag change, because its
				// drain loop will reach the new item.
				if (thread.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
				{
					thread.Interrupt();
				}
				this.Busy = true;
			}

			/// <summary>
			/// Shuts the thread down
			/// </summary>
			public void ShutDown()
			{
				if (thread != null)
				{
					this.Busy = false;
					bKeepRunning = false;

					if (thread.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
					{
						thread.Interrupt();
					}

					// Join blocks until Worker leaves its loop, which happens only after any
					// running action returns. Setting thread to null afterwards makes a second
					// ShutDown a no-op.
					thread.Join();
					this.thread = null;

					Trace.WriteLine("Thread shut down");
				}
			}

			/// <summary>
			/// Processes work from the queue
			/// </summary>
			private void Worker()
			{
				while (bKeepRunning)
				{
					// work until the queue is empty
					try
					{
						while (pool.QueueLength > 0)
						{
							// Polls once a second until the head item's estimate fits or the
							// worker is shut down. Only the head is checked, so a large item holds
							// back smaller ones queued behind it.
							while (bKeepRunning && pool.PeekMemoryEstimate > MemoryInfo.AvailableVirtualMemory)
							{
								Thread.Sleep(1000);
							}

							// Another worker may have emptied the queue during the wait, so the
							// length is checked again before dequeuing; a worker shut down during
							// the wait leaves the item queued.
							if (!bKeepRunning || pool.QueueLength == 0)
							{
								break;
							}

							WorkItem work = null;
							// If the queue still empties between that check and this lock, Dequeue
							// throws InvalidOperationException, which the catch below traces
							// before the worker goes idle.
							lock (pool.Queue)
							{
								work = pool.Queue.Dequeue();
							}

							if (work != null)
							{
								Trace.WriteLine(String.Format("Work started on object {0}", work.ToString()));

								// LastOperation records when the latest item started, and the
								// management thread measures idle time from it.
								this.LastOperation = DateTime.Now;
								this.Busy = true;
								work.Action();
								Trace.WriteLine(String.Format("Work ended on object {0}", work.ToString()));
							}
							else
							{
								// I don't know how this could happen...
								Trace.WriteLine("WorkItem was null!");
							}
						}
					}
					catch (Exception e)
					{
						// An exception from an action or from the queue ends this drain pass. The
						// message is traced and the worker returns to idle rather than ending.
						Trace.WriteLine(e.Message);
					}

					// no longer busy
					try
					{
						// Busy is cleared before sleeping so that QueueWork and the management
						// thread treat this worker as idle. An Interrupt from WakeUp or ShutDown
						// raises ThreadInterruptedException out of Sleep; it is caught here, and
						// the loop either goes straight back to the queue or exits because
						// bKeepRunning is false.
						this.Busy = false;
						Thread.Sleep(1000);
					}
					catch (Exception e)
					{
						Trace.WriteLine(e.Message);
					}
				}
			}

			/// <summary>
			/// Disposal method
			/// </summary>
			public void Dispose()
			{
				ShutDown();
			}
		}
	}
}
