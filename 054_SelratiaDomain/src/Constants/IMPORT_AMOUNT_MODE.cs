namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies the mode for handling ingredient amounts during import.
/// </summary>
public enum IMPORT_AMOUNT_MODE
{
    /// <summary>
    /// Decides whether formulation parameters are applied to imported amounts.
    /// </summary>
    CONSIDER_FORMULARION_PARAMETERS,
    IGNORE_FORMULARION_PARAMETERS
}
