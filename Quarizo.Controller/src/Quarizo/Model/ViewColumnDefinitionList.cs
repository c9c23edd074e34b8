/*
 * An observable list of column definitions with lookup by field name, a copy sorted by field name,
 * and a presence check. Lookup and the presence check treat letter case differently, as traced
 * below.
 */
using System;
using System.IO.Compression;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Schema;
using Microsoft.Win32;
using Quarizo.Apollo;


namespace Quarizo.Model
{
	public class ViewColumnDefinitionList : ObservableCollection<ViewColumnDefinition>
	{
		public ViewColumnDefinition this[ string name ]
		{
			get
			{
				return GetViewColumnDefinition( name );
			}
		}

		/// <summary>
		/// Narrows the list to names that are equal when case is ignored, then returns the first
		/// whose FieldName matches exactly; e.g. asking for "name" when only "Name" exists returns
		/// null. The indexer goes through this method.
		/// </summary>
		public ViewColumnDefinition GetViewColumnDefinition(string strColumnName)
		{
			ViewColumnDefinition returnValue = null;
			var viewColumns = from viewColumnDefinition in this
							  where viewColumnDefinition.FieldName.ToUpper().Equals(strColumnName.ToUpper())
							  select viewColumnDefinition;

			if (viewColumns == null)
				return null;

			int count = viewColumns.Count();

			if (count > 0)
			{
				foreach (ViewColumnDefinition viewColumnDefinition in viewColumns)
				{
					if (viewColumnDefinition.FieldName.Equals(strColumnName))
					{
						returnValue = viewColumnDefinition;
						break;
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Returns a new list holding the same definition objects, ordered by FieldName with the
		/// default string comparison; the original list keeps its order.
		/// </summary>
		public ViewColumnDefinitionList GetColumnDefinitionOrderByField()
		{
			IOrderedEnumerable<ViewColumnDefinition> viewColumns = from viewColumnDefinition in this
																   orderby viewColumnDefinition.FieldName
																   select viewColumnDefinition;

			ViewColumnDefinitionList list = null;
			if (viewColumns != null)
			{
				list = new ViewColumnDefinitionList();
				foreach (ViewColumnDefinition c in viewColumns)
				{
					list.Add(c);
				}
			}

			return list;
		}

		public bool IsColumnAvailable(string strColumnName)
		{
			bool returnValue = false;
			// A null or empty name counts as unavailable; otherwise a match that ignores case is
			// enough, so "name" finds "Name" here.
			if (!string.IsNullOrEmpty(strColumnName))
			{
				var viewColumns = from viewColumnDefinition in this
								  where viewColumnDefinition.FieldName.ToUpper().Equals(strColumnName.ToUpper())
								  select viewColumnDefinition.FieldName;

				if (viewColumns == null)
					return false;

				int count = viewColumns.Count();

				if (count > 0) returnValue = true;
			}
			return returnValue;
		}

	}
}
