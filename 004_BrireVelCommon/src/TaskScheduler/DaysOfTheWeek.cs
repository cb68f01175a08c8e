using System;

namespace BrireVel.Common.TaskScheduler
{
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
		Tuesday = unchecked((int)(1 << 2)),
		/// <summary>
		/// Task runs on Wednesday.
		/// </summary>
		Wednesday = unchecked((int)(1 << 3)),
		/// <summary>
		/// Task runs on Thursday.
		/// </summary>
		Thursday = unchecked((int)(1 << 4)),
		/// <summary>
		/// Task runs on Friday.
		/// </summary>
		Friday = unchecked((int)(1 << 5)),
		/// <summary>
		/// Task runs on Saturday.
		/// </summary>
		Saturday = unchecked((int)(1 << 6))
	}
}
