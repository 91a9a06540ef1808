using System;
using System.Collections.Generic;

namespace Selratia.ScientificEngine.WebAPI.Contracts
{
    /// <summary>
    /// Lightweight optical data calibration slot summary for listing views.
    /// </summary>
    public record OpticalDataCalibrationSlotSummaryDto
    {
        /// <summary>
        /// Gets or initializes the slot object identifier.
        /// </summary>
        public required Guid Oid { get; init; }

        /// <summary>
        /// Gets or initializes the slot name.
        /// </summary>
        public required string Name { get; init; }

        /// <summary>
        /// Gets or initializes whether the current unsuffixed slot state is a valid published calibration basis.
        /// </summary>
        public bool IsPublished { get; init; }
    }

    /// <summary>
    /// Optical data calibration slot for API transport.
    /// </summary>
    public record OpticalDataCalibrationSlotDto
    {
        /// <summary>
        /// Gets or initializes the slot object identifier.
        /// </summary>
        public required Guid Oid { get; init; }

        /// <summary>
        /// Gets or initializes the slot name.
        /// </summary>
        public required string Name { get; init; }

        /// <summary>
        /// Gets or initializes the selected <see cref="IngredientSetDto"/> identifier.
        /// </summary>
        public required Guid IngredientSetId { get; init; }

        /// <summary>
        /// Gets or initializes the selected preview <see cref="SubstrateRegionDto"/> identifier.
        /// </summary>
        public Guid? PreviewSubstrateRegionId { get; init; }

        /// <summary>
        /// Gets or initializes the initial calculation parameters.
        /// </summary>
        public InitialCalculationParametersDto? InitialCalculationParameters { get; init; }

        /// <summary>
        /// Gets or initializes the refinement parameters.
        /// </summary>
        public RefinementParametersDto? RefinementParameters { get; init; }

        /// <summary>
        /// Gets or initializes the last accepted initial calculation state identifier.
        /// </summary>
        public Guid? LastInitialCalculationStateId { get; init; }

        /// <summary>
        /// Gets or initializes the last accepted refinement state identifier.
        /// </summary>
        public Guid? LastRefinementCalculationStateId { get; init; }

        /// <summary>
        /// Gets or initializes the current workflow stage.
        /// </summary>
        public CalibrationWorkflowStageDto WorkflowStage { get; init; }

        /// <summary>
        /// Gets or initializes whether the current state contains changes not represented in the published calibration.
        /// </summary>
        public bool HasUnpublishedChanges { get; init; }

        /// <summary>
        /// Gets or initializes whether the current unsuffixed slot state is a valid published calibration basis.
        /// </summary>
        public bool IsPublished { get; init; }

        /// <summary>
        /// Gets or initializes the row version.
        /// </summary>
        public required byte[] RowVersion { get; init; }
    }

    /// <summary>
    /// Immutable physical sample record for API transport.
    /// </summary>
    public record PhysicalSampleDto
    {
        /// <summary>
        /// Gets or initializes the physical concentration unit, or null if unknown.
        /// </summary>
        public AmountType? AmountType { get; init; }

        /// <summary>
        /// Gets or initializes the physical or nominal ingredient amounts.
        /// </summary>
        public required IList<PhysicalIngredientAmountDto> IngredientAmounts { get; init; }

        /// <summary>
        /// Gets or initializes the measured spectrum.
        /// </summary>
        public required SpectralDataDto MeasuredSpectrum { get; init; }
    }

    /// <summary>
    /// Physical ingredient amount for API transport.
    /// </summary>
    public record PhysicalIngredientAmountDto
    {
        /// <summary>
        /// Gets or initializes the ingredient object identifier.
        /// </summary>
        public required Guid IngredientOid { get; init; }

        /// <summary>
        /// Gets or initializes the amount in the unit belonging to the containing sample.
        /// </summary>
        public required double Amount { get; init; }
    }

    /// <summary>
    /// Union DTO for substrate and thickness calibration summary and details endpoints.
    /// </summary>
    public record PublishedSubstrateAndThicknessCalibrationDto
    {
        /// <summary>
        /// Gets or initializes the calibration identifier.
        /// </summary>
        public required Guid Oid { get; init; }

        /// <summary>
        /// Gets or initializes the creation timestamp.
        /// </summary>
        public required DateTime CreatedAt { get; init; }

        /// <summary>
        /// Gets or initializes the substrate calibration details, or null when there are no substrate regions.
        /// </summary>
        public SubstrateCalibrationDto? SubstrateData { get; init; }

        /// <summary>
        /// Gets or initializes the thickness value, or null when the slot has no thickness calibration.
        /// </summary>
        public double? ThicknessValue { get; init; }

        /// <summary>
        /// Gets or initializes the sample predictions.
        /// </summary>
        public required IReadOnlyList<CalibrationSamplePredictionDto> SamplePredictions { get; init; }
    }

    /// <summary>
    /// Forward prediction for one calibration sample.
    /// </summary>
    public record CalibrationSamplePredictionDto
    {
        /// <summary>
        /// Gets or initializes the calibration sample identifier.
        /// </summary>
        public required Guid CalibrationSampleId { get; init; }

        /// <summary>
        /// Gets or initializes the substrate region identifier, or <see cref="Guid.Empty"/> when the calibration has no substrate regions.
        /// </summary>
        public required Guid SubstrateRegionId { get; init; }

        /// <summary>
        /// Gets or initializes the OO-suffixed condition identifier used.
        /// </summary>
        public required Guid SpectrumConditionId { get; init; }

        /// <summary>
        /// Gets or initializes the measurement geometry ("Transmission" or "Reflection").
        /// </summary>
        public required string Geometry { get; init; }

        /// <summary>
        /// Gets or initializes the predicted reduced-resolution spectrum.
        /// </summary>
        public required double[] PredictedSpectrum { get; init; }
    }
}
