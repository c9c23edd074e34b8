/*
 * Holds one browser download record as plain values. Each private field backs one public property
 * whose getter and setter pass the value straight through, with no checks, conversion or side
 * effects. Beyond storage, the class adds only its base type ItemBase and the XsdDataFormat and
 * DisplayAttribute metadata on the class and each property.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace Quarizo.Apollo {
	/// <summary>
	/// These arguments match FormHistoryItem's declaration except for the format name, so a change
	/// meant for both item kinds has to be made in both places.
	/// </summary>
	[
	XsdDataFormat("http://schemas.vendor.example/2010/09/", "mir.filedownloadhistory", ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
	public class FileDownloadHistoryItem: ItemBase {
		/// <summary>
		/// No field has an initializer. Strings and nullable fields start as null, and the plain
		/// int fields start at 0, until a setter runs.
		/// </summary>
		private string ProfileSource;
		private string BrowserNameSource;
		private string BrowserVersionSource;
		private string UsernameSource;
		private string DownloadTypeSource;
		private string FileNameSource;
		private string SourceURLSource;
		private string TargetDirectorySource;
		private string TemporaryPathSource;
		private string ReferrerSource;
		private string FullHttpHeaderSource;
		private string MimeTypeSource;
		/// <summary>
		/// DateTime? lets a time stay unset as null rather than DateTime.MinValue. This class
		/// neither sets nor checks Kind, so each value keeps whatever Kind the caller gave it.
		/// </summary>
		private DateTime? StartDateSource;
		private DateTime? EndDateSource;
		private DateTime? LastModifiedDateSource;
		private DateTime? LastAccessedDateSource;
		private string StateSource;
		private int? BytesDownloadedSource;
		/// <summary>
		/// Unlike the nullable BytesDownloaded, MaxBytes and CacheHitCount are plain int. An item
		/// that never had them set reads 0, so a missing value cannot be told apart from a real
		/// zero.
		/// </summary>
		private int MaxBytesSource;
		/// <summary>
		/// AutoResume has three states: true, false, or null when no value was given.
		/// </summary>
		private bool? AutoResumeSource;
		private string CacheFlagsSource;
		private int CacheHitCountSource;
		private DateTime? LastCheckedDateSource;
		private DateTime? LastCacheSynchDateSource;

		/// <summary>
		/// ReadOnly(true) from System.ComponentModel only marks the property for designers and
		/// property grids. The public setter still works from code and is the only way this class
		/// offers to fill the value.
		/// </summary>
		[DisplayAttribute(SingularNoun = "Profile")]
		[ReadOnly(true)]
		public string Profile {
			get => this.ProfileSource;
			set => this.ProfileSource = value;
		}
		[DisplayAttribute(SingularNoun = "Browser Name")]
		[ReadOnly(true)]
		public string BrowserName {
			get => this.BrowserNameSource;
			set => this.BrowserNameSource = value;
		}
		[DisplayAttribute(SingularNoun = "Browser Version")]
		[ReadOnly(true)]
		public string BrowserVersion {
			get => this.BrowserVersionSource;
			set => this.BrowserVersionSource = value;
		}
		[DisplayAttribute(SingularNoun = "Username")]
		[ReadOnly(true)]
		public string Username {
			get => this.UsernameSource;
			set => this.UsernameSource = value;
		}
		[DisplayAttribute(SingularNoun = "Download Type")]
		[ReadOnly(true)]
		public string DownloadType {
			get => this.DownloadTypeSource;
			set => this.DownloadTypeSource = value;
		}
		[DisplayAttribute(SingularNoun = "Filename")]
		[ReadOnly(true)]
		public string FileName {
			get => this.FileNameSource;
			set => this.FileNameSource = value;
		}
		[DisplayAttribute(SingularNoun = "Source URL")]
		[ReadOnly(true)]
		public string SourceURL {
			get => this.SourceURLSource;
			set => this.SourceURLSource = value;
		}
		[DisplayAttribute(SingularNoun = "Target Directory")]
		[ReadOnly(true)]
		public string TargetDirectory {
			get => this.TargetDirectorySource;
			set => this.TargetDirectorySource = value;
		}
		[DisplayAttribute(SingularNoun = "Temporary Path")]
		[ReadOnly(true)]
		public string TemporaryPath {
			get => this.TemporaryPathSource;
			set => this.TemporaryPathSource = value;
		}
		[DisplayAttribute(SingularNoun = "Referrer")]
		[ReadOnly(true)]
		public string Referrer {
			get => this.ReferrerSource;
			set => this.ReferrerSource = value;
		}
		/// <summary>
		/// This is the only property here with two DisplayAttribute entries, a general one and one
		/// keyed "grid", and both set Hide = true. Any change to how this header is shown has to
		/// account for both entries.
		/// </summary>
		[DisplayAttribute(SingularNoun = "Full HTTP Header", Hide = true)]
		[DisplayAttribute("grid", Hide = true)]
		[ReadOnly(true)]
		public string FullHttpHeader {
			get => this.FullHttpHeaderSource;
			set => this.FullHttpHeaderSource = value;
		}
		[DisplayAttribute(SingularNoun = "Mime Type")]
		[ReadOnly(true)]
		public string MimeType {
			get => this.MimeTypeSource;
			set => this.MimeTypeSource = value;
		}
		[DisplayAttribute(SingularNoun = "Download Started")]
		[ReadOnly(true)]
		public DateTime? StartDate {
			get => this.StartDateSource;
			set => this.StartDateSource = value;
		}
		[DisplayAttribute(SingularNoun = "Download Finished")]
		[ReadOnly(true)]
		public DateTime? EndDate {
			get => this.EndDateSource;
			set => this.EndDateSource = value;
		}
		[DisplayAttribute(SingularNoun = "Last Modified")]
		[ReadOnly(true)]
		public DateTime? LastModifiedDate {
			get => this.LastModifiedDateSource;
			set => this.LastModifiedDateSource = value;
		}
		[DisplayAttribute(SingularNoun = "Last Accessed")]
		[ReadOnly(true)]
		public DateTime? LastAccessedDate {
			get => this.LastAccessedDateSource;
			set => this.LastAccessedDateSource = value;
		}
		[DisplayAttribute(SingularNoun = "State")]
		[ReadOnly(true)]
		public string State {
			get => this.StateSource;
			set => this.StateSource = value;
		}
		[DisplayAttribute(SingularNoun = "Bytes Downloaded")]
		[ReadOnly(true)]
		public int? BytesDownloaded {
			get => this.BytesDownloadedSource;
			set => this.BytesDownloadedSource = value;
		}
		/// <summary>
		/// The property name and its label differ here, as they also do for StartDate and EndDate.
		/// Renaming one does not change the other.
		/// </summary>
		[DisplayAttribute(SingularNoun = "File Size in Bytes")]
		[ReadOnly(true)]
		public int MaxBytes {
			get => this.MaxBytesSource;
			set => this.MaxBytesSource = value;
		}
		[DisplayAttribute(SingularNoun = "Can Auto-Resume")]
		[ReadOnly(true)]
		public bool? AutoResume {
			get => this.AutoResumeSource;
			set => this.AutoResumeSource = value;
		}
		[DisplayAttribute(SingularNoun = "Cache Flags")]
		[ReadOnly(true)]
		public string CacheFlags {
			get => this.CacheFlagsSource;
			set => this.CacheFlagsSource = value;
		}
		[DisplayAttribute(SingularNoun = "Cache Hits")]
		[ReadOnly(true)]
		public int CacheHitCount {
			get => this.CacheHitCountSource;
			set => this.CacheHitCountSource = value;
		}
		[DisplayAttribute(SingularNoun = "Last Checked")]
		[ReadOnly(true)]
		public DateTime? LastCheckedDate {
			get => this.LastCheckedDateSource;
			set => this.LastCheckedDateSource = value;
		}
		[DisplayAttribute(SingularNoun = "Last Synched Cache")]
		[ReadOnly(true)]
		public DateTime? LastCacheSynchDate {
			get => this.LastCacheSynchDateSource;
			set => this.LastCacheSynchDateSource = value;
		}
	}
}
