using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ShellLib
{
    /// <summary>
    /// shell32 declarations used by the shell helpers.
    /// </summary>
    public class ShellApi
    {
        /// <summary>
        /// A display name returned by IShellFolder.GetDisplayNameOf. uType tells which member of the union
        /// that starts at pOleStr holds it: a wide string pointer (0), an offset into the item id (1) or
        /// an ANSI string of up to MAX_PATH characters (2), which runs on into cStrRest.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct STRRET
        {
            public uint uType;
            public IntPtr pOleStr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public byte[] cStrRest;
        }

        /// <summary>
        /// Finds the executable associated with lpFile; lpResult needs room for MAX_PATH characters.
        /// Returns a value above 32 on success.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Ansi)]
        public static extern IntPtr FindExecutableA(string lpFile, string lpDirectory, StringBuilder lpResult);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        internal static extern int SHFileOperation(ref SHFILEOPSTRUCT lpFileOp);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHFileOperation")]
        internal static extern int SHFileOperation32(ref SHFILEOPSTRUCT32 lpFileOp);

        /// <summary>
        /// SHFILEOPSTRUCT as 64-bit Windows lays it out.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            public uint wFunc;
            public string pFrom;
            public string pTo;
            public ushort fFlags;
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        /// <summary>
        /// SHFILEOPSTRUCT as 32-bit Windows lays it out: packed to single bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        internal struct SHFILEOPSTRUCT32
        {
            public IntPtr hwnd;
            public uint wFunc;
            public string pFrom;
            public string pTo;
            public ushort fFlags;
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }
    }
}
