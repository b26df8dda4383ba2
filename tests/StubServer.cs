/*
 * Starts a built server project from the solution's stubs folder as a dotnet child process on a
 * loopback port. The constructor collects the process's console output and waits until the port
 * accepts connections before returning. Get then fetches a path as UTF-8 text, and Dispose kills
 * the process.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace EVBEBEX.Tests
{
    /// <summary>
    /// Runs one of the stand-in servers of stubs/ on 127.0.0.1 for a test class.
    /// </summary>
    public sealed class StubServer : IDisposable
    {
        private readonly Process process;

        public ConcurrentQueue<string> Output { get; } = new ConcurrentQueue<string>();

        public int Port { get; }

        public string Url => "http://127.0.0.1:" + Port;

        public StubServer(string name, int port, string arguments)
        {
            // A port of 0 means any free port, which FreePort finds by briefly binding to port 0.
            Port = port == 0 ? FreePort() : port;
            // The server has to be built already. Its dll path is fixed to the Debug net10.0
            // output of the project named by name.
            var dll = Path.Combine(TestSupport.SolutionFolder(), "stubs", name, "bin", "Debug", "net10.0", name + ".dll");
            var info = new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {Url} {arguments}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // Output handlers are attached before BeginOutputReadLine and BeginErrorReadLine start
            // the reads, so no early line is lost. A null Data value marks the end of a stream and
            // is not queued.
            process = Process.Start(info);
            process.OutputDataReceived += (s, e) => { if (e.Data != null) Output.Enqueue(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) Output.Enqueue(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Polls every 100 ms for up to 20 seconds. If the port doesn't open by then, the
            // constructor returns anyway and later requests fail on connect.
            var timer = Stopwatch.StartNew();
            while (timer.ElapsedMilliseconds < 20000 && !Listening())
                Thread.Sleep(100);
        }

        /// <summary>
        /// A completed TCP connect counts as ready. A refused connect throws SocketException and
        /// gives false.
        /// </summary>
        private bool Listening()
        {
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, Port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public string Get(string path = "/")
        {
            using (var client = new WebClient { Encoding = System.Text.Encoding.UTF8 })
                return client.DownloadString(Url + path);
        }

        /// <summary>
        /// Port 0 makes the OS assign a free port. The listener is stopped at once so the child
        /// process can bind to it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the process has already exited. That is
            // ignored so Dispose still completes.
            try
            {
                process.Kill();
                process.WaitForExit(5000);
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
