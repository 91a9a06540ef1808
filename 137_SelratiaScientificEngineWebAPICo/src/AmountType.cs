namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents the exported amount type.
/// </summary>
public enum AmountType
{
#pragma warning disable CS1591
    /// <summary>
    /// Members take implicit values 0 and 1, so reordering changes the numeric value.
    /// </summary>
    BasicInkAmount,
    PrintReadyAmount,
    PercentageSolid, PercentageFormulation,
    PercentageWt, PhTr,
#pragma warning restore CS1591
}
