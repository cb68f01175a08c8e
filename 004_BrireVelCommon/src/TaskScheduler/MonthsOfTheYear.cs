/*
 * Bit-per-month mask held in a short, from January at bit 0 through December at bit 11.
 */
using System;

namespace BrireVel.Common.TaskScheduler
{
	/// <summary>
	/// January is written as 1, which is the same as 1 &lt;&lt; 0. Months combine with OR, for
	/// example January | July = 1 + 64 = 65. All twelve months give 4095, well inside the 32767
	/// limit of short, so the unchecked casts never change a value.
	/// </summary>
	[Flags]
	public enum MonthsOfTheYear : short
	{
		/// <summary>
		/// Task runs on January.
		/// </summary>
		January = 1,
		/// <summary>
		/// Task runs on February.
		/// </summary>
		February = unchecked( 1 << 1 ),
		/// <summary>
		/// Task runs on March.
		/// </summary>
		March = unchecked(1 << 2),
		/// <summary>
		/// Task runs on April.
		/// </summary>
		April = unchecked(1 << 3),
		/// <summary>
		/// Task runs on May.
		/// </summary>
		May = unchecked(1 << 4),
		/// <summary>
		/// Task runs on June.
		/// </summary>
		June = unchecked(1 << 5),
		/// <summary>
		/// Task runs on July.
		/// </summary>
		July = unchecked(1 << 6),
		/// <summary>
		/// Task runs on August.
		/// </summary>
		August = unchecked(1 << 7),
		/// <summary>
		/// Task runs on September.
		/// </summary>
		September = unchecked(1 << 8),
		/// <summary>
		/// Task runs on October.
		/// </summary>
		October = unchecked(1 << 9),
		/// <summary>
		/// Task runs on November.
		/// </summary>
		November = unchecked(1 << 10),
		/// <summary>
		/// Task runs on December.
		/// </summary>
		December = unchecked(1 << 11)
	}
}
