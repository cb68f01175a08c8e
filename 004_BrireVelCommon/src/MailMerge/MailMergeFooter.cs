namespace BrireVel.Common.MailMerge
{
    /// <summary>
    /// Represents a MailMergeFooter
    /// </summary>
    public class MailMergeFooter
    {
        private object _fieldValue;
        /// <summary>
        /// Template is the text between the footer header and its end marker. FullText is the whole
        /// block, including both markers, and is what gets replaced in each item.
        /// </summary>
        private string _template = string.Empty;
        private string _fullText = string.Empty;

        /// <summary>
        /// Creates new footer.
        /// </summary>
        public MailMergeFooter()
        {}
        
        /// <summary>
        /// Creates new footer.
        /// </summary>
        /// <param name="template">Template to set.</param>
        public MailMergeFooter(string template)
        {
            // FullText stays empty here. It must be set before a list merge uses the footer,
            // because StringBuilder.Replace rejects an empty search string.
            _template = template;
        }

        /// <summary>
        /// Creates new footer.
        /// </summary>
        /// <param name="template">Template to set.</param>
        /// <param name="fullText">Full text to set.</param>
        public MailMergeFooter(string template, string fullText)
        {
            _template = template;
            _fullText = fullText;
        }

        /// <summary>
        /// Gets or sets footer template.
        /// </summary>
        public string Template
        {
            get
            {
                return _template;
            }
            set
            {
                _template = value;
            }
        }

        /// <summary>
        /// Gets or set full text of the footer.
        /// </summary>
        public string FullText
        {
            get
            {
                return _fullText;
            }
            set
            {
                _fullText = value;
            }
        }

        /// <summary>
        /// Gets or sets field last found value.
        /// </summary>
        public object FieldValue
        {
            get
            {
                return _fieldValue;
            }
            set
            {
                _fieldValue = value;
            }
        }
    }
}
