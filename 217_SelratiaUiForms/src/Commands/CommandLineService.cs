/*
 * Runs shell commands through cmd.exe in two ways. ExecuteWithoutShellButWithFeedback runs a
 * command hidden and returns its captured output. ExecuteAsAdmin starts it in a visible, elevated
 * window and waits for that window to close.
 */
using System.Diagnostics;
using System.Threading.Tasks;

namespace Selratia.Ui.Forms.Commands;

internal static class CommandLineService
{
    internal static string ExecuteWithoutShellButWithFeedback(string command)
    {
        // Redirecting all three streams requires UseShellExecute to be false. The command text is
        // not passed as arguments; it is fed through standard input.
        var procStartInfo = new ProcessStartInfo
        {
            FileName = "cmd.exe",
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WindowStyle = ProcessWindowStyle.Hidden,
            UseShellExecute = false,
        };

        var proc = new Process { StartInfo = procStartInfo };
        proc.Start();
        string commandToExecute = "cmd.exe /c " + command;
        // The outer cmd.exe reads this line from its input and starts a nested "cmd.exe /c", which
        // runs the command and then exits.
        proc.StandardInput.WriteLine(commandToExecute);
        proc.StandardInput.Flush();
        // Closing standard input gives the outer shell end-of-input, so it exits and WaitForExit
        // can return.
        proc.StandardInput.Close();

        // Both streams are drained asynchronously before waiting, so a full pipe cannot stall the
        // child while WaitForExit blocks.
        Task<string> outputTask = proc.StandardOutput.ReadToEndAsync();
        Task<string> errorTask = proc.StandardError.ReadToEndAsync();
        proc.WaitForExit();

        string output = outputTask.Result;
        string error = errorTask.Result;

        // Standard output comes first, then standard error, with no separator between them.
        return output + error;
    }

    internal static string ExecuteAsAdmin(string command)
    {
        var proc = new Process();

        var startInfo = new ProcessStartInfo()
        {
            WindowStyle = ProcessWindowStyle.Normal,
            UseShellExecute = true,
            FileName = "cmd.exe",
            Arguments = $"/C {command}  &&  timeout 4",
            Verb = "runas",
        };

        proc.StartInfo = startInfo;
        proc.Start();
        proc.WaitForExit();

        return "";
    }
}
