/*
 * Service base whose instantiation sequence waits on a handle built from its dependencies before
 * publishing itself as Instance; destroying it clears Instance.
 */
using System.Collections;
using BRARODEX.Collections;
using UnityEngine;

namespace BRARODEX.Service
{
    public abstract class SRDependencyServiceBase<T> : SRServiceBase<T>, IAsyncService where T : class
    {
        IEnumerator IAsyncService.InstantiationSequence()
        {
            // Instance is set once every dependency is ready.
            yield return Initialize();
            yield return LoadWaitHandle;
            Instance = (T) (object) this;
            yield break;
        }

        void IAsyncService.DestroySequence()
        {
            Instance = null;
        }

        /// <summary>
        /// This is an iterator, so SetupWaitHandle runs only when the caller enumerates it, as
        /// InstantiationSequence does by yielding it.
        /// </summary>
        public IEnumerator Initialize()
        {
            SetupWaitHandle(new ListWaitHandle(GetDependencies()));

            yield break;
        }
    }
}
