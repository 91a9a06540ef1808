/*
 * Error payload whose only field is a nuint message value.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InputValidationError
{
    public nuint error_message;
}
