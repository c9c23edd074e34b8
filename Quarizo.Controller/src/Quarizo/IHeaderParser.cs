/*
 * Contracts for parsing header text into a Header and for converting objects to and from header
 * text.
 */
namespace Quarizo
{
    /// <summary>
    /// Parses the header.
    /// </summary>
    public interface IHeaderParser
    {
        Header Parse( string headerName, string text, bool throwOnError );
    }

    public interface IHeaderSerializer
    {
        object Parse( string text );
        string Format( object obj );
    }
}
