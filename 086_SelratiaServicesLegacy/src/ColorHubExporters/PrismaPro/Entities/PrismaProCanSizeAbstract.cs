/*
 * Abstract holder of a can size, its unit and a display label.
 */
using Selratia.Framework.Enum;

namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

/// <summary>
/// PrismaPro can size.
/// </summary>
public abstract class PrismaProCanSizeAbstract
{
    public decimal CanSize { get; set; }
    public CanSizeUnit CanSizeUnit { get; set; }
    /// <summary>
    /// Shows up to three decimals in the current culture, then a space and the unit's string value;
    /// a size of 1.0 prints as "1".
    /// </summary>
    public string Label => $"{CanSize:#0.###} {CanSizeUnit.GetStringValue()}";
}
