using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace LORVETRO.Tests
{
    /// <summary>
    /// Runs the platform-server stand-in (stubs/AppmServer) as `mono AppmServer.exe port dataFile`
    /// on a free port of 127.0.0.1 until disposed. Url ends with "/", as the config files' AppmUrl does.
    /// </summary>
    public sealed class AppmServerProcess : IDisposable
    {
        private readonly Process process;
        public readonly string Url;

        public AppmServerProcess(string dataFile)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppmServer.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", exe, port, dataFile));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            process = Process.Start(start);
            if (process.StandardOutput.ReadLine() == null)
                throw new InvalidOperationException("the stand-in did not start");
            Url = "http://127.0.0.1:" + port + "/";
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }
    }
}
