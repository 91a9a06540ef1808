namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces
{
    /// <summary>
    /// Represents all settings of an production assessment.
    /// </summary>
    public interface IAssessmentSettings
    {
        /// <summary>
        /// The minimum count of measurements.
        /// </summary>
        int? MinimumNumberOfAverages { get; }

        /// <summary>
        /// Indicates whether the search mode is used (e.g. different database schema order).
        /// </summary>
        bool UseSearchMode { get; }

        /// <summary>
        /// The guid of the collection to push a standard in.
        /// </summary>
        Guid CollectionOidForStandardPush { get; }

        /// <summary>
        /// Destination path for custom path pattern when saving as standard in the Production Assessment file.
        /// </summary>
        public string StandardSaveDestinationPathOverride { get; }

        /// <summary>
        /// Override path schema for custom path pattern when saving as standard in the Production Assessment file.
        /// </summary>
        public string StandardSavePathSchemaOverride { get; }

        /// <summary>
        /// The color quality template OID to use. This ID selects all templates for the assessment.
        /// </summary>
        Guid ColorQualityTemplateOid { get; }

        /// <summary>
        /// If activated, the user can manually set the path to save the color quality files.
        /// </summary>
        public string ColorQualitySaveDestinationPathOverride { get; }

        /// <summary>
        /// If activated, the user can manually set the path schema to save the color quality file.
        /// </summary>
        public string ColorQualitySavePathSchemaOverride { get; }

        /// <summary>
        /// Destination path for custom path pattern when saving recipes in the Production Assessment file.
        /// </summary>
        public string RecipeSaveDestinationPathOverride { get; }

        /// <summary>
        /// Override path schema for custom path pattern when saving recipes in the Production Assessment file.
        /// </summary>
        public string RecipeSavePathSchemaOverride { get; }
    }
}
