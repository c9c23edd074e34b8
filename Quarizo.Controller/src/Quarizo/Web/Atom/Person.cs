/*
 * Models Atom elements for XmlSerializer: people, dates, categories, icons, logos, ids,
 * generators, links and content, plus lists of authors and links. Most types derive from Construct
 * and so also carry xml:base, xml:lang and extra attributes, while Date stores its own xml:base
 * and xml:lang. Content builds on Text, and its Validate walks the Atom content rules in order,
 * reporting through Text's warning and error events and returning early whenever a handler sets
 * Cancel. The Content.Create factories fill fields and then call Validate, which may default the
 * type and fill a cached decoded body. LinkList looks links up by rel and maintains a self link.
 */
using System;
using System.Xml.Serialization;

namespace Quarizo.Web.Atom
{
  public class Person : Construct
  {
    /// <summary>
    /// Builds a new Person on every read from the OS account, e.g. user svc on machine HOST1 gives
    /// name "svc", email "svc@HOST1" and no uri.
    /// </summary>
    public static Person Current
    {
      get
      {
        return new Person(Environment.UserName, string.Format("{0}@{1}", Environment.UserName, Environment.MachineName), null);
      }
    }

    public Person()
    {
    }

    public Person(string name, string email, string uri)
    {
      this.name = name;
      this.email = email;
      this.uri = uri;
    }

    private string name;
    [XmlElement("name")]
    public string Name
    {
      get { return this.name; }
      set { this.name = value; }
    }

    /// <summary>
    /// Kept in a field named uri but exposed as Iri and written as the uri element.
    /// </summary>
    private string uri;
    [XmlElement("uri")]
    public string Iri
    {
      get { return this.uri; }
      set { this.uri = value; }
    }

    private string email;
    [XmlElement("email")]
    public string Email
    {
      get { return this.email; }
      set { this.email = value; }
    }

    /// <summary>
    /// Returns only the name, which may be null.
    /// </summary>
    public override string ToString()
    {
      return this.name;
    }
  }

  /// <summary>
  /// Does not derive from Construct, so it declares xml:base and xml:lang itself and has no
  /// catch-all attributes.
  /// </summary>
  public class Date: IXmlLocalizable, IComparable
  {
    public Date()
    {
    }

    public Date(DateTime value)
    {
      this.value = value;
    }

    #region Properties
    private string xmlBase;
    [XmlAttribute("base", Namespace = "http://www.w3.org/XML/1998/namespace")]
    public string XmlBase
    {
      get { return this.xmlBase; }
      set { this.xmlBase = value; }
    }

    private string xmlLang;
    [XmlAttribute("lang", Namespace = "http://www.w3.org/XML/1998/namespace")]
    public string XmlLang
    {
      get { return this.xmlLang; }
      set { this.xmlLang = value; }
    }

    /// <summary>
    /// XmlSerializer maps only public members, so the element text is read and written through
    /// Value below.
    /// </summary>
    [XmlText(Type=typeof(DateTime))]
    private DateTime value;
    [XmlText]
    public DateTime Value
    {
      get { return this.value; }
      set { this.value = value; }
    }
    #endregion

    public override string ToString()
    {
      // The "o" round-trip pattern writes an ISO 8601 timestamp with seven fractional-second
      // digits and any offset or Z implied by the DateTime's Kind.
      return string.Format("{0:o}", Value);
    }

    public int CompareTo(object obj)
    {
      // Any object that is not a Date, null included, gets -1, placing this instance first; two
      // Dates compare by DateTime ticks, ignoring Kind.
      Date other = obj as Date;
      if (other == null)
      {
        return -1;
      }
      return this.Value.CompareTo(other.Value);
    }
  }

  public class Category : Construct
  {
    private string term;
    [XmlAttribute("term")]
    public string Term
    {
      get { return this.term; }
      set { this.term = value; }
    }

    private string scheme;
    [XmlAttribute("scheme")]
    public string Scheme
    {
      get { return this.scheme; }
      set { this.scheme = value; }
    }

    private string label;
    [XmlAttribute("label")]
    public string Label
    {
      get { return this.label; }
      set { this.label = value; }
    }

    public override string ToString()
    {
      // Shows the type name and label, e.g. Category "News"; term and scheme are left out.
      return string.Format("{0} \"{1}\"", this.GetType().Name, this.label);
    }
  }

  public class Icon : Construct
  {
    private string uri;
    [XmlText]
    public string Uri
    {
      get { return this.uri; }
      set { this.uri = value; }
    }

    public override string ToString()
    {
      return string.Format("{0} \"{1}\"", this.GetType().Name, this.uri);
    }
  }

  public class Id : Construct
  {
    
    public Id()
    {
    }

    public Id(string value)
    {
      this.value = value;
    }

    private string value;
    [XmlText]
    public string Value
    {
      get { return this.value; }
      set { this.value = value; }
    }

    public override string ToString()
    {
      return string.Format("{0} \"{1}\"", this.GetType().Name, this.value);
    }

    /// <summary>
    /// Each call yields a new random identifier: urn:uuid: followed by the 36-character hyphenated
    /// GUID.
    /// </summary>
    public static Id Create()
    {
      return new Id() { Value = string.Format("urn:uuid:{0}", Guid.NewGuid().ToString().Trim(new char[] { '{', '}' })) };
    }

    /// <summary>
    /// Equality looks only at the value text, compared ordinally, and ignores xml:base, xml:lang
    /// and attributes; two Ids with null values are equal.
    /// </summary>
    public override bool Equals(object obj)
    {
      Id innerId = obj as Id;
      if (innerId == null)
      {
        return false;
      }

      return Object.Equals(this.value, innerId.value);

    }

    public override int GetHashCode()
    {
      // A null value hashes to 0, matching Equals treating two null values as equal.
      if (this.value == null)
      {
        return 0;
      }
      return this.value.GetHashCode();
    }
  }

  /// <summary>
  /// XmlRoot lets a Generator be serialized on its own as a generator element.
  /// </summary>
  [XmlRoot("generator")]
  public class Generator : Construct
  {
    private string uri;
    [XmlAttribute("uri")]
    public string Iri
    {
      get { return this.uri; }
      set { this.uri = value; }
    }

    private string version;
    [XmlAttribute("version")]
    public string Version
    {
      get { return this.version; }
      set { this.version = value; }
    }

    private string text;
    [XmlText]
    public string Text
    {
      get { return this.text; }
      set { this.text = value; }
    }

    public override string ToString()
    {
      return string.Format("{0} \"{1}\"", this.GetType().Name, this.text);
    }
  }

  public class Link: Construct, IForeignXmlAttributes
  {
    public Link()
    {
    }

    /// <summary>
    /// Parameters come in the order rel, href, title, type, which differs from the property order
    /// below.
    /// </summary>
    public Link(string rel, string href, string title, string type)
    {
      this.rel = rel;
      this.href = href;
      this.title = title;
      this.type = type;
    }

    private string href;
    [XmlAttribute("href")]
    public string Href
    {
      get { return this.href; }
      set { this.href = value; }
    }

    private string rel;
    [XmlAttribute("rel")]
    public string Rel
    {
      get { return this.rel; }
      set { this.rel = value; }
    }

    private string type;
    [XmlAttribute("type")]
    public string Type
    {
      get { return this.type; }
      set { this.type = value; }
    }

    private string hrefLang;
    [XmlAttribute("hreflang")]
    public string HrefLang
    {
      get { return this.hrefLang; }
      set { this.hrefLang = value; }
    }

    private string title;
    [XmlAttribute("title")]
    public string Title
    {
      get { return this.title; }
      set { this.title = value; }
    }

    /// <summary>
    /// Kept as text, so no number parsing happens on read or write.
    /// </summary>
    private string length;
    [XmlAttribute("length")]
    public string Length
    {
      get { return this.length; }
      set { this.length = value; }
    }

    /// <summary>
    /// Shows the title, not the href.
    /// </summary>
    public override string ToString()
    {
      return string.Format("{0} \"{1}\"", this.GetType().Name, this.title);
    }

    
  }

  public class Logo : Construct
  {
    private string uri;
    [XmlText]
    public string Uri
    {
      get { return this.uri; }
      set { this.uri = value; }
    }

    public override string ToString()
    {
      return string.Format("{0} \"{1}\"", this.GetType().Name, this.uri);
    }
  }

  /// <summary>
  /// Adds to Text an external src, arbitrary child elements and attributes, and a Base64-decoded
  /// view of the body.
  /// </summary>
  public class Content : Text, IValidatable
  {
    public Content()
    {
    }

    /// <summary>
    /// Sets only src; the type stays null, which Validate then leaves alone because src is present.
    /// </summary>
    public Content(string src)
    {
      this.src = src;
    }

    /// <summary>
    /// The Text constructor sets the type to html or text from isHtml.
    /// </summary>
    public Content(string body, bool isHtml)
      : base(body, isHtml)
    {
    }

    #region Properties
    /// <summary>
    /// Collects child elements that no other member maps.
    /// </summary>
    private System.Xml.XmlElement[] elements;
    [XmlAnyElement]
    public System.Xml.XmlElement[] Elements
    {
      get { return this.elements; }
      set { this.elements = value; }
    }

    private System.Xml.XmlAttribute[] attributes;
    [XmlAnyAttribute]
    public System.Xml.XmlAttribute[] Attributes
    {
      get { return this.attributes; }
      set { this.attributes = value; }
    }

    private string src;
    [XmlAttribute("src")]
    public string Src
    {
      get { return this.src; }
      set { this.src = value; }
    }

    /// <summary>
    /// new hides Text.Div with a separate field: code holding a Text reference, including
    /// Text.Validate run through base.Validate, reads Text's field, while the checks below and
    /// Create use this one.
    /// </summary>
    private XHtmlDiv div;
    [XmlElement("div", Namespace = "http://www.w3.org/1999/xhtml")]
    public new XHtmlDiv Div
    {
      get { return this.div; }
      set { this.div = value; }
    }
    #endregion

    /// <summary>
    /// Cache for the decoded body, filled on the first successful decode or by Create(byte[]);
    /// later Body changes do not refresh it.
    /// </summary>
    private byte[] data;
    public byte[] GetBodyData()
    {
      try
      {
        // Decodes only while nothing is cached, e.g. a Body of "AAE=" yields the bytes 0x00 0x01.
        if (data == null)
        {
          data = Convert.FromBase64String(this.Body);
        }
        return data;
      }
      catch (Exception)
      {
        // Invalid Base64 or a null Body gives null and leaves the cache empty, so the next call
        // tries again.
        return null;
      }
    }

    public override void Validate()
    {
      // Text's checks run first; a cancel inside them only ends base.Validate, so the Content
      // checks below still run.
      base.Validate();
      // With neither type nor src, the type becomes text unless a warning handler cancels, which
      // ends validation with Type still null.
      if (Type == null && Src == null)
      {
        if (OnValidationWarning("If neither the type attribute nor the src attribute is provided, Atom Processors MUST behave as though the type attribute were present with a value of \"text\"."))
        {
          return;
        }
        Type = TextType.Text;
      }

      if (Type == TextType.Text)
      {
        // A null or empty Elements array passes; only actual child elements raise the error, for
        // text and html alike.
        if (Elements != null && Elements.Length > 0)
        {
          if (OnValidationError("If the value of \"type\" is \"text\", the content of atom:content MUST NOT contain child elements. Such text is intended to be presented to humans in a readable fashion. Thus, Atom Processors MAY collapse white space (including line breaks), and display the text using typographic techniques such as justification and proportional fonts."))
          {
            return;
          }
        }
      }
      if (Type == TextType.Html)
      {
        if (Elements != null && Elements.Length > 0)
        {
          if (OnValidationError("If the value of \"type\" is \"html\", the content of atom:content MUST NOT contain child elements and SHOULD be suitable for handling as HTML [HTML]. The HTML markup MUST be escaped; for example, \"<br>\" as \"&lt;br>\". The HTML markup SHOULD be such that it could validly appear directly within an HTML <DIV> element. Atom Processors that display the content MAY use the markup to aid in displaying it."))
          {
            return;
          }
        }
      }
      // For xhtml this checks Content's own Div, not the one Text.Validate saw.
      if (Type == TextType.XHtml)
      {
        if (Div == null)
        {
          if (OnValidationError("If the value of \"type\" is \"xhtml\", the content of atom:content MUST be a single XHTML div element [XHTML] and SHOULD be suitable for handling as XHTML. The XHTML div element itself MUST NOT be considered part of the content. Atom Processors that display the content MAY use the markup to aid in displaying it. The escaped versions of characters such as \"&\" and \">\" represent those characters, not markup."))
          {
            return;
          }
        }
      }
      // A type such as "text/xml" matches both this check and the text/ check below: a single
      // child element clears the warning here but then raises the error there.
      if (TextType.IsXmlType(Type))
      {
        // A missing Elements array counts as no child elements.
        if (!(Elements != null && Elements.Length == 1))
        {
          if (OnValidationWarning("If the value of \"type\" is an XML media type [RFC3023] or ends with \"+xml\" or \"/xml\" (case insensitive), the content of atom:content MAY include child elements and SHOULD be suitable for handling as the indicated media type. If the \"src\" attribute is not provided, this would normally mean that the \"atom:content\" element would contain a single child element that would serve as the root element of the XML document of the indicated type."))
          {
            return;
          }
        }
      }
      if (TextType.IsTextSubType(Type))
      {
        if (Elements != null && Elements.Length > 0)
        {
          if (OnValidationError("If the value of \"type\" begins with \"text/\" (case insensitive), the content of atom:content MUST NOT contain child elements."))
          {
            return;
          }
        }
      }
      // Reached by every type not stopped earlier, text and html included, and stores the decoded
      // bytes, or null, in the cache.
      try
      {
        data = GetBodyData();
      }
      catch (Exception ex)
      {
        if (OnValidationError(ex.Message + Environment.NewLine + "For all other values of \"type\", the content of atom:content MUST be a valid Base64 encoding, as described in [RFC3548], section 3. When decoded, it SHOULD be suitable for handling as the indicated media type. In this case, the characters in the Base64 encoding MAY be preceded and followed in the atom:content element by white space, and lines are separated by a single newline (U+000A) character."))
        {
          return;
        }
      }
    }

    /// <summary>
    /// Copies type, xml:base, xml:lang, body and div from text, but not its extra attributes or
    /// event handlers; with no handlers attached yet, Validate cannot be cancelled and runs every
    /// step.
    /// </summary>
    public static Content Create(Text text)
    {
      Content content = new Content();
      content.Type = text.Type;
      content.XmlBase = text.XmlBase;
      content.XmlLang = text.XmlLang;
      content.Body = text.Body;
      // Assigns Content's own Div, so the inherited Text.Div of the result stays null.
      content.Div = text.Div;
      content.Validate();
      return content;
    }

    /// <summary>
    /// With a type such as "image/png" and no body, Validate reaches the decode step and data stays
    /// null.
    /// </summary>
    public static Content Create(string src, string type)
    {
      Content content = new Content();
      content.Type = type;
      content.Src = src;
      content.Validate();
      return content;
    }

    public static Content Create(byte[] data, string type)
    {
      Content content = new Content();
      content.Type = type;
      // Caching the bytes first means the decode step in Validate returns them without parsing
      // Body.
      content.data = data;
      // InsertLineBreaks breaks the Base64 text every 76 characters; a null data throws here.
      content.Body = Convert.ToBase64String(data, Base64FormattingOptions.InsertLineBreaks);
      content.Validate();
      return content;
    }
  }

  public class AuthorList : System.Collections.Generic.List<Person>
  {
    /// <summary>
    /// Treats the last-added person as the most recent; an empty list gives null.
    /// </summary>
    public Person GetMostRecent()
    {
      if (this.Count == 0)
      {
        return null;
      }
      return this[this.Count - 1];
    }

    public override string ToString()
    {
      // Convert.ToString turns a null person into an empty string.
      return Convert.ToString(GetMostRecent());
    }
  }

  public class LinkList : System.Collections.Generic.List<Link>
  {
    public LinkList()
    {
    }

    public LinkList(System.Collections.Generic.IEnumerable<Link> links)
      : base(links)
    {
    }

    /// <summary>
    /// Returns the first link whose Rel equals rel by ordinal comparison, or null; a null rel finds
    /// links with no rel attribute.
    /// </summary>
    public Link this[string rel]
    {
      get
      {
        return this.Find(delegate(Link l) { return l.Rel == rel; });
      }
    }

    /// <summary>
    /// Tries rel "self", then no rel, then an empty rel, returning the first hit or null.
    /// </summary>
    public Link GetSelfLink()
    {
      //Default is "self". Users of this class may set an empty string (aka no rel)
      return this["self"] ?? this[null] ?? this[string.Empty];
    }

    /// <summary>
    /// Changes a found link in place, even one with a null or empty rel; only when none exists does
    /// it append a new link with rel "self".
    /// </summary>
    public void SetSelfLinkHref(string href)
    {
      Link l = this.GetSelfLink();
      if (l != null)
      {
        l.Href = href;
      }
      else
      {
        this.Add(new Link("self", href, null, null));
      }
    }
  }
}
