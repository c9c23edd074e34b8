using System;
using System.Xml.Serialization;

namespace Quarizo.Web.Atom
{
  /// <summary>
  /// Represents a piece of text construct on an atom element. It can either be a plain text or an xhtml construct.
  /// </summary>
  public class Text : Construct, IValidatable
  {
    /// <summary>
    /// Returns the body of the given <see cref="Text"/> construct if it is plain text.
    /// </summary>
    /// <param name="t">The text construct to convert to string.</param>
    /// <returns>The text representation or null if the construct is not plain text</returns>
    public static string AsText(Text t)
    {
      if (t == null)
      {
        return null;
      }
      // A missing type attribute means "text", so null is treated the same as TextType.Text.
      if (t.Type == TextType.Text || t.Type == null) //null is the default which is "text"
      {
        return t.Body;
      }
      return null;
    }

    /// <summary>
    /// Returns the body of the given <see cref="Text"/> construct if it is html.
    /// </summary>
    /// <param name="t">The text construct to convert to string.</param>
    /// <returns>The html representation or null if the construct is not html</returns>
    public static string AsHtml(Text t)
    {
      if (t == null)
      {
        return null;
      }
      // Only an exact, case-sensitive "html" counts; any other type returns null.
      if (t.Type != TextType.Html)
      {
        return null;
      }
      return t.Body;
    }

    public Text()
    {
    }

    public Text(XHtmlDiv div)
    {
      this.type = "xhtml";
      this.div = div;
    }

    public Text(string body, bool isHtml)
    {
      if (isHtml)
      {
        this.type = "html";
      }
      else
      {
        this.type = "text";
      }
      this.body = body;
    }

    public Text(string bodyText)
    {
      this.type = "text";
      this.body = bodyText;
    }

    #region Properties
    private string type;
    [XmlAttribute("type")]
    public string Type
    {
      get { return this.type; }
      set { this.type = value; }
    }

    [XmlIgnore]
    public string BodyText
    {
      get { return Text.AsText(this); }
      set
      {
        this.Body = value;
        this.Type = TextType.Text;
      }
    }

    [XmlIgnore]
    public string BodyHtml
    {
      get { return Text.AsHtml(this); }
      set
      {
        this.Body = value;
        this.Type = TextType.Html;
      }
    }

    private string body;
    [XmlText]
    public string Body
    {
      get { return this.body; }
      set { this.body = value; }
    }

    private XHtmlDiv div;
    [XmlElement("div", Namespace = "http://www.w3.org/1999/xhtml")]
    public XHtmlDiv Div
    {
      get { return this.div; }
      set { this.div = value; }
    }
    #endregion

    public override string ToString()
    {
      return string.Format("[{0}] {1}", this.type, this.body);
    }

    /// <summary>
    /// Checks that the type and the presence of an XHTML div agree. A handler can set Cancel on a
    /// warning to stop the remaining checks.
    /// </summary>
    public virtual void Validate()
    {
      if (Type == TextType.Text && Div != null)
      {
        if (OnValidationWarning("Type=text specified, but an XHTML Div element is present."))
        {
          return;
        }
      }
      if (Type == TextType.Html && Div != null)
      {
        if (OnValidationWarning("Type=html specified, but an XHTML Div element is present."))
        {
          return;
        }
      }
      if (Type == TextType.XHtml && Div == null)
      {
        if (OnValidationWarning("Type=xhtml specified, but no XHTML Div element is present."))
        {
          return;
        }
      }
    }

    #region Events

    public event EventHandler<ValidateEventArgs> ValidationError;
    /// <summary>
    /// Returns the handler's Cancel flag, or false when no handler is attached, so validation
    /// continues by default.
    /// </summary>
    protected virtual bool OnValidationError(string message)
    {
      ValidateEventArgs e = new ValidateEventArgs();
      e.Message = message;
      if (this.ValidationError != null)
      {
        this.ValidationError(this, e);
        return e.Cancel;
      }
      return false;
    }

    public event EventHandler<ValidateEventArgs> ValidationWarning;
    protected virtual bool OnValidationWarning(string message)
    {
      ValidateEventArgs e = new ValidateEventArgs();
      e.Message = message;
      if (this.ValidationWarning != null)
      {
        this.ValidationWarning(this, e);
        return e.Cancel;
      }
      return false;
    }
    #endregion

    /// <summary>
    /// Only the body is compared; type and div are ignored, so "text" and "html" with the same body
    /// are equal.
    /// </summary>
    public override bool Equals(object obj)
    {
      Text other = obj as Text;
      if (other == null)
      {
        return false;
      }
      return this.body == other.body;
    }

    /// <summary>
    /// Hashes only the body, so two Text objects that Equals calls equal hash the same.
    /// </summary>
    public override int GetHashCode()
    {
      return this.body == null ? 0 : this.body.GetHashCode();
    }
  }

  [XmlRoot("div", Namespace = "http://www.w3.org/1999/xhtml")]
  public class XHtmlDiv : Construct
  {
    private System.Xml.XmlElement[] elements;

    [XmlAnyElement]
    public System.Xml.XmlElement[] Elements
    {
      get { return this.elements; }
      set { this.elements = value; }
    }
  }
}
