using System;
using System.Diagnostics;
using System.IO;

namespace Quarizo.Tests
{
    /// <summary>
    /// Starts the controller stand-in (stubs/controller.py) on a free loopback port with an empty
    /// store, and stops it when disposed. With https it is started through
    /// stubs/start-controller.sh, which trusts its certificate for Mono, on a free HTTPS port too.
    /// </summary>
    public sealed class ControllerStandIn : IDisposable
    {
        public const string User = "demo";
        public const string Pass = "secret";

        readonly Process process;

        public ControllerStandIn(string version = "1.6.0.0", bool https = false)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "controller.py")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            string script = Path.Combine(dir, "stubs", https ? "start-controller.sh" : "controller.py");
            process = Process.Start(new ProcessStartInfo(https ? "bash" : "python3", string.Format("\"{0}\" -user:{1} -pass:{2} -http-port:0 -version:{3}", script, User, Pass, version) + (https ? " -https-port:0" : ""))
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
            Url = line.Split(' ')[2];
            if (https)
            {
                // ... followed by " https://localhost:PORT/".
                HttpsPort = ushort.Parse(line.Split(' ')[3].Split(':')[2].TrimEnd('/'));
            }
        }

        /// <summary>
        /// The HTTPS port when started with https, for the editor's ServerInfo.port.
        /// </summary>
        public ushort HttpsPort { get; private set; }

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
