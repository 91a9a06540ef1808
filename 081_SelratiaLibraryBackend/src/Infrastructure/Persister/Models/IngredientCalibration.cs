/*
 * Links an ingredient to a sample by their Guid keys, with no navigation properties.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class IngredientCalibration
{
    public Guid Oid { get; set; }

    public Guid IngredientOid { get; set; }

    public Guid SampleOid { get; set; }
}
