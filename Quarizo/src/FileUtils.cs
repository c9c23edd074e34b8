/*
 * Overwrites an existing file in place with a repeated byte pattern across its original length and
 * returns that length. Zero and SecurishDelete build on this to blank a file and then remove it.
 */
namespace Quarizo
{
    using System;
    using System.IO;
    
    /// <summary>
    /// Provides useful utility functions for working with files
    /// </summary>
    public class FileUtils
    {
        // Methods
        public static long Fill(string path, byte[] data)
        {
            FileInfo info = new FileInfo(path);
            if (!info.Exists)
            {
                // A missing file returns -1 and is not created.
                return -1L;
            }
            long num = info.Length;
            using (FileStream stream = info.OpenWrite())
            {
                stream.Seek(0L, SeekOrigin.Begin);
                stream.Lock(0L, num);
                while (stream.Position < stream.Length)
                {
                    // Each write is capped at the bytes still left, so the file never grows: a
                    // 10-byte file with a 4-byte pattern is written as 4, 4, then 2 bytes.
                    stream.Write(data, 0, (int) Math.Min((long) data.Length, stream.Length - stream.Position));
                }
                stream.Unlock(0L, num);
            }
            return num;
        }

        public static long Zero(string path)
        {
            return Fill(path, new byte[] { 0 });
        }
        public static void SecurishDelete(string path)
        {
            FileUtils.Zero(path);
            File.Delete(path);
        }
    }
}
