/*
 * Holds one saved browser form or login record as plain values. Each private field backs one
 * public property that stores and returns the value unchanged, with no validation or side effects.
 * Besides form field names and values, it carries login details such as host, realm and submit
 * URL. It also keeps the stored username and password values exactly as assigned, plus usage times
 * and a use count.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace Quarizo.Apollo {
	/// <summary>
	/// Apart from the format name, this uses the same XsdDataFormat arguments as
	/// FileDownloadHistoryItem, so the two item kinds share container, priority and membership
	/// settings.
	/// </summary>
	[
	XsdDataFormat("http://schemas.vendor.example/2010/09/", "mir.formhistory", ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
	public class FormHistoryItem: ItemBase {
		/// <summary>
		/// No field has an initializer. Strings and DateTime? values start as null, and TimesUsed
		/// starts at 0, until a setter runs.
		/// </summary>
		private string ProfileSource;
		private string BrowserNameSource;
		private string BrowserVersionSource;
		private string UsernameSource;
		private string FormTypeSource;
		private string FormFieldNameSource;
		private string FormFieldValueSource;
		private string UsernameFieldNameSource;
		private string PasswordFieldNameSource;
		private string HostNameSource;
		private string HttpRealmSource;
		private string FormSubmitURLSource;
		/// <summary>
		/// The label says this value may be encrypted, but no member records whether it is.
		/// EncryptionType is the only related field, and the class itself never reads it.
		/// </summary>
		private string UsernameFieldValueSource;
		/// <summary>
		/// The password text is kept as a string exactly as assigned. This class never encrypts,
		/// decrypts or checks it.
		/// </summary>
		private string EncryptedPasswordSource;
		private string EncryptionTypeSource;
		private DateTime? FirstUsedDateSource;
		private DateTime? LastUsedDateSource;
		private DateTime? CreationDateSource;
		/// <summary>
		/// As a plain int, TimesUsed reads 0 both when it was never set and when the count really
		/// is zero.
		/// </summary>
		private int TimesUsedSource;
		/// <summary>
		/// GuidSource is a string, not System.Guid, so any text is accepted. Inside this class the
		/// property named Guid takes precedence over the type name, so code here that needs the
		/// type must write System.Guid.
		/// </summary>
		private string GuidSource;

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
		[DisplayAttribute(SingularNoun = "Type")]
		[ReadOnly(true)]
		public string FormType {
			get => this.FormTypeSource;
			set => this.FormTypeSource = value;
		}
		[DisplayAttribute(SingularNoun = "Field Name")]
		[ReadOnly(true)]
		public string FormFieldName {
			get => this.FormFieldNameSource;
			set => this.FormFieldNameSource = value;
		}
		[DisplayAttribute(SingularNoun = "Field Value")]
		[ReadOnly(true)]
		public string FormFieldValue {
			get => this.FormFieldValueSource;
			set => this.FormFieldValueSource = value;
		}
		[DisplayAttribute(SingularNoun = "Username Field Name")]
		[ReadOnly(true)]
		public string UsernameFieldName {
			get => this.UsernameFieldNameSource;
			set => this.UsernameFieldNameSource = value;
		}
		[DisplayAttribute(SingularNoun = "Password Field Name")]
		[ReadOnly(true)]
		public string PasswordFieldName {
			get => this.PasswordFieldNameSource;
			set => this.PasswordFieldNameSource = value;
		}
		[DisplayAttribute(SingularNoun = "Hostname")]
		[ReadOnly(true)]
		public string HostName {
			get => this.HostNameSource;
			set => this.HostNameSource = value;
		}
		[DisplayAttribute(SingularNoun = "HTTP Realm")]
		[ReadOnly(true)]
		public string HttpRealm {
			get => this.HttpRealmSource;
			set => this.HttpRealmSource = value;
		}
		[DisplayAttribute(SingularNoun = "Submit URL")]
		[ReadOnly(true)]
		public string FormSubmitURL {
			get => this.FormSubmitURLSource;
			set => this.FormSubmitURLSource = value;
		}
		[DisplayAttribute(SingularNoun = "Username Field Value (Possibly Encrypted)")]
		[ReadOnly(true)]
		public string UsernameFieldValue {
			get => this.UsernameFieldValueSource;
			set => this.UsernameFieldValueSource = value;
		}
		[DisplayAttribute(SingularNoun = "Password Field Value (Encrypted)")]
		[ReadOnly(true)]
		public string EncryptedPassword {
			get => this.EncryptedPasswordSource;
			set => this.EncryptedPasswordSource = value;
		}
		[DisplayAttribute(SingularNoun = "Encryption Type")]
		[ReadOnly(true)]
		public string EncryptionType {
			get => this.EncryptionTypeSource;
			set => this.EncryptionTypeSource = value;
		}
		[DisplayAttribute(SingularNoun = "First Used")]
		[ReadOnly(true)]
		public DateTime? FirstUsedDate {
			get => this.FirstUsedDateSource;
			set => this.FirstUsedDateSource = value;
		}
		[DisplayAttribute(SingularNoun = "Last Used")]
		[ReadOnly(true)]
		public DateTime? LastUsedDate {
			get => this.LastUsedDateSource;
			set => this.LastUsedDateSource = value;
		}
		[DisplayAttribute(SingularNoun = "Created")]
		[ReadOnly(true)]
		public DateTime? CreationDate {
			get => this.CreationDateSource;
			set => this.CreationDateSource = value;
		}
		[DisplayAttribute(SingularNoun = "Number of Times Used")]
		[ReadOnly(true)]
		public int TimesUsed {
			get => this.TimesUsedSource;
			set => this.TimesUsedSource = value;
		}
		[DisplayAttribute(SingularNoun = "Encryption Application GUID")]
		[ReadOnly(true)]
		public string Guid {
			get => this.GuidSource;
			set => this.GuidSource = value;
		}
	}
}
