using System.Collections.Generic;
using System.Linq;

namespace BRARODEX.Collections
{
    /// <summary>
    /// Complete when every handle of the list is.
    /// </summary>
    public class ListWaitHandle : WaitHandle
    {
        private readonly List<WaitHandle> _handles;

        public ListWaitHandle(IEnumerable<WaitHandle> handles)
        {
            _handles = handles.ToList();
        }

        public override bool IsComplete => _handles.All(h => h.IsComplete);
    }
}
