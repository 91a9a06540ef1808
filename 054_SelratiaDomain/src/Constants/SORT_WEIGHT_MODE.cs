namespace Selratia.Domain.Constants;

/// <summary>
/// Balancing mode for the cost vs. quality sorting weight
/// </summary>
public enum SORT_WEIGHT_MODE
{
    /// <summary>
    /// Emphasizes quality over cost
    /// </summary>
    QUALITY_BASED = 0,
    /// <summary>
    /// Balanced between cost and quality
    /// </summary>
    BALANCED = 5,
    /// <summary>
    /// Emphasizes cost over quality
    /// </summary>
    COST_BASED = 10,
    /// <summary>
    /// Negative value outside the 0 to 10 scale; it marks that explicit numeric weights are used
    /// instead of a preset.
    /// </summary>
    USE_NUMBERS = -1,
    DISABLED = 11, LINEAR, BELL, // values the Cq exchange mappers convert
    DEFAULT_EXPERT_SORT,
    ABSOLUTE,
}
