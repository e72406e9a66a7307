/*
 * Kinds of records in the table file, each keyed by a single ASCII character byte.
 */
namespace GOLD
{
	internal enum EGTRecord : byte
	{
		InitialStates = (byte)'I',
		Symbol = (byte)'S',
		Production = (byte)'R',
		DFAState = (byte)'D',
		LRState = (byte)'L',
		Property = (byte)'p',
		CharRanges = (byte)'c',
		Group = (byte)'g',
		TableCounts = (byte)'t'
	}
}
