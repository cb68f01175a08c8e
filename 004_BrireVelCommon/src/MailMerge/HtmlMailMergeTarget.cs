using System;

namespace BrireVel.Common.MailMerge
{
    /// <summary>
    /// Mail merge target for HTML documents.
    /// </summary>
    public class HtmlMailMergeTarget : TextMailMergeTargetBase
    {
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public HtmlMailMergeTarget()
        {}

        /// <summary>
        /// Creates instance initialized by source text.
        /// </summary>
        public HtmlMailMergeTarget(string source) : base(source)
        {}
        /// <summary>
        /// Sets new parameters to template.
        /// </summary>
        /// <param name="parameters">Array of parameters to set.</param>
        public override void WriteParameters(MailMergeParameter[] parameters)
        {
            // Build parameters string
            string parametersString =
                string.Format("<div style=\"visibility: hidden\">\n{0}\n</div>", BuildParametersString(parameters));
            // Remove template
            RemoveMailMergeTemplateFromSource();
            // Append template to source text
            AppendTextToSource(parametersString);
        }
    }
}
