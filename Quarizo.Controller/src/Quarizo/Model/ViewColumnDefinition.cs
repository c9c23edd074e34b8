using System;
using System.Windows.Data;
using System.Windows;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarizo.Model
{
	/// <summary>
	/// Defines the individual columns in the MIR grid
	/// </summary>
	public class ViewColumnDefinition : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private string columnTemplate;
		private int size = 0;
		/// <summary>
		/// New columns start Hidden with size 0 and display index 0 until they are configured.
		/// </summary>
		private Visibility isVisible = Visibility.Hidden;
		private string fieldName;
		private string displayName;

		/// <summary>
		/// NonSerialized affects only binary serialization. XmlIgnore on the property keeps the
		/// converter out of the XML.
		/// </summary>
		[System.NonSerialized]
		private IValueConverter valueConverter;
		private string bindingPath = string.Empty;
		/// <summary>
		/// This is nullable, so the XML value can be left empty. A new column defaults to true.
		/// </summary>
		private Nullable<bool> userCanChangeVisible = true;
		private bool canUserSort = true;
		private int displayIndex = 0;
		private string description;
		/// <summary>
		/// Null means unsorted.
		/// </summary>
		private string sortOrder = null;

		/// <summary>
		/// Gets or sets the column template
		/// </summary>
		public string ColumnTemplate
		{
			get
			{
				return this.columnTemplate;
			}
			set
			{
				if (value != this.columnTemplate)
				{
					this.OnPropertyChanging("ColumnTemplate");
					this.columnTemplate = value;
					this.OnPropertyChanged("ColumnTemplate");
				}
			}
		}

		/// <summary>
		/// Gets or sets the initial size of a column
		/// </summary>
		public int Size
		{
			get
			{
				return this.size;
			}
			set
			{
				if (value != this.size)
				{
					this.OnPropertyChanging("Size");
					this.size = value;
					this.OnPropertyChanged("Size");
				}
			}
		}
		/// <summary>
		/// Gets or sets if the column is visible
		/// </summary>
		public Visibility IsVisible
		{
			get
			{
				return this.isVisible;
			}
			set
			{
				if (value != this.isVisible)
				{
					this.OnPropertyChanging("IsVisible");
					this.isVisible = value;
					this.OnPropertyChanged("IsVisible");
				}
			}
		}
		/// <summary>
		/// Gets or sets the data field that is bound to the column's values
		/// </summary>
		public string FieldName
		{
			get
			{
				return this.fieldName;
			}
			set
			{
				if (value != this.fieldName)
				{
					this.OnPropertyChanging("FieldName");
					this.fieldName = value;
					this.OnPropertyChanged("FieldName");
				}
			}
		}
		/// <summary>
		/// Gets or sets the display name of the column
		/// </summary>
		public string DisplayName
		{
			get
			{
				return this.displayName;
			}
			set
			{
				this.OnPropertyChanging("DisplayName");
				this.displayName = value;
				this.OnPropertyChanged("DisplayName");
			}
		}

		/// <summary>
		/// Gets or sets the converter used to display a more friendly value
		/// </summary>
        [XmlIgnore]
		public IValueConverter ValueConverter
		{
			get
			{
				return this.valueConverter;
			}
			set
			{
				this.OnPropertyChanging("ValueConverter");
				this.valueConverter = value;
				this.OnPropertyChanged("ValueConverter");
			}
		}
		/// <summary>
		/// Gets or sets the binding path
		/// </summary>
		public string BindingPath
		{
			get
			{
				return this.bindingPath;
			}
			set
			{
				this.OnPropertyChanging("BindingPath");
				this.bindingPath = value;
				this.OnPropertyChanged("BindingPath");
			}
		}
		/// <summary>
		/// Gets or sets if the user can change the visibility of the column via the column header context menu
		/// </summary>
		public Nullable<bool> UserCanChangeVisible
		{
			get
			{
				return this.userCanChangeVisible;
			}
			set
			{
				this.OnPropertyChanging("UserCanChangeVisible");
				this.userCanChangeVisible = value;
				this.OnPropertyChanged("UserCanChangeVisible");
			}
		}
		/// <summary>
		/// Gets or sets if the user can sort this column
		/// </summary>
		public bool CanUserSort
		{
			get
			{
				return this.canUserSort;
			}
			set
			{
				this.OnPropertyChanging("CanUserSort");
				this.canUserSort = value;
				this.OnPropertyChanged("CanUserSort");
			}
		}
		/// <summary>
		/// Gets or sets the DisplayIndex of the column. The DisplayIndex dictates the order of a column in the listview
		/// </summary>
		public int DisplayIndex
		{
			get
			{
				return this.displayIndex;
			}
			set
			{
				this.OnPropertyChanging("DisplayIndex");
				this.displayIndex = value;
				this.OnPropertyChanged("DisplayIndex");
			}
		}
		/// <summary>
		/// Gets or sets a column's description
		/// </summary>
		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.OnPropertyChanging("Description");
				this.description = value;
				this.OnPropertyChanged("Description");
			}
		}

		/// <summary>
		/// Gets or sets the sort order: A for ascending and D for descending
		/// </summary>
		public string SortOrder
		{
			get
			{
				return sortOrder;
			}
			set
			{
				// This setter raises no change notifications, so bound views will not update when
				// only the sort order changes.
				sortOrder = value;
			}
		}


		#region Event Handling


		/// Property changing notification
       
		public event PropertyChangingEventHandler PropertyChanging;  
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

		public override string ToString()
		{
			// The text shows the display name followed by the field name, for example
			// "ViewColumnDefintion: Time(EventTime)".
			return string.Format("ViewColumnDefintion: {0}({1})", this.DisplayName, this.FieldName);
		}
	}
}
