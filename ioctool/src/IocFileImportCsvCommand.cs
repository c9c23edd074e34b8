/*
 * Reads a delimited text file through OLE DB into a DataTable. Path, delimiter, header flag and
 * select and where clauses are set first through properties, and each setter raises
 * PropertyChanged. Run calls Import and stores either the filled table or the caught exception in
 * Result, then raises RunCompleted. The Exception property reads Result back, so callers tell
 * success from failure by checking it once RunCompleted fires.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;

using Quarizo;
using Quarizo.Model;
using System.Data;
using System.Data.OleDb;

namespace Quarizo
{
	public class IocFileImportCsvCommand : IIocFileImportCommand, INotifyPropertyChanged
	{
		private string _CsvDelimiter;
		private bool _FirstRowContainsColumnNames;
		private string _WhereClause;
		private string _SelectClause;
		private string _Path;
		private object _Result;

		public IocFileImportCsvCommand()
		{
			// Comma is the default delimiter, and Import maps it to the Comma type.
			CsvDelimiter = ",";
		}

		public string FilePattern { get { return "*.csv"; } }

		public string FileDescription { get { return "CSV File"; } }


		/// <summary>
		/// Picks Tab for "\t", Comma for "," and Custom for any other string, which is passed
		/// along; for example ";" becomes Custom. A null Path makes FileInfo throw, and Run stores
		/// that exception in Result.
		/// </summary>
		protected virtual DataTable Import()
		{
			FileInfo file = new FileInfo(Path);
			DataTable Tbl = null;
			ImportDelimitedFile importFile = new ImportDelimitedFile(
			CsvDelimiter == "\t" ?	ImportDelimitedFile.DelimiterType.Tab
			: (CsvDelimiter == "," ? ImportDelimitedFile.DelimiterType.Comma : ImportDelimitedFile.DelimiterType.Custom)
			, CsvDelimiter);

			// The settings are copied here, before the connection and command are created from the
			// importer.
			importFile.FirstRowContainsColumnNames = FirstRowContainsColumnNames;
			importFile.SelectClause = SelectClause;
			importFile.WhereClause = WhereClause;

			using (OleDbConnection conn = importFile.CreateConnection(file))
			{
				using (OleDbCommand cmd = importFile.CreateSelectCommand(file, conn))
				{
					using (var adapter = new OleDbDataAdapter(cmd))
					{
						Tbl = new DataTable();
						adapter.Fill(Tbl);
					}
				}
			}

			return Tbl;
		}

		
		public virtual string CsvDelimiter
		{
			get { return _CsvDelimiter; }
			set { _CsvDelimiter = value; OnPropertyChanged("CsvDelimiter"); }
		}

		public virtual bool FirstRowContainsColumnNames
		{
			get { return _FirstRowContainsColumnNames; }
			set { _FirstRowContainsColumnNames = value; OnPropertyChanged("FirstRowContainsColumnNames"); }
		}

		public virtual string WhereClause
		{
			get { return _WhereClause; }
			set { _WhereClause = value; OnPropertyChanged("WhereClause"); }
		}

		public virtual string SelectClause
		{
			get { return _SelectClause; }
			set { _SelectClause = value; OnPropertyChanged("SelectClause"); }
		}

		#region IIocFileImportCommand Members

		public virtual string Path
		{
			get { return _Path; }
			set { _Path = value; OnPropertyChanged("Path"); }
		}
		#endregion

		#region ICommand Members

		public void CheckRequirements()
		{
			
		}

		#endregion

		#region IRunnable Members

		public event EventHandler RunCompleted;

		/// <summary>
		/// Not null when Result holds an exception, which Run stores on failure; a DataTable result
		/// gives null.
		/// </summary>
		public Exception Exception
		{
			get { return (Result as Exception); }
		}

		public virtual object Result
		{
			get { return _Result; }
			set { _Result = value; OnPropertyChanged("Result"); }
		}

		/// <summary>
		/// Import failures do not leave this method: Result holds the table or the exception, and
		/// RunCompleted fires in both cases only after Result is set.
		/// </summary>
		public void Run()
		{
			try
			{
				this.Result = Import();
			}
			catch (Exception ex)
			{
				this.Result = ex;
			}

			// Copies the delegate to a local so a handler removed between the check and the call
			// cannot cause a null invocation.
			EventHandler handler = this.RunCompleted;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}
