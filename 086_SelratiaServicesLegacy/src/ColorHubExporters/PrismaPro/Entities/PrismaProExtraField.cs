/*
 * A single extra column: a header text paired with its value.
 */
namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

public class PrismaProExtraField
{
    public string? ExtraFieldHeader { get; set; }
    public string? ExtraFieldValue { get; set; }
}
