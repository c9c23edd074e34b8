using System;
using System.ComponentModel;

using System.Xml.Serialization;

namespace FirstResponse.Framework
{
	/// <summary>
	/// Base class for all Entities.
	/// </summary>
	public abstract class EntityBase : IEntity
	{
		/// <summary>
		/// Base location for schemas.
		/// </summary>
		public const string SchemaBase = "http://www.vendor.example/schemas/mfr/";
		/// <summary>
		/// Every new entity receives a fresh GUID and a UTC creation time. XML deserialization
		/// overwrites both through the uid and created attributes.
		/// </summary>
		private string entityId = Guid.NewGuid().ToString();
		private DateTime entityCreated = DateTime.UtcNow;

		/// <summary>
		/// Intializes a new instance of the EntityBase class
		/// </summary>
		public EntityBase()
		{
		}

		/// <summary>
		/// The id of the entity.
		/// </summary>
		[Browsable(false)]
		[XmlAttribute("uid")]
		public virtual string EntityId
		{
			get { return this.entityId; }
			set { this.entityId = value; }
		}

		/// <summary>
		/// Date entity was created.
		/// </summary>
		[ReadOnly(true)]
		[XmlAttribute("created")]
		public virtual DateTime EntityCreated
		{
			get { return this.entityCreated; }
			set { this.entityCreated = value; }
		}

		/// <summary>
		/// Gets the hash code for this EntityBase, which is the same as the hash
		/// code for the EntityId.
		/// </summary>
		/// <returns>Int represenation of hash code.</returns>
		public override int GetHashCode()
		{
			return entityId.GetHashCode();
		}

		/// <summary>
		/// Test whether the object is equal to the object passed in.
		/// Returns true if the object is the same object as passed in based
		/// on EntityId.
		/// </summary>
		/// <param name="obj">The object to compare against.</param>
		/// <returns>True if the object is equal.</returns>
		public override bool Equals( object obj )
		{
			EntityBase entity = obj as EntityBase;

			if ( null == entity )
				return false;

			return ( this.entityId == entity.entityId );
		}
	}
}
