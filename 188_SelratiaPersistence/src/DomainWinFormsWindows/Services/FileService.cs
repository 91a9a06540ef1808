using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using Selratia.Domain.WinForms.Interfaces.Services;

namespace Selratia.Domain.WinForms.Windows.Services;

/// <summary>
/// Gives every user full access to a file, or to a directory it creates: on Windows through the
/// "Everyone" group's access rule, elsewhere through the file's read/write(/execute) mode bits
/// (under Mono, which has no call for them, through the chmod tool).
/// </summary>
public class FileService : IFileService
{
    public void GiveFullPermissionToEverybody(string fileName)
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            var info = new FileInfo(fileName);
            var security = info.GetAccessControl();
            security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                FileSystemRights.FullControl, AccessControlType.Allow));
            info.SetAccessControl(security);
            return;
        }

#if NET
        File.SetUnixFileMode(fileName, File.GetUnixFileMode(fileName)
            | UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.GroupRead | UnixFileMode.GroupWrite
            | UnixFileMode.OtherRead | UnixFileMode.OtherWrite);
#else
        Chmod("a+rw", fileName);
#endif
    }

    public void CreateDirectoryWithFullPermissionToEverybody(string path)
    {
        var directory = Directory.CreateDirectory(path);
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            var security = directory.GetAccessControl();
            security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None, AccessControlType.Allow));
            directory.SetAccessControl(security);
            return;
        }

#if NET
        File.SetUnixFileMode(path, (UnixFileMode)0b111_111_111);
#else
        Chmod("777", path);
#endif
    }

#if !NET
    /// <summary>
    /// The desktop's net48 build under Mono off Windows: the framework has no call for the mode bits.
    /// </summary>
    private static void Chmod(string mode, string path)
    {
        using var process = Process.Start(new ProcessStartInfo("chmod", $"{mode} \"{path}\"") { UseShellExecute = false });
        process.WaitForExit();
        if (process.ExitCode != 0)
        {
            throw new IOException($"chmod {mode} \"{path}\" exited with {process.ExitCode}.");
        }
    }
#endif
}
