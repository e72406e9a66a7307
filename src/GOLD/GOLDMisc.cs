/*
 * Provides the GOLD parser's small containers. SymbolList keeps indexed symbols and renders them
 * as BNF text, Token pairs a parent Symbol with arbitrary data and a state number, TokenList holds
 * tokens by index, and TokenStack is a last-in first-out stack of tokens. All four wrap a
 * non-generic ArrayList or Stack and cast on the way out. Only SymbolList's getter checks bounds;
 * the others pass indexing and empty-collection errors straight through from the underlying
 * collection.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace GOLD
{
	// Symbol list. Used for the non-terminal symbols definitions.
	[ComVisible(true)]
	public class SymbolList
	{
		// Members
		ArrayList m_Array;

		// Constructor
		internal SymbolList()
		{
			m_Array = new ArrayList();
		}
		internal SymbolList( int Size )
		{
			m_Array = new ArrayList();
			ReDimension( Size );
		}

		internal void ReDimension( int Size )
		{
			int I;
			m_Array.Clear();
			// ReDimension(3) leaves three null slots to be filled through the indexer setter; a
			// Size of 0 or below makes loopTo negative, so the loop adds nothing after the Clear.
			int loopTo = Size - 1;
			for ( I = 0; I <= loopTo; I++ )
				m_Array.Add( null );
		}

		[DescriptionAttribute("Returns the symbol with the specified index.")]
		public Symbol this[ int Index ]
		{
			get
			{
				// Out-of-range indexes, whether negative or at least Count, return null instead of
				// throwing; a slot that was never filled also reads as null.
				return (Index >= 0 & Index < this.m_Array.Count) ? ( ( Symbol ) ( this.m_Array[ Index ] ) ) : ( null ) ;
			}
			internal set
			{
				// The setter has no bounds check, so it can only replace an existing slot; an
				// index outside 0..Count-1 makes ArrayList throw.
				this.m_Array[ Index ] = value;
			}
		}

		[DescriptionAttribute("Returns the total number of symbols in the list.")]
		public int Count()
		{
			return m_Array.Count;
		}

		internal void Clear()
		{
			m_Array.Clear();
		}

		internal int Add( Symbol Item )
		{
			return m_Array.Add( Item );
		}

		internal GOLD.Symbol GetFirstOfType( SymbolType Type )
		{
			Symbol S = null;
			bool Found = false;
			short I = 0;
			// A linear scan that stops at the first symbol whose Type matches and returns null if
			// none does. Every entry visited must be non-null, since its Type is read.
			while ( ! Found & I < m_Array.Count )
			{
				Symbol oSym = ( Symbol ) ( m_Array[ I ] );
				if ( oSym.Type == Type )
				{
					Found = true;
					S = oSym;
				}
				I = (short)(I + 1);
			}
			return S;
		}

		// Get Symbol List as a string in Backus-Naur Form. Each symbol is separated by a comma.
		public override string ToString()
		{
			return Text();
		}

		// Get SymbolList as a string in Backus-Naur Form.
		// "Separator" denotes a string placed between each symbol
		// "AlwaysDelimitTerminals" specifies whether terminals are always in double-quotes regardless of their symbol type.
		[DescriptionAttribute("Returns a list of the symbol names in BNF format.")]
		public string Text( string Separator, bool AlwaysDelimitTerminals )
		{
			string S;
			int I;
			S = "";

			int loopTo = m_Array.Count - 1;
			for ( I = 0; I <= loopTo; I++ )
			{
				Symbol Sym = ( Symbol ) ( m_Array[ I ] );
				// The separator goes before every symbol except the first, so symbols rendering as
				// A, B and C joined with ", " give "A, B, C"; an empty list gives "".
				S = S + ( I==0 ? "" : Separator ) + 
                    Sym.Text(AlwaysDelimitTerminals);
			}
			return S;
		}

		// Uses default delimiters
		[DescriptionAttribute("Returns a list of the symbol names in BNF format.")]
		public string Text()
		{
			const bool AlwaysDelimitTerminals = false;
            return Text(", ", AlwaysDelimitTerminals);
		}
	}

	// Each token contains data and points to a symbol
	[ComVisible(true)]
	public class Token
	{
		private Symbol m_Parent;
		private Position m_Position;
		private object m_Data;
		private short m_State;

		internal Token()
		{
			m_Position = new Position();
			m_Parent = null;
			m_Data = null;
			// State starts at 0 in both constructors; only code in this assembly can change it,
			// through the internal setter.
			m_State = 0;
		}

		public Token( Symbol Parent, object Data )
		{
			m_Position = new Position();
			m_Parent = Parent;
			m_Data = Data;
			m_State = 0;
		}

        [DescriptionAttribute("Returns the line/column position where the token was read.")]
        public Position Position()
		{
            return m_Position;
        }

        [DescriptionAttribute("Returns/sets the object associated with the token.")]
        public object Data
		{
			get
			{
				return m_Data;
			}
			set
			{
				m_Data = value;
			}
		}
		internal short State
		{
			get
			{
				return m_State;
			}
			set
			{
				m_State = value;
			}
		}

		[DescriptionAttribute("Returns the parent symbol of the token.")]
		public Symbol Parent
		{
			get
			{
				return m_Parent;
			}
			internal set
			{
				m_Parent = value;
			}
		}

		[DescriptionAttribute("Returns the symbol type associated with this token.")]
		public GOLD.SymbolType Type()
		{
			// Reads through the parent symbol, so calling this on a token built with the internal
			// constructor before Parent is set throws NullReferenceException; Group() below has
			// the same precondition.
			return m_Parent.Type;
		}
		internal GOLD.Group Group()
		{
			return m_Parent.Group;
		}
	}

	// Token List. Used in the Reply to hold a reduction.
	[ComVisible(true)]
	public class TokenList
	{
		// Members
		ArrayList m_Array;
		internal TokenList()
		{
			m_Array = new ArrayList();
		}

		[DescriptionAttribute("Returns the token with the specified index.")]
		public Token this[ int Index]
		{
			get
			{
				// There is no bounds check here: an index outside 0..Count-1 makes ArrayList throw
				// ArgumentOutOfRangeException rather than return null as SymbolList does.
				return (Token)m_Array[Index];
			}
			internal set
			{
				this.m_Array[Index] = value;
			}
		}

		internal int Add( Token Item )
		{
			return m_Array.Add( Item );
		}

		[DescriptionAttribute("Returns the total number of tokens in the list.")]
		public int Count()
		{
			return m_Array.Count;
		}

		internal void Clear()
		{
			m_Array.Clear();
		}
	}

	// Stack Token
	internal class TokenStack
	{
		private Stack m_Stack;

		public TokenStack()
		{
			m_Stack = new Stack();
		}
		internal int Count
		{
			get
			{
				return m_Stack.Count;
			}
		}
		public void Clear()
		{
			m_Stack.Clear();
		}
		public void Push( ref Token TheToken )
		{
			m_Stack.Push( TheToken );
		}
		public Token Pop()
		{
			// Pop and Top throw InvalidOperationException from Stack when the stack is empty, so
			// check Count first.
			return ( Token ) ( m_Stack.Pop() );
		}
		public Token Top()
		{
			return ( Token ) ( m_Stack.Peek() );
		}
	}
}
