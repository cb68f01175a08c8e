/*
 * Bit-per-day mask held in a short, from Sunday at bit 0 through Saturday at bit 6.
 */
using System;

namespace BrireVel.Common.TaskScheduler
{
	/// <summary>
	/// Days combine with OR, for example Monday | Wednesday | Friday = 2 + 8 + 32 = 42; all seven
	/// days give 127.
	/// </summary>
	[Flags]
	public enum DaysOfTheWeek : short
	{
		/// <summary>
		/// Task runs on Sunday.
		/// </summary>
		Sunday = unchecked(1 << 0),
		/// <summary>
		/// Task runs on Monday.
		/// </summary>
		Monday = unchecked(1 << 1),
		/// <summary>
		/// Task runs on Tuesday.
		/// </summary>
		Tuesday = unchecked(1 << 2),
		/// <summary>
		/// Task runs on Wednesday.
		/// </summary>
		Wednesday = unchecked(1 << 3),
		/// <summary>
		/// Task runs on Thursday.
		/// </summary>
		Thursday = unchecked(1 << 4),
		/// <summary>
		/// Task runs on Friday.
		/// </summary>
		Friday = unchecked(1 << 5),
		/// <summary>
		/// Task runs on Saturday.
		/// </summary>
		Saturday = unchecked(1 << 6)
	}
}
