/*
 * Task setting bits held in an int, each member a single distinct bit, so settings combine and
 * test independently.
 */
using System;

namespace BrireVel.Common.TaskScheduler
{
	/// <summary>
	/// Combine with OR and test with &amp;: Hidden | DeleteWhenDone = 0x200 | 0x2 = 0x202, and
	/// (flags &amp; TaskFlags.Hidden) != 0 finds Hidden in it. To clear one setting, AND with its
	/// complement, for example flags &amp; ~TaskFlags.Disabled; the other bits stay as they were.
	/// </summary>
	[Flags]
	public enum TaskFlags
	{
		/// <summary>
		/// Interactive execution. The task can interact with the logged-on user.
		/// </summary>
		Interactive = 0x00000001,
		/// <summary>
		/// Delete the task when there are no more runs remaining.
		/// </summary>
		DeleteWhenDone = 0x00000002,
		/// <summary>
		/// Disabled. The task should not be scheduled to run.
		/// </summary>
		Disabled = 0x00000004,
		/// <summary>
		/// Start the task only if the computer is idle.
		/// </summary>
		StartOnlyIfIdle = 0x00000010,
		/// <summary>
		/// Kill the task if the computer stops being idle.
		/// </summary>
		KillOnIdleEnd = 0x00000020,
		/// <summary>
		/// Don't start the task if the computer is running on battery power.
		/// </summary>
		DontStartIfOnBatteries = 0x00000040,
		/// <summary>
		/// Kill the task if the computer switches to battery power.
		/// </summary>
		KillIfGoingOnBatteries = 0x00000080,
		/// <summary>
		/// Run the task only if the computer is docked.
		/// </summary>
		RunOnlyIfDocked = 0x00000100,
		/// <summary>
		/// Hidden. The task is not visible in the UI. For instance, 
		/// all user invisible system tasks should have this flag set.
		/// </summary>
		Hidden = 0x00000200,
		/// <summary>
		/// Run the task only if the computer is connected to the Internet.
		/// </summary>
		RunIfConnectedToInternet = 0x00000400,
		/// <summary>
		/// Restart on idle resume.
		/// </summary>
		RestartOnIdleResume = 0x00000800,
		/// <summary>
		/// System required. The system is kept awake while the task runs.
		/// </summary>
		SystemRequired = 0x00001000,
		/// <summary>
		/// Run the task only if the user is logged on.
		/// </summary>
		RunOnlyIfLoggedOn = 0x00002000
	}
}
