using System.Collections;

namespace BRARODEX
{
    /// <summary>
    /// A coroutine that yields a handle waits until the handle completes.
    /// </summary>
    public class WaitHandle : IEnumerator
    {
        private bool _isComplete;

        public virtual bool IsComplete => _isComplete;

        public void Complete()
        {
            _isComplete = true;
        }

        bool IEnumerator.MoveNext() => !IsComplete;

        object IEnumerator.Current => null;

        void IEnumerator.Reset()
        {
        }
    }
}
