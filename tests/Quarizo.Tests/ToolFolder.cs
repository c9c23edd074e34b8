using System;
using System.IO;

namespace Quarizo.Tests
{
    /// <summary>
    /// Makes ioctool's folder (where its schemas, stylesheets and base-iocdb.xml are copied) the
    /// current directory, as the README's start command does, until disposed.
    /// </summary>
    public sealed class ToolFolder : IDisposable
    {
        private readonly string oldDirectory;

        public ToolFolder()
        {
            oldDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Path.GetDirectoryName(typeof(Program).Assembly.Location);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDirectory;
        }
    }
}
