/*
 * Wraps a ready-made RTF string with an optional payload object and display flags. ToRtf returns
 * the stored string unchanged, and the image members always report no images.
 */
using System.Collections;

namespace BrireVel.Common
{
    public class DefaultRtfConvertible : IRtfConvertible
    {
        private object _data;
        private bool _markAsLink;
        private string _rtf = string.Empty;
        /// <summary>
        /// New instances append a new line by default, while MarkAsLink starts false and _rtf
        /// starts empty.
        /// </summary>
        private bool _appendNewLine = true;

        public DefaultRtfConvertible()
        {
        }

        public DefaultRtfConvertible(string rtf) : this()
        {
            _rtf = rtf;
        }

        /// <summary>
        /// Chains through the string constructor, so _rtf is set before _data.
        /// </summary>
        public DefaultRtfConvertible(string rtf, object data) : this(rtf)
        {
            _data = data;
        }

        public string ToRtf()
        {
            return _rtf;
        }

        public ArrayList ImagesForRtf()
        {
            // A new empty list is returned on each call, so a caller changing it does not affect
            // later calls.
            return new ArrayList();
        }

        public bool ContainRtfImages()
        {
            return false;
        }

        public bool MarkAsLink
        {
            get { return _markAsLink; }
            set { _markAsLink = value; }
        }

        public string Rtf
        {
            get { return _rtf; }
            set { _rtf = value; }
        }

        public object Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public bool AppendNewLine
        {
            get { return _appendNewLine; }
            set { _appendNewLine = value; }
        }
    }
}
