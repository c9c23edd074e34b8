/*
 * Reads a stream fully into memory. ReadToEnd takes its bytes from BufferToEnd, which sizes a
 * MemoryStream from the source's Length when one is available and fills it through CopyStream.
 * CopyStream reads in fixed blocks until Read returns 0, and it throws MaxBufferException once the
 * running total reaches the limit, which defaults to Int32.MaxValue.
 */
using System;
using System.IO;

namespace Quarizo
{
	/// <summary>
	/// Utilities for copying/reading/writing streams
	/// </summary>
	public sealed class StreamUtils
	{
		private const int defaultBlockSize = 32767; // a nice number as it is 1 byte short of 32k.  

		public static byte[] ReadToEnd(Stream input)
		{
			return ReadToEnd(input, false);
		}

		public static byte[] ReadToEnd(Stream input, bool closeOnReturn)
		{
			MemoryStream buf = BufferToEnd(input);
			if (closeOnReturn)
			{
				input.Close();
			}
			return buf.ToArray();
		}

		public static MemoryStream BufferToEnd(Stream input)
		{
			// -1 marks an unknown length; a stream whose Length throws leaves it at -1, and the
			// buffer then grows on demand.
			int blockSize = -1;
			try
			{
				blockSize = (int)input.Length;
			}
			catch
			{
			}
			MemoryStream buf;
			if (blockSize > -1)
			{
				buf = new MemoryStream(blockSize);
			}
			else
			{
				buf = new MemoryStream();
			}
			CopyStream(input, buf);
			return buf;
		}

		public static long CopyStream(Stream source, Stream target)
		{
			return CopyStream(source, target, defaultBlockSize, Int32.MaxValue);
		}

		public static long CopyStream(Stream source, Stream target, int blockSize, int maxTotalBytes)
		{
			byte[] buf = new byte[blockSize];
			var totalLen = 0L;
			int len = source.Read(buf, 0, blockSize);
			while (len > 0)
			{
				target.Write(buf, 0, len);
				totalLen += len;
				// The check runs after each write, so the target already holds the block that
				// crossed the limit: with blocks of 10 and a limit of 25, the third write brings
				// the total to 30 and then throws.
				if (totalLen >= maxTotalBytes)
				{
					throw new MaxBufferException(string.Format("Buffer larger than specified maximum of {0}", Describe.AutoFormatSizeInBytes(maxTotalBytes)));
				}
				len = source.Read(buf, 0, blockSize);
			}
			return totalLen;
		}
	}

	/// <summary>
	/// An exception indicating that a stream was too long to read
	/// </summary>
	public class MaxBufferException : InvalidOperationException
	{
		public MaxBufferException(string msg)
			: base(msg)
		{
		}
	}
}
