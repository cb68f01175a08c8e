/*
 * Internal trigger kinds whose integer values are set by their position in the declaration.
 */
namespace BrireVel.Common.TaskScheduler
{
	/// <summary>
	/// Only RunOnce is given a value (0); the rest follow in order, RunDaily 1 through OnLogon 7,
	/// so inserting or reordering members shifts every later value.
	/// </summary>
	internal enum TriggerType : int
	{
		/// <summary>
		/// Runs once on the specified date at the specified time.
		/// </summary>
		RunOnce = 0,
		/// <summary>
		/// Runs on daily, specifying the days to run the task.
		/// </summary>
		RunDaily,
		/// <summary>
		/// Runs weekly, specifying the days, weeks, and months to run the task.
		/// </summary>
		RunWeekly,
		/// <summary>
		/// Runs monthly on the exact date, for instance Jan 5th or Aug 14th. Use TASK_TIME_TRIGGER_MONTHLYDOW for sliding days such as the first Tuesday of the month.
		/// </summary>
		RunMonthly,
		/// <summary>
		/// Runs monthly on a sliding day, for instance First Tuesday.
		/// </summary>
		RunMonthlyDOW,
		/// <summary>
		/// Schedules the task to start when the system is identified as being idle. A task cannot register this event type but can respond to it when a system idle event occurs.
		/// </summary>
		OnIdle,
		/// <summary>
		/// Schedules the task to start when the system starts. A task cannot register this event type but can respond to it when a system start event occurs.
		/// </summary>
		OnSystemStart,
		/// <summary>
		/// Schedules the task to start when a user logs on. A task cannot register this event type but can respond to it when a logon event occurs.
		/// </summary>
		OnLogon
	}
}
