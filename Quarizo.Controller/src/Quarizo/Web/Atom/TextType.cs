namespace Quarizo.Web.Atom
{
  /// <summary>
  /// Provides some built-in constants for atom text types as well as some helpers functions for determining
  /// if the given text type is something else
  /// </summary>
  public class TextType
  {
    public const string Text = "text";
    public const string Html = "html";
    public const string XHtml = "xhtml";

    /// <summary>
    /// Matches media types such as "text/plain" without regard to case; a null type throws.
    /// </summary>
    public static bool IsTextSubType(string type)
    {
      return type.StartsWith("text/", System.StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Matches both "application/xml" and suffix types like "application/atom+xml"; a null type
    /// throws.
    /// </summary>
    public static bool IsXmlType(string type)
    {
      return type.EndsWith("/xml", System.StringComparison.InvariantCultureIgnoreCase)
          || type.EndsWith("+xml", System.StringComparison.InvariantCultureIgnoreCase);
    }
  }
}
