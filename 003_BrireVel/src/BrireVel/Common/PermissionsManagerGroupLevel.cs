using System.Collections;

namespace BrireVel.Common
{
    public class PermissionsManagerGroupLevel
    {        
        private Hashtable _hashPermissions = new Hashtable();

        public PermissionsManagerGroupLevel()
        {
        }

        public void AddPermission(PermissionGroupLevel permission)
        {
            // Adding a permission whose Key is already stored replaces the earlier one.
            _hashPermissions[permission.Key] = permission;
        }

        public PermissionGroupLevel GetPermission(string key)
        {            
            return _hashPermissions[key] as PermissionGroupLevel;
        }

        public bool HasPermission(int key)
        {            
            return _hashPermissions[key] != null;
        }

        public int GetPermissionValue(string key)
        {
            PermissionGroupLevel permission = GetPermission(key);            
            // A missing key yields 1, while the user-level manager yields 0 for a missing key.
            if (permission == null)
                return 1;            
            return permission.Value;
        }       
    }    
}
