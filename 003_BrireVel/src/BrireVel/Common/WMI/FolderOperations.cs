using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.InteropServices;


namespace BrireVel.Common.WMI
{
    /// <summary>
    /// Static-only helper: shares a local folder and sets its access rights, using WMI on NT-family
    /// systems and the network API elsewhere.
    /// </summary>
    public class FolderOperations
    {
    #region Windows 2000 / 98 specific code
        private class NetApi32 
        {
            public NetApi32() 
            {
            }

            /// <summary>
            /// Level 502 in the call below must match the SHARE_INFO_502 layout. A zero return
            /// means success; other values are NetError codes.
            /// </summary>
            [DllImport("Netapi32.dll")]
            public static extern int NetShareAdd(
                [MarshalAs(UnmanagedType.LPWStr)] string strServer, 
                int dwLevel, 
                IntPtr buf, 
                IntPtr parm_err);

            // Windows data type SHARE_INFO_502 in the network API
            public struct SHARE_INFO_502 
            {
                [MarshalAs(UnmanagedType.LPWStr)]
                public string shi502_netname;
                public uint shi502_type;
                [MarshalAs(UnmanagedType.LPWStr)]
                public string shi502_remark;
                public int shi502_permissions;
                public int shi502_max_uses;
                public int shi502_current_uses;
                [MarshalAs(UnmanagedType.LPWStr)]
                public string shi502_path;
                public IntPtr shi502_passwd;
                public int shi502_reserved;
                public IntPtr shi502_security_descriptor;
            }

            // Share types as an enumeration with defined values
            public enum SHARE_TYPE : ulong 
            {
                STYPE_DISKTREE = 0,
                STYPE_PRINTQ = 1,
                STYPE_DEVICE = 2,
                STYPE_IPC = 3,
                STYPE_SPECIAL = 2147483648
            }

            // Windows API NetError return codes as a enumeration
            public enum NetError : int 
            {
                NERR_Success = 0,
                NERR_BASE = 2100,
                /*
                 * Abend codes used by all processes.
                 */
                NERR_UnknownDevDir = (NERR_BASE + 16),
                /* The device/directory does not exist.
                 */

                NERR_DuplicateShare = (NERR_BASE + 18),
                /* The share name already exists.
                 */

                NERR_BufTooSmall = (NERR_BASE + 23)
                /* The API return buffer is too small.
                 */
            }
        }

        // Create Share wrapper for 98 and 2000 compatability
        // You must specify a valid strServer of "\\<hostname>" or call with a "" 
        // Note that if there is already a desc set for the Path
        // This call will fail.
        static NetApi32.NetError CreateWIN9xShare(string strServer, 
            string strPath, string strShareName, string strShareDesc, 
            bool bAdmin) 
        {

            NetApi32.SHARE_INFO_502 si502 =
                new NetApi32.SHARE_INFO_502();
            si502.shi502_netname = strShareName;
            si502.shi502_type = 0;
            if (bAdmin) 
            {
                si502.shi502_type = (uint)
                    (NetApi32.SHARE_TYPE.STYPE_SPECIAL);
                si502.shi502_netname = si502.shi502_netname + "$";
            }
            si502.shi502_permissions = 0;
            si502.shi502_path = strPath;
            si502.shi502_passwd = new IntPtr(0);
            si502.shi502_remark = strShareDesc;
            // -1 means no limit on concurrent connections.
            si502.shi502_max_uses = -1;
            si502.shi502_security_descriptor= new IntPtr (0);

            // If you are executing on a machine with the domain name cached, 
            // passing in null will speed up the access rights setting of the share.
            // On a computer that is not a member of the domain, this will cause delays.
            // http://support.microsoft.com/default.aspx?scid=kb;en-us;q194921
            string strServerName = strServer;
            // A bare host name gets the UNC prefix, so "PC1" becomes "\\PC1". An empty string or
            // an already prefixed name is passed through unchanged. strServer must not be null.
            if (strServer.Length > 0 && strServer[0] != '\\')
                strServerName = @"\\" + strServer; 

            int nError = 0;
            int size = Marshal.SizeOf(si502);
            // The native buffer and the strings copied into it are only needed for the duration of
            // the call and are released immediately after it.
            IntPtr shareInfoPtr = Marshal.AllocCoTaskMem(size);
            Marshal.StructureToPtr(si502, shareInfoPtr, false);
            
            nError = NetApi32.NetShareAdd(strServerName, 502, shareInfoPtr, new IntPtr(0));
            Marshal.DestroyStructure(shareInfoPtr, typeof(NetApi32.SHARE_INFO_502));
            Marshal.FreeCoTaskMem(shareInfoPtr);
            return (NetApi32.NetError) nError;
        }
    #endregion
        private FolderOperations()
        {
        }

        /// <summary>
        /// On NT-family systems any WMI exception propagates to the caller. On the legacy path a
        /// duplicate share maps to ShareAlreadyExists, and every other error code maps to
        /// UnknownFailure.
        /// </summary>
        public static WMIHelpers.ShareReturnCode ShareFolder(string folderName, string shareName, string shareDescription, string[] allowedUsers, string[] deniedUsers)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                ManagementScope scope = WMIHelpers.GetManagementScope();

                ManagementPath path = new ManagementPath("Win32_Share");
                ManagementClass managementClass = new ManagementClass(scope, path,null);

                ManagementBaseObject inParams = managementClass.GetMethodParameters("Create");

                inParams["Path"] = folderName;
                inParams["Name"] = shareName;
                // 0 is a plain disk share. The admin variants are these codes plus 2147483648.
                inParams["Type"] = 0; //0 = Disk Drive 1 = Print Queue 2 = Device 3 = IPC 2147483648, // Disk Drive Admin   2147483649  // Print Queue Admin  2147483650  // Device Admin   2147483651  // IPC Admin"));
                // Caps the share at 100 concurrent connections.
                inParams["MaximumAllowed"] = 100;
                inParams["Description"] = shareDescription;
                inParams["Access"] = WMIHelpers.BuildSecurityDescriptor(scope, allowedUsers, deniedUsers);

                // Invoke the method on the ManagementClass object
                ManagementBaseObject outParams = managementClass.InvokeMethod("Create", inParams, null);

                // The cast relies on ShareReturnCode using the same numbers as Win32_Share.Create.
                // A code with no named member still casts, to an unnamed value.
                return (WMIHelpers.ShareReturnCode)Convert.ToUInt32(outParams.Properties["ReturnValue"].Value);
            }
            else
            {
                NetApi32.NetError networkResult = CreateWIN9xShare(Environment.MachineName, folderName, shareName, shareDescription, false);
                if (networkResult == NetApi32.NetError.NERR_Success)
                {
                    return WMIHelpers.ShareReturnCode.Success;
                }
                else
                {
                    if (networkResult == NetApi32.NetError.NERR_DuplicateShare)
                    {
                        return WMIHelpers.ShareReturnCode.ShareAlreadyExists;
                    }
                    else
                    {
                        return WMIHelpers.ShareReturnCode.UnknownFailure;
                    }
                }
            }
        }

        /// <summary>
        /// Every account must resolve, or building the trustee throws. The catch turns that, and
        /// any other failure, into UnknownFailure. No deny entries are added.
        /// </summary>
        public static WMIHelpers.ShareReturnCode ShareFolderForEveryone(string folderName, string shareName, string shareDescription)
        {
            try{
            string[] allowedUsers = {Environment.MachineName + @"\Everyone",
                Environment.MachineName + @"\Users", //for Windows XP
                Environment.MachineName + @"\" + Environment.UserName};

            return  ShareFolder(folderName,shareName,shareDescription,allowedUsers,null);

            } catch
            {
                return WMIHelpers.ShareReturnCode.UnknownFailure;
            }
        }

        public static WMIHelpers.SetPermisionsReturnCode SetFolderPermisions(string folderName, string[] allowedUsers, string[] deniedUsers)
        {
            ManagementPath path = new ManagementPath("Win32_Directory");
            path.Server = Environment.MachineName;
            path.NamespacePath = "root\\CIMV2";

            ConnectionOptions options = new ConnectionOptions();
            options.Authentication = AuthenticationLevel.PacketPrivacy;
            options.Impersonation = ImpersonationLevel.Impersonate;
            options.EnablePrivileges = true;
            
            ManagementScope scope = new ManagementScope(path, options);
            ManagementClass managementClass = new ManagementClass(scope, path, null);
            // Backslashes and quotes are escaped for WQL, so C:\Data is matched as 'C:\\Data'.
            ObjectQuery oquery = new ObjectQuery("select * from Win32_Directory where Name = '" + folderName.Replace(@"\", @"\\").Replace("'", @"\'") + "'");
                        
            using (ManagementObjectSearcher oSearch = new ManagementObjectSearcher(scope, oquery))
            {
                // Only the first match is used. If nothing matches, the method reports
                // UnknownDeviceOrDirectory.
                foreach (ManagementObject obj in oSearch.Get()) //should be just one
                {
                    ManagementBaseObject inParams = managementClass.GetMethodParameters("ChangeSecurityPermissions");

                    inParams["SecurityDescriptor"] = WMIHelpers.BuildSecurityDescriptor(scope, allowedUsers, deniedUsers);
                    inParams["Option"] = 4; // Set 

                    // Invoke the method on the ManagementClass object
                    ManagementBaseObject outParams = obj.InvokeMethod("ChangeSecurityPermissions", inParams, null);

                    return (WMIHelpers.SetPermisionsReturnCode)Convert.ToUInt32(outParams.Properties["ReturnValue"].Value);
                }
            }
            return WMIHelpers.SetPermisionsReturnCode.UnknownDeviceOrDirectory;
        }

        /// <summary>
        /// Same fixed account list as ShareFolderForEveryone. Any exception becomes UnknownFailure.
        /// </summary>
        public static WMIHelpers.SetPermisionsReturnCode SetFolderPermisionsForEveryOne(string folderName)
        {
            try
            {
                string[] allowedUsers = { Environment.MachineName + @"\Everyone", 
                                            Environment.MachineName + @"\Users",//for Windows XP
                                            Environment.MachineName + @"\" + Environment.UserName };
                return SetFolderPermisions(folderName, allowedUsers, null);
            }
            catch
            {
                return WMIHelpers.SetPermisionsReturnCode.UnknownFailure;
            }         
        }

        //Following code shares the folder for everyone and, on NT, gives everyone rights on it.
        //Returns false when sharing or setting the rights failed; an existing share of that name is not replaced.
        public static bool PublishFolder(string folderName, string shareName, string shareDescription)
        {
            try
            {
                bool published = ShareFolderForEveryone(folderName, shareName, shareDescription) == WMIHelpers.ShareReturnCode.Success;
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    published = Utils.SetFolderPermissionsToEveryOne(folderName) == WMIHelpers.SetPermisionsReturnCode.Success && published;
                }
                return published;
            }
            catch
            {
                return false;
            }
        }
    }
}
