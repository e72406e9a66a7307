namespace GOLD
{
	/// <summary>
	/// Kinds of LR table conflicts, numbered from 1 up to None.
	/// </summary>
	internal enum LRConflict
	{
		ShiftShift	 = 1,
		ShiftReduce	 = 2,
		ReduceReduce = 3,
		AcceptReduce = 4,
		None	 		 = 5
	}
}
