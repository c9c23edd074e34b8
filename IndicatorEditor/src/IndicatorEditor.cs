/*
 * Loads and saves two XML documents through XmlSerializer: a catalog of terms (IndicatorTerms,
 * whose MIR element holds MirTerm entries) and indicator documents. Term text is treated as a path
 * whose first '/'-separated segment names a document type; GetDocuments, GetTermsOfDocumentType
 * and ApplyToIndicatorItem split it the same way. IndicatorHelper adds static helpers over
 * IndicatorOfCompromise: file and byte serialization through one shared serializer, link-based
 * references and groups, a text search over the serialized XML, and deep copies built field by
 * field.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System;
using System.Windows.Forms;
using Quarizo.Model;
using static Quarizo.Model.IocTest;

namespace IndicatorEditor
{
	#region IndicatorTerms
	public class IndicatorTerms
	{
        [XmlAttribute("created")]
        public string Created;

        [XmlAttribute("version")]
        public string Version;

        [XmlAttribute("itemSchemaLocation")]
        public string ItemSchemaLocation;

		[XmlElement("MIR")]
		public MirIndicatorTerms MIR;

		/// <summary>
		/// Returns null on any failure, whether a missing file or malformed XML, so callers must
		/// check the result rather than catch.
		/// </summary>
		public static IndicatorTerms FromFile(string path)
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(IndicatorTerms));
				FileStream fs = new FileStream(path, FileMode.Open);
				IndicatorTerms indicatorTerms = (IndicatorTerms)serializer.Deserialize(fs);
				fs.Close();
				return indicatorTerms;
			}
			catch (Exception)
			{
				return null;
			}

		}

		/// <summary>
		/// FileMode.Create overwrites an existing file; any error is reported only as false.
		/// </summary>
		public bool SaveAs(string path)
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(IndicatorTerms));
				FileStream fs = new FileStream(path, FileMode.Create);
				serializer.Serialize(fs, this);
				fs.Close();
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Falls back to the term itself when no entry matches, so the caller always gets something
		/// to display; the first matching entry wins.
		/// </summary>
		public string LookupTitleFromTerm(string term)
		{
			foreach (MirTerm t in MIR.Terms)
				if (t.Text == term)
					return t.Title;

			return term;
		}

		/// <summary>
		/// Reverse of the title lookup: unknown titles come back unchanged.
		/// </summary>
		public string LookupTermFromTitle(string title)
		{
			foreach (MirTerm t in MIR.Terms)
				if (t.Title == title)
					return t.Text;

			return title;
		}

		/// <summary>
		/// Collects the first path segment of each term, each once, in the order first seen; for
		/// terms "A/x", "A/y" and "B/z" the result is ["A", "B"], and a term without '/' counts as
		/// its own document.
		/// </summary>
		public string[] GetDocuments()
		{
			List<string> docs = new List<string>();
			foreach (MirTerm t in MIR.Terms)
			{
				string doc = t.Text.Split(new char[] { '/' })[0];
				if (!docs.Contains(doc))
					docs.Add(doc);
			}
			return docs.ToArray();
		}

		/// <summary>
		/// Uses the same first-segment rule as GetDocuments, so every name it returns selects at
		/// least one term here.
		/// </summary>
		public MirTerm[] GetTermsOfDocumentType(string doc)
		{
			List<MirTerm> terms = new List<MirTerm>();
			foreach (MirTerm t in MIR.Terms)
			{
				string d = t.Text.Split(new char[] { '/' })[0];
				if (d == doc)
					terms.Add(t);
			}
			return terms.ToArray();
		}

		/// <summary>
		/// Unlike the title lookups, returns null when nothing matches.
		/// </summary>
		public MirTerm GetTermFromTermString(string term)
		{
			foreach (MirTerm mt in MIR.Terms)
				if (mt.Text == term)
					return mt;
			return null;
		}
	}
	#endregion

	#region MirIndicatorTerms
	public class MirIndicatorTerms
	{
		[XmlElement("Term")]
		public MirTerm[] Terms;
	}
	#endregion

	#region MirTerm
	public class MirTerm
	{
		[XmlAttribute("type")]
		public string Type;

		[XmlAttribute("title")]
		public string Title;

        [XmlAttribute("context")]
        public string Context;

		[XmlText]
		public string Text;

		/// <summary>
		/// Rebuilds both parts of the item from this term. Only the old content value survives; its
		/// type, and the whole context, are replaced. For a term "A/x" with context "c", the item
		/// gets SearchTerm "A/x", Context.Type "c" and Document "A".
		/// </summary>
		public void ApplyToIndicatorItem(IocIndicator.IndicatorItem item)
		{
			IocIndicator.IndicatorItem.IndicatorItemContent content = item.Content;
			item.Content = new IocIndicator.IndicatorItem.IndicatorItemContent();
			item.Content.Type = Type;
			if (content != null)
			{
				// Keeps the value already entered when the item's term changes, or leaves it empty
				// for an item that had no content.
				item.Content.Content = content.Content;
			}
			item.Context = new IocIndicator.IndicatorItem.IndicatorItemContext();
			item.Context.SearchTerm = Text;
			item.Context.Type = Context;
			item.Context.Document = Text.Split(new char[] { '/' })[0];
		}
	}
	#endregion

	public static class IndicatorHelper
	{
		/// <summary>
		/// Current UTC time cut to whole seconds; the new DateTime has Kind Unspecified, not Utc.
		/// </summary>
		public static DateTime GetNow()
		{
			DateTime utcdt = DateTime.UtcNow;
			DateTime dt = new DateTime(utcdt.Year, utcdt.Month, utcdt.Day, utcdt.Hour, utcdt.Minute, utcdt.Second);
			return dt;
		}

		/// <summary>
		/// Adds a link only if no link with the same relationship and content exists, so repeated
		/// calls leave a single entry.
		/// </summary>
		public static void AddReference(IndicatorOfCompromise ioc, string type, string value)
		{
			foreach (Link l in ioc.Links)
			{
				if (l.Relationship.Equals(type) && l.Content.Equals(value))
				{
					return;
				}
			}

			Link link = new Link();
			link.Content = value;
			link.Relationship = type;
			ioc.Links.Add(link);
		}

		/// <summary>
		/// Removes just the first link matching the group name, then stops the loop.
		/// </summary>
		public static void RemoveGroup(IndicatorOfCompromise ioc, string name)
		{
			foreach (Link l in ioc.Links)
			{
				if (l.Relationship.Equals(Group.GroupType) && l.Content.Equals(name))
				{
					ioc.Links.Remove(l);
					break;
				}
			}
		}

		/// <summary>
		/// A missing link list gives an empty result, and links without a relationship are skipped;
		/// duplicates are returned as stored.
		/// </summary>
		public static List<string> GetGroups(IndicatorOfCompromise ioc)
		{
			List<string> groups = new List<string>();
			if (ioc.Links != null)
			{
				foreach (Link l in ioc.Links)
				{
					if (l.Relationship != null && l.Relationship.Equals(Group.GroupType))
						groups.Add(l.Content);
				}
			}
			return groups;
		}

		/// <summary>
		/// Null on any read or parse failure; the finally block closes the stream on both paths.
		/// </summary>
		public static IndicatorOfCompromise FromFile(string Path)
		{
			IndicatorOfCompromise ioc = null;
			FileStream fs = null;
			try
			{
				fs = new FileStream(Path, FileMode.Open);
				ioc = (IndicatorOfCompromise)serializer.Deserialize(fs);
			}
			catch (Exception)
			{
				ioc = null;
			}
			finally
			{
				if (fs != null)
					fs.Close();
			}
			return ioc;
		}

		/// <summary>
		/// Serializes through ToBytes, so the file gets the same indented, BOM-less UTF-8 layout;
		/// an existing file is truncated first.
		/// </summary>
		public static bool ToFile(IndicatorOfCompromise ioc, string Path)
		{
			FileStream fs = null;
			try
			{
				fs = new FileStream(Path, FileMode.Create);
				byte[] bytes = IndicatorHelper.ToBytes(ioc);
				fs.Write(bytes, 0, bytes.Length);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				if (fs != null)
					fs.Close();
			}
		}

		/// <summary>
		/// Shared by FromFile, ToBytes and ToXmlString, so all of them read and write the same XML
		/// shape.
		/// </summary>
		private static XmlSerializer serializer = new XmlSerializer(typeof(IndicatorOfCompromise));

		#region ToBytes
		/// <summary>
		/// Indented XML with two-space indentation, encoded as UTF-8 without a byte order mark.
		/// </summary>
		public static byte[] ToBytes(IndicatorOfCompromise ioc)
		{
			MemoryStream memoryStream = new MemoryStream();
			XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, new UTF8Encoding(false));
			xmlTextWriter.Formatting = Formatting.Indented;
			xmlTextWriter.IndentChar = ' ';
			xmlTextWriter.Indentation = 2;
			serializer.Serialize(xmlTextWriter, ioc);
			memoryStream.Position = 0;

			return memoryStream.ToArray();
		}

		/// <summary>
		/// Searches the whole serialized XML, lower-cased on both sides, so a keyword matches
		/// element and attribute names as well as values.
		/// </summary>
		public static bool IocContainsString(IndicatorOfCompromise ioc, string keyword)
		{
			byte[] bytes = IndicatorHelper.ToBytes(ioc);
			string content = Encoding.UTF8.GetString(bytes).ToLower();
			return content.Contains(keyword.ToLower());
		}
		#endregion

		#region ToXmlString
		/// <summary>
		/// Unlike ToBytes, writes the XML without indentation, then reads the stream back as one
		/// string.
		/// </summary>
		public static string ToXmlString(IndicatorOfCompromise ioc)
		{
			MemoryStream memoryStream = new MemoryStream();
			XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
			serializer.Serialize(xmlTextWriter, ioc);
			memoryStream.Position = 0;

			return new StreamReader(memoryStream).ReadToEnd();
		}
		#endregion

		/// <summary>
		/// Prints every detail of an unrecognized XML node to the console.
		/// </summary>
		static void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
		{
			Console.WriteLine("UnknownNode Name: " + e.Name);
			Console.WriteLine("UnknownNode LocalName: " + e.LocalName);
			Console.WriteLine("UnknownNode Namespace URI: " + e.NamespaceURI);
			Console.WriteLine("UnknownNode Text: " + e.Text);
			object o = e.ObjectBeingDeserialized;
			Console.WriteLine("Object being deserialized " + o.ToString());
			XmlNodeType t = e.NodeType;
			Console.WriteLine(t);
		}

		/// <summary>
		/// Copies the header fields straight across, but duplicates only the first definition and
		/// expects at least one; each link is rebuilt from its four fields into a new list.
		/// </summary>
		public static IndicatorOfCompromise DuplicateIOC(IndicatorOfCompromise ioc)
		{
			IndicatorOfCompromise iocNew = new IndicatorOfCompromise();
            iocNew.Author = ioc.Author;
            iocNew.AuthoredDate = ioc.AuthoredDate;
            iocNew.LastModified = ioc.LastModified;
            iocNew.Description = ioc.Description;
            iocNew.ShortDescription = ioc.ShortDescription;
            iocNew.Keywords = ioc.Keywords;
            iocNew.Id = ioc.Id;
            iocNew.Definition = new List<IocIndicator>();
            iocNew.Definition.Add( DuplicateIocIndicator(ioc.Definition[0]) );
			iocNew.Links = new LinkList();
			foreach (Link l in ioc.Links)
			{
				Link linkNew = new Link();
				linkNew.Address = l.Address;
				linkNew.Content = l.Content;
				linkNew.Relationship = l.Relationship;
				linkNew.Title = l.Title;
				iocNew.Links.Add(linkNew);
			}
			return iocNew;
		}

		/// <summary>
		/// Copies one indicator and, through recursion, its whole subtree of child indicators in
		/// their original order, with new lists at every level.
		/// </summary>
		public static IocIndicator DuplicateIocIndicator(IocIndicator iocIndicator)
		{
            IocIndicator iocIndicatorNew = new IocIndicator();
            iocIndicatorNew.UniqueIdentity = iocIndicator.UniqueIdentity;
            iocIndicatorNew.Operator = iocIndicator.Operator;
			iocIndicatorNew.IndicatorItems = new List<IocIndicator.IndicatorItem>();
            foreach (IocIndicator.IndicatorItem item in iocIndicator.IndicatorItems)
			{
                IocIndicator.IndicatorItem newItem = DuplicateIndicatorItem(item);
                iocIndicatorNew.IndicatorItems.Add(newItem);
			}

            iocIndicatorNew.IocIndicators = new List<IocIndicator>();                                            
            foreach (IocIndicator childIndicator in iocIndicator.IocIndicators)
            {
                iocIndicatorNew.IocIndicators.Add(DuplicateIocIndicator(childIndicator));
            }          
			return iocIndicatorNew;
			
		}

        /// <summary>
        /// Builds fresh content, context and parameter objects, so edits to the copy leave the
        /// source item untouched; expects content, context and parameters to be present.
        /// </summary>
        public static IocIndicator.IndicatorItem DuplicateIndicatorItem(IocIndicator.IndicatorItem item)
		{
            IocIndicator.IndicatorItem newItem = new IocIndicator.IndicatorItem();
            newItem.UniqueIdentity = item.UniqueIdentity;
			newItem.Comment = item.Comment;
			newItem.Condition = item.Condition;
            newItem.Content = new IocIndicator.IndicatorItem.IndicatorItemContent();
            newItem.Content.Content = item.Content.Content;
            newItem.Content.Type = item.Content.Type;
            newItem.Context = new IocIndicator.IndicatorItem.IndicatorItemContext();
            newItem.Context.Document = item.Context.Document;
            newItem.Context.SearchTerm = item.Context.SearchTerm;
            newItem.Context.Type = item.Context.Type;
			newItem.Parameters = new List<Parameter>();
			foreach (Parameter p in item.Parameters)
			{
				Parameter newP = new Parameter();
				newP.Name = p.Name;
				newP.Title = p.Title;
				newP.Value = p.Value;
				newItem.Parameters.Add(newP);
			}
			return newItem;
		}
	}
}
