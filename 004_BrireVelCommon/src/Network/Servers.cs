/*
 * Lists the names of the computers of the chosen server type in a domain by calling netapi32's
 * NetServerEnum at level 100 on every enumeration, so each foreach sees a fresh result rather than
 * a cached one. The native call fills one buffer with SERVER_INFO_100 records. GetEnumerator
 * copies their names into a list, frees the buffer through the NetApiBufferFree import that
 * ShareCollection declares, and returns an enumerator over that copy.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace BrireVel.Common.Network
{
	/// <summary>
	/// The names of the machines of one type in a domain (the current one when DomainName is unset), read
	/// with netapi32's NetServerEnum each time they are enumerated.
	/// </summary>
	public class Servers : IEnumerable
	{
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct SERVER_INFO_100
		{
			public int sv100_platform_id;
			public string sv100_name;
		}

		[DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
		private static extern int NetServerEnum(string serverName, int level, out IntPtr bufPtr, int prefMaxLen,
			out int entriesRead, out int totalEntries, ServerType serverType, string domain, IntPtr resumeHandle);

		private const int NERR_Success = 0;
		private const int ERROR_MORE_DATA = 234;
		private const int MAX_PREFERRED_LENGTH = -1;

		private ServerType _serverType;
		private string _domainName;

		public Servers(ServerType serverType)
		{
			_serverType = serverType;
		}

		public string DomainName
		{
			get { return _domainName; }
			set { _domainName = value; }
		}

		public IEnumerator GetEnumerator()
		{
			ArrayList names = new ArrayList();
			IntPtr buffer;
			int entriesRead, totalEntries;
			int result = NetServerEnum(null, 100, out buffer, MAX_PREFERRED_LENGTH, out entriesRead, out totalEntries, _serverType, _domainName, IntPtr.Zero);
			try
			{
				// ERROR_MORE_DATA still leaves entriesRead valid records in the buffer, so those
				// are kept; any other result gives an empty enumeration.
				if (result == NERR_Success || result == ERROR_MORE_DATA)
				{
					int size = Marshal.SizeOf(typeof(SERVER_INFO_100));
					for (int i = 0; i < entriesRead; i++)
					{
						// Records lie back to back, so record i starts i * size bytes in; with the
						// 16-byte record of a 64-bit process, the third record starts 32 bytes in.
						SERVER_INFO_100 info = (SERVER_INFO_100)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(SERVER_INFO_100));
						names.Add(info.sv100_name);
					}
				}
			}
			finally
			{
				if (buffer != IntPtr.Zero)
				{
					ShareCollection.NetApiBufferFree(buffer);
				}
			}
			return names.GetEnumerator();
		}
	}
}
