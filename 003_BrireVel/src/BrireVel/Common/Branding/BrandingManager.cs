using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;

namespace BrireVel.Common.Branding
{
    /// <summary>
    /// Holds one branding object for the whole process. The first successful load wins and later
    /// calls return it unchanged.
    /// </summary>
    public class BrandingManager
    {
        /// <summary>
        /// Shared by every caller, with no locking, so two threads loading at the same time can
        /// each create an instance.
        /// </summary>
        private static IBranding _branding;

        public static IBranding LoadBranding(string brandingDllFolder, string originalProductName)
        {
            // Once branding is set, both the folder and the product name passed in are ignored.
            if (_branding != null)
                return _branding;

            // Only the top folder is searched. The pattern also matches a plain
            // BrireVel.Branding.dll, which the loop below skips when other matches exist.
            string[] brandingFiles = Directory.GetFiles(brandingDllFolder, "BrireVel.Branding.*.dll", SearchOption.TopDirectoryOnly);
            if (brandingFiles.Length != 0)
            {
                string brandingFile = string.Empty;
                // With a single match that file is used, even if it is the plain
                // BrireVel.Branding.dll.
                if (brandingFiles.Length == 1)
                {
                    brandingFile = brandingFiles[0];
                }
                else
                {
                    foreach (string file in brandingFiles)
                    {
                        // Picks the first add-in that is not the plain BrireVel.Branding.dll. The
                        // order of Directory.GetFiles results is not guaranteed.
                        if (!file.EndsWith("BrireVel.Branding.dll"))
                        {
                            brandingFile = file;
                            break;
                        }
                    }
                }

                // If every match was the plain BrireVel.Branding.dll, brandingFile stays empty,
                // File.Exists returns false and loading falls through to the default.
                if (File.Exists(brandingFile))
                {
                    Assembly brandingAssembly = Assembly.LoadFrom(brandingFile);
                    if (brandingAssembly != null)
                    {
                        // The add-in must expose a public type with exactly this full name and a
                        // parameterless constructor. A type that does not implement IBranding is
                        // silently ignored.
                        IBranding branding = brandingAssembly.CreateInstance("BrireVel.Branding.Branding") as IBranding;
                        if (branding != null)
                        {
                            // The add-in receives the product name before it is published.
                            // DefaultBranding throws on this setter, so the default instance is
                            // never passed through here.
                            branding.OriginalProduct = originalProductName;
                            _branding = branding;
                        }
                    }
                }
            }

            // The default is used when no add-in was found or none could be created.
            if (_branding == null)
                _branding = new DefaultBranding();

            return _branding;
        }

        public static IBranding LoadBranding(string originalProductName)
        {
            // Uses the folder of the entry assembly. This throws when GetEntryAssembly is null,
            // for example when called from unmanaged hosts.
            return LoadBranding(new FileInfo(Assembly.GetEntryAssembly().Location).Directory.FullName, originalProductName);
        }

        /// <summary>
        /// Lazy accessor. Without an entry assembly it uses DefaultBranding and skips the add-in
        /// search entirely.
        /// </summary>
        public static IBranding GetBranding()
        {
            if (_branding == null)
            {
                if (Assembly.GetEntryAssembly() != null)
                {
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
                    // The product name is taken from the entry executable's file version resource.
                    LoadBranding(new FileInfo(Assembly.GetEntryAssembly().Location).Directory.FullName, info != null ? info.ProductName : string.Empty);
                }
                else
                {
                    _branding = new DefaultBranding();
                }
            }
            return _branding;
        }

        /// <summary>
        /// Throws when no entry assembly exists and branding has not been loaded yet.
        /// </summary>
        public static IBranding GetBranding(string originalProductName)
        {
            if (_branding == null)
                LoadBranding(new FileInfo(Assembly.GetEntryAssembly().Location).Directory.FullName, originalProductName);

            return _branding;
        }

        public static IBranding GetBranding(string brandingDllFolder, string originalProductName)
        {
            if (_branding == null)
                LoadBranding(brandingDllFolder, originalProductName);

            return _branding;
        }
    }
}
