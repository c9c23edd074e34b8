/*
 * Resource with a user-visible name that takes part in equality, hashing, display and updates from
 * a fetched copy. Rename, delete and move operations each check a CanX property first, and throw
 * ApplicationException when it is false. At this level renaming and library deletion are allowed,
 * while folder operations are not.
 */
namespace Quarizo.Model
{
	using System;
	using System.Xml;
	using System.Xml.Serialization;
	using System.ComponentModel;

	/// <summary>
	/// Represents a common type of resource with a local address...
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "resource")]
	public class NamedResource : Resource, IUserManaged
	{
		string name;
		[Browsable(false)]
		[Display(Context = "Target", SingularNoun = "Target Name", Priority = 3, Weight = 1)]
		[Display(Context = "ImmediatelyAvailable", SingularNoun = "Name", Priority = 1, Weight = 1)]
		[Display(Context = "ContentView", SingularNoun = "Name", Priority = 1, Weight = 1)]
		public override string DisplayName
		{
			// DisplayName is read-only here and always mirrors Name.
			get { return name; }
		}
		/// <summary>
		/// Copies the name only when the source is also a NamedResource; otherwise only the base
		/// update applies.
		/// </summary>
		public override void UpdateFrom(object result)
		{
			base.UpdateFrom(result);
			NamedResource r = result as NamedResource;
			if (r == null)
				return;
			name = r.name;
		}

		/// <summary>
		/// Required,
		/// </summary>
		[XmlAttribute(AttributeName = "name")]
		[RequiredForCommit]
		[Display(SingularNoun = "Name", Priority = 0, ColumnTypeString = "Quarizo.UI.ResourceImageTextBoxColumn,Quarizo.Foundation.UI")]
		[Browsable(true)]
		[ReadOnly(true), Category("Name")]
		public virtual string Name
		{
			get { return name; }
			// Raises NameChanging and NameChanged on every assignment, without comparing old and
			// new values.
			set
			{
				OnNameChanging();
				name = value;
				OnNameChanged();
			}
		}
		public event EventHandler NameChanged;
		protected virtual void OnNameChanged()
		{
			if (NameChanged != null)
				NameChanged(this, EventArgs.Empty);
		}
		public event EventHandler NameChanging;
		protected virtual void OnNameChanging()
		{
			if (NameChanging != null)
				NameChanging(this, EventArgs.Empty);
		}

		[Browsable(false)]
		public virtual bool CanRename
		{
			get { return true; }
		}
		/// <summary>
		/// Writes the field directly, so NameChanging and NameChanged are not raised, and then
		/// commits the change.
		/// </summary>
		public virtual void Rename(string dn)
		{
			name = dn;
			Commit();
		}

		[Browsable(false)]
		public virtual bool CanDeleteFromLibrary
		{
			get { return true; }
		}
		/// <summary>
		/// The doubled braces in the format make the message wrap this resource's ToString in
		/// literal braces.
		/// </summary>
		public virtual void DeleteFromLibrary()
		{
			if (!CanDeleteFromLibrary)
				throw new System.ApplicationException(
					string.Format("Cannot delete {{{0}}} from library",
								  this));
			Delete();
		}

		[Browsable(false)]
		public virtual bool CanDeleteFromFolder
		{
			get { return false; }
		}
		/// <summary>
		/// With CanDeleteFromFolder false at this level, calling this on a plain NamedResource
		/// always throws.
		/// </summary>
		public virtual void DeleteFromFolder()
		{
			if (!CanDeleteFromFolder)
				throw new System.ApplicationException(
					string.Format("Cannot delete {{{0}}} from folder",
								  this));
		}

		[Browsable(false)]
		public virtual bool CanMoveToFolder
		{
			get { return false; }
		}
		/// <summary>
		/// Like DeleteFromFolder, this always throws unless a subclass makes CanMoveToFolder true.
		/// </summary>
		public virtual void MoveToFolder(IFolder folder)
		{
			if (!CanMoveToFolder)
				throw new System.ApplicationException(
					string.Format("Cannot move {{{0}}} to a folder",
								  this));
		}

		/// <summary>
		/// "new" hides the base DataEquals. This version requires Equals plus matching MIME type,
		/// timestamps, author and updater, and returns false for any object that is not a
		/// NamedResource.
		/// </summary>
		public virtual new bool DataEquals(object obj)
		{
			NamedResource r = obj as NamedResource;
			if (r == null)
				return false;

			return this.Equals(r) &&
				this.MimeType == r.MimeType &&
				this.Created == r.Created &&
				this.Updated == r.Updated &&
				this.Author == r.Author &&
				this.Updater == r.Updater;
		}

		/// <summary>
		/// Requires base equality and equal names. object.Equals treats two null names as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			NamedResource r = obj as NamedResource;
			if (r == null)
				return false;
			bool ret = base.Equals(obj) &&
				object.Equals(this.name, r.name);
			return ret;
		}
		/// <summary>
		/// Combines the Address and name hashes with bitwise OR and returns 0 when both are null.
		/// </summary>
		public override int GetHashCode()
		{
			int ret = 0;
			if (Address != null)
				ret = Address.GetHashCode();
			if (name != null)
				ret |= name.GetHashCode();
			return ret;
		}

		public override string ToString()
		{
			// The noun comes from the type's DisplayAttribute, falling back to the type name, as
			// in NamedResource "x" [address] when ShowAddressInName is set.
			if (ShowAddressInName)
			{
				string s = DisplayAttribute.GetSingularNoun(this.GetType()) ?? this.GetType().Name;
				return string.Format("{0} \"{1}\" [{2}]",
					s,
					Name,
					Address);
			}
			else
			{
				return string.Format("{0} \"{1}\"",
					DisplayAttribute.GetSingularNoun(this.GetType()) ?? this.GetType().Name,
					Name);
			}
		}
	}
}
