// Stand-in for Windows.Foundation's asynchronous operations and typed events, run on .NET tasks.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Windows.Foundation
{
    public enum AsyncStatus
    {
        Started,
        Completed,
        Canceled,
        Error,
    }

    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    public interface IAsyncInfo
    {
        AsyncStatus Status { get; }
        Exception ErrorCode { get; }
    }

    /// <summary>
    /// Unlike Windows, there is no Completed handler, Cancel or Close; callers wait through AsTask
    /// or await.
    /// </summary>
    public interface IAsyncOperation<TResult> : IAsyncInfo
    {
        TResult GetResults();
    }

    /// <summary>
    /// An operation running as a task on the thread pool.
    /// </summary>
    internal class AsyncOperation<TResult> : IAsyncOperation<TResult>
    {
        internal readonly Task<TResult> Task;

        public AsyncOperation(Func<TResult> work)
        {
            Task = System.Threading.Tasks.Task.Run(work);
        }

        public AsyncStatus Status
        {
            get
            {
                if (Task.IsCanceled) return AsyncStatus.Canceled;
                if (Task.IsFaulted) return AsyncStatus.Error;
                return Task.IsCompleted ? AsyncStatus.Completed : AsyncStatus.Started;
            }
        }

        public Exception ErrorCode
        {
            get { return Task.Exception == null ? null : Task.Exception.InnerException; }
        }

        public TResult GetResults()
        {
            if (Status != AsyncStatus.Completed)
                throw new InvalidOperationException("The operation is " + Status + ".");
            return Task.Result;
        }
    }
}

namespace System
{
    public static class WindowsRuntimeSystemExtensions
    {
        public static TaskAwaiter<TResult> GetAwaiter<TResult>(this global::Windows.Foundation.IAsyncOperation<TResult> source)
        {
            return AsTask(source).GetAwaiter();
        }

        /// <summary>
        /// Only this stub's own operations convert; any other IAsyncOperation fails the cast,
        /// unlike Windows.
        /// </summary>
        public static Task<TResult> AsTask<TResult>(this global::Windows.Foundation.IAsyncOperation<TResult> source)
        {
            return ((global::Windows.Foundation.AsyncOperation<TResult>)source).Task;
        }
    }
}
