using System.IO;

namespace Quarizo.Net
{
	/// <summary>
	/// A writable facility for a command, object or other type to write
	/// to the an output stream.
	/// </summary>
	public interface IHttpWritable
	{
		/// <summary>
		/// Writes the current object to the stream.
		/// </summary>
		/// <param name="output">
		/// The stream that the current object is to write to.
		/// </param>
		void WriteHttp(Stream output);
	}
}
