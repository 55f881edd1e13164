// Stands in for the asynchronous results of XNA 4.0's Guide and StorageDevice calls: here every
// such call finishes at once, so the result is complete, its handle signalled and its callback run.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework
{
    internal sealed class CompletedResult : IAsyncResult
    {
        private readonly ManualResetEvent handle = new ManualResetEvent(true);

        private CompletedResult(object value, object state)
        {
            this.Value = value;
            this.AsyncState = state;
        }

        public object Value { get; }
        public object AsyncState { get; }
        public WaitHandle AsyncWaitHandle { get { return this.handle; } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }

        public static IAsyncResult Complete(object value, AsyncCallback callback, object state)
        {
            CompletedResult result = new CompletedResult(value, state);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        public static T ValueOf<T>(IAsyncResult result)
        {
            return (T)((CompletedResult)result).Value;
        }
    }
}
