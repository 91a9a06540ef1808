/*
 * A failed pigment's guid, name and error message, all held as nuint values.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct OpticalDataPigmentError
{
    public nuint guid;
    public nuint name;
    public nuint error_message;
}
