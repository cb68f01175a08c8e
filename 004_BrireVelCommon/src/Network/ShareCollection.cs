/*
 * Fills a read-only collection with the shares of one server in the constructor, using netapi32's
 * NetShareEnum at level 1 and wrapping each SHARE_INFO_1 record in a Share that keeps the server
 * name. A result other than success leaves the collection empty, and the native buffer is freed in
 * every case.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace BrireVel.Common.Network
{
	/// <summary>
	/// The shares of one server, read with netapi32's NetShareEnum.
	/// </summary>
	public class ShareCollection : ReadOnlyCollectionBase
	{
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct SHARE_INFO_1
		{
			public string shi1_netname;
			public uint shi1_type;
			public string shi1_remark;
		}

		[DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
		private static extern int NetShareEnum(string serverName, int level, out IntPtr bufPtr, int prefMaxLen,
			out int entriesRead, out int totalEntries, ref int resumeHandle);

		/// <summary>
		/// Servers also calls this to release the buffer its enumeration allocates.
		/// </summary>
		[DllImport("netapi32.dll")]
		internal static extern int NetApiBufferFree(IntPtr buffer);

		private const int NERR_Success = 0;
		private const int MAX_PREFERRED_LENGTH = -1;

		public ShareCollection(string server)
		{
			IntPtr buffer;
			int entriesRead, totalEntries, resumeHandle = 0;
			int result = NetShareEnum(server, 1, out buffer, MAX_PREFERRED_LENGTH, out entriesRead, out totalEntries, ref resumeHandle);
			try
			{
				if (result != NERR_Success)
				{
					return;
				}
				int size = Marshal.SizeOf(typeof(SHARE_INFO_1));
				for (int i = 0; i < entriesRead; i++)
				{
					SHARE_INFO_1 info = (SHARE_INFO_1)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(SHARE_INFO_1));
					// The unchecked cast keeps a type value with its top bit set as a negative int
					// instead of raising an overflow in a checked build.
					InnerList.Add(new Share(server, info.shi1_netname, (ShareType)unchecked((int)info.shi1_type)));
				}
			}
			finally
			{
				if (buffer != IntPtr.Zero)
				{
					NetApiBufferFree(buffer);
				}
			}
		}
	}
}
