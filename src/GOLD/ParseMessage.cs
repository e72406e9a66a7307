/*
 * Results a parse step reports; ComVisible so COM clients can read them.
 */
using System.Runtime.InteropServices;

namespace GOLD
{
	[ComVisible(true)]
	public enum ParseMessage
	{
		TokenRead = 0,
		Reduction = 1,
		Accept = 2,
		NotLoadedError = 3,
		LexicalError = 4,
		SyntaxError = 5,
		GroupError = 6,
		InternalError = 7
	}
}
