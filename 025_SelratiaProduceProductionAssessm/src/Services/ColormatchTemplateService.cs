using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;

namespace Selratia.Produce.ProductionAssessment.Client.Services
{
    /// <summary>
    /// Resolves a ColormatchTemplate from either a template OID, a ProductTemplate OID
    /// (where the template OID is absent) or a ColorMatchTemplate business ID.
    /// </summary>
    public class ColormatchTemplateService : IColormatchTemplateService
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IProductTemplateService productTemplateService;
        private readonly IProductTemplateRepository productTemplateRepository;
        private readonly IResultRepository resultRepository;
        private readonly ISpectrumConditionFactory spectrumConditionFactory;

        public ColormatchTemplateService(
            IProductTemplateRepository productTemplateRepository,
            IColibriLoggerSingleton logger,
            IProductTemplateService productTemplateService,
            IResultRepository resultRepository,
            ISpectrumConditionFactory spectrumConditionFactory)
        {
            this.productTemplateRepository = productTemplateRepository;
            this.logger = logger;
            this.productTemplateService = productTemplateService;
            this.resultRepository = resultRepository;
            this.spectrumConditionFactory = spectrumConditionFactory;
        }

        /// <summary>
        ///    Finds the target SpectrumCondition matching the geometry of lastSequenceResult.
        /// </summary>
        /// <param name="lastSequenceResult">The test ColormatchTemplate</param>
        /// <returns>Copy of the first SpectrumCondition with geometry from lastSequenceResult's CalculationParameters, otherwise of the first one</returns>
        /// <remarks>
        ///    We're not setting a new target, we're looking for a default spectrumCondition.
        ///    Returns the first spectrumCondition with the geometry that lastSequenceResult had.
        /// </remarks>
        public SpectrumCondition GetTargetSpectrumCondition(Result lastSequenceResult)
        {
            // TargetSample must be set; the null check throws before any measurement is read.
            Check.NullCheck(lastSequenceResult.TargetSample, nameof(lastSequenceResult.TargetSample), nameof(GetTargetSpectrumCondition));
            // Uses the substrate's measurements when the target sample has a substrate, otherwise
            // the target sample's own. Conditions are collected from the over-white spectra of
            // every measurement, so duplicates across measurements are possible and order follows
            // measurement order.
            SpectrumCondition[] targetSpectrumConditions = ((AbstractSample?)lastSequenceResult.TargetSample.Substrate ?? lastSequenceResult.TargetSample).Measurements.SelectMany(m => m.SpectraOverWhite).Select(s => s.SpectrumCondition).ToArray();
            String geometry = lastSequenceResult.CalculationParameters.GetGeometry();
            GeometryType targetGeometryType = GeometryType.GetGeometryType(geometry);
            // Falls back to the first condition of any geometry when none matches the template's
            // geometry. The result is null only when there are no over-white spectra at all, and
            // the check below then throws.
            SpectrumCondition targetSpectrumCondition = targetSpectrumConditions.FirstOrDefault(i => i.GeometryType == targetGeometryType) ?? targetSpectrumConditions.FirstOrDefault();

            Check.NullCheck(targetSpectrumCondition, nameof(targetSpectrumCondition), nameof(GetTargetSpectrumCondition));

            // Returns the factory's copy rather than the instance held by the target sample.
            return spectrumConditionFactory.Copy(targetSpectrumCondition);
        }

        /// <summary>
        /// Resolves a ColormatchTemplate (Result) from either a ProductTemplate OID or a ColorMatchTemplate business ID.
        /// </summary>
        public async Task<Result> ResolveAsync(
            Guid productTemplateOid,
            string colorMatchTemplateBusinessId,
            CancellationToken ct = default)
        {
            // Runs before any lookup, so passing both selectors or neither fails without touching
            // a repository. A business ID that is only whitespace counts as absent.
            EnsureExactlyOneTemplateSelector(productTemplateOid, colorMatchTemplateBusinessId);

            // Direct ColorMatchTemplate lookup by business ID
            if (!string.IsNullOrWhiteSpace(colorMatchTemplateBusinessId))
            {
                return await GetColormatchTemplateByResultCodeAsync(colorMatchTemplateBusinessId, ct).ConfigureAwait(false);
            }

            // Normal path: through the product template
            return await GetByProductTemplateAsync(productTemplateOid, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Load the ColormatchTemplate by its OID.
        /// </summary>
        public async Task<Result> GetByOidAsync(Guid colormatchTemplateOid, CancellationToken ct = default)
        {
            Result colormatchTemplate = await resultRepository.GetSingleAsync(colormatchTemplateOid, ct).ConfigureAwait(false);
            // A missing template is reported as a ProductionAssessmentException instead of
            // returning null to callers.
            if (colormatchTemplate == null)
            {
                throw new ProductionAssessmentException($"Could not load ColormatchTemplate '{colormatchTemplateOid}'.");
            }

            return colormatchTemplate;
        }

        /// <summary>
        /// Resolves a ColormatchTemplate from a ProductTemplate OID.
        /// This is the normal path:
        /// ProductTemplate -> GetResultOids -> load template.
        /// </summary>
        public async Task<Result> GetByProductTemplateAsync(Guid productTemplateOid, CancellationToken ct = default)
        {
            Guid colormatchTemplateOid = await ResolveOidFromProductTemplateAsync(productTemplateOid, ct).ConfigureAwait(false);

            return await GetByOidAsync(colormatchTemplateOid, ct).ConfigureAwait(false);
        }

        private async Task<Guid> ResolveOidFromProductTemplateAsync(Guid productTemplateOid, CancellationToken ct)
        {
            ProductTemplate productTemplate = await productTemplateRepository.GetSingleAsync(productTemplateOid, ct).ConfigureAwait(false);
            // The name is read with ?. because this log runs before the null check below.
            logger.DebugFormat("We found product template '{0}' from OID '{1}'.", productTemplate?.Name, productTemplateOid);
            if (productTemplate == null)
            {
                throw new ProductionAssessmentException($"Could not find ProductTemplate: '{productTemplateOid}'.");
            }

            // The set drops repeated OIDs, so one template listed twice counts as one and does not
            // trigger the multi-template log.
            ISet<Guid> resultOids = new HashSet<Guid>(productTemplateService.GetResultOids(productTemplate));
            logger.DebugFormat("We found '{0}' ColormatchTemplates for it.", resultOids.Count);
            if (resultOids.Count == 0)
            {
                throw new ProductionAssessmentException("No ColormatchTemplate found on ProductTemplate.");
            }

            if (resultOids.Count > 1)
            {
                logger.InfoFormat("More than one ColormatchTemplate in ProductTemplate '{0}' found - taking the first one.", productTemplate.Name);
            }

            // When several distinct templates exist, only the first from the set is used and the
            // rest are ignored.
            return resultOids.First();
        }

        public async Task<Result> ResolveFromSequenceDataAsync(
            Guid templateOid,
            Guid productTemplateOid,
            CancellationToken ct = default)
        {
            Guid oid = await ResolveOidAsync(templateOid, productTemplateOid, ct).ConfigureAwait(false);

            return await GetByOidAsync(oid, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the formulation decimals from a template.
        /// </summary>
        /// <param name="templateOid">
        /// ColormatchTemplate OID from SequenceData. Takes precedence when set.
        /// </param>
        /// <param name="productTemplateOid">
        /// ProductTemplate OID from request.
        /// </param>
        /// <param name="ct">
        /// Cancellation.
        /// </param>
        /// <returns>
        /// Decimal digits to round to.
        /// </returns>
        public async Task<int?> GetFormulationDecimalsAsync(
            Guid templateOid,
            Guid productTemplateOid,
            CancellationToken ct = default)
        {
            Guid oid = await ResolveOidAsync(templateOid, productTemplateOid, ct).ConfigureAwait(false);

            CalculationParameters calculationParameters = await LoadCalculationParametersOfTemplateAsync(oid, ct).ConfigureAwait(false);

            // Null when the template has no calculation parameters or no formulation digits are
            // set. Callers must handle the absence of a rounding value.
            return calculationParameters?.NoDigitsFormulation;
        }

        /// <summary>
        /// Resolves a ColormatchTemplate OID from either a template OID or a ProductTemplate OID.
        /// </summary>
        private async Task<Guid> ResolveOidAsync(Guid templateOid, Guid productTemplateOid, CancellationToken ct)
        {
            // Guid.Empty means "not set". A template OID from the sequence data wins over the
            // product template, which is only consulted when no template OID is given.
            if (templateOid != Guid.Empty)
            {
                return templateOid;
            }

            if (productTemplateOid != Guid.Empty)
            {
                return await ResolveOidFromProductTemplateAsync(productTemplateOid, ct).ConfigureAwait(false);
            }

            // Reached only when both OIDs are Guid.Empty.
            throw new ProductionAssessmentException("Cannot load ColormatchTemplate: neither TemplateOid nor ProductTemplateOid is set.");
        }

        /// <summary>
        /// Loads the CalculationParameters blob of a ColormatchTemplate Result.
        /// </summary>
        /// <param name="colormatchTemplateOid">The Result Oid of the ColormatchTemplate to load.</param>
        /// <param name="ct">CancellationToken</param>
        /// <returns>
        ///   CalculationParameters of the ColormatchTemplate</returns>
        /// <remarks>
        /// Only the CalculationParameters are needed, so we exclude
        ///  target, standard, physical, predicted and custom properties.
        /// </remarks>
        private async Task<CalculationParameters> LoadCalculationParametersOfTemplateAsync(
            Guid colormatchTemplateOid,
            CancellationToken ct)
        {
            // Loads only the one keyed result. The exclusions below skip the target, standard,
            // physical, predicted and custom-property data, because only the calculation
            // parameters blob is read.
            var filter = new ResultFilterSet();
            filter.AddPrimaryKeys(colormatchTemplateOid);
            filter.ExcludeTarget = true;
            filter.ExcludeStandard = true;
            filter.ExcludePhysical = true;
            filter.ExcludePredicted = true;
            filter.ExcludeCustomProperties = true;
            IList<Result> templateResults = await resultRepository.GetByFilterAsync(filter, ct).ConfigureAwait(false);
            // An unknown OID yields an empty list rather than null, and it is turned into the same
            // error GetByOidAsync raises.
            if (templateResults.Count == 0)
            {
                throw new ProductionAssessmentException($"Could not load ColormatchTemplate '{colormatchTemplateOid}'.");
            }

            // The primary key filter matches at most one result, so the first entry is the
            // template.
            return templateResults[0].CalculationParameters;
        }

    
    /// <summary>
    /// Validates exactly one of the two template selectors is populated.
    /// </summary>
    private static void EnsureExactlyOneTemplateSelector(
        Guid productTemplateOid,
        string colorMatchTemplateBusinessId)
    {
        // Guid.Empty and a null, empty or whitespace business ID are all treated as unset.
        bool hasProductTemplate = productTemplateOid != Guid.Empty;
        bool hasBusinessId = !string.IsNullOrWhiteSpace(colorMatchTemplateBusinessId);

        if (hasProductTemplate && hasBusinessId)
        {
            throw new ProductionAssessmentException(
                "Specify exactly one of ProductTemplateOid or ColorMatchTemplateBusinessId, not both.");
        }

        if (!hasProductTemplate && !hasBusinessId)
        {
            throw new ProductionAssessmentException(
                "Either ProductTemplateOid or ColorMatchTemplateBusinessId must be specified.");
        }
    }

    private async Task<Result> GetColormatchTemplateByResultCodeAsync(
    string businessId,
    CancellationToken ct = default)
    {
        ResultFilterSet filter = new ResultFilterSet();
        // Restricts matches to official templates, so other result types sharing the same code are
        // not returned.
        filter.AddResultType((int)Selratia.Domain.Constants.RESULT_TYPE.COLORMATCH_TEMPLATE);  // Only looking for CM templates
        filter.AddResultCodes(businessId);   // matches Result.ResultCode
        // Two results are enough to detect a non-unique code without loading every match.
        filter.MaxResults = 2;
        IList<Result> results = await resultRepository
            .GetByFilterAsync(filter, ct)
            .ConfigureAwait(false);

        if (results.Count == 0)
        {
            throw new ProductionAssessmentException(
                $"No ColorMatchTemplate found with business ID '{businessId}'.");
        }

        // A duplicate code is only logged, not rejected. Which of the two results comes first
        // depends on the repository's ordering.
        if (results.Count > 1)
        {
            logger.WarnFormat(
                "More than one ColorMatchTemplate with business ID '{0}' found - taking the first one. " +
                "ResultCode should be unique.",
                businessId);
        }

        return results.First();
    }
    }
}
