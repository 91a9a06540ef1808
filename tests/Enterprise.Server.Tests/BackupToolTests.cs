/*
 * Starts the built 100_part.dll with dotnet and checks its exit code and combined output. The
 * cases are no arguments, an unknown mode, and a restore of a file that does not exist; each must
 * exit with 1 and say why.
 */
using System.Diagnostics;
using Xunit;

namespace Enterprise.Server.Tests;

/// <summary>
/// The backup tool (100_part) tried from the command line, as a user would, up to the point
/// where it would need SQL Server.
/// </summary>
public class BackupToolTests
{
    private static (int ExitCode, string Output) Run(params string[] args)
    {
        // Built beside this test's output: 100_part/bin/<configuration>/<tfm>/.
        var bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        // Five steps up from <tfm>: configuration, bin, Enterprise.Server.Tests, tests, then the
        // folder that also holds 100_part.
        var root = bin.Parent!.Parent!.Parent!.Parent!.Parent!.FullName;
        // The configuration and tfm folder names are reused, so the tool is taken from the same
        // kind of build as the test.
        var tool = Path.Combine(root, "100_part", "bin", bin.Parent.Name, bin.Name, "100_part.dll");
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(tool);
        foreach (var arg in args)
            start.ArgumentList.Add(arg);
        using var process = Process.Start(start)!;
        // Stdout is drained asynchronously while stderr is read to the end, so neither pipe can
        // fill and block the tool while the other is being read.
        var output = process.StandardOutput.ReadToEndAsync();
        var error = process.StandardError.ReadToEnd();
        process.WaitForExit();
        // Stdout comes first, then stderr, so the asserts find a message on either stream.
        return (process.ExitCode, output.Result + error);
    }

    [Fact]
    public void WithoutArgumentsPrintsUsageAndFails()
    {
        var (exitCode, output) = Run();

        Assert.Equal(1, exitCode);
        Assert.Contains("Usage: restore-bacpac", output);
    }

    [Fact]
    public void UnknownModeIsRefused()
    {
        var (exitCode, output) = Run("--connection", "Server=localhost;Database=x", "--file", "a.bacpac", "--mode", "Other");

        Assert.Equal(1, exitCode);
        Assert.Contains("Unknown mode 'Other'", output);
    }

    [Fact]
    public void RestoreOfMissingFileSaysFileNotFound()
    {
        // A fresh GUID name in the temp folder makes sure the file does not exist.
        var missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bacpac");

        var (exitCode, output) = Run("--connection", "Server=localhost;Database=x", "--file", missing, "--mode", "restore");

        Assert.Equal(1, exitCode);
        Assert.Contains("File not found: " + missing, output);
    }
}
