/*
 * Holds the metadata for one view field: its name, CLR type, display text, where it may appear
 * (DisplayContext) and search settings, mapped to XML attributes for XmlSerializer. String setters
 * trim input and raise PropertyChanging and PropertyChanged only when the trimmed value differs
 * from the stored one. FieldType is carried in XML through FieldTypeName as an assembly-qualified
 * name. The IDataErrorInfo indexer validates FieldName and FieldType on demand and records each
 * current error in the Errors dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Quarizo.Model
{
	[XmlRoot("ViewFieldDefinition")]
	public class ViewFieldDefinition : INotifyPropertyChanging, INotifyPropertyChanged, IDataErrorInfo
	{
		/*********************************************************/
		/**************************  Fields  *********************/
		/*********************************************************/
		#region Fields
		private string fieldName;
		private Type fieldType;
		private string displayName;
		private string displayType;
		private string displayContext;
		private string description;
		private string searchTerm;
		private string searchTermType;

		/// <summary>
		/// Keyed by property name; the indexer keeps at most one entry per property, the result of
		/// its latest validation.
		/// </summary>
		protected Dictionary<string, string> _errors = new Dictionary<string, string>();
		#endregion

		/*********************************************************/
		/*********************  Properties  **********************/
		/*********************************************************/
		#region Properties
		[XmlAttribute("FieldName")]
		public string FieldName
		{
			get
			{
				return fieldName;
			}

			set
			{
				// The comparison uses the trimmed value, so setting " Id " when "Id" is stored
				// raises no events; value must not be null because Trim is called on it.
				if (value.Trim() != this.fieldName)
				{
					this.OnPropertyChanging("FieldName");
					this.fieldName = value.Trim();
					this.OnPropertyChanged("FieldName");
				}
			}
		}

		/// <summary>
		/// An XmlAttribute can only hold a simple value, so XmlSerializer cannot map a Type-valued
		/// property this way; the type is written through FieldTypeName instead.
		/// </summary>
		[XmlIgnore]
		public Type FieldType
		{
			get
			{
				return fieldType;
			}

			set
			{
				if (value != this.fieldType)
				{
					this.OnPropertyChanging("FieldType");
					this.fieldType = value;
					this.OnPropertyChanged("FieldType");
				}
			}
		}

		[XmlAttribute("FieldType")]
		public string FieldTypeName
		{
			get
			{
				// Assembly-qualified so Type.GetType can resolve the type from another assembly
				// when the XML is read back.
				return this.FieldType == null ? null : this.FieldType.AssemblyQualifiedName;
			}

			set
			{
				// Empty or missing text clears the type; Type.GetType returns null for a name it
				// cannot resolve, so an unknown type also leaves FieldType null, and assigning
				// through FieldType makes the change events fire.
				this.FieldType = string.IsNullOrEmpty(value) ? null : Type.GetType(value);
			}
		}

		[XmlAttribute("DisplayName")]
		public string DisplayName
		{
			get
			{
				return displayName;
			}

			set
			{
				// Same trimmed comparison as FieldName; the remaining string setters follow this
				// pattern too.
				if (value.Trim() != this.displayName)
				{
					this.OnPropertyChanging("DisplayName");
					this.displayName = value.Trim();
					this.OnPropertyChanged("DisplayName");
				}
			}
		}

		[XmlAttribute("DisplayType")]
		public string DisplayType
		{
			get
			{
				return displayType;
			}

			set
			{
				if (value.Trim() != this.displayType)
				{
					this.OnPropertyChanging("DisplayType");
					this.displayType = value.Trim();
					this.OnPropertyChanged("DisplayType");
				}
			}
		}

		[XmlAttribute("DisplayContext")]
		public string DisplayContext
		{
			get
			{
				return displayContext;
			}

			set
			{
				if (value.Trim() != this.displayContext)
				{
					this.OnPropertyChanging("DisplayContext");
					this.displayContext = value.Trim();
					this.OnPropertyChanged("DisplayContext");
				}
			}
		}

		[XmlAttribute("Description")]
		public string Description
		{
			get
			{
				return description;
			}

			set
			{
				if (value.Trim() != this.description)
				{
					this.OnPropertyChanging("Description");
					this.description = value.Trim();
					this.OnPropertyChanged("Description");
				}
			}
		}
		[XmlAttribute("SearchTerm")]
		public string SearchTerm
		{
			get
			{
				return this.searchTerm;
			}
			set
			{
				if (value.Trim() != this.searchTerm)
				{
					this.OnPropertyChanging("SearchTerm");
					this.searchTerm = value.Trim();
					this.OnPropertyChanged("SearchTerm");
				}

			}
		}


		[XmlAttribute("SearchTermType")]
		public string SearchTermType
		{
			get
			{
				return this.searchTermType;
			}
			set
			{
				if (value.Trim() != this.searchTermType)
				{
					this.OnPropertyChanging("SearchTermType");
					this.searchTermType = value.Trim();
					this.OnPropertyChanged("SearchTermType");
				}
			}
		}

		[XmlIgnore]
		public bool IsForFilter
		{
			get
			{
				// Case-sensitive substring test: "SortFilter" and "Filter,Sort" both count,
				// "filter" does not, and a null or empty context gives false.
				if ((string.IsNullOrEmpty(this.DisplayContext) == false) && (this.DisplayContext.Contains("Filter")))
					return true;
				else
					return false;
			}
		}
		[XmlIgnore]
		public bool IsForSort
		{
			get
			{
				// Same rule as IsForFilter with "Sort"; ViewDefinition uses it to choose the
				// sortable fields of a view.
				if ((string.IsNullOrEmpty(this.DisplayContext) == false) && (this.DisplayContext.Contains("Sort")))
					return true;
				else
					return false;
			}
		}
		#endregion

		/*********************************************************/
		/*********************  Event Handling  ******************/
		/*********************************************************/
		#region Event Handling


		/// Property changing notification

		public event PropertyChangingEventHandler PropertyChanging;
		/// <summary>
		/// Same local-copy pattern as OnPropertyChanged below, so the null check and the invocation
		/// use one delegate.
		/// </summary>
		protected virtual void OnPropertyChanging(string property)
		{
			PropertyChangingEventHandler ev = this.PropertyChanging;
			if (ev != null)
			{
				ev(this, new PropertyChangingEventArgs(property));
			}
		}

		/// Property changed notification

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string property)
		{
			PropertyChangedEventHandler ev = this.PropertyChanged;
			if (ev != null)
			{
				ev(this, new PropertyChangedEventArgs(property));
			}
		}
		#endregion


		#region IDataErrorInfo members

		public string Error
		{
			// The object-level error is always empty; all validation happens per property through
			// the indexer.
			get { return string.Empty; }
		}

		public IDictionary<string, string> Errors
		{
			get { return _errors; }
		}

		public string this[string columnName]
		{
			get
			{
				string error = string.Empty;
				// The old entry is removed first so a property that is now valid leaves no stale
				// error, and the Add below cannot throw on a duplicate key.
				Errors.Remove(columnName);

				switch (columnName)
				{
					case "FieldName":
						if (string.IsNullOrEmpty(FieldName))
						{
							error = "FieldName can't be null";

						}
						break;
					case "FieldType":
						if (FieldType == null || string.IsNullOrEmpty(FieldType.ToString()))
						{
							error = "FieldType can't be null";
						}
						break;
					// Any other property name is not validated and yields an empty string.
					default:
						break;

				}
				if (!string.IsNullOrEmpty(error))
				{
					Errors.Add(columnName, error);
				}

				return error;
			}
		}
		#endregion
	}
}
