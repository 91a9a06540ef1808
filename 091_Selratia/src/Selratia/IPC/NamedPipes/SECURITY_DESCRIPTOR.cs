using System.Runtime.InteropServices;

namespace Selratia.IPC.NamedPipes;

/// <summary>
/// The sequential layout matches the native field order, so reordering or retyping any field breaks
/// native calls.
/// </summary>
[StructLayout( LayoutKind.Sequential )]
public struct SECURITY_DESCRIPTOR {
    // Yes, most of these fields are private. We let the operating system deal with them.
    // We just pass a reference to the SECURITY_DESCRIPTOR structure while calling a
    // system call.
    private byte  Revision;
    /// <summary>
    /// This byte and the Revision byte before it keep the layout aligned, so do not remove or merge
    /// them.
    /// </summary>
    private byte  Sbz1;
    private ushort Control;
    private nint  Owner;
    private nint  Group;
    private nint  Sacl;
    private nint  Dacl;
}
