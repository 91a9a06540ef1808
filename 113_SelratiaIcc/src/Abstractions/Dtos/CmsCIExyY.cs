using System.Runtime.InteropServices;

namespace Selratia.Icc.Abstractions.Dtos;

/// <summary>
/// CIE xyY chromaticity and luminance; three doubles laid out like the Little CMS struct, so arrays of it can be handed to
/// native code as they are.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct CmsCIExyY
{
    public double x;
    public double y;
    public double Y;
}
