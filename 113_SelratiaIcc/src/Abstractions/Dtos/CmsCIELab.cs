using System.Runtime.InteropServices;

namespace Selratia.Icc.Abstractions.Dtos;

/// <summary>
/// CIE L*a*b* coordinates; three doubles laid out like the Little CMS struct, so arrays of it can be handed to
/// native code as they are.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct CmsCIELab
{
    public double L;
    public double a;
    public double b;
}
