// Stand-in for the SRDebugger asset: the option attributes and the registry of option containers.
using System;
using System.Collections.Generic;

namespace SRDebugger
{
    public class SortAttribute : Attribute
    {
        public readonly int SortPriority;
        public SortAttribute(int priority) => SortPriority = priority;
    }

    public class IncrementAttribute : Attribute
    {
        public readonly double Increment;
        public IncrementAttribute(double increment) => Increment = increment;
    }

    public class NumberRangeAttribute : Attribute
    {
        public readonly double Min, Max;
        public NumberRangeAttribute(double min, double max) { Min = min; Max = max; }
    }
}

namespace SRDebugger.Internal
{
    public class InternalOptionsRegistry
    {
        private readonly List<object> _containers = new List<object>();

        public IReadOnlyList<object> Containers => _containers;

        public void AddOptionContainer(object obj) => _containers.Add(obj);
    }
}

namespace SRDebugger.Services
{
    internal static class NamespaceMarker { }
}

namespace SRDebugger.Services.Implementation
{
    internal static class NamespaceMarker { }
}
