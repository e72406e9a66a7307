using Microsoft.VisualBasic.CompilerServices;
namespace GOLD
{
	// Token Queue (which can also be used as a Stack)
	internal class TokenQueueStack
	{
		// members
        private System.Collections.ArrayList m_Items;

		// Constructor
        public TokenQueueStack()
		{
            m_Items = new System.Collections.ArrayList() ;
		}

		// Count property
		internal int Count
		{
			get
			{
                return m_Items.Count ;
			}
		}

        public void Clear()
        {
            m_Items.Clear();
        }

		// Add an item to the end of the list for processing as a QUEUE
		public void Enqueue( ref Token TheToken )
		{
            m_Items.Add( TheToken ) ;
		}
		// Get an item from front of queue: FIFO, as a QUEUE
		public Token Dequeue()
		{
            // Throws when the list is empty, whereas Top returns null in that case.
            Token TheItem = (Token)m_Items[0] ;
			m_Items.RemoveAt( 0 );
			return TheItem;
		}
		// Get an item from front of queue but not remove it
		public Token Top()
		{
			Token TheItem;
            if (m_Items.Count >= 1)
                TheItem = (Token)m_Items[0];
            else
                TheItem = null;
            return TheItem;

		}

		// For STACK only: add an item to the beginning of the list to use as a Stack
		public void Push( Token TheToken )
		{
            // Push inserts at the front, so Pop, which is Dequeue, returns the newest item. Mixing
            // Push with Enqueue adds items at both ends of the same list.
            m_Items.Insert( 0, TheToken ) ;
		}

		// For STACK only: get an item from the front of the list: LIFO, as a STACK
		public Token Pop()
		{
			return Dequeue();
		}
	}
}
