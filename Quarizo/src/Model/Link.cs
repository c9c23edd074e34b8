namespace Quarizo.Model {
	using System;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Collections.Generic;
	using System.ComponentModel;

	///  <summary>
	/// The &lt;link/&gt;  element can appear as a child of entry, source,
	/// feed or category.The &lt;link/&gt;  element has a mandatory rel attribute
	/// which indicates the type of relationship between the element having
	/// the link as a child and the link's URL; at the current
	/// time the OpenIOC 1.1
	/// or 1.2 specification does not support any anticipated semantic values
	/// for rel.However the Atom specification and OpenSearch do provide support
	/// for rel values. 	 
	/// </summary>
	///  <remarks>
	/// The Atom 1.0 specification allows use of an href attribute. The OpenIOC
	/// 1.1 and 1.2 specifications do not currently allow href to appear as an
	/// attribute of &lt;link/&gt;; however the optional type attribute can be used
	/// to provide the MIME type of the indicator.
	/// 
	/// The Atom 1.0 specification allows use of a title attribute. The OpenIOC
	/// 1.1 and 1.2 specifications do not currently allow title to appear as an
	/// attribute of &lt;link/&gt;; however the &lt;description/&gt;  element can be used
	/// in the opposite way (to provide this element a human readable explanation
	/// of an indicator).
	/// 
	/// Note: if the &lt;link/&gt; element has no type attribute, a consumer of
	/// OpenIOC can still process its content as plain text. The type attribute
	/// for application/octet-stream is the same as "" (empty string), and is
	/// provided to allow a manually specified attribute value to override the
	/// calculated default from the consuming code.
	/// </remarks>
	[XmlRoot("link")]
	public class Link : Identity, ICloneable {
		private string relationship;
		[XmlAttribute("rel")]
		public string Relationship {
			get { return relationship; }
			set {
				// The Changing event fires before the field is assigned, so its handlers still
				// read the old value through the getter; Changed fires after assignment.
				this.OnRelationshipChanging();
				this.relationship = value;
				this.OnRelationshipChanged();
			}
		}
		public event EventHandler RelationshipChanged;
		protected virtual void OnRelationshipChanged() {
			// A null check on the event field means a setter with no subscribers only assigns the
			// field.
			if (null != RelationshipChanged)
				this.RelationshipChanged(this, EventArgs.Empty);
		}
		public event EventHandler RelationshipChanging;
		protected virtual void OnRelationshipChanging() {
			if (null != RelationshipChanging)
				this.RelationshipChanging(this, EventArgs.Empty);
		}
		
		private string title;
		[XmlAttribute("title")]
		public string Title {
			get { return title; }
			set {
				this.OnTitleChanging();
				this.title = value;
				this.OnTitleChanged();
			}
		}
		public event EventHandler TitleChanged;
		protected virtual void OnTitleChanged() {
			if (null != TitleChanged)
				this.TitleChanged(this, EventArgs.Empty);
		}
		public event EventHandler TitleChanging;
		protected virtual void OnTitleChanging() {
			if (null != TitleChanging)
				this.TitleChanging(this, EventArgs.Empty);
		}
		
		private string mimeType;
		[XmlAttribute("type")]
		public string MimeType {
			get { return mimeType; }
			set {
				this.OnMimeTypeChanging();
				this.mimeType = value;
				this.OnMimeTypeChanged();
			}
		}
		public event EventHandler MimeTypeChanged;
		protected virtual void OnMimeTypeChanged() {
			if (null != MimeTypeChanged)
				this.MimeTypeChanged(this, EventArgs.Empty);
		}
		public event EventHandler MimeTypeChanging;
		protected virtual void OnMimeTypeChanging() {
			if (null != MimeTypeChanging)
				this.MimeTypeChanging(this, EventArgs.Empty);
		}
		
		private string content;
		/// <summary>
		/// XmlText maps this property to the element's inner text rather than to an attribute, so
		/// the serialized form is &lt;link rel="..." type="..."&gt;content&lt;/link&gt;.
		/// </summary>
		[XmlText]
		public string Content {
			get { return content; }
			set {
				this.OnContentChanging();
				this.content = value;
				this.OnContentChanged();
			}
		}
		public event EventHandler ContentChanged;
		protected virtual void OnContentChanged() {
			if (null != ContentChanged)
				this.ContentChanged(this, EventArgs.Empty);
		}
		public event EventHandler ContentChanging;
		protected virtual void OnContentChanging() {
			if (null != ContentChanging)
				this.ContentChanging(this, EventArgs.Empty);
		}
		/// <summary>
		/// The copy is built through the public setters, so Changing and Changed fire on the new
		/// object, which has no handlers yet; handlers on this instance are not carried over.
		/// </summary>
		public object Clone() {
			Link copy = new Link();
			copy.Title = this.Title;
			// Address is set on the copy alongside the properties declared in this class.
			copy.Address = this.Address;
			copy.Content = this.Content;
			copy.MimeType = this.MimeType;
			copy.Relationship = this.Relationship;
			return copy;
		}
	}

	/// <summary>
	/// A list of links.
	/// 
	/// Because a link can have many different meanings via its rel attribute,
	/// a funcition to easily retrieve the link that has the rel selated
	/// symantic desired.
	/// </summary>
	[XmlRoot("linklist")]
	public class LinkList : BindingList<Link> {
		public LinkList() : base() {}
		public LinkList(IList<Link> list) : base(list) {}
		/// <summary>
		/// Returns the first link whose rel matches with ordinal string equality, or null if none
		/// does; a null rel matches a link with no rel set.
		/// </summary>
		public Link this[string rel] {
			get {
				foreach (Link link in this) {
					if (link.Relationship == rel)
						return link;
				}
				return null;
			}
		}
	}
}
