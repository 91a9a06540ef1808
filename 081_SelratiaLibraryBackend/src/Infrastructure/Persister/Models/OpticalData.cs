/*
 * Links an ingredient to a spectrum conditions record, with both Guid keys and optional
 * navigations to each.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class OpticalData
{
    public Guid Oid { get; set; }

    public Guid SpectrumConditionsOid { get; set; }

    public Guid IngredientOid { get; set; }

    public Ingredient? Ingredient { get; set; }
    public SpectrumConditions? SpectrumConditions { get; set; }
}
