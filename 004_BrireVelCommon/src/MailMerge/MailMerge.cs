using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace BrireVel.Common.MailMerge
{
	#region MailMergeGroupBy
	/// <summary>
	/// Internal class to hold data for reports generated with an end user template
	/// </summary>
	public class MailMergeGroupBy
	{
		object _fieldValue;
		string _field = string.Empty;
		string _template = string.Empty;
		string _fullText = string.Empty;

		public MailMergeGroupBy()
		{
		}

		public MailMergeGroupBy(string field)
		{
			_field = field;
		}

		public MailMergeGroupBy(string field, string template)
		{
			_field = field;
			_template = template;
		}

		public MailMergeGroupBy(string field, string template, string fullText)
		{
			_field = field;
			_template = template;
			_fullText = fullText;
		}

		public string Field
		{
			get { return _field; }
			set { _field = value; }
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

		public object FieldValue
		{
			get { return _fieldValue; }
			set { _fieldValue = value; }
		}
	}
	#endregion

	#region MailMergeListItemExpression

	/// <summary>
	/// Internal class for holding information about the values for the fields in the list part of the end user template when generating a report
	/// </summary>
	public class MailMergeListItemExpression
	{
		object _fieldValue;
		string _field = string.Empty;
		string _expression = string.Empty;
		string _fullText = string.Empty;
		string _groupBy;

		public MailMergeListItemExpression()
		{
		}

		public MailMergeListItemExpression(string field)
		{
			_field = field;
		}

		public MailMergeListItemExpression(string field, string template)
		{
			_field = field;
			_expression = template;
		}

		public MailMergeListItemExpression(string field, string template, string fullText)
		{
			_field = field;
			_expression = template;
			_fullText = fullText;
		}

		public string Field
		{
			get { return _field; }
			set { _field = value; }
		}

		public string Expression
		{
			get { return _expression; }
			set { _expression = value; }
		}

		public string FullText
		{
			get { return _fullText; }
			set { _fullText = value; }
		}

		public object FieldValue
		{
			get { return _fieldValue; }
			set { _fieldValue = value; }
		}

		public string GroupBy
		{
			get { return _groupBy; }
			set { _groupBy = value; }
		}
	}
	#endregion

	#region MailMergeParameter

	/// <summary>
	/// Maintains a parameter value and type for a report parameter with the same identifier to be used with MailMerge
	/// </summary>
	public class MailMergeParameter
	{
		string _name = string.Empty;
		string _typeName = typeof(string).ToString();
		string _sourceType = string.Empty;
		string _source = string.Empty;
		string _arguments = string.Empty;

		object _value;

		System.Data.PropertyCollection _extendedProperties;

		/// <summary>
		/// The default constructor
		/// </summary>
		public MailMergeParameter()
		{

		}

		/// <summary>
		/// The common constructor
		/// </summary>
		public MailMergeParameter(string name)
		{
			_name = name;
		}

		/// <summary>
		/// The common constructor
		/// </summary>
		public MailMergeParameter(string name, string typeName)
			: this(name)
		{
			_typeName = typeName;
		}

		/// <summary>
		/// The common constructor
		/// </summary>
		public MailMergeParameter(string name, string typeName, object value)
			: this(name, typeName)
		{
			_value = value;
		}

		/// <summary>
		/// Removes any value listed as linked to this parameter in the LinkedValues property
		/// </summary>
		public void ClearLinkedValues() 
		{
			if (_extendedProperties != null)
			{
				_extendedProperties.Clear();
				_extendedProperties = null;
			}
		}

		/// <summary>
		/// The parameter name
		/// </summary>
		public string Name
		{
			get 
			{ 
				return _name; 
			}
			set 
			{ 
				_name = value; 
			}
		}

		public string MergeName
		{
			get
			{
				// The doubled braces are format escapes, so a parameter named Total yields
				// "{{Total}}".
				return string.Format("{{{{{0}}}}}", _name);
			}
		}

		/// <summary>
		/// Gets a collection of properties that are linked with this value
		/// </summary>
		public PropertyCollection LinkedValues
		{
			get
			{
				// Created lazily, so ClearLinkedValues only has work to do once this getter has
				// been read.
				if (_extendedProperties == null)
				{
					_extendedProperties = new PropertyCollection();
				}
				return _extendedProperties;
			}
		}

		/// <summary>
		/// 'Collection ParamName'
		/// </summary>
		[Browsable(false)]
		public string ListMergerStart
		{
			// Yields "{{Collection Name" with no closing braces; the rest of the list tag follows
			// it in the template.
			get { return string.Format(@"{{{{Collection {0}", _name); }
		}

		/// <summary>
		/// '{{EndCollection}}'
		/// </summary>
		[Browsable(false)]
		public string ListMergerEnd
		{
			// Always the literal "{{EndCollection}}"; the doubled braces collapse during
			// formatting.
			get { return string.Format(@"{{{{EndCollection}}}}"); }
		}

		/// <summary>
		/// Type name is the cannonical name. The type will be used to convert any value into a string format before doing the replace
		/// </summary>
		public string TypeName
		{
			get { return _typeName; }
			set { _typeName = value; }
		}

		/// <summary>
		/// System.Type of the typeName property
		/// </summary>
		public Type Type
		{
			get { return Helper.GetType(_typeName); }
		}

		/// <summary>
		/// Eg: Leave empty if no source. Known source types: BaseTableView
		/// </summary>
		[Description("Eg: Leave empty if no source. Known source types: BaseTableView")]
		public string SourceType
		{
			get { return _sourceType; }
			set { _sourceType = value; }
		}

		/// <summary>
		/// Format for BaseTableView source type: TableName;Criteria;Sort;Level;LoadBlobs
		/// </summary>
		[Description("Format for BaseTableView source type: TableName;Criteria;Sort;Level;LoadBlobs\n\t Eg: VS_PatientHistory;Path[\"PatientID.ContactID.FirstName\"] = 'Emma';;5;;")]
		public string Source
		{
			get { return _source; }
			set { _source = value; }
		}

		/// <summary>
		/// The parameter value; setting it clears the linked values
		///	</summary>
		[Browsable(false)]
		public object Value
		{
			get { return _value; }
			set 
			{ 
				_value = value;
				ClearLinkedValues();
			}
		}

		/// <summary>
		/// Text value
		/// </summary>
		public string TextValue
		{
			// A null value comes back as null, not as an empty string.
			get 
			{ 
				if (_value != null)
				{
					return _value.ToString();
				}
				else
				{
					return _value as string;
				}
			}
			set
			{
				// Text that cannot be converted to Type is dropped silently, leaving the previous
				// value and its linked values in place.
				try
				{
					// Conversion goes through the type named by TypeName, so a TypeName that does
					// not resolve makes every assignment a no-op.
					_value = Convert.ChangeType(value, this.Type);
					ClearLinkedValues();
				}
				catch
				{
				}
			}
		}

		public string Arguments
		{
			get { return _arguments; }
			set { _arguments = value; }
		}
	}
	#endregion

	#region MailMerger
	/// <summary>
	/// Class for mail merges
	/// </summary>
	public class MailMerger : IDisposable
	{
		#region Fields
		private IMailMergeTarget _target;
		private MailMergeParameterCollection _parameters = new MailMergeParameterCollection();
		
		// store the evaluators that were registered to the merger, keyed by their parameter source type
		private Hashtable _evaluators = new Hashtable();
		#endregion

		#region Constructors
		/// <summary>
		/// Parameter less constructor
		/// </summary>
		public MailMerger()
		{
		}

		/// <summary>
		/// Constructor with a mailmerge target as it's only parameter
		/// </summary>
		/// <param name="target">IMailMergeTarget implementation that will receive this mailmerger's parameters</param>
		public MailMerger(IMailMergeTarget target)
			: this()
		{
			this.Target = target;
		}
		#endregion

		#region Implementation
		/// <summary>
		/// Disposes the target and every registered evaluator, so neither may be shared with
		/// another merger that outlives this one.
		/// </summary>
		protected virtual void Dispose(bool isDisposing)
		{
			// clean here anything that is needed
			if (isDisposing)
			{
				if (_parameters != null)
				{
					_parameters.Clear();
					_parameters = null;
				}

				if (_target != null)
				{
					_target.Dispose();
					_target = null;
				}

				if (_evaluators != null)
				{
					// call dispose on all evaluators as we no longer need to have them around
					foreach (IMailMergeParameterEvaluator eval in _evaluators.Values)
					{
						eval.Dispose();
					}
					_evaluators.Clear();
					_evaluators = null;
				}
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// This class can hold external resources, so it is required that called explicitly this method to dispose of all the internal information
		/// added to the merger
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		public void RegisterParameterEvaluator(IMailMergeParameterEvaluator evaluator)
		{
			// Only the first evaluator per source type is kept; registering a second one for the
			// same type is ignored, not replaced.
			if (!_evaluators.Contains(evaluator.ParameterSourceType))
			{
				_evaluators.Add(evaluator.ParameterSourceType, evaluator);
			}
		}

		/// <summary>
		/// Removal is by source type, so this also removes a different evaluator registered under
		/// the same type.
		/// </summary>
		public void UnregisterParameterEvaluator(IMailMergeParameterEvaluator evaluator)
		{
			if (_evaluators.Contains(evaluator.ParameterSourceType))
			{
				_evaluators.Remove(evaluator.ParameterSourceType);
			}
		}

		public IMailMergeParameterEvaluator GetEvaluator(string parameterSourceType)
		{
			// Null or empty source types never match an evaluator, which covers parameters with no
			// source.
			if (parameterSourceType != null && parameterSourceType != string.Empty)
			{
				if (_evaluators.Contains(parameterSourceType))
				{
					return _evaluators[parameterSourceType] as IMailMergeParameterEvaluator;
				}
			}
			return null;
		}

		/// <summary>
		/// Merges all parameters into the target
		/// </summary>
		public void Merge()
		{
			// Merging needs a target to read from and write to.
			if (_target == null)
			{
				throw new ArgumentNullException("_target");
			}

			// The target gets a back reference before StartMerge so it can reach the evaluators
			// and parameters during the merge.
			_target.MailMerger = this;

			_target.StartMerge();

			_target.MergeStringResources();

			foreach (MailMergeParameter item in _parameters)
			{
				// Arguments are reset before each parameter is merged, so values left over from an
				// earlier merge do not carry into this one.
				item.Arguments = string.Empty;
				_target.Merge(item);
			}

			// The embedded parameter template is removed only after every parameter has been
			// merged.
			_target.RemoveMailMergeTemplate();
		}
		#endregion

		#region Public Properties
		public MailMergeParameterCollection Parameters
		{
			get { return _parameters; }
		}

		/// <summary>
		/// The target that this object will use
		/// </summary>
		public IMailMergeTarget Target
		{
			get { return _target; }
			set
			{
				// Replacing the target discards all current parameters and reloads them from the
				// new target.
				_target = value;
				this.Parameters.Clear();

				// A null target or a failed read leaves the parameter list empty instead of
				// throwing.
				try
				{
					this.Parameters.AddRange(_target.ReadParameters());
				}
				catch {  }
			}
		}

		public System.Collections.ICollection RegisteredEvaluators
		{
			get { return _evaluators.Values; }
		}
		#endregion
	}
	#endregion
}
