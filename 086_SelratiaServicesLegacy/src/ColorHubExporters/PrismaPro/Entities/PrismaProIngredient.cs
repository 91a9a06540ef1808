/*
 * A colorant code and its quantity within one formula row.
 */
namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

public class PrismaProIngredient
{
    public string ColorantCode { get; set; }
    public double Quantity { get; set; }
}
