/*
 * Describes a full sample for import and export. It adds limit conditions, recipe components and
 * print info to the properties and measurements kept by the abstract base record.
 */
namespace Selratia.ImportExportTools.Abstractions.Dtos
{
    public record ImportExportSample(
        ImportExportSampleProperties Properties,
        IReadOnlyCollection<ImportExportMeasurement> Measurements,
        IReadOnlyCollection<ImportExportLimitCondition> LimitConditions,
        IReadOnlyCollection<ImportExportRecipeComponent> RecipeComponents,
        ImportExportPrintInfo PrintInfo)
        : ImportExportAbstractSample(Properties, Measurements)
    {
        public IReadOnlyCollection<ImportExportLimitCondition> LimitConditions { get; init; } = LimitConditions;
        public IReadOnlyCollection<ImportExportRecipeComponent> RecipeComponents { get; init; } = RecipeComponents;
        /// <summary>
        /// PrintInfo has a public setter, so it can be replaced after construction, unlike the
        /// init-only collections above.
        /// </summary>
        public ImportExportPrintInfo PrintInfo { get; set; } = PrintInfo;

        /// <summary>
        /// A with-expression copies shallowly: the clone shares the same collection and PrintInfo
        /// instances as the original.
        /// </summary>
        public override ImportExportAbstractSample CloneBase() => this with { };

    }
}
