namespace BrireVel.Common.MailMerge
{
	/// <summary>
	/// Holding the parameters for a sub report
	/// </summary>
	public class MailMergeSubReport
	{
		#region Fields
		private string _parameterName = string.Empty;
		private string _arguments = string.Empty;
		private string _template = string.Empty;
		private string _fullText = string.Empty;
		/// <summary>
		/// -1 means no forced count; the found items are used as they are.
		/// </summary>
		private int _forceItemsCount = -1;
		#endregion

		#region Constructors
		public MailMergeSubReport()
		{
		}

		public MailMergeSubReport(string parameterName)
		{
			_parameterName = parameterName;
		}

		public MailMergeSubReport(string parameterName, string arguments)
		{
			_parameterName = parameterName;
			_arguments = arguments;
		}

		public MailMergeSubReport(string parameterName, string arguments, string template)
		{
			_parameterName = parameterName;
			_arguments = arguments;
			_template = template;
		}
		#endregion
		

		#region Public Properties
		/// <summary>
		/// Name of the parameter whose values feed this sub report.
		/// </summary>
		public string ParameterName
		{
			get { return _parameterName; }
			set { _parameterName = value; }
		}

		public string Arguments
		{
			get { return _arguments; }
			set { _arguments = value; }
		}

		public string Template
		{
			get { return _template; }
			set { _template = value; }
		}

		public string FullText
		{
			get { return _fullText; }
			set { _fullText = value; }
		}

		/// <summary>
		/// If this is set, it forces the found details to be send to the report in the case there are more or less than 
		/// the actual given number of items
		/// </summary>
		public int ForceItemsCount
		{
			get { return _forceItemsCount; }
			set { _forceItemsCount = value; }
		}
		#endregion
	}
}
