namespace Enterprise.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Threading;
    using Xunit;

    /// <summary>The desktop program started as README.md says: mono on its build output, under the test's X display.</summary>
    public class DesktopStartTests
    {
        private static string RepositoryRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Enterprise.sln"))) dir = dir.Parent;
            return dir?.FullName ?? "/work/main";
        }

        /// <summary>
        /// Without a licence file the start goes through the container, the registry probe and the runtime check up
        /// to the licence check, which refuses: the program says why and waits on its refusal window.
        /// The user's folders are a fresh home of the test's own.
        /// </summary>
        [Fact]
        public void DesktopStopsAtTheLicenceCheckWithoutALicenceFile()
        {
            var exe = Path.Combine(RepositoryRoot(), "242_SelratiaStartupMain", "bin", "Debug", "net48", "Selratia.Startup.Main.exe");
            var home = Path.Combine(Path.GetTempPath(), "desktop-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            var start = new ProcessStartInfo("mono", "\"" + exe + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["HOME"] = home;
            start.EnvironmentVariables.Remove("XDG_DATA_HOME");
            start.EnvironmentVariables.Remove("XDG_CONFIG_HOME");

            var output = new StringBuilder();
            var refused = new ManualResetEventSlim();
            bool waiting;
            using (var process = Process.Start(start)!)
            {
                DataReceivedEventHandler read = (s, e) =>
                {
                    if (e.Data == null) return;
                    lock (output) output.AppendLine(e.Data);
                    if (e.Data.Contains("The license file is not valid")) refused.Set();
                };
                process.OutputDataReceived += read;
                process.ErrorDataReceived += read;
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                try
                {
                    refused.Wait(TimeSpan.FromMinutes(3));
                    Thread.Sleep(2000);
                    waiting = !process.HasExited;
                }
                finally
                {
                    if (!process.HasExited) process.Kill();
                    process.WaitForExit();
                    Directory.Delete(home, true);
                }
            }

            string text;
            lock (output) text = output.ToString();
            Assert.Contains("ERROR: The license file is not valid: 'FileNotFound'", text);
            Assert.DoesNotContain("Exception", text);
            Assert.True(waiting, text);
        }
    }
}
