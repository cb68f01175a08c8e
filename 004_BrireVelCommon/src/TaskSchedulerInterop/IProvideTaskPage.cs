using System;
using System.Runtime.InteropServices;

namespace BrireVel.Common.TaskSchedulerInterop
{
	/// <summary>
	/// Exposes a property sheet that displays the specific properties of a registered task. 
	/// This allows you to create a hosting application to manage tasks.
	/// </summary>
	[Guid("4086658a-cbbb-11cf-b604-00c04fd8d565")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IProvideTaskPage
	{
		/// <summary>
		/// Returns a specific property sheet page to view and modify the properties of a task.
		/// </summary>
		/// <param name="tpType">Specifies the property sheet page to return.</param>
		/// <param name="fPersistChanges">
		/// Flag indicating whether changes made in the property sheet are to be 
		/// saved by the Task Scheduler service when the IPersistFile::Save or Run methods are called. 
		/// If TRUE, then the Task Scheduler service persists the settings.
		/// If FALSE, then the Task Scheduler service does not persist the task to disk.
		/// Hosts save changes made in the user's user interface by programmatically modifying the appropriate task settings from this interface and then calling either the Save method or the Run method to update that task. This allows a host to be connected to a remote service on a computer where the task exists on disk.
		/// Other scenarios might include a host that wants to allow users to change settings of a task without committing those changes in the Task Scheduler service immediately.
		/// </param>
		void GetPage
		(
			[In] int tpType,
			[In] bool fPersistChanges,
			out IntPtr phPage
		);
	}
}
