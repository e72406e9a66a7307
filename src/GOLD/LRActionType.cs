namespace GOLD
{
	/// <summary>
	/// Parser action kinds; numbering starts at 1, so 0 is not a valid action.
	/// </summary>
	internal enum LRActionType
	{
		Shift		= 1,
		Reduce	= 2,
		Goto		= 3,
		Accept	= 4,
		Error		= 5
	}
}
