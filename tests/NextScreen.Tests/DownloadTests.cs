using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using Ralvanex.Utilities.ManualMan;
using Xunit;

namespace NextScreen.Tests
{
    /// <summary>Download against a static HTTP server on this machine.</summary>
    public class DownloadTests : IDisposable
    {
        /// <summary>
        /// A GUID per directory keeps tests that run at the same time apart. xUnit builds a new
        /// instance for each test.
        /// </summary>
        readonly string web = Path.Combine(Path.GetTempPath(), "nsweb-" + Guid.NewGuid().ToString("N"));
        readonly string target = Path.Combine(Path.GetTempPath(), "nstarget-" + Guid.NewGuid().ToString("N"));
        readonly Process server;
        readonly HostInfo host;

        public DownloadTests()
        {
            Directory.CreateDirectory(Path.Combine(web, "files"));
            Directory.CreateDirectory(target);
            int port = Run.FreePort();
            // Serves the web directory on loopback only. The port is found free just before this,
            // so another program could still take it first.
            server = Process.Start(new ProcessStartInfo("python3", "-m http.server " + port + " --bind 127.0.0.1") { WorkingDirectory = web, UseShellExecute = false });
            // BaseAddress "files" is the folder created above, so a relative Uri names a file that
            // Serve writes.
            host = new HostInfo("127.0.0.1:" + port, "files", null, null);
            // Process.Start returns before the server listens, so the request is retried until one
            // is answered.
            Assert.True(Run.Until(() => { try { new WebClient().DownloadString("http://" + host.HostName + "/"); return true; } catch (WebException) { return false; } }));
        }

        public void Dispose() { server.Kill(); }

        void Serve(string name, string text, bool withHash)
        {
            string path = Path.Combine(web, "files", name);
            File.WriteAllText(path, text);
            if (withHash)
            {
                using (var md5 = MD5.Create())
                {
                    // The hash file sits beside the file as name.md5 and holds lowercase hex
                    // without dashes. Bytes 9E 10 print as "9E-10" and are written as "9e10".
                    File.WriteAllText(path + ".md5", BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(path))).Replace("-", "").ToLower());
                }
            }
        }

        DownloadFileInfo Files(params string[] names)
        {
            var info = new DownloadFileInfo();
            foreach (string name in names)
            {
                info.Files.Add(new DownloadFileInfo.FileInfo { Uri = name, UseBaseAddress = true, TargetFilePath = Path.Combine(target, name) });
            }
            return info;
        }

        [Fact]
        public void ChangedFileIsReplacedMatchingOneSkippedAndMissingOneReported()
        {
            Serve("a.txt", "new manual", true);
            Serve("b.txt", "same", true);
            File.WriteAllText(Path.Combine(target, "a.txt"), "old manual");
            File.WriteAllText(Path.Combine(target, "b.txt"), "same");
            var info = Files("a.txt", "b.txt", "missing.txt");
            var download = new Download(host, info);
            string events = string.Empty;
            var completed = new ManualResetEvent(false);
            download.OnFileEnd += file => events += "end " + file.Uri + ";";
            download.OnDownloadingMessage += (file, message) => events += "message " + file.Uri + ";";
            download.OnError += (file, message) => events += "error " + file.Uri + ";";
            download.OnComplete += fileInfo => completed.Set();

            Assert.True(download.Start());
            Assert.True(completed.WaitOne(20000));
            // A changed hash means a download and OnFileEnd. An equal hash gives a message and no
            // download. A file missing on the host gives an error.
            Assert.Equal("end a.txt;message b.txt;error missing.txt;", events);
            Assert.Equal("new manual", File.ReadAllText(Path.Combine(target, "a.txt")));
            Assert.False(File.Exists(Path.Combine(target, "a.txt.old")));
            Assert.True(info.Files[1].IsSkipped && info.Files[1].IsSuccess);
            Assert.False(info.Files[2].IsSuccess);
            Assert.False(File.Exists(Path.Combine(target, "missing.txt")));
        }

        [Fact]
        public void AddressThatCannotBeParsedIsReportedAndTheNextFileStillDownloads()
        {
            Serve("c.txt", "c", false);
            // The Uri is 70000 characters long. The error handler records only its length, which
            // keeps the expected string short.
            var info = Files(new string('x', 70000), "c.txt");
            var download = new Download(host, info);
            string events = string.Empty;
            var completed = new ManualResetEvent(false);
            download.OnFileEnd += file => events += "end " + file.Uri + ";";
            download.OnError += (file, message) => events += "error " + file.Uri.Length + ";";
            download.OnComplete += fileInfo => completed.Set();

            Assert.True(download.Start());
            Assert.True(completed.WaitOne(20000));
            Assert.Equal("error 70000;end c.txt;", events);
            // IsProcessing can still be true when OnComplete fires, so it is polled.
            Assert.True(Run.Until(() => !download.IsProcessing));
        }

        [Fact]
        public void WithoutRetriesTheDownloadedFileIsStillMovedIntoPlace()
        {
            Serve("a.txt", "new manual", false);
            var info = Files("a.txt");
            info.MaxRetryCount = 0;
            var download = new Download(host, info);
            var completed = new ManualResetEvent(false);
            download.OnComplete += fileInfo => completed.Set();

            Assert.True(download.Start());
            Assert.True(completed.WaitOne(20000));
            Assert.True(info.Files[0].IsSuccess);
            Assert.Equal("new manual", File.ReadAllText(Path.Combine(target, "a.txt")));
        }

        [Fact]
        public void TempFileThatCannotBeCreatedIsReportedAndTheDownloadCompletes()
        {
            Serve("a.txt", "a", false);
            Serve("c.txt", "c", false);
            string tmp = Environment.GetEnvironmentVariable("TMPDIR");
            // A missing directory makes the temp file fail. The child process takes the value when
            // it starts, so the value is restored at once and this process keeps its own temp
            // path.
            Environment.SetEnvironmentVariable("TMPDIR", Path.Combine(web, "missing"));
            Process p;
            try { p = Run.Mono("DownloadExample.exe", host.HostName + " files " + target + " a.txt c.txt"); }
            finally { Environment.SetEnvironmentVariable("TMPDIR", tmp); }
            using (p)
            {
                Assert.StartsWith("error: a.txt: ", Run.Line(p));
                Assert.StartsWith("error: c.txt: ", Run.Line(p));
                Assert.Equal("complete", Run.Line(p));
                Assert.False(File.Exists(Path.Combine(target, "a.txt")));
            }
        }

        [Fact]
        public void AbortStopsBeforeTheRemainingFiles()
        {
            // One mebibyte (1 << 20 = 1,048,576 bytes), so the first file is still downloading
            // when Abort is called.
            Serve("a.txt", new string('a', 1 << 20), false);
            Serve("c.txt", "c", false);
            var download = new Download(host, Files("a.txt", "c.txt"));
            bool aborted = false;
            var completed = new ManualResetEvent(false);
            download.OnAborted += file => aborted = true;
            download.OnComplete += fileInfo => completed.Set();

            Assert.True(download.Start());
            download.Abort();
            Assert.True(completed.WaitOne(20000));
            Assert.True(aborted);
            Assert.False(File.Exists(Path.Combine(target, "c.txt")));
        }

        [Fact]
        public void StartRefusesWithoutHostOrFiles()
        {
            var download = new Download(null, Files("a.txt"));
            Assert.False(download.Start());
            // The messages are checked by Japanese words, so these checks depend on the language
            // of the resource strings.
            Assert.Contains("ホスト", download.LastErrorMessage);

            download = new Download(host, Files());
            Assert.False(download.Start());
            Assert.Contains("ファイル", download.LastErrorMessage);
        }
    }
}
