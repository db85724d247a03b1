using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace MyServer.Util
{
    /// <summary>
    /// A queue that keeps only the newest items: past its limit, each Enqueue drops the oldest.
    /// Safe to fill from several threads.
    /// </summary>
    public class FixedSizedQueue<T> : IEnumerable<T>
    {
        private readonly ConcurrentQueue<T> queue = new ConcurrentQueue<T>();
        private readonly int limit;

        public FixedSizedQueue(int limit)
        {
            this.limit = limit;
        }

        public void Enqueue(T item)
        {
            queue.Enqueue(item);
            T dropped;
            while (queue.Count > limit && queue.TryDequeue(out dropped))
            {
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return queue.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
