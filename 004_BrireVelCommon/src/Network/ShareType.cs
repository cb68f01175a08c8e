/*
 * Share type values; Special sets the top bit, so it combines with a base type.
 */
using System;

namespace BrireVel.Common.Network
{
	[Flags]
	public enum ShareType : int
	{
		Disk = 0x00000000,
		Printer = 0x00000001,
		Device = 0x00000002,
		IPC = 0x00000003,
		Special = unchecked((int)0x80000000)
	}
}
