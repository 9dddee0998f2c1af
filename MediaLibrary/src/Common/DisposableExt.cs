/*
 * Wraps a value together with a cleanup callback so the pair can be handed out as an
 * IDisposable<T> and used in a using block. One factory returns a plain wrapper. The other returns
 * a wrapper whose finalizer still runs the callback, passing false, if the object is collected
 * without being disposed. Both wrappers clear their callback field atomically, so the callback
 * runs at most once however many Dispose calls or the finalizer race, and value reads as default
 * afterwards.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace MediaLibrary.Common
{
    public interface IDisposable<T> : IDisposable
    {
        T value { get; }
    }

    public class DisposableExt
    {
        private class AnonymousDisposableWithFinalizer<T> : IDisposable<T>
        {
            public T value { get; private set; }
            private Action<bool> disposeAction;

            public AnonymousDisposableWithFinalizer(T value, Action<bool> disposeAction)
            {
                this.value = value;
                this.disposeAction = disposeAction;
            }

            [DebuggerStepThrough]
            public virtual void Dispose(bool disposing)
            {
                // Swapping in null atomically means only the first caller, whether a Dispose call
                // or the finalizer, gets the action; later callers see null and return.
                var action = Interlocked.Exchange(ref this.disposeAction, null);
                if (action != null)
                {
                    value = default(T);
                    action(disposing);
                }
            }

            [DebuggerStepThrough]
            public void Dispose()
            {
                Dispose(true);
            }

            ~AnonymousDisposableWithFinalizer()
            {
                // Passes false so the callback can tell it runs from the finalizer rather than
                // from an explicit Dispose call.
                Dispose(false);
            }
        }

        private class AnonymousDisposable<T> : IDisposable<T>
        {
            public T value { get; private set;}
            private Action disposeAction;

            public AnonymousDisposable(T value, Action disposeAction)
            {
                this.value = value;
                this.disposeAction = disposeAction;
            }

            [DebuggerStepThrough]
            public void Dispose()
            {
                var action = Interlocked.Exchange(ref this.disposeAction, null);
                if (action != null)
                {
                    value = default(T);
                    action();
                }
            }
        }

        public static IDisposable<T> CreateWithFinalizer<T>(T value, Action<bool> disposeAction)
        {
            return new AnonymousDisposableWithFinalizer<T>(value, disposeAction);
        }

        public static IDisposable<T> Create<T>(T value, Action disposeAction)
        {
            return new AnonymousDisposable<T>(value, disposeAction);
        }
    }
    internal enum SystemErrorCode
    {
        /// <summary>
        /// The value matches the Win32 error code of the same name.
        /// </summary>
        ERROR_INVALID_WINDOW_HANDLE = 1400,
    }
}
