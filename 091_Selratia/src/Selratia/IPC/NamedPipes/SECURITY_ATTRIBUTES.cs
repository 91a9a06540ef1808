/*
 * Sequential-layout mirror of the Win32 SECURITY_ATTRIBUTES structure, used when calling native
 * functions.
 */
using System.Runtime.InteropServices;

namespace Selratia.IPC.NamedPipes;

[StructLayout( LayoutKind.Sequential )]
public struct SECURITY_ATTRIBUTES {
    public int     nLength;
    public nint    lpSecurityDescriptor;
    public bool    bInheritHandle;
}
