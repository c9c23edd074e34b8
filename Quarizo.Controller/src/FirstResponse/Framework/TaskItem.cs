/*
 * Holds one scheduled task's fields as get/set properties over private fields, with no validation
 * or conversion in between. The XsdDataFormat attribute tags the class with the schema namespace,
 * the name "w32tasks" and the container name "TaskList". Most values are kept as strings.
 * ExitCode, the two idle-wait counts, Hidden, MaxRunTimeLimited, the two run times and MaxRunTime
 * are value types, so an unset instance reads 0, false, DateTime.MinValue or TimeSpan.Zero rather
 * than null.
 */
using System;

namespace FirstResponse.Framework
{
	/// <summary>
	/// Defines the schema for a task item.
	/// Derived from the Windows structure:
	///		http://msdn2.microsoft.com/en-us/library/bb649052.aspx
	/// </summary>
	[Quarizo.XsdDataFormat("http://www.vendor.example/schemas/mfr/", "w32tasks", ContainerName = "TaskList")]
	public class TaskItem : EntityBase
	{
		private string accountName;
		private string applicationName;
		private string comment;
		private string creator;
		/// <summary>
		/// An int, so a task that has never run cannot be told apart from one that exited with code
		/// 0 by this field alone.
		/// </summary>
		private int exitCode;
		/// <summary>
		/// Kept as free text rather than a flags enum, so any combination is stored exactly as
		/// supplied.
		/// </summary>
		private string flags;
		private bool hidden;
		/// <summary>
		/// Both idle-wait values are whole minutes held in an int, not a TimeSpan.
		/// </summary>
		private int idleWaitDeadlineMinutes;
		private int idleWaitMinutes;
		private TimeSpan maxRunTime;
		/// <summary>
		/// Stored separately from maxRunTime; nothing in this class links the two values.
		/// </summary>
		private bool maxRunTimeLimited;
		/// <summary>
		/// Unset DateTime fields hold DateTime.MinValue, which is also what gets serialized.
		/// </summary>
		private DateTime mostRecentRunTime;
		private string name;
		private DateTime nextRunTime;
		private string parameters;
		private string priority;
		private string status;
		private string workItemData;
		/// <summary>
		/// Triggers stay a single string, so any list of triggers must already be flattened by
		/// whoever sets it.
		/// </summary>
		private string triggers;
		private string workingDirectory;

		/// <summary>
		/// Unlike ProcessItem, this constructor does not name base() explicitly, so EntityBase's
		/// parameterless constructor still runs implicitly.
		/// </summary>
		public TaskItem() {}

		public string AccountName
		{
			get { return this.accountName; }
			set { this.accountName = value; }
		}

		public string ApplicationName
		{
			get { return this.applicationName; }
			set { this.applicationName = value; }
		}

		public string Comment
		{
			get { return this.comment; }
			set { this.comment = value; }
		}

		public string Creator
		{
			get { return this.creator; }
			set { this.creator = value; }
		}

		public int ExitCode
		{
			get { return this.exitCode; }
			set { this.exitCode = value; }
		}

		public string Flags
		{
			get { return this.flags; }
			set { this.flags = value; }
		}

		public bool Hidden
		{
			get { return this.hidden; }
			set { this.hidden = value; }
		}

		public int IdleWaitDeadlineMinutes
		{
			get { return this.idleWaitDeadlineMinutes; }
			set { this.idleWaitDeadlineMinutes = value; }
		}

		public int IdleWaitMinutes
		{
			get { return this.idleWaitMinutes; }
			set { this.idleWaitMinutes = value; }
		}

		/// <summary>
		/// A TimeSpan has no XML duration form of its own, so it is serialized through
		/// Quarizo.Duration.
		/// </summary>
		[System.Xml.Serialization.XmlElement(Type = typeof(Quarizo.Duration))]
		public TimeSpan MaxRunTime
		{
			get { return this.maxRunTime; }
			set { this.maxRunTime = value; }
		}

		public bool MaxRunTimeLimited
		{
			get { return this.maxRunTimeLimited; }
			set { this.maxRunTimeLimited = value; }
		}

		public DateTime MostRecentRunTime
		{
			get { return this.mostRecentRunTime; }
			set { this.mostRecentRunTime = value; }
		}

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public DateTime NextRunTime
		{
			get { return this.nextRunTime; }
			set { this.nextRunTime = value; }
		}

		public string Parameters
		{
			get { return this.parameters; }
			set { this.parameters = value; }
		}

		public string Priority
		{
			get { return this.priority; }
			set { this.priority = value; }
		}

		public string Status
		{
			get { return this.status; }
			set { this.status = value; }
		}

		public string WorkItemData
		{
			get { return this.workItemData; }
			set { this.workItemData = value; }
		}

		public string Triggers
		{
			get { return this.triggers; }
			set { this.triggers = value; }
		}

		public string WorkingDirectory
		{
			get { return this.workingDirectory; }
			set { this.workingDirectory = value; }
		}
	}
}
