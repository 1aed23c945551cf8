/*
 * Runs queued IJob items one at a time, in arrival order, on a background thread started by the
 * constructor. Enqueue adds under queueLock and pulses waitLock to wake the worker; when the queue
 * empties, the worker stops the progress bar, posts a fixed status message and waits. All
 * callbacks run on the worker thread, not on the caller's.
 */
using torsaTo.common.queue;
using System.Collections.Generic;
using System.Threading;


namespace torsaTo.common.queue
{
	public class QueueService : IQueue
	{
		Queue<IJob> queue;
		Thread worker;
		readonly object queueLock = new object();
		readonly object waitLock = new object();
		ActionProgressBarParam stopStatusBar;
		ActionProgressBarParam startStatusBar;
		SetQueueMessageParam callMessage;
		bool end = false;
		
		public QueueService(ActionProgressBarParam start, ActionProgressBarParam stop, SetQueueMessageParam call)
		{
			this.queue = new Queue<IJob>();
			startStatusBar = start;
			stopStatusBar = stop;
			callMessage = call;
			worker = new Thread(this.start);
			worker.Start();
		}
		
		public void Enqueue(IJob job)
		{
			Monitor.Enter(queueLock);
			this.queue.Enqueue(job);
			Monitor.Exit(queueLock);
			Monitor.Enter(waitLock);
			Monitor.Pulse(waitLock);
			Monitor.Exit(waitLock);
		}
		
		public void End() {
			end = true;
			Monitor.Enter(queueLock);
			this.queue.Clear();
			Monitor.Exit(queueLock);
			Monitor.Enter(waitLock);
			Monitor.Pulse(waitLock);
			Monitor.Exit(waitLock);
		}
		
		public int Count {
			get { return this.queue.Count; }
		}
		
		private void start()
		{
			while(!end && !(this.queue.Count < 0))
			{
				IJob job = null;
				
				if(this.queue.Count == 0) {
					stopStatusBar();
					callMessage("Gotowy");
					Monitor.Enter(waitLock);
					// Rechecked under waitLock: Enqueue adds before it pulses, so a job or End
					// arriving between the outer check and this lock is seen here instead of being
					// missed.
					if(this.queue.Count == 0 && !end) {
						Monitor.Wait(waitLock);
					}
					Monitor.Exit(waitLock);
				}else{
					startStatusBar();
					
					Monitor.Enter(queueLock);
					if(this.queue.Count > 0)
					{
						job = this.queue.Dequeue();
					}
					Monitor.Exit(queueLock);
				}
				if (job != null)
				{
					try {
						job.beforeAction();
						callMessage(job.Message);
						job.runAction();
						job.afterAction();
						callMessage(job.Message);
					}catch (System.Exception e) {
						callMessage(e.Message);
						
					}
					Thread.Sleep(100);
				}
			}
		}
	}
}
