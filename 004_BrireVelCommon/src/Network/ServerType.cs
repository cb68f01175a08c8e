using System;

namespace BrireVel.Common.Network
{
	/// <summary>
	/// Kinds of machines that NetServerEnum lists (its SV_TYPE_ values).
	/// </summary>
	[Flags]
	public enum ServerType : uint
	{
		Workstation = 0x00000001,
		Server = 0x00000002,
		Windows = 0x00400000,
		DomainEnum = 0x80000000
	}
}
