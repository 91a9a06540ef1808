/*
 * Immutable record describing one recipe ingredient of a job, with its amounts in user units;
 * records compare by value across every field.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos
{
    public record RecipeIngredientJobDto(
        string IngredientName,
        string ProductCode,
        int Sequence,
        string ColorPreview,
        Guid IngredientOid,
        double LastPhysicalAmountInUserUnits,
        double PhysicalAmountInUserUnits,
        double PhysicalAdditionAmountInUserUnits,
        double PredictedAmountInUserUnits,
        bool IsAdditionMode,
        double AdditionAmountInUserUnits,
        bool? Fix,
        Guid Oid
    );
}
