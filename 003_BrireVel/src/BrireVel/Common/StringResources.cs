/*
 * Resolves a localized string by name from the translator files for "Common", then custom text,
 * then branding, then embedded resources, and returns the name itself if all of them miss or a
 * step throws.
 */
namespace BrireVel.Common 
{
	using System.Resources;
	using System.Reflection;


	public class StringResources
	{
        /// <summary>
        /// Reads the embedded StringResources resource from this assembly; it is consulted only as
        /// the last source.
        /// </summary>
        private static ResourceManager _rm = new ResourceManager("BrireVel.Common.Resources.StringResources", Assembly.GetExecutingAssembly());

        public static string GetString(string name)
        {
            try
            {
                string result = TranslationManager.TranslatorFilesManager.GetString(
                    name, "Common");

                if (result != null)
                    return result;

                result = BrireVel.Common.CustomTextProvider.Instance[name];

                if (result == null)
                    result = BrireVel.Common.Branding.BrandingManager.GetBranding().GetLocalizedString(name);

                if (result != null) 
                    return result;

                return _rm.GetString(name) != null ? _rm.GetString(name) : name;
            }
            catch
            {
                return name;
            }
        }
	}
}
