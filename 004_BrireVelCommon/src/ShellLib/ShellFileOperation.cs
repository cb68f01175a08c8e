using System;

namespace ShellLib
{
    /// <summary>
    /// A copy of files done by the Windows shell, with its progress dialog.
    /// </summary>
    public class ShellFileOperation
    {
        public enum FileOperations : uint
        {
            FO_COPY = 0x0002
        }

        [Flags]
        public enum ShellFileOperationFlags : ushort
        {
            FOF_NOCONFIRMATION = 0x0010,
            FOF_SIMPLEPROGRESS = 0x0100
        }

        public FileOperations Operation = FileOperations.FO_COPY;
        public IntPtr OwnerWindow = IntPtr.Zero;
        public ShellFileOperationFlags OperationFlags;
        public string ProgressTitle = string.Empty;
        public string[] SourceFiles = new string[0];
        public string[] DestFiles = new string[0];

        /// <summary>
        /// Runs the operation. True when it succeeded and the user did not abort it.
        /// </summary>
        public bool DoOperation()
        {
            // Both lists end with a double null; the marshaller adds the last one.
            string from = string.Join("\0", SourceFiles) + "\0";
            string to = string.Join("\0", DestFiles) + "\0";

            if (IntPtr.Size == 4)
            {
                ShellApi.SHFILEOPSTRUCT32 op = new ShellApi.SHFILEOPSTRUCT32();
                op.hwnd = OwnerWindow;
                op.wFunc = (uint)Operation;
                op.pFrom = from;
                op.pTo = to;
                op.fFlags = (ushort)OperationFlags;
                op.lpszProgressTitle = ProgressTitle;
                return ShellApi.SHFileOperation32(ref op) == 0 && !op.fAnyOperationsAborted;
            }
            else
            {
                ShellApi.SHFILEOPSTRUCT op = new ShellApi.SHFILEOPSTRUCT();
                op.hwnd = OwnerWindow;
                op.wFunc = (uint)Operation;
                op.pFrom = from;
                op.pTo = to;
                op.fFlags = (ushort)OperationFlags;
                op.lpszProgressTitle = ProgressTitle;
                return ShellApi.SHFileOperation(ref op) == 0 && !op.fAnyOperationsAborted;
            }
        }
    }
}
