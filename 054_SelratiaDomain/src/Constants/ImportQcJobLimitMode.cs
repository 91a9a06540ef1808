namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies the mode for importing QC job limits.
/// </summary>
public enum ImportQcJobLimitMode
{
    /// <summary>
    /// Selects whether limits come from the imported file or from the template.
    /// </summary>
    ApplyLimitFromFile,
    ApplyLimitFromTemplate,
}
