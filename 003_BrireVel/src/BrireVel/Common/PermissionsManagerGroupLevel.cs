/*
 * Stores group-level permissions in a hashtable keyed by string, each entry a key/value pair set
 * only by its constructor. Absent keys give null from GetPermission and false from HasPermission.
 */
using System.Collections;

namespace BrireVel.Common
{
    /// <summary>
    /// An immutable permission record with a key string and a value.
    /// </summary>
    public class PermissionGroupLevel
    {
        private string _key;

        public string Key
        {
            get { return _key;}            
        }

        private int _value;

        public int Value
        {
            get { return _value;}            
        }

        public PermissionGroupLevel(string key, int value)
        {
            _key = key;
            _value = value;
        }       
    }

    public class PermissionsManagerGroupLevel
    {        
        private Hashtable _hashPermissions = new Hashtable();

        public PermissionsManagerGroupLevel()
        {
        }

        public void AddPermission(PermissionGroupLevel permission)
        {
            // A permission with an equal key replaces the earlier one. A null key makes the
            // Hashtable indexer throw.
            _hashPermissions[permission.Key] = permission;
        }

        public PermissionGroupLevel GetPermission(string key)
        {            
            return _hashPermissions[key] as PermissionGroupLevel;
        }

        public bool HasPermission(string key)
        {            
            return _hashPermissions[key] != null;
        }

        public int GetPermissionValue(string key)
        {
            PermissionGroupLevel permission = GetPermission(key);            
            // Absent keys default to 1, so callers cannot tell a missing entry from one stored
            // with value 1.
            if (permission == null)
                return 1;            
            return permission.Value;
        }       
    }    
}
