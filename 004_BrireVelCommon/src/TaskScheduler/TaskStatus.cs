namespace BrireVel.Common.TaskScheduler
{
	/// <summary>
	/// Describes the valid states for a task
	/// </summary>
	public enum TaskStatus
	{
		/// <summary>
		/// The task is ready to run at its next scheduled time.
		/// </summary>
		Ready = 267008,
		/// <summary>
		/// The task is currently running.
		/// </summary>
		Running = 267009,
		/// <summary>
		/// The task is not scheduled to run.
		/// </summary>
		NotScheduled = 267013,
		/// <summary>
		/// The task has never been run.
		/// </summary>
		NeverRun = 267011,
		/// <summary>
		/// The task has been disabled for execution.
		/// </summary>
		Disabled = 267010,
		/// <summary>
		/// The task has exhausted all run-times created by its triggers.
		/// </summary>
		NoMoreRuns = 267012,
		/// <summary>
		/// The task was terminated prior to completion.
		/// </summary>
		Terminated = 267014,
		/// <summary>
		/// The task has no triggers, and therefore will never run.
		/// </summary>
		NoTriggers = 267015,
		/// <summary>
		/// The task does not have a start boundary set.
		/// </summary>
		NoTriggerTime = 267016
	}
}
