/*
 * Service base that waits for a handle over its dependencies to complete, then loads a TImpl
 * component through SRServices and publishes it as Instance.
 */
using System.Collections;
using BRARODEX.Collections;
using UnityEngine;

namespace BRARODEX.Service
{
    public abstract class SRSceneServiceBase<T, TImpl> : SRServiceBase<T>, IAsyncService
        where T : class
        where TImpl : Component
    {
        #region Fields and Properties

        private ListWaitHandle _waitHandle;

        #endregion

        IEnumerator IAsyncService.InstantiationSequence()
        {
            // The implementation is loaded once every dependency is ready.
            yield return Initialize();
            yield return _waitHandle;
            var impl = SRServices.Instance.LoadChild<TImpl>();
            // The cast through object lets a TImpl be assigned to T; it throws
            // InvalidCastException if the component does not implement T.
            Instance = (T) (object) impl.GetComponent<TImpl>();
            yield return null;
        }

        #region Public Methods and Operators

        public IEnumerator Initialize()
        {
            // Keeps the handle in _waitHandle so that InstantiationSequence can yield it directly.
            SetupWaitHandle(_waitHandle = new ListWaitHandle(GetDependencies()));

            yield break;
        }

        #endregion
    }
}
