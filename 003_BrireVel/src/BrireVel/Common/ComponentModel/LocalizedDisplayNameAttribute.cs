/*
 * Provides a display-name attribute whose DisplayName is translated on every read from a stored
 * resource key and an optional module assembly name.
 */
using System.ComponentModel;

namespace BrireVel.Common.ComponentModel
{
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        private string _resourceKey;

        private string _moduleAssemblyName;

        /// <summary>
        /// Passes null as the module assembly name.
        /// </summary>
        public LocalizedDisplayNameAttribute(string resourceKey): this(resourceKey, null)
        {            
        }

        public LocalizedDisplayNameAttribute(string resourceKey, string moduleAssemblyName) : base(resourceKey)
        {
            this._resourceKey = resourceKey;
            this._moduleAssemblyName = moduleAssemblyName;
        }

        public override string DisplayName
        {
            get
            {
                // Nothing is cached, so each read calls the translation again.
                return TranslationManager.TranslateInStringResource.TranslateText(this._resourceKey, this._moduleAssemblyName);
            }
        }
    }
}
