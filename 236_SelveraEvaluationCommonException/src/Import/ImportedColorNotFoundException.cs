/*
 * Not-found error for an imported color, carrying its id and HTTP 404.
 */
namespace Selvera.Evaluation.Common.Exceptions.Import;

public class ImportedColorNotFoundException(Guid importedColorId)
    : EntityNotFoundException(ExceptionDefinitions.ImportedColorNotFound, importedColorId.ToString(), null);
