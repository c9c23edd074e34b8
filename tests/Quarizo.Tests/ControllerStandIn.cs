using System;
using System.Diagnostics;
using System.IO;

namespace Quarizo.Tests
{
    /// <summary>
    /// Starts the controller stand-in (stubs/controller.py) on a free loopback port with an empty
    /// store, and stops it when disposed.
    /// </summary>
    public sealed class ControllerStandIn : IDisposable
    {
        public const string User = "demo";
        public const string Pass = "secret";

        readonly Process process;

        public ControllerStandIn(string version = "1.6.0.0")
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "controller.py")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            string script = Path.Combine(dir, "stubs", "controller.py");
            process = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" -user:{1} -pass:{2} -http-port:0 -version:{3}", script, User, Pass, version))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // The first line is "controller stand-in: http://127.0.0.1:PORT/".
            string line = process.StandardOutput.ReadLine();
            if (line == null)
            {
                throw new InvalidOperationException("The controller stand-in did not start");
            }
            Url = line.Substring(line.IndexOf("http://"));
        }

        /// <summary>
        /// The controller URI, such as http://127.0.0.1:40547/
        /// </summary>
        public string Url { get; private set; }

        /// <summary>
        /// The stand-in's indicator feed.
        /// </summary>
        public string FeedUrl
        {
            get { return Url + "workspaces/1/indicators/all/"; }
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
            process.WaitForExit();
            process.Dispose();
        }
    }
}
