using System.Runtime.InteropServices;

namespace Selratia.Icc.Abstractions.Dtos;

/// <summary>
/// CIE XYZ tristimulus values; three doubles laid out like the Little CMS struct, so arrays of it can be handed to
/// native code as they are.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct CmsCIEXYZ
{
    public double X;
    public double Y;
    public double Z;
}
