using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NextScreen.Tests
{
    /// <summary>Starts the built programs under Mono, as the README starts them.</summary>
    static class Run
    {
        /// <summary>
        /// The exe path is resolved against the test output folder and quoted, so a space in that
        /// folder cannot split it into two arguments.
        /// </summary>
        public static Process Mono(string exe, string args = "")
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\" " + args)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            };
            return Process.Start(info);
        }

        /// <summary>A TCP port on the loopback that nothing listens on.</summary>
        public static int FreePort()
        {
            // Port 0 lets the system pick a free port. The listener is stopped before returning,
            // so another process could take the port before the caller binds it.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Runs a tool such as xdotool and returns what it prints.</summary>
        public static string Tool(string file, string args)
        {
            var info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(info))
            {
                // Output is read to the end before waiting. A tool that fills the pipe would
                // otherwise block while WaitForExit waits for it.
                string text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return text.Trim();
            }
        }

        /// <summary>Points the local application data folder (config.ini, the data folders) at a new empty folder.</summary>
        public static string NewDataHome()
        {
            string home = Path.Combine(Path.GetTempPath(), "nstest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            // This changes the variable for the whole test process. That is why test
            // parallelization is off for the assembly: two tests at once would swap each other's
            // folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            return home;
        }

        /// <summary>Reads one line of the process's output, null after 20 seconds.</summary>
        public static string Line(Process p)
        {
            // ReadLine blocks, so it runs on a task to make a hung process give null. The read
            // stays pending after the timeout.
            var read = System.Threading.Tasks.Task.Run(() => p.StandardOutput.ReadLine());
            return read.Wait(20000) ? read.Result : null;
        }

        /// <summary>Waits until the condition holds, at most the given seconds.</summary>
        public static bool Until(Func<bool> condition, int seconds = 20)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) { return false; }
                Thread.Sleep(100);
            }
            return true;
        }
    }
}
