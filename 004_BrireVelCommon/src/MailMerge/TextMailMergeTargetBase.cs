/*
 * Fills text templates with data by string replacement: the template sits in _source, StartMerge
 * copies it into _result, and Merge, MergeStringResources and RemoveMailMergeTemplate then rewrite
 * _result, so StartMerge must run first. Parameter descriptors travel inside the text as an
 * <MMTemplate> XML block; ReadParameters parses it with a DataSet, and WriteParameters rebuilds it
 * through BuildParametersString. Merge asks evaluators from _mailMerger for values, replaces
 * scalar placeholders, and hands each collection block to BuildListReplacer. BuildListReplacer
 * repeats the block's item template once per row, handles footers, group headers, counters,
 * expressions and sub collections, and calls itself again for each sub collection. Every marker
 * searched for in the result passes through ConvertToNativeFormat, the hook a derived format uses
 * to match its own encoding.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Reflection;

namespace BrireVel.Common.MailMerge
{
    /// <summary>
    /// Base class for mail merge targets presented by plain text (RTF, XML, HTML etc)
    /// </summary>
    public abstract class TextMailMergeTargetBase : IMailMergeTarget
    {

        /// <summary>
        /// Source (template), that can be filled with data.
        /// </summary>
        protected StringBuilder _source;
        /// <summary>
        /// Result of merge.
        /// </summary>
        protected StringBuilder _result;
        /// <summary>
        /// Mail merger, that holds the list of available parameters and provides
        /// file links evaluation logic.
        /// </summary>
        protected MailMerger _mailMerger;

        /// <summary>
        /// Empty default constructor.
        /// </summary>
        protected TextMailMergeTargetBase()
        {
        }

        /// <summary>
        /// Creates instance initialized by source text.
        /// </summary>
        /// <param name="source"></param>
        protected TextMailMergeTargetBase(string source) : this()
        {
            // The template is kept apart from the result; _result stays null until StartMerge or
            // the Result setter creates it.
            _source = new StringBuilder(source);
        }

        /// <summary>
        /// Disposes internal objets.
        /// </summary>
        /// <param name="isDisposing"></param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Only references are dropped and nothing is disposed in turn. Afterwards StartMerge
            // and the Source and Result getters dereference the cleared builders, while SourceText
            // returns an empty string.
            if (isDisposing)
            {
                if (_source != null)
                {
                    _source = null;
                }
                if (_result != null)
                {
                    _result = null;
                }
                if (_mailMerger != null)
                {
                    _mailMerger = null;
                }
            }
        }

        #region IMailMergeTarget Members

        /// <summary>
        /// Disposes internal objets.
        /// </summary>
        public void Dispose()
        {
            // Calls the virtual overload with true so a derived class can release its own state in
            // the same pass.
            Dispose(true);
        }

        /// <summary>
        /// Initializes merge result from source.
        /// </summary>
        public void StartMerge()
        {
            // Copying into a fresh builder keeps _source intact, so the same template can be
            // merged again by calling StartMerge once more. Requires _source to have been set by
            // the constructor or the Source property.
            _result = new StringBuilder(_source.ToString());
        }

        /// <summary>
        /// Converts text to native format, compativle with target object.
        /// </summary>
        /// <param name="text">Text to convert.</param>
        /// <returns></returns>
        protected virtual string ConvertToNativeFormat(string text)
        {
            // Identity in the base class. Placeholders, markers and replacement values are routed
            // through here so a derived format can encode them before they are searched for or
            // inserted.
            return text;
        }

        /// <summary>
        /// Builds text string to replace template placeholder.
        /// </summary>
        /// <param name="format">Format of parameter (could be null).</param>
        /// <param name="value">Value to replace with.</param>
        /// <returns>Replacer that should be used in text replacing procedure.</returns>
        protected virtual string BuildReplacer(string format, object value)
        {
            // Null and DBNull both print as empty text, so a missing value simply erases its
            // placeholder.
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }
            if (format == null)
            {
                // With no format, a decimal uses the fixed-point "F" specifier with the current
                // culture's default number of decimals. For example, 12.5m becomes "12.50" where
                // that default is 2. This branch skips ConvertToNativeFormat.
                if (value is decimal)
                {
                    return ((decimal)value).ToString("F");
                }
                return ConvertToNativeFormat(Convert.ToString(value));
            }
            else if (format == "Text" && value is byte[])
            {
                // The "Text" format decodes a byte array as ASCII, so bytes above 127 come out as
                // '?' characters.
                return ConvertToNativeFormat(Encoding.ASCII.GetString((byte[])value));
            }
            else if (format == "Rtf" && value is byte[])
            {
                // Binary RTF content, and any format beginning with "Image", produce no text here,
                // so the placeholder is erased.
                return string.Empty;
            }
            else if (format.Trim().StartsWith("Image"))
            {
                return string.Empty;
            }
            else if (value is DateTime)
            {
                // A DateTime uses the format as a standard or custom date pattern; "yyyy-MM-dd",
                // for example, gives a four-digit year, month and day joined by hyphens.
                return ConvertToNativeFormat(((DateTime)value).ToString(format));
            }
            else if (value is string)
            {
                // For strings the format is wrapped into a composite item for index 0. A format
                // not starting with ':' is an alignment, so "-12" gives "{0,-12}" and left-aligns
                // the text in twelve characters. A format starting with ':' gives "{0:...}", and
                // its meaning is left to MailMergeStringFormatProvider.
                if (!format.Trim().StartsWith(":"))
                {
                    return ConvertToNativeFormat(
                        string.Format(
                            new MailMergeStringFormatProvider(),
                            string.Format("{{0,{0}}}", format), value));
                }
                else
                {
                    return ConvertToNativeFormat(
                        string.Format(
                            new MailMergeStringFormatProvider(),
                            string.Format("{{0{0}}}", format), value));
                }
            }
            // Any other value takes the format as an alignment, optionally followed by a format
            // string. "10:N2" becomes "{0,10:N2}", which prints 3.5 as "3.50" right-aligned in ten
            // characters where '.' is the decimal separator. "4" pads an integer to width four,
            // which the list counters rely on. A format that is not a valid alignment makes
            // string.Format throw FormatException.
            return ConvertToNativeFormat(string.Format(string.Format("{{0,{0}}}", format), value));
        }

        /// <summary>
        /// Gets regular expression for simple list field parameter.
        /// </summary>
        /// <returns>List parameter regular expression.</returns>
        protected virtual string GetListReplacerRegExString()
        {
            // After string.Format with a collection name such as "Orders", the pattern matches
            // list fields like {{Orders["Customer.Name,-20"]}}. The doubled braces become literal
            // "{{" and "}}", and the quoted part may hold letters, digits, word characters, dots,
            // commas, braces, parentheses, colons and hyphens. The name is inserted unescaped, so
            // any regex characters in it act as pattern syntax.
            return "{{{{{0}\\[\"[a-z0-9.,\\w{{}}():-]*\"\\]}}}}";
        }

        /// <summary>
        /// Gets regular expression for simple list field parameter.
        /// </summary>
        /// <returns>List parameter regular expression.</returns>
        protected virtual string GetSimpleListReplacerRegExString()
        {
            // Matches the same field syntax without the surrounding braces, for example
            // Orders["Id"], as written in the sub collection argument lists that BuildArguments
            // rewrites.
            return "{0}\\[\"[a-z0-9.,\\w{{}}()-:]*\"\\]";
        }

        /// <summary>
        /// Gets regular expression for in code resource parameter.
        /// </summary>
        /// <returns>Resoucre parameter regular expression.</returns>
        protected virtual string GetResourceReplacerRegExString()
        {
            // Used without string.Format, so the doubled braces stay literal and the pattern
            // matches {{Res,Assembly,Key}} up to the first "}}". Singleline is not set, so the
            // lazy dot does not cross line breaks and a resource placeholder must sit on one line.
            return "{{Res,.*?}}";
        }

        /// <summary>
        /// When implemented in derived classes, appends text to the
        /// end of the source.
        /// </summary>
        /// <param name="text">Text to append.</param>
        protected virtual void AppendTextToSource(string text)
        {
            // The base class appends at the very end. WriteParameters calls this only after
            // removing the old descriptor block.
            _source.Append(text);
        }

        /// <summary>
        /// Gets source as text.
        /// </summary>
        protected virtual string SourceText
        {
            get
            {
                // Returns empty when no template has been set, so ReadParameters then finds no
                // block and returns null.
                if (_source == null)
                {
                    return string.Empty;
                }
                return _source.ToString();
            }
        }

        /// <summary>
        /// Reads template parameters from source.
        /// </summary>
        /// <returns></returns>
        public virtual MailMergeParameter[] ReadParameters()
        {
            // Get source string
            string sourceText = this.SourceText;
            // Find the start of mail merge template
            int templateIndex = sourceText.IndexOf("<MMTemplate>");
            // The mixed-case tag is looked for first, and the upper-case spelling only when the
            // mixed-case one is absent. The closing-tag search starts at the opening tag.
            if (templateIndex == -1)
            {
                templateIndex = sourceText.IndexOf("<MMTEMPLATE>");
            }
            if (templateIndex == -1)
            {
                // No descriptor block yields null, not an empty array.
                return null;
            }
            // Find the end of mail merge template
            int templateEndIndex = sourceText.IndexOf("</MMTemplate>", templateIndex);
            if (templateEndIndex == -1)
            {
                templateEndIndex = sourceText.IndexOf("</MMTEMPLATE>", templateIndex);
            }
            if (templateEndIndex == -1)
            {
                return null;
            }
            // Extract template without holding static content
            string template = sourceText.Substring(
                templateIndex,
                templateEndIndex + "<MMTemplate>".Length + 1 - templateIndex);

            // The substring length is the closing-tag index plus 13, the length of
            // "</MMTemplate>". With the opening tag at 100 and the closing tag at 300, it runs
            // from 100 to 312 and ends on the final '>', so no static text around the block
            // reaches the XML reader.
            try
            {
                // Read template to dataset
                StringReader stringReader = new StringReader(template);
                DataSet dataSet = new DataSet();
                // ReadXml infers the schema from the elements: each <MMParameterDescriptor>
                // element becomes a row and each child element a column. A column only exists if
                // at least one row carried that element.
                dataSet.ReadXml(stringReader);
                stringReader.Close();
                // Convert dataset to array list of mail merge parameters
                ArrayList parameters = new ArrayList();
                // This table name must match the row element name that BuildParametersString
                // writes.
                DataTable dataTable = dataSet.Tables["MMParameterDescriptor"];
                foreach (DataRow row in dataTable.Rows)
                {
                    MailMergeParameter parameter = new MailMergeParameter();
                    // "as string" turns a DBNull cell, meaning the element was missing in that
                    // row, into null.
                    parameter.Name = row["Name"] as string;
                    parameter.TypeName = row["Type"] as string;
                    // The stored text is converted to the declared type. A missing value (DBNull)
                    // or text that does not convert leaves Value unset, because the exception is
                    // swallowed.
                    if (dataTable.Columns.Contains("TextValue") && parameter.Type != null)
                    {
                        try
                        {
                            parameter.Value = Convert.ChangeType(row["TextValue"], parameter.Type);
                        } catch
                        {}
                    }
                    // The optional columns are checked first, because indexing a column the
                    // inferred schema lacks would throw.
                    if (dataTable.Columns.Contains("SourceType"))
                    {
                        parameter.SourceType = row["SourceType"] as string;
                    }
                    if (dataTable.Columns.Contains("Source"))
                    {
                        parameter.Source = row["Source"] as string;
                    }
                    parameters.Add(parameter);
                }
                // ArrayList.ToArray with the element type yields a typed MailMergeParameter[],
                // which is empty when the table has no rows.
                return parameters.ToArray(typeof(MailMergeParameter)) as MailMergeParameter[];
            }
            catch
            {
                // Exceptions from XML parsing or from the loop reach the caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// Builds parameters descriptor from parameters array.
        /// </summary>
        /// <param name="parameters">Array of parameters.</param>
        /// <returns>Descriptor.</returns>
        protected string BuildParametersString(MailMergeParameter[] parameters)
        {
            // Create dataset
            DataSet dataSet = new DataSet("MMTemplate");
            // Create parameter table
            dataSet.Tables.Add(new DataTable("MMParameterDescriptor"));
            // The DataSet name becomes the root element <MMTemplate> and the table name the
            // element around each row, which are the tags ReadParameters locates. These five
            // columns are the child elements it reads back.
            dataSet.Tables["MMParameterDescriptor"].Columns.Add("Name", typeof(string));
            dataSet.Tables["MMParameterDescriptor"].Columns.Add("Type", typeof(string));
            dataSet.Tables["MMParameterDescriptor"].Columns.Add("TextValue", typeof(string));
            dataSet.Tables["MMParameterDescriptor"].Columns.Add("SourceType", typeof(string));
            dataSet.Tables["MMParameterDescriptor"].Columns.Add("Source", typeof(string));
            // Units parameters
            for (int i = 0; i < parameters.Length; i++)
            {
                // parameters must not be null; an empty array produces a dataset with no rows.
                MailMergeParameter parameter = parameters[i];
                DataRow row = dataSet.Tables["MMParameterDescriptor"].NewRow();
                // A DataRow's values can still be set after it joins the table, so adding it
                // before filling it is fine.
                dataSet.Tables["MMParameterDescriptor"].Rows.Add(row);
                row["Name"] = parameter.Name;
                row["Type"] = parameter.TypeName;
                // TextValue is filled only when there is a value. Otherwise the cell stays DBNull
                // and WriteXml omits the element, which ReadParameters later treats as no value.
                if (parameter.Value != null)
                {
                    row["TextValue"] = parameter.TextValue;
                }
                row["SourceType"] = parameter.SourceType;
                row["Source"] = parameter.Source;
            }
            // Get parameters string
            StringWriter stringWriter = new StringWriter();
            try
            {
                // No schema is written, so reading the block back relies on inference.
                dataSet.WriteXml(stringWriter);
                return stringWriter.ToString();
            }
            finally
            {
                // The finally block closes the writer even when WriteXml throws; the string has
                // already been taken before closing.
                stringWriter.Close();
            }
        }

        /// <summary>
        /// Sets new parameters to template.
        /// </summary>
        /// <param name="parameters">Array of parameters to set.</param>
        public virtual void WriteParameters(MailMergeParameter[] parameters)
        {
            // Remove template
            RemoveMailMergeTemplateFromSource();
            // Write dataset
            AppendTextToSource(BuildParametersString(parameters));
        }

        /// <summary>
        /// Removes mail merge template from result.
        /// </summary>
        public virtual void RemoveMailMergeTemplate()
        {
            // Each pass removes one block and rescans from the start, so every complete
            // <MMTemplate> block in the result goes. The loop ends when no opening tag remains, or
            // when an opening tag has no closing tag after it, which leaves that tag in place.
            // Requires StartMerge first.
            while (true)
            {
                string resultText = _result.ToString();

                // Find the start of mail merge template
                int templateIndex = resultText.IndexOf("<MMTemplate>");
                if (templateIndex == -1)
                {
                    templateIndex = resultText.IndexOf("<MMTEMPLATE>");
                }
                if (templateIndex == -1)
                {
                    return;
                }
                // Find the end of mail merge template
                int templateEndIndex = resultText.IndexOf("</MMTemplate>", templateIndex);
                if (templateEndIndex == -1)
                {
                    templateEndIndex = resultText.IndexOf("</MMTEMPLATE>", templateIndex);
                }
                if (templateEndIndex == -1)
                {
                    return;
                }
                // Remove template from result
                _result.Remove(templateIndex, templateEndIndex + "<MMTemplate>".Length + 1 - templateIndex);
            }
        }

        /// <summary>
        /// Removes mail merge template from source.
        /// </summary>
        public virtual void RemoveMailMergeTemplateFromSource()
        {
            // Same removal as RemoveMailMergeTemplate, but applied to the template itself.
            // WriteParameters calls it before appending, so only the new <MMTemplate> block
            // remains.
            while (true) {
                string sourceText = _source.ToString();

                // Find the start of mail merge template
                int paramIndex = sourceText.IndexOf("<MMTemplate>");
                if (paramIndex == -1) {
                    paramIndex = sourceText.IndexOf("<MMTEMPLATE>");
                }
                if (paramIndex == -1) {
                    return;
                }
                // Find the end of mail merge template
                int paramEnd = sourceText.IndexOf("</MMTemplate>", paramIndex);
                if (paramEnd == -1) {
                    paramEnd = sourceText.IndexOf("</MMTEMPLATE>", paramIndex);
                }
                if (paramEnd == -1) {
                    return;
                }
                // Remove template from result
                _source.Remove(paramIndex, paramEnd + "<MMTemplate>".Length + 1 - paramIndex);
            }
        }

        /// <summary>
        /// Merges local string resources.
        /// </summary>
        public void MergeStringResources()
        {
            // Find string resource replacers
            Regex regex = new Regex(
                GetResourceReplacerRegExString(),
                RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Placeholders are found in the template but replaced in the result, so this only
            // works while the result still contains them verbatim. StringBuilder.Replace on
            // _result changes every occurrence of a match.
            MatchCollection mc = regex.Matches(_source.ToString());
            foreach (Match m in mc)
            {
                // The outer braces are trimmed as character sets, then the rest is split into at
                // most three parts: {{Res,My.Assembly,Total :}} gives "Res", "My.Assembly" and
                // "Total :". Placeholders with fewer parts are left untouched.
                string[] strings =
                    m.Value.TrimStart(ConvertToNativeFormat("{{").ToCharArray()).
                    TrimEnd(ConvertToNativeFormat("}}").ToCharArray()).Split(",".ToCharArray(), 3);
                if (strings.Length == 3)
                {
                    string result = string.Empty;
                    try
                    {
                        // The second part names both the assembly to load and the namespace of a
                        // type named StringResources in it. That type's public static
                        // GetString(string) is invoked with the key.
                        Assembly assembly = Assembly.LoadWithPartialName(strings[1]);
                        Type type = assembly.GetType(string.Format("{0}.{1}", strings[1], "StringResources"));
                        MethodInfo method = type.GetMethod("GetString");
                        result = method.Invoke(null, new object[] { strings[2] }) as string;
                        // Two fallbacks retry the key, first without trailing colons and then also
                        // without trailing spaces: "Total :" is tried as "Total :", then "Total ",
                        // then "Total".
                        if (result == null)
                        {
                            result = method.Invoke(null, new object[] { strings[2].TrimEnd(":".ToCharArray()) }) as string;
                            if (result == null)
                            {
                                result = method.Invoke(null, new object[] { strings[2].TrimEnd(":".ToCharArray()).TrimEnd(" ".ToCharArray()) }) as string;
                                if (result == null)
                                {
                                    // When no variant resolves, continue leaves the placeholder in
                                    // the result.
                                    continue;
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Any failure skips this placeholder instead of aborting the merge.
                        // Examples: the assembly not loading (LoadWithPartialName then returns
                        // null and GetType fails), a missing type or method, or GetString
                        // throwing.
                        continue;
                    }
                    _result.Replace(m.Value, result);
                }
            }
        }

        /// <summary>
        /// Constructs array of collection paths used in the document.
        /// </summary>
        /// <param name="collectionName">Collection name pattern.</param>
        /// <returns>Array of collection paths.</returns>
        public string[] GetUsedCollectionPaths(string collectionName)
        {
            // Collects the distinct field paths used in {{Name["path,format"]}} placeholders of
            // the template, in order of first appearance, without the format part.
            string pattern = string.Format(GetListReplacerRegExString(), collectionName);
            Regex regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection mc = regex.Matches(_source.ToString());
            ArrayList list = new ArrayList();
            foreach (Match m in mc)
            {
                string field = m.Value;
                // Worked through for "Orders": the prefix {{Orders[" is 10 characters. From
                // {{Orders["Customer.Name,-20"]}}, cutting the prefix and the last character gives
                // Customer.Name,-20"]}. Trimming quote, bracket and brace characters gives
                // Customer.Name,-20, and splitting at the first comma gives Customer.Name.
                int prefixLength = ConvertToNativeFormat(string.Format("{{{{{0}[\"", collectionName)).Length;
                // Extract list item field identificator
                string listItemFieldIdentifier = field.Substring(prefixLength, field.Length - prefixLength - 1);
                listItemFieldIdentifier =
                    listItemFieldIdentifier.TrimEnd(ConvertToNativeFormat("\"]}}}}").ToCharArray());

                // Extract format
                string[] fieldParts = listItemFieldIdentifier.Split(",".ToCharArray(), 2);
                // Extract field path
                string fieldPath = fieldParts[0];
                
                // ArrayList.Contains compares the strings case-sensitively, although the regex
                // ignores case, so Name and name count as two paths.
                if (!list.Contains(fieldPath))
                {
                    list.Add(fieldPath);
                }
            }
            return list.ToArray(typeof(string)) as string[];
        }

        /// <summary>
        /// Merges single parameter to the target.
        /// </summary>
        /// <param name="parameter">Parameter to merge.</param>
        public void Merge(MailMergeParameter parameter)
        {
            // String and collection parameters also need MailMerger set. Every call needs
            // StartMerge first, because all replacements go to _result.
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            // Start string processing
            if (parameter.Type == typeof(string))
            {
                // Replace parameter itself
                IMailMergeParameterEvaluator evaluator;
                // The evaluator chosen by SourceType is given the parameter before its value is
                // read. With no evaluator, the existing Value is used as it is.
                evaluator = _mailMerger.GetEvaluator(parameter.SourceType);
                if (evaluator != null)
                {
                    evaluator.Evaluate(parameter);
                }
                // A null value leaves the placeholder in the result. Otherwise every occurrence of
                // the converted MergeName is replaced by the value's text, sent through the string
                // path of BuildReplacer.
                if (parameter.Value != null)
                {
                    _result.Replace(
                        ConvertToNativeFormat(parameter.MergeName),
                        BuildReplacer(null, Convert.ToString(parameter.Value)));
                }
            }
            // Replace generic parameters
            _result.Replace(
                ConvertToNativeFormat(string.Format("{{{{Today}}}}")),
                DateTime.Now.ToShortDateString());
            // {{Today}} and {{Now}} receive the current date and time in the current culture's
            // short formats on each call. Once replaced they are gone, so later Merge calls find
            // nothing to change. The inserted text is not passed through ConvertToNativeFormat.
            _result.Replace(
                ConvertToNativeFormat(string.Format("{{{{Now}}}}")),
                DateTime.Now.ToShortTimeString());

            // Start collection processing
            if (parameter.Type != null)
            {
                // Collections are recognised by the declared Type, which must be ICollection or
                // implement it; any other parameter stops here.
                if (parameter.Type == typeof(ICollection) || typeof(ICollection).IsAssignableFrom(parameter.Type))
                {
                    // Get result
                    string resultText = _result.ToString();
                    // Find the start and the end of list data area
                    int loopStart = resultText.IndexOf(ConvertToNativeFormat(parameter.ListMergerStart));
                    // The markers come from the parameter's ListMergerStart and ListMergerEnd. The
                    // block at the first start marker serves as the pattern, and a missing start
                    // or end leaves the result unchanged.
                    if (loopStart == -1)
                    {
                        return;
                    }
                    int loopEnd = resultText.IndexOf(ConvertToNativeFormat(parameter.ListMergerEnd), loopStart);
                    if (loopEnd == -1)
                    {
                        return;
                    }
                    // Find end of list start placeholder
                    int loopStartEnd = resultText.IndexOf(ConvertToNativeFormat("}}"), loopStart) +
                        ConvertToNativeFormat("}}").Length;
                    // The start placeholder ends at the first "}}" after the start marker. This
                    // expression equals the item template length plus the end marker length, and a
                    // block where that sum is under 5 is left unexpanded.
                    if (Math.Abs(loopStartEnd - loopEnd -
                        ConvertToNativeFormat(parameter.ListMergerEnd).Length) < 5)
                    {
                        return;
                    }
                    // Defaults
                    int forceItemCount = -1;
                    // Read additional start placeholder properties
                    string additonalProperties =
                        resultText.Substring(loopStart, loopStartEnd - loopStart);
                    // The start placeholder is cut down to its argument list: {{Collection
                    // Orders,10}} becomes "Orders,10", whose second part forces exactly ten rows.
                    // The trims remove character sets, not fixed prefixes.
                    additonalProperties = additonalProperties.TrimStart(
                        ConvertToNativeFormat("{{Collection").ToCharArray());
                    additonalProperties = additonalProperties.TrimEnd(
                        ConvertToNativeFormat("}}").ToCharArray());
                    additonalProperties = additonalProperties.Trim();
                    string[] props = additonalProperties.Split(",".ToCharArray());
                    // Only a list of exactly two parts sets the count. A non-numeric count is
                    // ignored, and -1 means one row per list item.
                    if (props.Length == 2)
                    {
                        try
                        {
                            forceItemCount = Convert.ToInt32(props[1]);
                        } catch {}
                    }

                    IMailMergeParameterEvaluator evaluator;
                    evaluator = _mailMerger.GetEvaluator(parameter.SourceType);
                    // The evaluator runs only after the block has been found, so nothing is
                    // evaluated when the template has no block for this parameter.
                    if (evaluator != null)
                    {
                        evaluator.Evaluate(parameter);
                    }
                    // This code below provides outgoing from the situation when parameter is null
                    // So there is no need to parse list template and can use null instance
                    if (parameter.Value is IList)
                    {
                        // Positions refer to the snapshot resultText. The text from the start
                        // marker through the end marker is replaced everywhere it occurs by the
                        // expanded rows, built from the text between the start placeholder and the
                        // end marker.
                        string listAndDelimiter = resultText.Substring(loopStart, loopEnd +
                            ConvertToNativeFormat(parameter.ListMergerEnd).Length - loopStart);
                        string listItemTemplate = 
                            resultText.Substring(loopStartEnd, loopEnd - loopStartEnd);
                        _result.Replace(listAndDelimiter,
                            BuildListReplacer(parameter.Value as IList, parameter.Name,
                            listItemTemplate, forceItemCount));
                    }
                    // A null value deletes the whole block. A value that is neither null nor an
                    // IList leaves the block in place.
                    if (parameter.Value == null)
                    {
                        string listAndDelimiter = resultText.Substring(loopStart, loopEnd +
                            ConvertToNativeFormat(parameter.ListMergerEnd).Length - loopStart);
                        _result.Replace(listAndDelimiter, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Builds replacers for list items and replaces in template with values.
        /// </summary>
        /// <param name="list">Collection to evaluate replacers from.</param>
        /// <param name="listName">Name of collection.</param>
        /// <param name="listItemTemplate">Template fo list items.</param>
        /// <param name="forceItemsCount">Force items count</param>
        /// <returns>Updated template for list items.</returns>
        private string BuildListReplacer(IList list, string listName,
            string listItemTemplate, int forceItemsCount)
        {
            // An empty list yields empty text even when a row count is forced, so the block
            // disappears.
            if (list == null || list.Count == 0)
            {
                return string.Empty;
            }
            // Get item indexer
            PropertyInfo property =
                GetListFirstItem(list).GetType().GetProperty("Item", new Type[] { typeof(string) });
            // The string indexer, for example a DataRow's this[string], is taken from the first
            // item's type and reused for every item, so all items must share it. A first item
            // without one makes the merge throw.
            if (property == null)
            {
                throw new Exception("List item has no indexer.");
            }
            // First of all find all list item fields in template
            string regexp = string.Format(GetListReplacerRegExString(), listName);
            // Every list field in the item template is collected, including those inside footer,
            // group and sub collection blocks. One set of field, path and format arrays therefore
            // serves all of them.
            Regex regex = new Regex(regexp, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection mc = regex.Matches(listItemTemplate);
            // Allocate arrays to hold list item fields and object property identificators
            string[] fields = new string[mc.Count];
            string[] itemFieldIdentifiers = new string[mc.Count];
            string[] formats = new string[mc.Count];
            // Extract list item fields and object property identificators
            for (int j = 0; j < mc.Count; j++)
            {
                // Extract list item field using prefix
                string field = mc[j].Value;
                // Same prefix cut as in GetUsedCollectionPaths, but the part after the first comma
                // is kept as the format. {{Orders["Total,10:N2"]}} gives path Total and format
                // 10:N2, while {{Orders["Total"]}} gives a null format.
                int prefixLength = ConvertToNativeFormat(string.Format("{{{{{0}[\"", listName)).Length;
                // Extract list item field identificator
                string listItemFieldIdentifier = field.Substring(prefixLength, field.Length - prefixLength - 1);
                listItemFieldIdentifier =
                    listItemFieldIdentifier.TrimEnd(ConvertToNativeFormat("\"]}}}}").ToCharArray());

                // Extract format
                string[] fieldParts =
                    listItemFieldIdentifier.Split(",".ToCharArray(), 2);
                // Extract field path
                string fieldPath = fieldParts[0];
                string format = null;
                if (fieldParts.Length == 2)
                {
                    format = fieldParts[1];
                }

                // Save data
                fields[j] = field;
                itemFieldIdentifiers[j] = fieldPath;
                formats[j] = format;
            }
            // Builld sub report definitions from list item template
            MailMergeSubReport[] subReports = GetSubReportDefinitions(listItemTemplate);
            // Builld group definitions from list item template
            MailMergeGroupBy[] groupDefinitions = GetGroupByDefinitions(listItemTemplate, listName);
            // Builld footer definitions from list item template
            MailMergeFooter[] footerDefinitions = GetFooterDefinitions(listItemTemplate, listName);
            // Build list item expression definitions
            MailMergeListItemExpression[] listItemExpressions =
                GetListItemExpressionDefinitions(listItemTemplate, listName, groupDefinitions);
            // Process list items and build output text
            StringBuilder result = new StringBuilder();
            // Sub collections, groups, footers and expressions are each parsed once from the item
            // template before the row loop. Expressions are linked to the group block that
            // contains them.
            int index = 0;
            while (true)
            {
                // Without a forced count there is one row per list item; with one there are
                // exactly that many rows. A 3-item list forced to 5 gives rows 0 to 4, with rows 3
                // and 4 blank. The same list forced to 2 gives only the first two items.
                if (forceItemsCount <= 0 && index >= list.Count ||
                    forceItemsCount > 0 && index >= forceItemsCount)
                {
                    break;
                }
                // Current list item
                object current = null;
                // Rows past the end of the list keep current as null and render with empty field
                // values.
                if (index < list.Count)
                {
                    current = list[index];
                }
                // Build text for current list item based on list items template
                StringBuilder itemResult = new StringBuilder(listItemTemplate);
                // Process footer blocks
                foreach (MailMergeFooter footer in footerDefinitions)
                {
                    // if list item is last then leave footer as is
                    if (index != 0)
                    {
                        // Only the last item fills the footer, using that item's values. Every
                        // other item, including the first, and every padding row drops the block.
                        if (current != null && (index == list.Count - 1 || index == forceItemsCount - 1))
                        {
                            // Process last item
                            StringBuilder footerText = new StringBuilder(footer.Template);
                            // Footer and group blocks are filled before the general field loop. If
                            // that loop ran first, it would change their fields and their FullText
                            // would no longer match in itemResult. Here the indexer is called
                            // without the try/catch used further down, so a failing field in a
                            // footer propagates.
                            for (int z = 0; z < fields.Length; z++)
                            {
                                // Read value
                                object replacementValue = property.GetValue(current,
                                    new object[] { itemFieldIdentifiers[z] });
                                // Format text and insert value
                                footerText.Replace(fields[z],
                                    BuildReplacer(formats[z], replacementValue));
                            }
                            itemResult.Replace(footer.FullText, footerText.ToString());
                        }
                        else
                        {
                            itemResult.Replace(footer.FullText, string.Empty);
                        }
                    }
                    else
                    {
                        // Remove footer and leave main
                        itemResult.Replace(footer.FullText, string.Empty);
                    }
                }
                // Process grouping blocks
                foreach (MailMergeGroupBy groupping in groupDefinitions)
                {
                    // Load field value
                    object fieldValue = string.Empty;
                    // The group key is the item's value for the path before the first comma,
                    // formatted with the rest when present. For example, {{GroupBy
                    // Orders["Date,yyyy-MM"]}} groups by year-and-month text.
                    if (current != null)
                    {
                        string[] groupFieldParts = groupping.Field.Split(",".ToCharArray(), 2);
                        fieldValue = property.GetValue(current, new object[] { groupFieldParts[0] });
                        if (groupFieldParts.Length > 1)
                        {
                            fieldValue = BuildReplacer(groupFieldParts[1], fieldValue);
                        }
                    }
                    // Compare fields
                    if (index == 0 || current == null ||
                        groupping.FieldValue == null && fieldValue != null ||
                        groupping.FieldValue != null && fieldValue == null ||
                        (groupping.FieldValue != null && fieldValue != null &&
                        groupping.FieldValue.ToString() != fieldValue.ToString()))
                    {
                        // Copy template
                        StringBuilder groupData = new StringBuilder(groupping.Template);
                        // The header is written for the first row, for each padding row, and
                        // whenever the key's string form differs from the previous row's. Keys A,
                        // A, B show it on rows 0 and 2 only. The header template gets the row's
                        // field values, and padding rows get empty text.
                        for (int z = 0; z < fields.Length; z++)
                        {
                            // Read value
                            object replacementValue = string.Empty;
                            if (current != null)
                            {
                                replacementValue = property.GetValue(current,
                                    new object[] { itemFieldIdentifiers[z] });
                            }
                            // Format text and insert value
                            groupData.Replace(fields[z],
                                BuildReplacer(formats[z], replacementValue));
                        }
                        itemResult.Replace(groupping.FullText, groupData.ToString());
                    }
                    else
                    {
                        itemResult.Replace(groupping.FullText, string.Empty);
                    }
                    // The previous key is stored in the MailMergeGroupBy object.
                    // GetGroupByDefinitions creates that object anew for each expansion, so
                    // comparisons start fresh for every list and every sub collection call.
                    groupping.FieldValue = fieldValue;
                }
                
                {
                    // Expression placeholders such as {{Orders["Status"]=Open}} are simply removed
                    // from the row; their Field, Expression and GroupBy are not read here. Then
                    // {{Counter[Orders]}} becomes the row index padded to four characters ("   7"
                    // for row 7), and {{Counter1Base[Orders]}} becomes "   8".
                    string itemResultTemp = itemResult.ToString();
                    foreach (MailMergeListItemExpression expression in listItemExpressions)
                    {
                        if (itemResultTemp.IndexOf(expression.FullText) != -1)
                        {
                            itemResult.Replace(expression.FullText, string.Empty);
                        }
                    }

                    // Replace counter
                    itemResult.Replace(
                        ConvertToNativeFormat(string.Format("{{{{Counter[{0}]}}}}", listName)),
                        BuildReplacer("4", index));
                    // Replace counter starting from 1
                    itemResult.Replace(
                        ConvertToNativeFormat(string.Format("{{{{Counter1Base[{0}]}}}}", listName)),
                        BuildReplacer("4", index + 1));

                    // Replace all simple parameters in list item with values from current
                    for (int z = 0; z < fields.Length; z++)
                    {
                        // Read value
                        object replacementValue = string.Empty;
                        // Padding rows print empty text. An indexer exception arrives as
                        // TargetInvocationException and, like IndexOutOfRangeException, shows as
                        // !InvalidField! instead of stopping the merge. Other exceptions
                        // propagate.
                        if (current != null)
                        {
                            try
                            {
                                replacementValue = property.GetValue(current,
                                    new object[] { itemFieldIdentifiers[z] });
                            }
                            catch (TargetInvocationException)
                            {
                                replacementValue = "!InvalidField!";
                            }
                            catch (IndexOutOfRangeException)
                            {
                                replacementValue = "!InvalidField!";
                            }
                        }
                        // Format text and insert value
                        itemResult.Replace(fields[z], BuildReplacer(formats[z], replacementValue));
                    }

                    // Process sub report list items
                    foreach (MailMergeSubReport subReport in subReports)
                    {
                        // The sub collection's parameter is looked up by name in the merger's
                        // parameter list. If it or its evaluator is missing, the block stays in
                        // the row unchanged.
                        MailMergeParameter param = _mailMerger.Parameters[subReport.ParameterName];
                        if (param != null)
                        {
                            IMailMergeParameterEvaluator evaluator;
                            evaluator = _mailMerger.GetEvaluator(param.SourceType);
                            if (evaluator != null)
                            {
                                if (current != null)
                                {
                                    // The shared parameter object gets new arguments built from
                                    // the current row and is evaluated again for each row. Its
                                    // value is then expanded by a nested call with the sub
                                    // collection's own template, name and forced count. A value
                                    // that is not an IList makes that call return empty text.
                                    param.Arguments =
                                        BuildArguments(subReport, evaluator, listName, current, property);
                                    evaluator.Evaluate(param);
                                    // Replace subreport marker with subreport body
                                    itemResult.Replace(subReport.FullText,
                                        BuildListReplacer(param.Value as IList, param.Name, subReport.Template,
                                        subReport.ForceItemsCount));
                                }
                                else
                                {
                                    // Replace subreport marker with empty string
                                    itemResult.Replace(subReport.FullText, BuildReplacer(null, string.Empty));
                                }
                            }
                        }
                    }

                    // Remove page breaks
                    if (index == list.Count - 1 || index == forceItemsCount - 1)
                    {
                        // "\page" is the RTF page break control word. It is removed from the row
                        // at index list.Count - 1 and from the row at forceItemsCount - 1, so with
                        // 3 items forced to 5, rows 2 and 4 lose their page breaks. The text is
                        // matched literally, without ConvertToNativeFormat.
                        itemResult.Replace("\\page", "");
                    }

                    // Mark current item as processed
                    result.Append(itemResult);
                    index++;
                }
            }
            // Return result
            return result.ToString();
        }

        /// <summary>
        /// Gets first item of collection.
        /// </summary>
        /// <param name="list">Collection to use.</param>
        /// <returns>First item in the collection.</returns>
        private object GetListFirstItem(ICollection list)
        {
            // Returns the first enumerated element, or null for an empty collection.
            // BuildListReplacer calls it only after checking Count.
            foreach (object obj in list)
            {
                return obj;
            }
            return null;
        }

        /// <summary>
        /// Gets sub report definitions from the template.
        /// </summary>
        /// <param name="listItemTemplate">List item template.</param>
        /// <returns>Array of sub report definitions from supplied string.</returns>
        private MailMergeSubReport[] GetSubReportDefinitions(string listItemTemplate)
        {
            // Each {{SubCollection ...}} start is paired with the first {{EndSubCollection}} after
            // it, and scanning resumes at that end marker.
            ArrayList list = new ArrayList();
            int searchCursor = 0;
            while (true)
            {
                int subReportOffset =
                    listItemTemplate.IndexOf(ConvertToNativeFormat("{{SubCollection"), searchCursor);
                if (subReportOffset == -1)
                {
                    break;
                }
                int subReportEndOffset =
                    listItemTemplate.IndexOf(ConvertToNativeFormat("{{EndSubCollection}}"), subReportOffset);
                if (subReportEndOffset == -1)
                {
                    break;
                }
                int subReportStartEndOffset =
                    listItemTemplate.IndexOf(ConvertToNativeFormat("}}"), subReportOffset) +
                    ConvertToNativeFormat("}}").Length;
                // The start placeholder must close before the end marker. This check and the
                // others above end the whole scan instead of skipping one block, so later blocks
                // are not collected.
                if (subReportStartEndOffset > subReportEndOffset)
                {
                    break;
                }
                string subReportStart =
                    listItemTemplate.Substring(subReportOffset, subReportStartEndOffset - subReportOffset);
                // Worked example: {{SubCollection Lines,5,Orders["Id"]}} trims to
                // Lines,5,Orders["Id"]. It is split into at most three parts, so any further
                // commas stay inside the arguments.
                subReportStart = subReportStart.TrimStart(ConvertToNativeFormat("{{SubCollection").ToCharArray());
                subReportStart = subReportStart.TrimEnd(ConvertToNativeFormat("}}").ToCharArray());
                subReportStart = subReportStart.Trim();
                string[] subReportDetails = subReportStart.Split(",".ToCharArray(), 3);
                if (subReportDetails.Length < 2)
                {
                    break;
                }

                MailMergeSubReport sr = new MailMergeSubReport();
                sr.ParameterName = subReportDetails[0].Trim();
                // With three parts, the middle one is the forced row count and the last one the
                // arguments; with two parts there is no count. A count that is not a number leaves
                // ForceItemsCount at its default while the arguments are still kept.
                if (subReportDetails.Length == 3)
                {
                    sr.Arguments = subReportDetails[2].Trim();
                    try
                    {
                        sr.ForceItemsCount = Convert.ToInt32(subReportDetails[1].Trim());
                    } catch {}
                }
                else
                {
                    sr.Arguments = subReportDetails[1].Trim();
                }
                // Template is the text between the two markers. FullText includes both markers,
                // and is what BuildListReplacer replaces in each row.
                sr.Template =
                    listItemTemplate.Substring(subReportStartEndOffset, subReportEndOffset - subReportStartEndOffset);
                sr.FullText =
                    listItemTemplate.Substring(subReportOffset, subReportEndOffset +
                    ConvertToNativeFormat("{{EndSubCollection}}").Length - subReportOffset);
                list.Add(sr);
                searchCursor = subReportEndOffset;
            }
            return list.ToArray(typeof(MailMergeSubReport)) as MailMergeSubReport[];
        }

        /// <summary>
        /// Gets group definitions from the template.
        /// </summary>
        /// <param name="listItemTemplate">List item template.</param>
        /// <param name="listName">List name.</param>
        /// <returns>Array of group definitions from supplied string.</returns>
        private MailMergeGroupBy[] GetGroupByDefinitions(string listItemTemplate, string listName)
        {
            ArrayList list = new ArrayList();
            int searchCursor = 0;
            while (true)
            {
                // Group blocks run from {{GroupBy ...}} to the first {{EndGroupBy}} after it. A
                // start that does not name this list is skipped and the scan continues, while a
                // missing end marker or closing "}}" stops the scan.
                int groupByOffset =
                    listItemTemplate.IndexOf(ConvertToNativeFormat("{{GroupBy"), searchCursor);
                if (groupByOffset == -1)
                {
                    break;
                }
                int groupByEndOffset =
                    listItemTemplate.IndexOf(ConvertToNativeFormat("{{EndGroupBy}}"), groupByOffset);
                if (groupByEndOffset == -1)
                {
                    break;
                }
                int groupByStartEndOffset =
                    listItemTemplate.IndexOf(ConvertToNativeFormat("}}"), groupByOffset);
                if (groupByStartEndOffset == -1)
                {
                    break;
                }
                groupByStartEndOffset += ConvertToNativeFormat("}}").Length;
                if (groupByStartEndOffset > groupByEndOffset)
                {
                    break;
                }
                string groupStart =
                    listItemTemplate.Substring(groupByOffset, groupByStartEndOffset - groupByOffset);
                groupStart = groupStart.TrimStart(ConvertToNativeFormat("{{GroupBy").ToCharArray());
                groupStart = groupStart.TrimEnd(ConvertToNativeFormat("}}").ToCharArray());
                groupStart = groupStart.Trim();
                // The start is expected to read like Orders["Customer"]. The field is cut at the
                // prefix length from the beginning, the final character is dropped and trailing
                // quotes and brackets are trimmed. This gives Customer, or Date,yyyy-MM when a
                // format is included.
                if (groupStart.IndexOf(ConvertToNativeFormat(string.Format("{0}[\"", listName))) >= 0)
                {
                    int prefixLength = ConvertToNativeFormat(string.Format("{0}[\"", listName)).Length;
                    string fieldListName =
                        groupStart.Substring(prefixLength, groupStart.Length - prefixLength - 1);
                    fieldListName =
                        fieldListName.TrimEnd(ConvertToNativeFormat("\"]").ToCharArray());
                
                    MailMergeGroupBy gb = new MailMergeGroupBy();
                    gb.Field = fieldListName;
                    // Template is the header text between the markers. FullText is the whole block
                    // that each row replaces.
                    gb.Template =
                        listItemTemplate.Substring(groupByStartEndOffset, groupByEndOffset - groupByStartEndOffset);
                    gb.FullText =
                        listItemTemplate.Substring(groupByOffset, groupByEndOffset +
                        ConvertToNativeFormat("{{EndGroupBy}}").Length - groupByOffset);
                    list.Add(gb);
                }
                // Resuming at the end marker moves the next search past this block's header.
                searchCursor = groupByEndOffset;
            }
            return list.ToArray(typeof(MailMergeGroupBy)) as MailMergeGroupBy[];
        }

        /// <summary>
        /// Gets footer definitions from the template.
        /// </summary>
        /// <param name="listItemTemplate">List item template.</param>
        /// <param name="listName">List name.</param>
        /// <returns>Array of footer definitions from supplied string.</returns>
        private MailMergeFooter[] GetFooterDefinitions(string listItemTemplate, string listName)
        {
            ArrayList list = new ArrayList();
            int searchCursor = 0;
            while (true)
            {
                // Footer blocks run from {{Footer ...}} to the first {{EndFooter}} after it, and
                // the start only has to contain the list name somewhere. Unlike group blocks, a
                // footer that does not name this list stops the scan, so any footers after it are
                // ignored.
                int footerOffset = listItemTemplate.IndexOf(ConvertToNativeFormat("{{Footer"), searchCursor);
                if (footerOffset == -1)
                {
                    break;
                }
                int footerEndOffset =
                    listItemTemplate.IndexOf(ConvertToNativeFormat("{{EndFooter}}"), footerOffset);
                if (footerEndOffset == -1)
                {
                    break;
                }
                int footerStartEndOffset =
                    listItemTemplate.IndexOf(ConvertToNativeFormat("}}"), footerOffset);
                if (footerStartEndOffset == -1)
                {
                    break;
                }
                footerStartEndOffset += ConvertToNativeFormat("}}").Length;
                if (footerStartEndOffset > footerEndOffset)
                {
                    break;
                }
                string footerStart =
                    listItemTemplate.Substring(footerOffset, footerStartEndOffset - footerOffset);
                footerStart = footerStart.TrimStart(ConvertToNativeFormat("{{Footer").ToCharArray());
                footerStart = footerStart.TrimEnd(ConvertToNativeFormat("}}").ToCharArray());
                footerStart = footerStart.Trim();
                if (footerStart.IndexOf(ConvertToNativeFormat(string.Format("{0}", listName))) < 0)
                {
                    break;
                }
                
                // Only Template and FullText are filled; FieldValue stays unused here.
                MailMergeFooter f = new MailMergeFooter();
                f.Template =
                    listItemTemplate.Substring(footerStartEndOffset, footerEndOffset - footerStartEndOffset);
                f.FullText =
                    listItemTemplate.Substring(footerOffset, footerEndOffset +
                    ConvertToNativeFormat("{{EndFooter}}").Length - footerOffset);
                list.Add(f);
                searchCursor = footerEndOffset;
            }
            return list.ToArray(typeof(MailMergeFooter)) as MailMergeFooter[];
        }

        /// <summary>
        /// Gets list item expression definitions from the template.
        /// </summary>
        /// <param name="listItemTemplate">List item template.</param>
        /// <param name="listName">List name.</param>
        /// <param name="grouppings">Grouppings.</param>
        /// <returns>Array of list item definitions from supplied string.</returns>
        private MailMergeListItemExpression[] GetListItemExpressionDefinitions(
            string listItemTemplate, string listName, MailMergeGroupBy[] grouppings)
        {
            // Expressions have the form {{Orders["Status"]=Open}}. The scan finds each "\"]=",
            // walks back to the nearest [" and to the nearest {{Orders[" prefix, and checks that
            // they belong together. Any failed check ends the scan.
            ArrayList list = new ArrayList();
            int searchCursor = 0;
            while (true)
            {
                int endOfExpressionOffset =
                    listItemTemplate.IndexOf(ConvertToNativeFormat("\"]="), searchCursor);
                if (endOfExpressionOffset == -1)
                {
                    break;
                }
                endOfExpressionOffset += ConvertToNativeFormat("\"]=").Length;
                int beginOfFieldOffset =
                    listItemTemplate.LastIndexOf("[\"", endOfExpressionOffset);
                if (beginOfFieldOffset == -1)
                {
                    break;
                }
                int prefixIndex = listItemTemplate.LastIndexOf(ConvertToNativeFormat(
                    string.Format("{{{{{0}[\"", listName)), endOfExpressionOffset);
                // The prefix must end exactly where the [" starts: a prefix at 20 plus "{{Orders"
                // (8 characters) puts the [" at 28.
                if (prefixIndex == -1 || prefixIndex + ConvertToNativeFormat(
                    string.Format("{{{{{0}", listName)).Length != beginOfFieldOffset)
                {
                    break;
                }
                // The expression runs up to the first "}}" after the equals sign.
                int endOfPlaceholder =
                    listItemTemplate.IndexOf(ConvertToNativeFormat("}}"), endOfExpressionOffset);
                if (endOfPlaceholder == -1 || endOfExpressionOffset > endOfPlaceholder)
                {
                    break;
                }
                // From {{Orders["Status"]=Open}}, cutting the prefix and trimming quote, bracket
                // and equals characters gives the field Status, and the expression is Open.
                // FullText is the whole placeholder. An empty field name ends the scan.
                string fieldName = listItemTemplate.Substring(prefixIndex, endOfExpressionOffset - prefixIndex);
                fieldName = fieldName.Remove(0, ConvertToNativeFormat(string.Format("{{{{{0}[\"", listName)).Length);
                fieldName = fieldName.TrimEnd(ConvertToNativeFormat("\"]=").ToCharArray());
                fieldName = fieldName.Trim();
                if (fieldName.Length == 0)
                {
                    break;
                }

                MailMergeListItemExpression lix = new MailMergeListItemExpression();
                lix.Field = fieldName;
                lix.Expression = listItemTemplate.Substring(endOfExpressionOffset,
                    endOfPlaceholder - endOfExpressionOffset);
                lix.FullText = listItemTemplate.Substring(prefixIndex,
                    endOfPlaceholder + ConvertToNativeFormat("}}").Length - prefixIndex);
                list.Add(lix);

                // An expression is linked to the first group block whose full text contains it.
                if (grouppings != null && grouppings.Length > 0)
                {
                    for (int i = 0; i < grouppings.Length; i++)
                    {
                        // Position 0 is excluded, but a group's FullText cannot hold the
                        // expression there anyway, because it starts with the GroupBy marker.
                        if (grouppings[i].FullText.IndexOf(lix.FullText) > 0)
                        {
                            lix.GroupBy = grouppings[i].Field;
                            break;
                        }
                    }
                }

                // Resuming at the closing braces keeps the same placeholder from being found
                // twice.
                searchCursor = endOfPlaceholder;
            }
            return list.ToArray(typeof(MailMergeListItemExpression)) as
                MailMergeListItemExpression[];
        }

        /// <summary>
        /// Builds sub report arguments.
        /// </summary>
        /// <param name="subReport">Sub report instance.</param>
        /// <param name="evaluator">Evaluator instance.</param>
        /// <param name="listName">Collection path.</param>
        /// <param name="obj">Current list object.</param>
        /// <param name="propertyInfo">Property info of the current list object.</param>
        /// <returns>Arguments string for sub report (constructed).</returns>
        private string BuildArguments(MailMergeSubReport subReport, IMailMergeParameterEvaluator evaluator,
            string listName, object obj, PropertyInfo propertyInfo)
        {
            // Null or blank arguments yield empty text.
            if (subReport.Arguments == null || subReport.Arguments.Trim() == string.Empty)
            {
                return string.Empty;
            }

            string text = subReport.Arguments;
            
            // Replace field identifiers belonged to parameter
            string regexp = string.Format(GetSimpleListReplacerRegExString(),
                subReport.ParameterName);
            // The first pass replaces fields of the sub collection's own parameter, such as
            // Lines["OrderId"], with the evaluator's ConvertFieldToString of the field name. Both
            // passes match against the unchanged Arguments, but replace in the accumulating text.
            Regex regex = new Regex(regexp, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection mc = regex.Matches(subReport.Arguments);
            for (int j = 0; j < mc.Count; j++)
            {
                // Extract list item field using prefix
                string configFieldIdentifier = mc[j].Value;
                int prefixLength = ConvertToNativeFormat(string.Format("{0}[\"", subReport.ParameterName)).Length;
                // Cutting the prefix and the last character, then trimming quote and bracket
                // characters, turns Lines["OrderId"] into OrderId.
                string field =
                    configFieldIdentifier.Substring(prefixLength, configFieldIdentifier.Length - prefixLength - 1);
                field =
                    field.TrimEnd(ConvertToNativeFormat("\"]").ToCharArray());

                text = text.Replace(configFieldIdentifier, evaluator.ConvertFieldToString(field));
            }

            // Replace field identifiers belonged to collection
            regexp = string.Format(GetSimpleListReplacerRegExString(), listName);
            // The second pass replaces fields of the enclosing list, such as Orders["Id"], with
            // the evaluator's ConvertObjectToString of the current row's value.
            regex = new Regex(regexp, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            mc = regex.Matches(subReport.Arguments);
            for (int j = 0; j < mc.Count; j++)
            {
                // Extract list item field using prefix
                string configFieldIdentifier = mc[j].Value;
                int prefixLength = ConvertToNativeFormat(string.Format("{0}[\"", listName)).Length;
                string field =
                    configFieldIdentifier.Substring(prefixLength, configFieldIdentifier.Length - prefixLength - 1);
                field =
                    field.TrimEnd(ConvertToNativeFormat("\"]").ToCharArray());
                // Unlike the row fields in BuildListReplacer, an indexer failure here is not
                // caught and propagates out of the merge.
                object fieldValue = propertyInfo.GetValue(obj,
                    new object[] { field });
                text = text.Replace(configFieldIdentifier,
                    evaluator.ConvertObjectToString(fieldValue));
            }
            
            return text;
        }
        #endregion

        /// <summary>
        /// Gets or sets the source of the target. Used to get or set template data.
        /// </summary>
        public string Source
        {
            get
            {
                // Throws if no template has been set; SourceText is the variant that tolerates
                // null.
                return _source.ToString();
            }
            set
            {
                // Replacing the template does not touch an existing result; StartMerge must run
                // again to merge the new template.
                _source = new StringBuilder(value);
            }
        }

        /// <summary>
        /// Gets or sets the result of the merge.
        /// </summary>
        public string Result
        {
            get
            {
                // Valid only after StartMerge or the setter has created the result.
                return _result.ToString();
            }
            set
            {
                _result = new StringBuilder(value);
            }
        }

        /// <summary>
        /// Gets or sets mail merger used with target.
        /// </summary>
        public MailMerger MailMerger
        {
            get
            {
                return _mailMerger;
            }
            set
            {
                // Must be set before Merge handles string or collection parameters, since they
                // look up evaluators and sub collection parameters through it.
                _mailMerger = value;
            }
        }
    
        /// <summary>
        /// Gets list type and parameter name at index.
        /// </summary>
        /// <param name="sourcePlainText">Source plain text from merges source.</param>
        /// <param name="index">Index in source plain text.</param>
        /// <param name="listType">List type.</param>
        /// <param name="parameterName">Parameter name.</param>
        public void GetListAtIndex(string sourcePlainText,
            int index,
            ref MailMergeListType listType,
            ref string parameterName)
        {
            // Classifies the position index in the plain text as inside a collection block, inside
            // a sub collection block, or neither, and returns that block's parameter name. Start
            // markers are searched backward from index and end markers forward.
            listType = MailMergeListType.None;
            parameterName = string.Empty;
            // Find the nearest block declaration
            int collectionIndex = sourcePlainText.LastIndexOf("{{Collection", index);
            int subCollectionIndex = sourcePlainText.LastIndexOf("{{SubCollection", index);
            int endCollectionIndex = sourcePlainText.IndexOf("{{EndCollection}}", index);
            int endSubCollectionIndex = sourcePlainText.IndexOf("{{EndSubCollection}}", index);
            // No start marker at or before index gives None and an empty name.
            if (collectionIndex < 0 && subCollectionIndex < 0)
            {
                // No list found
                return;
            }
            // With only a sub collection start before index, the type is SubCollection when an
            // {{EndSubCollection}} follows index. The same rule applies to collections when only a
            // collection start exists.
            if (collectionIndex < 0)
            {
                if (endSubCollectionIndex > subCollectionIndex)
                {
                    // Detected sub collection list type
                    listType = MailMergeListType.SubCollection;
                }
            }
            if (subCollectionIndex < 0)
            {
                if (endCollectionIndex > collectionIndex)
                {
                    // Detected collection list type
                    listType = MailMergeListType.Collection;
                }
            }
            // When both kinds of start precede index, or the single-kind rule did not decide,
            // SubCollection is chosen if index lies after the sub collection start and no later
            // than the next end marker. Collection is chosen in every other case.
            if (listType == MailMergeListType.None)
            {
                // Detect between collection and sub collection
                if (index > collectionIndex && index < subCollectionIndex)
                {
                    // Detected collection list type
                    listType = MailMergeListType.Collection;
                }
                else if (index > subCollectionIndex && index <= endSubCollectionIndex)
                {
                    // Detected sub collection list type
                    listType = MailMergeListType.SubCollection;
                }
                else
                {
                    listType = MailMergeListType.Collection;
                }
            }
            if (listType == MailMergeListType.Collection)
            {
                // The name starts one character after the marker, skipping the separator, and runs
                // to the next "}". {{Collection Orders,10}} yields Orders,10, and the comma split
                // keeps Orders.
                int startIndex = collectionIndex + "{{Collection".Length + 1;
                int endIndex = sourcePlainText.IndexOf("}", startIndex);
                parameterName = sourcePlainText.Substring(startIndex, endIndex - startIndex);
                // Check for parameter has mask
                string[] parameterNameParts =
                    parameterName.Split(",".ToCharArray());
                if (parameterNameParts.Length > 0)
                {
                    parameterName = parameterNameParts[0];
                }
            }
            if (listType == MailMergeListType.SubCollection)
            {
                // Same extraction for sub collections: {{SubCollection Lines,5,Orders["Id"]}}
                // yields Lines.
                int startIndex = subCollectionIndex + "{{SubCollection".Length + 1;
                int endIndex = sourcePlainText.IndexOf("}", startIndex);
                parameterName = sourcePlainText.Substring(startIndex, endIndex - startIndex);
                // Check for parameter has mask
                string[] parameterNameParts =
                    parameterName.Split(",".ToCharArray());
                if (parameterNameParts.Length > 0)
                {
                    parameterName = parameterNameParts[0];
                }
            }
        }
    }
}
