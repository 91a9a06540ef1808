using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// Native layout. optical_data is a raw pointer-sized handle that is passed through without being
/// read here.
/// </summary>
internal struct InkSubstrateCalibration
{
    public CApiSpan<double> remissions;
    public CApiSpan<double> reflection_fractions;
    public nuint optical_data;
}

internal static class InkSubstrateCalibrationToDtoExtension
{
}
