using System.Collections;
using BRARODEX.Collections;
using UnityEngine;

namespace BRARODEX.Service
{
    public abstract partial class SRDependencyServiceBase<T> : SRServiceBase<T>, IAsyncService where T : class
    {
        public IEnumerator Initialize()
        {
            // Startup completes through the handle once every dependency is ready; the coroutine
            // itself ends at once.
            SetupWaitHandle(new ListWaitHandle(GetDependencies()));

            yield break;
        }
    }
}
