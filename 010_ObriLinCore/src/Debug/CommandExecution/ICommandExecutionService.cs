/*
 * Declares running an external command synchronously, with or without a directory, reporting
 * success and captured output through out parameters, or creating a background Process.
 */
using System.Diagnostics;

namespace ObriLin.Core.Debug.CommandExecution
{
    public interface ICommandExecutionService
    {
        bool ExecuteCommandSync(string dir, string command, string arguments, out string stdOut, out string stdErr);

        bool ExecuteCommandSync(string command, string arguments, out string stdOut, out string stdErr);

        Process CreateBackgroundProcess(string command, string arguments = null);
    }
}
