/*
 * Declares the service surface for assessment jobs. It covers searching, loading details,
 * attaching measurements or library elements, changing flags and custom properties, sending
 * results and corrections, and reading or saving cell settings and user settings. Calls that
 * change a job's measurements, flags or properties return an AssessmentJobDetail. Accepting,
 * sending results and sending corrections return nothing. Measurement association takes an
 * IAssessmentIdentifier, while most other job calls take the concrete AssessmentIdentifier.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Produce.ProductionAssessment.Domain;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces
{
    public interface IProductionAssessmentBffService
    {
        Task<SampleAssessmentSearchResult> SearchAsync(string searchQuery, CancellationToken ct = default);
        /// <summary>
        /// Cell settings come in two separate sets, one plain and one for recipes. Each set has its
        /// own retrieve method and its own update method.
        /// </summary>
        Task<IEnumerable<SampleAssessmentCellSettings>> RetrieveCellSettings(CancellationToken ct = default);
        Task<IEnumerable<SampleAssessmentCellSettings>> RetrieveRecipeCellSettings(CancellationToken ct = default);
        Task<AssessmentJobDetail> DetailsAsync(string id, CancellationToken ct = default);
        /// <summary>
        /// The target variant below takes the same arguments. The assessment kind is nullable here
        /// and optional for library element association.
        /// </summary>
        Task<AssessmentJobDetail> AssociateMeasurementAsync(IAssessmentIdentifier identifier, AveragedMeasurement measurement, AssessmentTypeEnum? assessmentKind, CancellationToken ct = default);
        Task<AssessmentJobDetail> AssociateTargetMeasurementAsync(IAssessmentIdentifier identifier, AveragedMeasurement measurement, AssessmentTypeEnum? assessmentKind, CancellationToken ct = default);
        Task<UserSettings> RetrieveUserSettingsAsync(CancellationToken ct = default);
        Task UpdateCellSettingsAsync(IList<SampleAssessmentCellSettings> cellSettings, CancellationToken ct = default);
        Task UpdateRecipeCellSettingsAsync(IList<SampleAssessmentCellSettings> cellSettings, CancellationToken ct = default);
        Task AcceptExistingAsync(AssessmentIdentifier identifier, CancellationToken ct = default);
        Task SendResultAsync(AssessmentIdentifier identifier, CancellationToken ct = default);
        Task SendCorrectionAsync(AssessmentIdentifier identifier, CancellationToken ct = default);
        Task<AssessmentJobDetail> JobDetailsAsync(AssessmentIdentifier identifier, CancellationToken ct = default);
        Task<AssessmentJobDetail> UpdateJobFlagsInfoAsync(AssessmentIdentifier identifier, AssessmentTypeEnum newAssessmentType, CancellationToken ct = default);
        Task<AssessmentJobDetail> UpdateCustomPropertiesAsync(AssessmentIdentifier identifier, IEnumerable<AssessmentCustomPropertyUpd> customPropertiesUpd, CancellationToken ct = default);
        /// <summary>
        /// Pages through the enum values of one custom property type, filtered by a search term,
        /// with pageSize and pageNum selecting the window.
        /// </summary>
        Task<ProductionAssessmentPageResponse<IEnumerable<AssessmentCustomPropertyEnumItem>>> RetrieveCustomPropertyEnumValuesPagedAsync(string propertyTypeId, string searchTerm, int pageSize, int pageNum, CancellationToken ct = default);
        /// <summary>
        /// Checks a single property update and returns a bool, whereas UpdateCustomPropertiesAsync
        /// takes many updates.
        /// </summary>
        Task<bool> ValidateCustomPropertyAsync(AssessmentCustomPropertyUpd customPropertyUpd, CancellationToken ct = default);
        Task<AssessmentJobDetail> AssociateLibraryElementAsMeasurementAsync(AssessmentIdentifier identifier, Guid elementOid, LibraryElementTypeEnum elementType, AssessmentTypeEnum? assessmentKind = null, CancellationToken ct = default);
    }
}
