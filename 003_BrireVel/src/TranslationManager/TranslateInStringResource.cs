/*
 * Resolves an inline resource reference of the form namespace.SR(key). It splits the text around
 * "SR(", finds the resource project for the namespace or for the host assembly's name, loads that
 * project's assembly, and calls its static StringResources.GetString with the key. It returns null
 * when the text has no "SR(", when no value comes back, or when loading or invoking fails.
 */
namespace TranslationManager {
    using System.Text.RegularExpressions;
	using System;

    /* This class converts strings that should be retrieved from StringResource class (impemented in every project) in runtime, 
   * syntax that is supported: message.Text = String.Format(BrireVel.Module.Messaging.Forms.StringResources.GetString("Message_counter_format"),
										("BrireVel.Module.Messaging.Forms.dll,BrireVel.Module.Messaging.Forms.MessageControl"),
                                        (deletedCount)); */
    public class TranslateInStringResource
    {
        /// <summary>
        /// This is a case-insensitive pattern for a quoted SR(...) reference. TranslateText uses
        /// none of its groups. Regex.Match returns a Match object even when nothing matches, so the
        /// branch below runs whenever "SR(" occurs.
        /// </summary>
        public static Regex Regex = new Regex("(\"[a-z0-9\\.]*SR\\()[a-z0-9,\\.][A-Z0-9_!?\\-':*/&%$#@ (){},\\.\n\"<>\\\\]*(\\)\")"
            , RegexOptions.Multiline | RegexOptions.IgnoreCase);

        /// <summary>
        /// Tranlates sopecial expression in oder to allow inline retreieving of strings froc stringResources recourses.
        /// expression example: BrireVel.Module.Base.StringResources.GetString("Address"), BrireVel.Module.Messaging.Forms.dll,BrireVel.Module.Messaging.Forms.MessageControl)
        /// </summary>
        public static string TranslateText(string text, string hostAssemblyFullName)
        {
            int SRIndex = text.IndexOf("SR(");
            if (SRIndex >= 0)
            {
                Match m = Regex.Match(text);

                if (m != null)
                {
                    string nameSpace = (SRIndex > 0) ? (text.Substring(0, SRIndex).Trim(".".ToCharArray())) : string.Empty;
                    // The key runs from just after "SR(" up to, but not including, the last
                    // character of the text. For "BrireVel.Module.Base.SR(Address)", SRIndex is
                    // 21, the namespace becomes "BrireVel.Module.Base", and the key is the 7
                    // characters "Address".
                    string key = text.Substring(SRIndex + "SR(".Length,
                        text.Length - 1 - SRIndex - "SR(".Length);

                    // With no namespace prefix, the host assembly's full name is cut at its first
                    // comma, so "BrireVel.Console, Version=…" gives "BrireVel.Console". A name
                    // without a comma makes Substring throw.
                    string fullNameSpace = (nameSpace.Length > 0) ? nameSpace : hostAssemblyFullName.Substring(0, hostAssemblyFullName.IndexOf(","));

                    // This throws for an unknown namespace, and because the call sits outside the
                    // try below, the exception leaves TranslateText.
                    TranslationManager.Project resourceProject = Project.GetResourceProjectByNamespace(fullNameSpace);

                    if (resourceProject != null)
                    {
                        try
                        {
                            string resourceValue;
                            System.Reflection.Assembly assembly =
                                System.Reflection.Assembly.LoadWithPartialName(resourceProject.Name);
                            Type type = assembly.GetType(string.Format("{0}.{1}", resourceProject.Name, "StringResources"));
                            System.Reflection.MethodInfo mi = type.GetMethod("GetString");

                            resourceValue = mi.Invoke(null, new object[] { key }) as string;
                            if (resourceValue == null)
                            {
                                // The retries first drop trailing colons, so "Name:" becomes
                                // "Name", and then also trailing spaces. Each retry runs only if
                                // the previous call returned null.
                                resourceValue = mi.Invoke(null, new object[] { key.TrimEnd(":".ToCharArray()) }) as string;
                                if (resourceValue == null)
                                {
                                    resourceValue = mi.Invoke(null, new object[] { key.TrimEnd(":".ToCharArray()).TrimEnd(" ".ToCharArray()) }) as string;
                                    if (resourceValue == null)
                                    {
                                        return null;
                                    }
                                }
                            }
                            return resourceValue;
                        }
                        catch { return null; }
                    }
                }
            }
            return null;
        }

        
    }
}
