// Stand-in for the NodeCanvas asset: a condition that a state graph tests before it takes a transition.
using System;

namespace NodeCanvas.Framework
{
    [Serializable]
    public abstract class ConditionTask
    {
        /// <summary>What a state graph calls to test the condition.</summary>
        public bool Check() => OnCheck();

        protected abstract bool OnCheck();
    }
}

namespace ParadoxNotion.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CategoryAttribute : Attribute
    {
        public readonly string category;
        public CategoryAttribute(string category) => this.category = category;
    }
}
