/*
 * Plain data holder for a base: an optional code and name plus a decimal factor.
 */
namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

public class PrismaProBase
{
    public string? Code { get; set; }
    public string? Name { get; set; }
    public decimal Factor { get; set; }
}
