/*
 * Runs shell commands through cmd.exe with no visible window and captures their output.
 * ExecuteCommandSync starts the process, collects both output streams and reports success as an
 * empty standard error. CreateBackgroundProcess only prepares an unstarted process with redirected
 * streams, which the caller must start and read.
 */
using System.Diagnostics;

namespace ObriLin.Core.Debug.CommandExecution
{
    public class WindowsCommandExecutionService : ICommandExecutionService
    {
        public bool ExecuteCommandSync(string dir, string command, string arguments, out string stdOut, out string stdErr)
        {
            ProcessStartInfo processStartInfo = new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            if (dir != null)
            {
                processStartInfo.WorkingDirectory = dir;
            }
            processStartInfo.FileName = "cmd.exe";
            // Command and arguments are joined with a single space after /c, so arguments
            // containing spaces must carry their own quotes.
            processStartInfo.Arguments = "/c" + command + " " + arguments;
            Process process = new Process();
            process.StartInfo = processStartInfo;
            process.Start();
            // Standard error is read in the background while standard output is read to the end,
            // so neither pipe can fill and block the other.
            var stdErrTask = process.StandardError.ReadToEndAsync();
            stdOut = process.StandardOutput.ReadToEnd();
            stdOut = stdOut.Replace('ÿ', ' ');
            stdErr = stdErrTask.Result;
            // Only standard error decides the result; the exit code is not read. A command that
            // fails without writing to standard error counts as success, and one that writes
            // warnings there counts as failure.
            bool isSuccess = string.IsNullOrEmpty(stdErr);
            // Both pipes have already reached end of file here, so waiting cannot block on unread
            // output.
            process.WaitForExit();
            return isSuccess;
        }

        public bool ExecuteCommandSync(string command, string arguments, out string stdOut, out string stdErr)
        {
            return ExecuteCommandSync(null, command, arguments, out stdOut, out stdErr);
        }

        public Process CreateBackgroundProcess(string command, string arguments = null)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.FileName = command;
            startInfo.Arguments = arguments;
            return new Process() { StartInfo = startInfo };
        }
    }
}
