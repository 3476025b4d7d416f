using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BRARODEX.Service
{
    /// <summary>
    /// A service that SRServiceManager starts: InstantiationSequence runs as a coroutine and sets up the instance.
    /// </summary>
    public interface IAsyncService
    {
        IEnumerator InstantiationSequence();

        void DestroySequence();
    }

    public abstract class SRServiceBase<T> : MonoBehaviour where T : class
    {
        public static T Instance { get; protected set; }

        /// <summary>
        /// What the instantiation waits on before the instance is set.
        /// </summary>
        protected WaitHandle LoadWaitHandle { get; private set; }

        protected virtual IEnumerable<WaitHandle> GetDependencies()
        {
            yield break;
        }

        protected void SetupWaitHandle(WaitHandle waitHandle)
        {
            LoadWaitHandle = waitHandle;
        }

        public void DestroySequence()
        {
            Instance = null;
        }

        protected virtual void OnDestroy()
        {
            (this as IAsyncService)?.DestroySequence();
        }
    }
}
