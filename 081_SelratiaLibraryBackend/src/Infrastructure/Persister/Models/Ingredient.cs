/*
 * Persistence model for an ingredient with trade data, product code, concentration bounds, type
 * and color group codes, and its optical data rows.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class Ingredient
{
    public Guid Oid { get; set; }

    /// <summary>
    /// The required modifier makes every object initializer set Name.
    /// </summary>
    public required string Name { get; set; }

    public int? IngredientType { get; set; }

    public string? TradeName { get; set; }

    public string? ProductCode { get; set; }

    public double? MinConc { get; set; }

    public double? MaxConc { get; set; }

    public int? ColorGroup { get; set; }

    public bool? Approved { get; set; }

    public string? DisplayColorOverWhiteBlack { get; set; }

    public ICollection<OpticalData> OpticalData { get; set; } =
        new HashSet<OpticalData>();
}
