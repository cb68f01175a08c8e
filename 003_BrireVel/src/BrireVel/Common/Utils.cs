using System.IO;
using BrireVel.Common.WMI;

namespace BrireVel.Common
{
    /// <summary>
    /// File and folder helpers shared by the suite.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Appends text to a file, creating the file when it is missing.
        /// </summary>
        public static void AppendStringToFile(string path, string text)
        {
            File.AppendAllText(path, text);
        }

        public static void SetFolderPermissionsToEveryOne(string folderName)
        {
            FolderOperations.SetFolderPermisionsForEveryOne(folderName);
        }
    }
}
