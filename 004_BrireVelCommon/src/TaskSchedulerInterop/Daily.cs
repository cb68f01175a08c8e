/*
 * Daily schedule data that holds only the interval between run days.
 */
namespace BrireVel.Common.TaskSchedulerInterop
{
	internal struct Daily
	{
		/// <summary>
		/// Interval between the days in the schedule. An interval of 1 produces a daily schedule. An interval of 2 runs every other day
		/// </summary>
		public ushort DaysInterval;
	}
}
