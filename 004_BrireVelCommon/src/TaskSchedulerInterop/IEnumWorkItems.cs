/*
 * COM enumerator over the Task Scheduler's work item names.
 */
using System;
using System.Runtime.InteropServices;

namespace BrireVel.Common.TaskSchedulerInterop
{
	/// <summary>
	/// Enumerates the work items known to the Task Scheduler.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("148BD528-A2AB-11CE-B11F-00AA00530503")]
	internal interface IEnumWorkItems
	{
		/// <summary>
		/// PreserveSig keeps Next's HRESULT as an int, and Fetched can be smaller than RequestCount
		/// at the end; Skip, Reset and Clone throw on failure instead.
		/// </summary>
		[PreserveSig]
		int Next(
			[In] uint RequestCount,
			out IntPtr Names,
			out uint Fetched);
		void Skip(
			[In] uint Count);
		void Reset();
		void Clone(
			[MarshalAs(UnmanagedType.Interface)] out IEnumWorkItems EnumWorkItems);
	}
}
