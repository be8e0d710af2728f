/*
 * Runs nscon.exe under Mono with arguments and piped input, then checks what it prints: first
 * against a server started from NextScreenServer.exe on a free port, then with nothing listening.
 */
using Xunit;

namespace NextScreen.Tests
{
    /// <summary>nscon run as a process against the stand-in NextScreen server.</summary>
    public class NsconTests
    {
        static string Nscon(string args, string input)
        {
            using (var p = Run.Mono("nscon.exe", args))
            {
                p.StandardInput.Write(input);
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(20000));
                return output;
            }
        }

        [Fact]
        public void GreetsThenAnswersEachLineUntilExit()
        {
            // The server's first output line confirms it is listening before nscon starts.
            string port = Run.FreePort().ToString();
            using (var server = Run.Mono("NextScreenServer.exe", port))
            {
                try
                {
                    Assert.StartsWith("NextScreen stand-in server", Run.Line(server));
                    // The greeting and each line sent must come back with a '>' prefix. After
                    // exit, the following line must not appear.
                    string output = Nscon("localhost " + port, "one\ntwo\nexit\nnot sent\n");
                    Assert.Contains(">NextScreen stand-in server\n>one\n>two\n>exit\n", output.Replace("\r", ""));
                    Assert.DoesNotContain("not sent", output);
                }
                finally { server.Kill(); }
            }
        }

        [Fact]
        public void PrintsUsageAndCannotConnectWithoutAServer()
        {
            Assert.Contains("NSCON [ホスト名 [ポート番号]]", Nscon("/?", ""));
            Assert.Contains("Cannot connect to NextScreen.", Nscon("localhost " + Run.FreePort(), "one\n"));
        }
    }
}
