using System.Collections;
using UnityEngine;

namespace BRARODEX.Service
{
    public abstract class SRSceneServiceBase<T, TImpl> : SRServiceBase<T>, IAsyncService
        where T : class
        where TImpl : Component
    {
        IEnumerator IAsyncService.InstantiationSequence()
        {
            var impl = SRServices.Instance.LoadChild<TImpl>();
            // The cast throws InvalidCastException unless TImpl implements T; yield null adds one
            // step after Instance is set.
            Instance = (T) (object) impl.GetComponent<TImpl>();
            yield return null;
        }
    }
}
