// Stand-in for Loxodon Framework's async results and promises (Loxodon.Framework.Asynchronous):
// IsDone/Result/Exception/Progress, completion and progress callbacks, and WaitForDone() as a
// value a Unity coroutine can yield on.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Loxodon.Framework.Asynchronous
{
    public interface IAsyncResult
    {
        object Result { get; }
        Exception Exception { get; }
        bool IsDone { get; }

        /// <summary>A coroutine can yield on the returned value; it waits until IsDone.</summary>
        object WaitForDone();
    }

    public interface IAsyncResult<TResult> : IAsyncResult
    {
        new TResult Result { get; }
    }

    public interface IProgressResult<TProgress> : IAsyncResult
    {
        TProgress Progress { get; }
    }

    public interface IProgressResult<TProgress, TResult> : IAsyncResult<TResult>, IProgressResult<TProgress>
    {
        IProgressCallbackable<TProgress, TResult> Callbackable();
    }

    public interface IProgressCallbackable<TProgress, TResult>
    {
        void OnCallback(Action<IProgressResult<TProgress, TResult>> callback);
        void OnProgressCallback(Action<TProgress> callback);
    }

    public interface IPromise
    {
        bool IsDone { get; }
        void SetException(string error);
        void SetException(Exception exception);
    }

    public interface IPromise<TResult> : IPromise
    {
        void SetResult(TResult result);
    }

    /// <summary>
    /// The one result/promise class behind every result the stand-in hands out. Completion
    /// callbacks run once, when the result is set (at once if it is already set); progress
    /// callbacks run on every change of Progress. Everything runs on the caller's thread.
    /// </summary>
    public class ProgressResult<TProgress, TResult> : IProgressResult<TProgress, TResult>, IPromise<TResult>, IProgressCallbackable<TProgress, TResult>
    {
        private TProgress progress;
        private TResult result;
        private Exception exception;
        private bool done;
        private readonly List<Action<IProgressResult<TProgress, TResult>>> callbacks = new List<Action<IProgressResult<TProgress, TResult>>>();
        private readonly List<Action<TProgress>> progressCallbacks = new List<Action<TProgress>>();

        public bool IsDone { get { return done; } }
        public Exception Exception { get { return exception; } }
        public TResult Result { get { return result; } }
        object IAsyncResult.Result { get { return result; } }

        public virtual TProgress Progress
        {
            get { return progress; }
            set
            {
                progress = value;
                foreach (var cb in progressCallbacks.ToArray())
                    Invoke(() => cb(value));
            }
        }

        public void SetResult(TResult value)
        {
            if (done)
                return;
            result = value;
            Complete();
        }

        public void SetException(string error)
        {
            SetException(new Exception(error));
        }

        public void SetException(Exception e)
        {
            if (done)
                return;
            exception = e;
            Complete();
        }

        private void Complete()
        {
            done = true;
            var list = callbacks.ToArray();
            callbacks.Clear();
            foreach (var cb in list)
                Invoke(() => cb(this));
        }

        public IProgressCallbackable<TProgress, TResult> Callbackable()
        {
            return this;
        }

        public void OnCallback(Action<IProgressResult<TProgress, TResult>> callback)
        {
            if (callback == null)
                return;
            if (done)
                Invoke(() => callback(this));
            else
                callbacks.Add(callback);
        }

        public void OnProgressCallback(Action<TProgress> callback)
        {
            if (callback != null)
                progressCallbacks.Add(callback);
        }

        public object WaitForDone()
        {
            return Wait();
        }

        private IEnumerator Wait()
        {
            while (!done)
                yield return null;
        }

        // A failing callback is logged and does not stop the others.
        private static void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
