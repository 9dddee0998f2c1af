using System.Collections.Generic;
using System.Threading;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Items handed on from a worker thread: once Delay milliseconds pass without a new item, the
    /// callback gets the newest item, preceded by up to KeepCount of the ones before it; older
    /// items are dropped.
    /// </summary>
    public class DelayedQueue<T>
    {
        public delegate void DelayedQueueCallBackFunction(T Item);

        private readonly DelayedQueueCallBackFunction CallBack;
        private readonly int Delay;
        private readonly int KeepCount;
        private readonly Queue<T> Items = new Queue<T>();
        private readonly AutoResetEvent Added = new AutoResetEvent(false);
        private Thread Worker;
        private volatile bool Running;

        public DelayedQueue(DelayedQueueCallBackFunction CallBack, int Delay, int KeepCount = 0)
        {
            this.CallBack = CallBack;
            this.Delay = Delay;
            this.KeepCount = KeepCount;
        }

        public void Start()
        {
            if (Running)
                return;
            Running = true;
            Worker = new Thread(Work) { IsBackground = true, Name = "DelayedQueue" };
            Worker.Start();
        }

        public void Stop()
        {
            Running = false;
            Added.Set();
            if (Worker != null && Worker != Thread.CurrentThread)
                Worker.Join(1000);
            Worker = null;
            Clear();
        }

        public void Add(T Item)
        {
            lock (Items)
                Items.Enqueue(Item);
            Added.Set();
        }

        public void Clear()
        {
            lock (Items)
                Items.Clear();
        }

        private void Work()
        {
            while (Running)
            {
                Added.WaitOne();
                // Items keep coming while the caller is busy: wait until Delay passes quietly.
                while (Running && Added.WaitOne(Delay))
                {
                }
                if (!Running)
                    break;
                List<T> batch;
                lock (Items)
                {
                    while (Items.Count > KeepCount + 1)
                        Items.Dequeue();
                    batch = new List<T>(Items);
                    Items.Clear();
                }
                foreach (T item in batch)
                    CallBack(item);
            }
        }
    }
}
