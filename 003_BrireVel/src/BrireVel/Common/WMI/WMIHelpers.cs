/*
 * Builds WMI objects for Windows share and folder permissions: a connected CIMv2 scope, and a
 * Win32_SecurityDescriptor whose DACL gives full access to listed accounts or denies it to them.
 * BuildSecurityDescriptor calls BuildAccessControlList, which for each user calls BuildTrustee
 * (GetAccount, then GetSecurityIdentifier) and BuildAccessControlEntry. Every step takes the same
 * scope, so accounts and SIDs are resolved on that scope's machine. The two enums give names to
 * the numeric ReturnValue of the WMI methods; an unlisted value still casts but matches no member.
 */
using System;
using System.Collections; 
using System.Management; 

namespace BrireVel.Common.WMI
{
    public class WMIHelpers
    {
        public enum ShareReturnCode : uint 
        { 
            Success = 0,
            AccessDenied = 2,
            UnknownFailure = 8,
            InvalidName = 9,
            InvalidLevel = 10,
            InvalidParameter = 21,
            ShareAlreadyExists = 22,
            RedirectedPath = 23,
            UnknownDeviceOrDirectory = 24,
            NetNameNotFound = 25
        }
        /// <summary>
        /// Holds the same numbers as ShareReturnCode, so a code converts between the two enums by
        /// value.
        /// </summary>
        public enum SetPermisionsReturnCode : uint 
        { 
            Success = 0,
            AccessDenied = 2,
            UnknownFailure = 8,
            InvalidName = 9,
            InvalidLevel = 10,
            InvalidParameter = 21,
            ShareAlreadyExists = 22,
            RedirectedPath = 23,
            UnknownDeviceOrDirectory = 24,
            NetNameNotFound = 25
        }

        /// <summary>
        /// The "." machine name selects the local computer.
        /// </summary>
        internal static ManagementScope GetManagementScope()
        {
            return GetManagementScope(".");
        }

        /// <summary>
        /// Null or empty becomes ".", so "server1" gives \\server1\root\CIMv2 and "" gives
        /// \\.\root\CIMv2. Connect runs before returning, so an unreachable machine or a refused
        /// connection fails here rather than in a later query.
        /// </summary>
        internal static ManagementScope GetManagementScope(string machineName)
        {
            if (machineName == null || machineName == string.Empty)
                machineName = ".";

            // Build the ManagementScope
            string scopePath = @"\\" + machineName + @"\root\CIMv2";
            ManagementPath path = new ManagementPath(scopePath);
            ManagementScope scope = new ManagementScope(path);
            // Impersonate makes remote calls run with the caller's credentials, and
            // EnablePrivileges turns on the caller's privileges for the calls made through this
            // scope.
            scope.Options.Authentication = AuthenticationLevel.Default;
            scope.Options.EnablePrivileges = true;
            scope.Options.Impersonation = ImpersonationLevel.Impersonate;

            // Connect to the system
            scope.Connect();

            return scope;
        }

        /// <summary>
        /// The DACL holds deny entries for deniedUsers, then allow entries for allowedUsers.
        /// </summary>
        internal static ManagementObject BuildSecurityDescriptor(
            ManagementScope scope, 
            string[] allowedUsers,string [] deniedUsers)
        {
            if (scope == null)
                throw new ArgumentNullException("scope");

            // Retrieve a new SecurityDescriptor object
            ManagementPath path = new ManagementPath("Win32_SecurityDescriptor");
            ManagementClass classInstance = new ManagementClass(scope, path, null);

            ManagementObject securityDescriptor = classInstance.CreateInstance();

            // Populate the SecurityDescriptor
            securityDescriptor.Properties["ControlFlags"].Value = 39u;
            securityDescriptor.Properties["DACL"].Value =
                BuildAccessControlList(scope, allowedUsers,deniedUsers);

            return securityDescriptor;
        }

        /// <summary>
        /// All denied users come first, then all allowed users, each in input order, so a deny entry
        /// is matched before an allow entry that also covers the user. Null and empty arrays both
        /// contribute nothing, so two nulls yield an empty DACL.
        /// </summary>
        private static ManagementObject[] BuildAccessControlList(ManagementScope scope, string[] allowedUsers, string[] deniedUsers)
        {
            // Any user that cannot be resolved makes BuildTrustee throw, which aborts the whole
            // list rather than skipping that user.
            if (scope == null)
                throw new ArgumentNullException("scope");

            // Build an ArrayList to hold all of the ACEs 
            ArrayList aces = new ArrayList();

            // Add allowed users
            if (allowedUsers != null && allowedUsers.Length > 0)
            {
                for (int i = 0; i < allowedUsers.Length; i++)
                {
                    ManagementObject trustee = BuildTrustee(scope, allowedUsers[i]);
                    aces.Add(BuildAccessControlEntry(scope, trustee, false));
                }
            }

            // Add denied users
            if (deniedUsers != null && deniedUsers.Length > 0)
            {
                for (int i = 0; i < deniedUsers.Length; i++)
                {
                    ManagementObject trustee = BuildTrustee(scope, deniedUsers[i]);
                    // Inserting the i-th deny entry at index i keeps the denials in input order
                    // ahead of every allow entry: allowed [A,B] and denied [X,Y] give [A,B], then
                    // [X,A,B], then [X,Y,A,B].
                    aces.Insert(i, BuildAccessControlEntry(scope, trustee, true));
                }
            }

            return (ManagementObject[])aces.ToArray(typeof(ManagementObject));
        }

        private static ManagementObject BuildTrustee(ManagementScope scope, string username)
        {
            if (scope == null)
                throw new ArgumentNullException("scope");
            if (username == null || username == string.Empty)
                throw new ArgumentNullException("username");
            // Without a backslash the domain cannot be split off, so the name is rejected before
            // any WMI query runs.
            if (username.IndexOf(@"\") == -1)
                throw new FormatException(@"The username must be in the format DOMAIN\Username.");

            // Split domain and username
            string[] identifiers = username.Split(new char[] { '\\' });
            string domain = identifiers[0];
            string name = identifiers[1];

            // Retrieve the account and SID for username
            ManagementObject account = GetAccount(scope, domain, name);
            ManagementObject securityIdentifier = GetSecurityIdentifier(scope, account);

            // Build the Trustee
            ManagementPath path = new ManagementPath("Win32_Trustee");
            ManagementClass classInstance = new ManagementClass(scope, path, null);
            ManagementObject trustee = classInstance.CreateInstance();

            trustee.Properties["Domain"].Value = domain;
            trustee.Properties["Name"].Value = name;
            // The trustee takes the binary SID and its length from the Win32_SID object, and the
            // text form from that object's SID property.
            trustee.Properties["SID"].Value = securityIdentifier.Properties["BinaryRepresentation"].Value;
            trustee.Properties["SidLength"].Value = securityIdentifier.Properties["SidLength"].Value;
            trustee.Properties["SIDString"].Value = securityIdentifier.Properties["SID"].Value;

            return trustee;
        }

        private static ManagementObject BuildAccessControlEntry(
            ManagementScope scope, ManagementObject trustee, bool deny)
        {
            if (scope == null)
                throw new ArgumentNullException("scope");
            if (trustee == null)
                throw new ArgumentNullException("trustee");

            ManagementPath path = new ManagementPath("Win32_ACE");
            ManagementClass classInstance = new ManagementClass(scope, path, null);
            ManagementObject accessControlEntry = classInstance.CreateInstance();

            // The OR gives 2032127, because that value already includes the 1048576 bit.
            accessControlEntry.Properties["AccessMask"].Value = 
                1048576u /* SYNCHRONIZE  */
                | 2032127u /* FILE_ALL_ACCESS */;
            // The combined value 3 makes the entry apply to the files and subfolders beneath the
            // folder it is set on.
            accessControlEntry.Properties["AceFlags"].Value = 
                1u /* OBJECT_INHERIT_ACE */
                | 2u /* CONTAINER_INHERIT_ACE */;
            // AceType 1 makes a deny entry and 0 an allow entry.
            accessControlEntry.Properties["AceType"].Value = (uint)(deny ? 1 : 0);
            accessControlEntry.Properties["Trustee"].Value = trustee;

            return accessControlEntry;
        }

        private static ManagementObject GetAccount(ManagementScope scope, string domain, string alias)
        {
            if (scope == null)
                throw new ArgumentNullException("scope");
            if (domain == null || domain == string.Empty)
                throw new ArgumentNullException("domain");
            if (alias == null || alias == string.Empty)
                throw new ArgumentNullException("alias");

            // Single quotes are escaped with a backslash so that a name such as a'b still forms
            // one WQL string literal (a\'b).
            string queryString = string.Format(
                @"select * from Win32_Account where Name = '{0}' and Domain='{1}'", 
                alias.Replace("'", @"\'"), domain.Replace("'", @"\'"));
            ObjectQuery query = new ObjectQuery(queryString);

            // The first match is returned; the using blocks dispose the searcher and the
            // collection even on that early return.
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
            using (ManagementObjectCollection accounts = searcher.Get())
            {
                // Should only return a single account
                foreach (ManagementObject account in accounts)
                    return account;
            }

            // If the account wasn't found, we can attempt to retrieve it explicitly.
            string accountPath = string.Format(
                @"Win32_Account.Name='{0}',Domain='{1}'", alias.Replace("'", @"\'"), domain.Replace("'", @"\'"));
            // When the query finds nothing, the account is bound by its object path. Get throws
            // ManagementException when that path does not exist, and the exception is rethrown
            // wrapped with the domain and name.
            ManagementPath path = new ManagementPath(accountPath);
            ManagementObject account2 = new ManagementObject(scope, path, null);

            try
            {
                account2.Get();
                return account2;
            }
            catch (ManagementException e)
            {
                throw new Exception(
                    string.Format("Could not find account '{0}\\{1}'.", domain, alias), e);
            }
        }

        /// <summary>
        /// Looks up the Win32_SID for the account's SID string. Its BinaryRepresentation and
        /// SidLength fill the trustee. The lookup runs on the passed scope's machine.
        /// </summary>
        private static ManagementObject GetSecurityIdentifier(
            ManagementScope scope, ManagementObject account)
        {
            if (scope == null)
                throw new ArgumentNullException("scope");
            if (account == null)
                throw new ArgumentNullException("account");

            // Access the SID directly available on the account
            string sid = (string)account.Properties["SID"].Value;

            // Retrieve additional SID properties by getting the linked Win32_SID
            string path = string.Format("Win32_SID.SID='{0}'", sid);
            ManagementPath sidPath = new ManagementPath(path);

            // Binding by path only prepares the object; Get fetches it, and a missing SID is
            // rethrown with the SID and the account's domain and name.
            ManagementObject sidInfo = new ManagementObject(scope, sidPath, null);

            try
            {
                sidInfo.Get();
                return sidInfo;
            }
            catch (ManagementException e)
            {
                throw new Exception(
                    string.Format("Could not find SID '{0}' for account '{1}\\{2}'.",
                    sid, account.Properties["Domain"].Value, account.Properties["Name"].Value), e);
            }
        }
    }
}
