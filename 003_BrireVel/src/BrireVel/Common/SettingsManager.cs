using System.Collections;

namespace BrireVel.Common
{
    /// <summary>
    /// Process-wide singleton through Instance that holds the host program's settings by name.
    /// </summary>
    public class SettingsManager
    {
        private SettingsManager() 
        {

        }

        /// <summary>
        /// A null key reads as null and writes are ignored. Missing keys also read as null.
        /// </summary>
        public string this[string key]
        {
            get{ return key != null ? _hashSettings[key] as string : null; }
            set{ if (key != null) _hashSettings[key] = value;}
        }

        private Hashtable _hashSettings = new Hashtable();
        public static SettingsManager Instance = new SettingsManager();
    }
}
