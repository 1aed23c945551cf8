/*
 * Tests LocalCache and QueueService on their own, without the program fixture. One test reads a
 * cache key that was never set; the other enqueues a job just as the idle worker is about to wait.
 */
using System.Collections.Generic;
using System.Threading;
using torsaTo.common;
using torsaTo.common.cache;
using torsaTo.common.queue;
using torsaTo.webservice.products;
using Xunit;

namespace torsaTo.Tests
{
    public class QueueAndCacheTests
    {
        [Fact]
        public void CacheGivesTheDefaultForAKeyNeverSet()
        {
            ICache cache = new LocalCache();

            // For a key that was never set, get gives null, the default of a reference type.
            Assert.Null(cache.get<List<attributeType>>("attributes"));
            cache.set("attributes", new List<attributeType>());
            Assert.NotNull(cache.get<List<attributeType>>("attributes"));
        }

        /// <summary>
        /// runAction sets Ran, so the test can wait until the worker has run the job.
        /// </summary>
        class Job : IJob
        {
            public readonly ManualResetEventSlim Ran = new ManualResetEventSlim();
            public void beforeAction() { }
            public void runAction() { Ran.Set(); }
            public void afterAction() { }
            public string Message { get { return "job"; } }
        }

        [Fact]
        public void JobEnqueuedAsTheIdleQueueGoesToWaitIsRun()
        {
            var created = new ManualResetEventSlim();
            var job = new Job();
            QueueService queue = null;
            // enqueued limits the enqueue to the first Gotowy, because the queue reports Gotowy
            // again once it is empty.
            bool enqueued = false;
            // "Gotowy" is reported between the worker's empty check and its wait: the job comes
            // in exactly there, as RefreshData's jobs do right after the start.
            queue = new QueueService(() => { }, () => { }, message =>
            {
                if (message == "Gotowy" && !enqueued)
                {
                    enqueued = true;
                    // The callback can run on the worker before the constructor's result has been
                    // assigned to queue. Waiting on created, which is set only after that
                    // assignment, keeps queue from being null here and holds the worker at this
                    // point.
                    created.Wait();
                    queue.Enqueue(job);
                }
            });
            created.Set();
            try
            {
                // Ran being set within five seconds shows that the job was picked up and not left
                // waiting.
                Assert.True(job.Ran.Wait(5000));
            }
            finally
            {
                // End stops the worker even when the assert fails.
                queue.End();
            }
        }
    }
}
