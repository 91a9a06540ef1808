/*
 * A LabCh coordinate paired with the light it belongs to.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct Color
{
    public LabCh coordinates;
    public Light light;
}
