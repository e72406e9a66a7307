/*
 * Symbol categories; the numbering skips 6, and Error is 7.
 */
using System.Runtime.InteropServices;

namespace GOLD
{
	[ComVisible(true)]
	public enum SymbolType
	{
		Nonterminal = 0,
		Content = 1,
		Noise = 2,
		End = 3,
		GroupStart = 4,
		GroupEnd = 5,
		Error = 7
	}
}
