using System;
using System.Collections.Generic;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A tree node holding a value and its child nodes.
    /// </summary>
    public class WTTree<T>
    {
        private readonly List<WTTree<T>> children = new List<WTTree<T>>();

        public T Value { get; private set; }

        public WTTree<T> Parent { get; private set; }

        public WTTree<T> Root
        {
            get { return Parent == null ? this : Parent.Root; }
        }

        public WTTree() { }

        public WTTree(T value)
        {
            Value = value;
        }

        public WTTree<T> AddChild(T value)
        {
            var child = new WTTree<T>(value) { Parent = this };
            children.Add(child);
            return child;
        }

        /// <summary>
        /// This node or the nearest ancestor whose value matches; null if none does.
        /// </summary>
        public WTTree<T> GetThisOrParent(Func<T, bool> match)
        {
            for (var node = this; node != null; node = node.Parent)
                if (match(node.Value))
                    return node;
            return null;
        }

        /// <summary>
        /// Visits the values depth first, each node before its children.
        /// </summary>
        public void Traverse(Action<T> action)
        {
            action(Value);
            children.ForEach(child => child.Traverse(action));
        }
    }
}
