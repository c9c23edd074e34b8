/*
 * Declares the data formats the model assembly knows as static fields, created when the class is
 * first used, plus named preset lists kept in DataFormat.Sets and helpers that load or alias
 * schema-based formats. Field initializers run in textual order, then the static constructor. The
 * DiffRecognized and TimeLineRecognized presets are built on first read and found by key
 * afterwards. AliasByURI makes extra entries whose schema locations swap one string for another,
 * and LoadXsdDataFormats pulls the xsd-typed formats out of an assembly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Quarizo.Model;

using Quarizo.Properties;

using FirstResponse.Framework;

namespace Quarizo
{
	/// <summary>
	/// Data formats specific to the model assembly, along with preset format lists
	/// and discovery of XSD based data formats.
	/// </summary>
	public class ModelDataFormat : DataFormat
	{
		/// <summary>
		/// Must stay above SvnUri: static initializers run in textual order, and SvnUri formats
		/// this tag into the configured URI pattern, so moving it below would have SvnUri read it
		/// while still null.
		/// </summary>
		static readonly string SvnSchemasTag = Settings.Default.DataFormat_SvnSchemasTag;

		/// <summary>
		/// File path of the internal XSD/Schema URI base.
		/// </summary>
		public static readonly string SvnUri = string.Format( Settings.Default.DataFormat_SvnUriFormat, SvnSchemasTag );

		#region IDataFormatRegistryCache specific to the Quarizo.Model Assembly. ( Job, Document, Host, etc. )

		/// <summary>
		/// These three job formats are built from a name string rather than from a model type,
		/// unlike most fields below.
		/// </summary>
		public static readonly DataFormat JobWithAuditScript = new DataFormat( "job.audit" );
		public static readonly DataFormat JobWithAnalysisScript = new DataFormat( "job.analysis" );
        public static readonly DataFormat JobWithIndicatorScript = new DataFormat("job.indicator");
        /// <summary>
        /// FromType derives each format from the given model type; each call runs once, as the
        /// class is first used.
        /// </summary>
        public static readonly DataFormat AuditScript = DataFormat.FromType( typeof( AuditHostScriptCommand ) );
		public static readonly DataFormat AnalysisScript = DataFormat.FromType( typeof( AnalysisScriptCommand ) );
		public static readonly DataFormat IssueList = DataFormat.FromType( typeof( IssueList ) );
		public static readonly DataFormat Issue = DataFormat.FromType( typeof( Issue ) );
		/// <summary>
		/// Built from explicit strings, including the generic octet-stream MIME type for binary
		/// data, instead of from a type.
		/// </summary>
		public static readonly DataFormat MemoryDump = new DataFormat( "Memory Dump", "application/octet-stream", null, null, null, "mir.w32memory", null );
		public static readonly DataFormat Script = DataFormat.FromType( typeof( Script ) );
		public static readonly DataFormat BatchResult = DataFormat.FromType( typeof( BatchResult ) );
		public static readonly DataFormat Library = DataFormat.FromType( typeof( Library ) );
		public static readonly DataFormat Host = DataFormat.FromType( typeof( Host ) );
		public static readonly DataFormat Queue = DataFormat.FromType( typeof( Quarizo.Model.Queue ) );
		public static readonly DataFormat QueuedJob = DataFormat.FromType( typeof( QueuedJob ) );
        public static readonly DataFormat Indicator = DataFormat.FromType(typeof(Indicator));
		public static readonly DataFormat AnyDocument = DataFormat.FromType( typeof( Quarizo.Model.Document ) );
        public static readonly DataFormat Label = DataFormat.FromType(typeof(Quarizo.Model.LabelAttribute));
        public static readonly DataFormat Property = DataFormat.FromType(typeof(Quarizo.Model.PropertyAttribute));
        public static readonly DataFormat SearchFolder = DataFormat.FromType(typeof(Quarizo.Model.SearchFolder));
		public static readonly DataFormat Job = DataFormat.FromType( typeof( Job ) );
		public static readonly DataFormat ResultSet = DataFormat.FromType( typeof( ResultSet ) );
		public static readonly DataFormat AuditResult = DataFormat.FromType( typeof( AuditResult ) );
		public static readonly DataFormat AnalysisResult = DataFormat.FromType( typeof( AnalysisResult ) );
		public static readonly DataFormat LogEntry = DataFormat.FromType( typeof( LogEntry ) );
		public static readonly DataFormat AuditTrail = DataFormat.FromType( typeof( AuditTrail ) );

		/// <summary>
		/// Formats for item types of the Quarizo.Apollo namespace and, further down, for Atom feed
		/// and entry types.
		/// </summary>
		public static readonly DataFormat Hash = DataFormat.FromType( typeof( Quarizo.Apollo.HashItem ) );
		public static readonly DataFormat Timeline = DataFormat.FromType( typeof( Quarizo.Apollo.TimelineItem ) );

		public static readonly DataFormat TIPItem = DataFormat.FromType( typeof( Quarizo.Apollo.TIPItem ) );
		public static readonly DataFormat TIPResult = DataFormat.FromType( typeof( Quarizo.Apollo.TIPResult ) );

		public static readonly DataFormat AtomFeed = DataFormat.FromType( typeof( Quarizo.Web.Atom.Feed ) );
		public static readonly DataFormat AtomEntry = DataFormat.FromType( typeof( Quarizo.Web.Atom.Entry ) );

		/// <summary>
		/// Model resource types of different kinds collected in one array, in this fixed order.
		/// </summary>
		public static readonly Type[] HeterogeneousResourceTypes = new Type[] { typeof( Quarizo.Model.Host ),
		                                                                        typeof( Quarizo.Model.Document ),
		                                                                        typeof( Quarizo.Model.AuditResult ),
		                                                                        typeof( Quarizo.Model.Job ),
		                                                                        typeof( Quarizo.Model.AuditResult ),
		                                                                        typeof( Quarizo.Model.ResultSet ),
		                                                                        typeof( Quarizo.Model.AnalysisResult ) };

		#endregion

		public static void InitializeKnownMimeTypesFromDataFormatsDatabase()
		{
		}

		/// <summary>
		/// Builds aliases for formats whose schema, or whose noNamespaceSchemaLocation user data,
		/// contains currentString, with it replaced by legacyString. The priority goes to
		/// DataFormat.Alias together with a callback that returns null for any format that needs no
		/// alias.
		/// </summary>
		private static IEnumerable<DataFormat> AliasByURI(IEnumerable<DataFormat> dataFormats, int priority, string currentString, string legacyString)
		{
			return DataFormat.Alias(dataFormats, priority, df =>
			{
				// Formats without a schema never get an alias.
				if (df.Schema == null)
					return null;

				string noNamespaceSchemaLocation = null;
				// The entry is read only when UserData exists, so the noNamespaceSchemaLocation
				// branch below runs only for formats that have user data.
				if (df.UserData != null)
					noNamespaceSchemaLocation = df.UserData["noNamespaceSchemaLocation"] as string;

				bool newKey = false;
				// Changes go to the clone, so df keeps its own Schema.
				DataFormat newDataFormat = (DataFormat)df.Clone();
				if (df.Schema.Contains(currentString))
				{
					// Every occurrence is replaced; e.g. with currentString "current" and
					// legacyString "legacy", ".../current/job.xsd" becomes ".../legacy/job.xsd".
					newDataFormat.Schema = df.Schema.Replace(currentString, legacyString);
					newKey = true;
				}

				if (noNamespaceSchemaLocation != null && noNamespaceSchemaLocation.Contains(currentString))
				{
					newDataFormat.UserData.Update("noNamespaceSchemaLocation", noNamespaceSchemaLocation.Replace(currentString, legacyString));
					newKey = true;
				}

				// Neither location held currentString, so the clone is discarded and null is
				// returned for this format.
				if (!newKey)
					return null;

				return newDataFormat;
			});
		}

		/// <summary>
		/// Runs once, after all the static field initializers above, before the class is first
		/// used.
		/// </summary>
		static ModelDataFormat()
		{
			InitDataFormatRegistry();
		}

		private static void InitDataFormatRegistry()
		{
		}


		#region Preset Lists

		/// <summary>
		/// Unlike the two presets below, this one is not created on demand; it reads whatever
		/// DataFormat.Sets already holds under "ResultDataOnly".
		/// </summary>
		[Publish]
		public static DataFormatList ResultDataOnly
		{
			get
			{
				return DataFormat.Sets["ResultDataOnly"];
			}
		}

		[Publish]
		public static DataFormatList DiffRecognized
		{
			get
			{
				// The first read builds and stores the list; later reads find the key and skip the
				// build.
				if( !DataFormat.Sets.ContainsKey("DiffRecognized") )
				{
					InitializeDiffRecognized();
				}
				return DataFormat.Sets["DiffRecognized"];
			}
		}

		/// <summary>
		/// Stores 19 formats found by Apollo item type; calling it again assigns a freshly built
		/// list to the same key.
		/// </summary>
		protected static void InitializeDiffRecognized()
		{
			DataFormat.Sets["DiffRecognized"] = new DataFormatList( new[] { DataFormat.FindByType( typeof( Quarizo.Apollo.EventLogItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.FileItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.PortItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.ProcessItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.RegistryHiveItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.ServiceItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.RegistryItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.SystemInfoItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.TaskItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.DriverItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.UserItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.HookItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.DiskItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.ModuleItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.VolumeItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.UrlHistoryItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.CookieHistoryItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.FormHistoryItem ) ),
                                                                            DataFormat.FindByType( typeof( Quarizo.Apollo.FileDownloadHistoryItem ) ) } );

        }

		[Publish]
		public static DataFormatList TimeLineRecognized
		{
			get
			{
				// Same on-demand pattern as DiffRecognized: built on first read, then found by
				// key.
				if( !DataFormat.Sets.ContainsKey( "TimeLineRecognized" ) )
				{
					InitializeTimeLineRecognized();
				}
				return DataFormat.Sets["TimeLineRecognized"];
			}
		}

		protected static void InitializeTimeLineRecognized()
		{
			// Holds 11 formats, each also present in DiffRecognized; the port, registry hive,
			// service, driver, user, hook, disk and module items are left out.
			DataFormat.Sets["TimeLineRecognized"] = new DataFormatList( new[] { DataFormat.FindByType( typeof( Quarizo.Apollo.EventLogItem ) ),
                                                                                DataFormat.FindByType( typeof( Quarizo.Apollo.FileItem ) ),
                                                                                DataFormat.FindByType( typeof( Quarizo.Apollo.ProcessItem ) ),
                                                                                DataFormat.FindByType( typeof( Quarizo.Apollo.RegistryItem ) ),
                                                                                DataFormat.FindByType( typeof( Quarizo.Apollo.SystemInfoItem ) ),
                                                                                DataFormat.FindByType( typeof( Quarizo.Apollo.TaskItem ) ),
                                                                                DataFormat.FindByType( typeof( Quarizo.Apollo.VolumeItem ) ),
                                                                                DataFormat.FindByType( typeof( Quarizo.Apollo.UrlHistoryItem ) ),
                                                                                DataFormat.FindByType( typeof( Quarizo.Apollo.CookieHistoryItem ) ),
                                                                                DataFormat.FindByType( typeof( Quarizo.Apollo.FormHistoryItem ) ),
                                                                                DataFormat.FindByType( typeof( Quarizo.Apollo.FileDownloadHistoryItem ) ) } );
		}
		#endregion

		/// <summary>
		/// Loads all dataformats for schema assembly res collection with priority key base
		/// </summary>
		public static IEnumerable<DataFormat> LoadXsdDataFormats(int basePriority, string assemblyPath)
		{
			//load key-value pairs of all datatypes in use.
			return DataFormat.Sets.AddFromAssembly(assemblyPath, typeof(DataFormat).FullName,
									"Known", basePriority, df => df.SchemaType == "xsd");
		}

	}
}
