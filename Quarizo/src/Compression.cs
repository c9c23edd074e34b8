/*
 * Provides a pluggable compression layer. CompressionProvider is the abstract contract for
 * compressing, decompressing, opening read and write streams and sizing decompressed content, and
 * CompressionProviderConfig, marked with the section name "compression", is its configuration
 * type. The static Compression facade forwards each call to the provider exposed by its
 * GenericProvider base. NullCompressionProvider copies bytes unchanged, ZipCompressionProvider and
 * GzipCompressionProvider wrap SharpZipLib streams, and AutoCompressionProvider picks one of these
 * per call: by file extension for paths and by the first four bytes for streams. Streams returned
 * by OpenRead and OpenWrite are handed to the caller to dispose.
 */
using System;
using System.Configuration;
using System.Configuration.Provider;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using System.Xml.Serialization;

namespace Quarizo
{
    /// <summary>
    /// Configuration section for Compression provider.
    /// </summary>
    [ConfigurationSectionName("compression")]
    public class CompressionProviderConfig : ProviderFeatureSection
    {
    }

    public abstract class CompressionProvider : ProviderBase
    {
        #region CompressionProvider Members

        public abstract void Compress(Stream output, Stream input);

        public abstract void Decompress(Stream output, Stream input);

        public abstract Stream OpenRead(string path);

        public abstract Stream OpenRead(Stream input);

        public abstract Stream OpenWrite(string path);

        /// <summary>
        /// Gets the number of bytes resulting from decompressing the specified file.
        /// If the length cannot be determined, returns -1.  If the file passed to this
        /// function is not the correct format, may also throw an Exception.
        /// </summary>
        /// <param name="path">full path to a file to check</param>
        public abstract long GetUncompressedByteCount(string path);

        #endregion
    }

    /// <summary>
    /// Every static member calls Initialize and then forwards to Provider, the instance exposed by
    /// the GenericProvider base. The facade keeps no state of its own.
    /// </summary>
    public sealed class Compression : GenericProvider<CompressionProvider, CompressionProviderConfig, AutoCompressionProvider>
    {
        /// <summary>
        /// Decompressed an input stream to the output stream specified.  The input stream
        /// must have a seek capability.  The input stream is reset to the zero position
        /// when completed.
        /// </summary>
        public static void Decompress(Stream output, Stream input)
        {
            Initialize();
            Provider.Decompress(output, input);
        }

        public static void Compress(Stream output, Stream input)
        {
            Initialize();
            Provider.Compress(output, input);
        }

        public static Stream OpenRead(Stream input)
        {
            Initialize();
            return Provider.OpenRead(input);
        }

        public static Stream OpenRead(string path)
        {
            Initialize();
            return Provider.OpenRead(path);
        }

        public static long GetUncompressedByteCount(string path)
        {
            Initialize();
            return Provider.GetUncompressedByteCount(path);
        }

        public static Stream OpenWrite(string path)
        {
            Initialize();
            return Provider.OpenWrite(path);
        }
    }

    /// <summary>
    /// Pass-through provider for uncompressed data. Both directions are a plain copy, and the
    /// stream overload of OpenRead hands back the very stream it was given.
    /// </summary>
    public class NullCompressionProvider : CompressionProvider
    {
        #region CompressionProvider Members

        public override void Compress(Stream output, Stream input)
        {
            StreamUtils.CopyStream(input, output);
        }

        public override void Decompress(Stream output, Stream input)
        {
            StreamUtils.CopyStream(input, output);
        }

        public override Stream OpenRead(Stream input)
        {
            return input;
        }

        public override Stream OpenRead(string path)
        {
            return File.OpenRead(path);
        }

        public override Stream OpenWrite(string path)
        {
            return File.Create(path);
        }

        /// <summary>
        /// With no compression, the decompressed size is simply the file's length on disk.
        /// </summary>
        public override long GetUncompressedByteCount(string path)
        {
            FileInfo fi = new FileInfo(path);
            long length = fi.Length;
            fi = null;
            return length;
        }

        #endregion
    }

    /// <summary>
    /// Delegates to a concrete provider chosen on each call and keeps no state, so a new provider
    /// object is created every time. Compress and Decompress are not supported and throw.
    /// </summary>
    public class AutoCompressionProvider : CompressionProvider
    {
        #region CompressionProvider Members

        public override void Compress(Stream output, Stream input)
        {
            throw new NotImplementedException("Automatic compression detection not available for streams.");
        }

        public override void Decompress(Stream output, Stream input)
        {
            throw new NotImplementedException("Automatic compression detection not available for streams.");
        }

        /// <summary>
        /// Determines if data in the buffer starts with a zip header
        /// </summary>
        public static bool IsZipHeader(byte[] data, int start)
        {
            // Needs 4 bytes from start. The constants are compared as little-endian Int32 values.
            if (data.Length - start >= 4)
            {
                // check for zip file
                int num = BitConverter.ToInt32(data, start);

                if (ZipConstants.LocalHeaderSignature == num) // no encryption normal headers (.doc, .xls
                {
                    return true;
                }
                if (ZipConstants.CentralHeaderSignature == num) // no encryption for central directories.
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Chooses an efficiently decompression provider for a given data source
        /// </summary>
        public static CompressionProvider ChooseProviderFromHeader(byte[] data, int start)
        {
            // determine a stream type in case we didn't get it any other way
            string contentEncoding = Quarizo.Net.ContentEncoding.Detect(data, start);

            // Gzip is tested first, through ContentEncoding.Detect, and a zip local-file or
            // central-directory signature next. Data matching neither returns null.
            if (contentEncoding == Quarizo.Net.ContentEncoding.Gzip)
            {
                return new GzipCompressionProvider();
            }
            if (data.Length - start >= 4 && IsZipHeader(data, start))
            {
                return new ZipCompressionProvider();
            }

            return null;
        }

        /// <summary>
        /// Reads the first four bytes from the stream's current position and classifies them. The
        /// finally block rewinds to position 0 whether detection succeeds, throws or fails
        /// silently, so the chosen provider reads from the start; a stream that was not at 0 on
        /// entry still ends at 0. With throwOnError false, any failure yields null.
        /// </summary>
        private CompressionProvider ChooseProviderForStream(Stream input, bool throwOnError)
        {
            try
            {
                if (input == null) { throw new ArgumentNullException("input"); }
                if (!input.CanSeek) { throw new ArgumentException("Detection is only available on seekable streams"); }

                byte[] buffer = new byte[4];
                int bytesRead = input.Read(buffer, 0, 4);

                // A stream shorter than four bytes, or a Read that returns fewer bytes, is
                // rejected rather than classified from partial data.
                if (bytesRead != 4)
                {
                    throw new ArgumentException("Cannot read 4 bytes for header identification");
                }

                return ChooseProviderFromHeader(buffer, 0);
            }
            catch (Exception)
            {
                if (throwOnError)
                {
                    throw;
                }
                return null;
            }
            finally
            {
                if (input != null)
                {
                    if (input.CanSeek)
                    {
                        input.Position = 0;
                    }
                }
            }

        }

        /// <summary>
        /// Chooses by extension alone and ignores case: "Data.GZ" maps to gzip, "a.zip" to zip, and
        /// any other or missing extension to the pass-through provider. The file's contents are
        /// never inspected.
        /// </summary>
        private CompressionProvider ChooseProviderForPath(string path)
        {
            string extension = System.IO.Path.GetExtension(path);

            switch (extension.ToLower())
            {
                case ".gz":
                    return new GzipCompressionProvider();
                case ".zip":
                    return new ZipCompressionProvider();
                default:
                    return new NullCompressionProvider();
            }
        }

        public override Stream OpenRead(string path)
        {
            CompressionProvider provider = ChooseProviderForPath(path);
            return provider.OpenRead(path);
        }

        public override Stream OpenRead(Stream input)
        {
            // throwOnError is true here, so a null or non-seekable stream raises an exception
            // instead of producing null.
            CompressionProvider provider = ChooseProviderForStream(input, true);

            return provider.OpenRead(input);
        }

        public override Stream OpenWrite(string path)
        {
            CompressionProvider provider = ChooseProviderForPath(path);
            return provider.OpenWrite(path);
        }

        public override long GetUncompressedByteCount(string path)
        {
            CompressionProvider provider = ChooseProviderForPath(path);
            return provider.GetUncompressedByteCount(path);
        }

        #endregion
    }

    public class ZipCompressionProvider : CompressionProvider
    {
        #region CompressionProvider Members

        public override void Compress(Stream output, Stream input)
        {
            // Disposing the zip stream also closes output. The data is written as one entry.
            using (ZipOutputStream zos = new ZipOutputStream(output))
            {
                // The single entry is always named "data"; Decompress and OpenRead read it back
                // because they take the first entry.
                zos.PutNextEntry(new ZipEntry("data"));
                StreamUtils.CopyStream(input, zos);
            }
        }

        public override void Decompress(Stream output, Stream input)
        {
            using (Stream zos = OpenRead(input))
            {
                StreamUtils.CopyStream(zos, output);
            }

        }

        public override Stream OpenRead(Stream input)
        {
            // Positions the stream on the first entry, whose contents are what is read.
            ZipInputStream zis = new ZipInputStream(input);
            zis.GetNextEntry();
            return zis;
        }

        public override Stream OpenRead(string path)
        {
            return OpenRead(File.OpenRead(path));
        }

        public override Stream OpenWrite(string path)
        {
            // The entry takes the file name without its extension, so writing "report.zip"
            // produces one entry named "report". Writes to the returned stream go into that entry.
            ZipOutputStream zos = new ZipOutputStream(File.Create(path));
            zos.PutNextEntry(new ZipEntry(Path.GetFileNameWithoutExtension(path)));
            return zos;
        }

        public override long GetUncompressedByteCount(string path)
        {
            using (ZipInputStream zis = new ZipInputStream(File.OpenRead(path)))
            {
                // The size of the first entry, the one OpenRead reads; -1 when the zip does not
                // record it.
                return zis.GetNextEntry().Size;
            }
        }

        #endregion
    }

    public class GzipCompressionProvider : CompressionProvider
    {
        #region CompressionProvider Members

        /// <summary>
        /// Gzip has no entries: the whole input becomes one compressed stream, and the gzip data is
        /// finished when GZipOutputStream is disposed.
        /// </summary>
        public override void Compress(Stream output, Stream input)
        {
            using (GZipOutputStream zos = new GZipOutputStream(output))
            {
                StreamUtils.CopyStream(input, zos);
            }
        }

        public override void Decompress(Stream output, Stream input)
        {
            using (Stream zis = OpenRead(input))
            {
                StreamUtils.CopyStream(zis, output);
            }
        }

        public override Stream OpenRead(Stream input)
        {
            return new GZipInputStream(input);
        }

        public override Stream OpenRead(string path)
        {
            return OpenRead(File.OpenRead(path));
        }

        public override Stream OpenWrite(string path)
        {
            return new GZipOutputStream(File.Create(path));
        }

        /// <summary>
        /// Uses the stream's Length when it reports a positive value. Otherwise it decompresses the
        /// whole file, counting bytes one at a time, so the cost grows with the uncompressed size.
        /// Any exception inside the try yields -1. A missing file still throws, because it is
        /// opened before the try.
        /// </summary>
        public override long GetUncompressedByteCount(string path)
        {
            using (GZipInputStream gis = new GZipInputStream(File.OpenRead(path)))
            {
                try
                {
                    if (gis.Length > 0)
                    {
                        return gis.Length;
                    }
                    else
                    {
                        long length = 0;
                        while (gis.ReadByte() >= 0)
                        {
                            ++length;
                        }
                        return length;
                    }
                }
                catch (Exception)
                {
                    return -1;
                }
            }

        }

        #endregion

    }
}
