/*
 * Lets a list serialize itself as one XML element: properties marked with XmlAttribute become
 * attributes of that element, and each item becomes a child element written by the list's
 * XmlSerializer. ReadXml reverses this by setting those properties from attributes, converting
 * strings through each property's TypeConverter, then deserializing consecutive child elements.
 * The attribute map is a static field shared by all lists of the same Titem, built by reflection
 * from the runtime type of the first instance made through the XmlSerializer constructor.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Quarizo
{
	/// <summary>
	/// Represents a list of objects that is serializable as XML
	/// </summary>
	/// <typeparam name="Titem">The type of the list items.  If the list contains multiple different types of items,
	/// this would be an abstract base class.</typeparam>
	public class XmlList<Titem> : List<Titem>, IXmlSerializable, IXmlNoNamespaceSchemaLocationUser
	{
		public static XmlQualifiedName GetXmlSchema(XmlSchemaSet xs)
		{
			return null;
		}

		/// <summary>
		/// Chains to the XmlSerializer constructor with a serializer for Titem and no extra types,
		/// so culture setup and the attribute map run there first.
		/// </summary>
		public XmlList()
			: this(GetXmlSerializer(typeof(Titem), null))
		{
			MirDefaultCulture.SetCulture();
			SkipItemsOfUnknownType = false;
		}

		public XmlList(IEnumerable<Titem> collection)
			: base(collection)
		{
			MirDefaultCulture.SetCulture();
		}

		public XmlList(XmlSerializer xs)
		{
			MirDefaultCulture.SetCulture();
			XmlSerializer = xs;
			if (xmlAttributes == null)
			{
				xmlAttributes = XmlAttributeMap.Create(GetType());
			}
		}

		[XmlAttribute("noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
		public string NoNamespaceSchemaLocation { get; set; }

		protected XmlSerializer XmlSerializer { get; set; }

		public override bool Equals(object obj)
		{
			var o = obj as XmlList<Titem>;
			if (o == null)
			{
				return false;
			}
			return CollectionUtils.CollectionsEqual(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		private static XmlSerializer GetXmlSerializer(Type type, Type[] extraTypes)
		{
			if (extraTypes == null)
			{
				return new XmlSerializer(type);
			}
			else
			{
				return new XmlSerializer(type, extraTypes);
			}
		}

		protected virtual bool CanReadItem(XmlReader reader)
		{
			return XmlSerializer.CanDeserialize(reader);
		}

		/// <summary>
		/// If true ReadXml will ignore types that it cannot deserialize
		/// </summary>
		public bool SkipItemsOfUnknownType { get; set; }

		public virtual XmlSchema GetSchema()
		{
			return null;
		}

		[DebuggerStepThrough]
		protected virtual object ReadItem(XmlReader reader)
		{
			return XmlSerializer.Deserialize(reader);
		}

		[DebuggerStepThrough]
		public virtual void ReadXml(XmlReader reader)
		{
			foreach (string attributeName in xmlAttributes.Keys)
			{
				var descriptor = xmlAttributes[attributeName];
				object val = reader.GetAttribute(attributeName);
				// A string attribute is converted only when the property cannot hold it directly:
				// for an int property, "5" fails the IsAssignableFrom test, the Int32 converter
				// accepts strings, and 5 is stored. A missing attribute gives null, which is still
				// passed to SetValue.
				if (val != null && !descriptor.PropertyType.IsAssignableFrom(val.GetType()) && descriptor.Converter.CanConvertFrom(val.GetType()))
				{
					val = descriptor.Converter.ConvertFrom(val);
				}
				descriptor.SetValue(this, val);
			}

			if (reader.IsStartElement())
			{
				reader.ReadStartElement();
			}

			// Advances node by node past whitespace and anything else the serializer rejects until
			// the first readable item, or stops at end of input.
			while (!CanReadItem(reader))
			{
				if (reader.EOF)
				{
					break;
				}
				reader.Read();
			}

			// Stops at the first node that is not a start element, normally the wrapper's end tag.
			while (!reader.EOF && reader.IsStartElement())
			{
				try
				{
					if (!CanReadItem(reader))
					{
						if (SkipItemsOfUnknownType)
						{
							reader.Skip();
							continue;
						}
						throw new InvalidOperationException(string.Format("Cannot read {1} item {0}", reader.Name, reader.ValueType));
					}
					var item = ReadItem(reader);
					this.Add((Titem)item);
				}
				catch (InvalidOperationException e)
				{
                    if (!SkipItemsOfUnknownType)
                    {
                        throw;
                    }
					// Only an item of an unknown type is skipped; other failures propagate.
					var inner = e.InnerException as InvalidOperationException;
					// The match relies on the inner exception's message text, so a failure with no
					// inner InvalidOperationException, or with different wording, is rethrown even
					// when skipping is enabled.
					if (inner != null && inner.Message.Contains("type was not recognized"))
					{
						reader.Skip(); // skip it
						continue;
					}
					throw;
				}
			}
			// Consumes the wrapper's closing tag so that the reader ends after this element.
			if (reader.NodeType == XmlNodeType.EndElement)
			{
				reader.ReadEndElement();
			}
		}

		public virtual void WriteXml(XmlWriter writer)
		{
			foreach (string attributeName in xmlAttributes.Keys)
			{
				var descriptor = xmlAttributes[attributeName];
				string attributeValue = string.Empty;
				object val = descriptor.GetValue(this);
				// DateTime values are written through XmlConvert in UTC, while other values go
				// through Convert.ToString, which turns null into an empty attribute.
				if (val is DateTime)
				{
					// customize it so we can set a standard format
					attributeValue = XmlConvert.ToString((DateTime)descriptor.GetValue(this), XmlDateTimeSerializationMode.Utc);
				}
				else
				{
					attributeValue = Convert.ToString(descriptor.GetValue(this));
				}
				writer.WriteAttributeString(attributeName, attributeValue);
			}
			// Only attributes and items are written here; the wrapper's start and end tags come
			// from the caller.
			foreach (var item in this)
			{
				XmlSerializer.Serialize(writer, item);
			}
		}

		private static XmlAttributeMap xmlAttributes;

		public class XmlAttributeMap : Dictionary<string, PropertyDescriptor>
		{
			/// <summary>
			/// Maps each XmlAttribute name to its property descriptor across all properties of
			/// componentType, NoNamespaceSchemaLocation included; if two properties share a name,
			/// the later one wins.
			/// </summary>
			public static XmlAttributeMap Create(Type componentType)
			{
				var map = new XmlAttributeMap();
				var properties = TypeDescriptor.GetProperties(componentType);
				for (int i = 0; i < properties.Count; i++)
				{
					PropertyDescriptor descriptor = properties[i];
					foreach (Attribute attribute in descriptor.Attributes)
					{
						var att = attribute as XmlAttributeAttribute;
						if (att != null)
						{
							map[att.AttributeName] = descriptor;
						}
					}
				}
				return map;
			}
		}
	}
}
