// Stand-in for a phone's main thread: code posted to it runs in order, and the app's async work
// comes back to it, as on a phone's UI thread.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace PhoneDevice
{
    sealed class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        int _operations;

        public bool Running { get; private set; }

        public override void Post(SendOrPostCallback callback, object state) => _queue.Add(() => callback(state));

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations);
            _queue.Add(() => { });
        }

        /// <summary>
        /// Runs the action, then what is posted, until no async work of the app is left.
        /// </summary>
        public void Run(Action action)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            Running = true;
            try
            {
                action();
                while (_operations > 0 || _queue.Count > 0)
                {
                    if (!_queue.TryTake(out var next, TimeSpan.FromSeconds(30)))
                        throw new TimeoutException("The app did not settle on the main thread.");
                    next();
                }
            }
            finally
            {
                Running = false;
                SetSynchronizationContext(previous);
            }
        }
    }
}
