/*
 * Process-wide text lookup shared through the static Instance; the private constructor keeps other
 * code from creating another.
 */
using System.Collections;

namespace BrireVel.Common
{
    public class CustomTextProvider
    {
        private CustomTextProvider() 
        {

        }

        public string this[string key]
        {
            // Null keys read as null and are ignored on write; a missing key also reads as null.
            get{ return key != null ? _hashCustomTexts[key] as string : null; }
            set{ if (key != null) _hashCustomTexts[key] = value;}
        }

        private Hashtable _hashCustomTexts = new Hashtable();
        public static CustomTextProvider Instance = new CustomTextProvider();
    }
}
