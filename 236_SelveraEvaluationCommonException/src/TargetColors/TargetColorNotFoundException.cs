namespace Selvera.Evaluation.Common.Exceptions.TargetColors;

/// <summary>
/// Not-found error for a target color, carrying its id and HTTP 404.
/// </summary>
public class TargetColorNotFoundException(Guid targetColorId)
    : EntityNotFoundException(ExceptionDefinitions.TargetColorNotFound, targetColorId.ToString(), null);
