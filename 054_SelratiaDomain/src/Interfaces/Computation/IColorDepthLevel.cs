/*
 * Color depth level contract exposing its COLOR_DEPTH_LEVEL value, numeric code, name and string
 * form.
 */
using System.Diagnostics;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface IColorDepthLevel
{
    [DebuggerStepThrough]
    COLOR_DEPTH_LEVEL GetEnumValue();

    int Code { [DebuggerStepThrough] get; }
    string Name { [DebuggerStepThrough] get; }

    string ToString();
}
