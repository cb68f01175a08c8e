/*
 * Folder description struct with sequential layout for interop; field order must match the native
 * layout.
 */
using System.Runtime.InteropServices;

namespace BrireVel.Common.ContactProviders.Nokia
{
	[StructLayout(LayoutKind.Sequential)]
	[System.Serializable]
	public struct CAFolderInfo 
	{
		public int iFolderId;
		public int iOptions;
		public string strName;
		public string strPath;
		public bool iSubfolderCount;
		public bool bIsChild;
	}
}
