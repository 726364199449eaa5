// Part of the headless stand-in for the phone's platform: the app's main thread, which runs one
// piece of work at a time, in order, as a phone's UI thread does.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Labs.Emocionario.Host
{
    public sealed class MainLoop : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;

        public MainLoop(Action afterEach, Action<Exception> onError)
        {
            _thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (var action in _queue.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                        afterEach();
                    }
                    catch (Exception e)
                    {
                        onError(e);
                    }
                }
            });
            _thread.IsBackground = true;
            _thread.Start();
        }

        public bool IsMainThread
        {
            get => Thread.CurrentThread == _thread;
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Post(() => d(state));
        }

        public void Post(Action action)
        {
            try
            {
                _queue.TryAdd(action);
            }
            catch (InvalidOperationException)
            {
                // The loop has ended: work that comes after it is dropped.
            }
        }

        /// <summary>
        /// Runs the action on the main thread and waits for it.
        /// </summary>
        public T Invoke<T>(Func<T> action)
        {
            var done = new TaskCompletionSource<T>();
            Post(() =>
            {
                try
                {
                    done.SetResult(action());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Waits until no work is queued.
        /// </summary>
        public void WaitIdle()
        {
            do
            {
                Invoke(() => true);
            }
            while (_queue.Count > 0);
        }

        public void End()
        {
            _queue.CompleteAdding();
        }
    }
}
