/*
 * Keeps user-level permissions in a hashtable keyed by integer, each entry an immutable key, value
 * and name. The overloads taking PermissionKeyUserLevel cast it to int and forward to the integer
 * versions, so both forms reach the same entries. Lookups of a missing key return null, false, 0
 * or an empty string rather than throwing.
 */
using System.Collections;

namespace BrireVel.Common
{
    public class PermissionUserLevel
    {
        private int _key;

        public int Key
        {
            get { return _key;}            
        }

        private int _value;

        public int Value
        {
            get { return _value;}            
        }

        private string _name;

        public string Name
        {
            get { return _name; }            
        }

        public PermissionUserLevel(int key, int value, string name)
        {
            _key = key;
            _value = value;
            _name = name;
        }       
    }

    public class PermissionsManagerUserLevel
    {        
        private Hashtable _hashPermissions = new Hashtable();        

        public PermissionsManagerUserLevel()
        {
        }

        public void AddPermission(PermissionUserLevel permission)
        {
            // Keys are stored as boxed ints. An entry added with key 5 is found by
            // GetPermission(5) and by any PermissionKeyUserLevel that casts to 5. A repeated key
            // overwrites the earlier entry.
            _hashPermissions[permission.Key] = permission;
        }

        public PermissionUserLevel GetPermission(int key)
        {            
            return _hashPermissions[key] as PermissionUserLevel;
        }

        public PermissionUserLevel GetPermission(PermissionKeyUserLevel key)
        {
            return GetPermission((int) key);
        }

        public bool HasPermission(int key)
        {            
            return _hashPermissions[key] != null;
        }

        public int GetPermissionValue(int key)
        {
            PermissionUserLevel permission = GetPermission(key);
            // Missing keys give 0 here, unlike the group-level manager's default of 1.
            if (permission == null)
                return 0;
            return permission.Value;
        }

        public int GetPermissionValue(PermissionKeyUserLevel key)
        {
            return GetPermissionValue((int) key);
        }

        public string GetPermissionName(int key)
        {
            PermissionUserLevel permission = GetPermission(key);
            // A missing key yields an empty string. A stored entry returns its Name as given,
            // which may be null.
            if (permission == null)
                return string.Empty;           
            return permission.Name;
        }

        public string GetPermissionName(PermissionKeyUserLevel key)
        {
            return GetPermissionName((int) key);
        }
    }   
}
