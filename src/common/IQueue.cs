/*
 * A queue of jobs: add a job, end the queue, or read its count.
 */
using System.Windows.Threading;

namespace torsaTo.common
{
    public interface IQueue
    {
        void Enqueue(IJob job);
        void End();
        int Count { get; }
    }
}
