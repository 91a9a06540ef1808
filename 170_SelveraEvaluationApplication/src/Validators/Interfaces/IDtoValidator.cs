namespace Selvera.Evaluation.Application.Validators.Interfaces;

/// <summary>
/// Marks the request DTO validators of the evaluation application.
/// </summary>
public interface IDtoValidator
{
}
