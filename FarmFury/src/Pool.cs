using System.Collections.Generic;

namespace FarmFury
{
    /// <summary>
    /// A pool of pre-built items. Active nodes are kept in a linked list in the order they were
    /// taken, so ActiveNodes gives the oldest first. Get grows the pool when no free node is left.
    /// </summary>
    class Pool<T> where T : class, new()
    {
        /// <summary>
        /// Holds one pooled item and its place in the active list.
        /// </summary>
        public class Node
        {
            public T Item;
            internal Node Prev;
            internal Node Next;
        }

        Stack<Node> m_free;
        Node m_first;
        Node m_last;
        int m_activeCount;

        public Pool(int capacity)
        {
            m_free = new Stack<Node>(capacity);
            for (int i = 0; i < capacity; ++i)
                m_free.Push(new Node { Item = new T() });
        }

        public int ActiveCount
        {
            get { return m_activeCount; }
        }

        /// <summary>
        /// The active nodes, oldest first. The node just yielded may be returned during the loop,
        /// because the next node is read before yielding.
        /// </summary>
        public IEnumerable<Node> ActiveNodes
        {
            get
            {
                for (Node node = m_first, next; node != null; node = next)
                {
                    next = node.Next;
                    yield return node;
                }
            }
        }

        /// <summary>
        /// Takes a free node, or a new one when none is free, and puts it last in the active list.
        /// </summary>
        public Node Get()
        {
            Node node = m_free.Count > 0 ? m_free.Pop() : new Node { Item = new T() };

            node.Prev = m_last;
            node.Next = null;
            if (m_last != null)
                m_last.Next = node;
            else
                m_first = node;
            m_last = node;
            ++m_activeCount;

            return node;
        }

        /// <summary>
        /// Unlinks an active node and makes it free again.
        /// </summary>
        public void Return(Node node)
        {
            if (node.Prev != null)
                node.Prev.Next = node.Next;
            else
                m_first = node.Next;
            if (node.Next != null)
                node.Next.Prev = node.Prev;
            else
                m_last = node.Prev;

            --m_activeCount;
            m_free.Push(node);
        }

        /// <summary>
        /// Returns every active node.
        /// </summary>
        public void Clear()
        {
            for (Node node = m_first; node != null; node = node.Next)
                m_free.Push(node);

            m_first = m_last = null;
            m_activeCount = 0;
        }
    }
}
