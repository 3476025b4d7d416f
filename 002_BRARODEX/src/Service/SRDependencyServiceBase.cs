using System.Collections;

namespace BRARODEX.Service
{
    public abstract class SRDependencyServiceBase<T> : SRServiceBase<T>, IAsyncService where T : class
    {
        IEnumerator IAsyncService.InstantiationSequence()
        {
            // The double cast throws InvalidCastException unless the subclass implements T.
            Instance = (T) (object) this;
            yield break;
        }

        void IAsyncService.DestroySequence()
        {
            Instance = null;
        }
    }
}
