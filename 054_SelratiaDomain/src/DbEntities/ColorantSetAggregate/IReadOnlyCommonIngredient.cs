/*
 * Read-only view of an ingredient's identity, concentrations, and optical and viscosity records.
 * It has one write path: SetDisplayColorOverWhiteBlack replaces the string that
 * GetDisplayColorOverWhiteBlack returns. The nullable properties expose raw values, while the
 * Get...OrDefault methods return non-nullable results for callers that need a value.
 */
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

public interface IReadOnlyCommonIngredient
{
    Guid Oid { get; }
    ColorGroupTypeSafe ColorGroupTypeSafe { get; }

    string GetDisplayColorOverWhiteBlack();
    void SetDisplayColorOverWhiteBlack(string newPreview);

    string GetName();
    string GetProductCode();
    IngredientTypeSafe GetIngredientTypeOrDefault();
    IEnumerable<IReadOnlyCommonViscosity> GetViscosityEnumerable();
    bool GetApprovedOrDefault();

    /// <summary>
    /// IngredientType is non-nullable here, while GetIngredientTypeOrDefault returns the separate
    /// IngredientTypeSafe type, so the two members are not interchangeable.
    /// </summary>
    IngredientType IngredientType { get; }
    ColorGroup? ColorGroup { get; }
    bool? IsConcCorr { get; }
    int? Effect { get; }
    double? Density { get; }
    double? MinConc { get; }
    double? MaxConc { get; }
    double? BindConc { get; }
    double? Conc { get; }
    double? Strength { get; }
    IReadOnlyCollection<IReadOnlyCommonOpticalData> OpticalData { get; }

    string GetTradeNameOrName();
}
