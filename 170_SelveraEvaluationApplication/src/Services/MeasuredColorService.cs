/*
 * Turns a measurement request into colorimetric results for a job. The job is loaded from the
 * read-only repository and must have at least one illuminant/observer pair. Exactly one of the
 * averaged or single measurement then supplies the spectrum and its conditions. The spectrum is
 * normalized, labeled with a 360 nm start and 10 nm step, and passed with the illuminants to the
 * coordinate calculator. For SCI+SCE geometry a second spectrum goes through the same steps, and
 * both channels are mapped into one response. The job's tolerances and measurement control are
 * attached to either response.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Compute.Abstractions.Enums;
using Selvera.Evaluation.Application.Computation;
using Selvera.Evaluation.Application.Computation.Interfaces;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Enumerations;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.Mappers;
using Selvera.Evaluation.Application.Services.Interfaces;
using Selvera.Evaluation.Common.Exceptions.Jobs;
using Selvera.Evaluation.Common.Exceptions.MeasuredColor;
using Selvera.Evaluation.Domain.Interfaces.Repositories;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Services;

/// <summary>
/// Application service for measured color operations.
/// Receives spectral data, computes colorimetric coordinates, and returns the measured color
/// with its associated job settings (tolerances, measurement conditions).
/// </summary>
public class MeasuredColorService : IMeasuredColorService
{
    /// <summary>
    /// Source of the job whose tolerances, measurement control and illuminant/observer pairs shape
    /// the response; this service only reads from it.
    /// </summary>
    private readonly IJobReadOnlyRepository _jobRepository;
    private readonly ICoordinateCalculator _coordinateCalculator;

    /// <summary>
    /// The standard spectral start wavelength (nm) used for DTO responses.
    /// </summary>
    internal const int StandardSpectralStart = 360;

    /// <summary>
    /// The standard spectral step size (nm) used for DTO responses.
    /// </summary>
    internal const int StandardSpectralStep = 10;

    public MeasuredColorService(IJobReadOnlyRepository jobRepository, ICoordinateCalculator coordinateCalculator)
    {
        _jobRepository = jobRepository;
        _coordinateCalculator = coordinateCalculator;
    }

    /// <inheritdoc />
    public async Task<GetMeasuredColorDataResponseDto> GetMeasuredColorDataAsync(MeasuredColorRequestDto request, CancellationToken ct)
    {
        // The job lookup and the illuminant check run before the request body is inspected, so an
        // unknown job, or one without illuminants, fails even when the measurement itself is well
        // formed.
        var job = await GetJobAsync(request.JobId, ct);
        var illuminants = GetIlluminants(job);

        // Resolve measured spectrum from either AveragedMeasurement or SingleMeasurement
        double[] measuredSpectrum;
        // Second spectrum for SCI+SCE
        double[]? measuredSpectrumSce = default;
        // Both accepted branches assign every one of these values, and the final else throws, so
        // each is definitely assigned when the calculation starts.
        TorvadexFactsConditionDto factsCondition;
        double? gloss60LevelAverage;
        double? surfaceTemperature;
        double? ambientTemperature;

        // Exactly one measurement kind must be present; when both are set or both are null,
        // control falls through to InvalidMeasuredColorRequestException.
        if (request.AveragedMeasurement is not null && request.SingleMeasurement is null)
        {
            var avg = request.AveragedMeasurement;
            if (avg.MeasuredSpectrumOverWhite.Length == 0)
            {
                throw new EmptyMeasurementSpectrumException(nameof(request.AveragedMeasurement) + "." + nameof(avg.MeasuredSpectrumOverWhite));
            }

            // Only the first spectrum over white is taken from an averaged measurement.
            measuredSpectrum = avg.MeasuredSpectrumOverWhite[0];
            factsCondition = avg.FactsCondition;
            gloss60LevelAverage = avg.Gloss60;
            // Averaged measurements supply no temperatures here, so the response carries null for
            // both.
            surfaceTemperature = null;
            ambientTemperature = null;
        }
        else if (request.SingleMeasurement is not null && request.AveragedMeasurement is null)
        {
            var single = request.SingleMeasurement;
            if (single.Spectra.Length == 0)
            {
                throw new EmptyMeasurementSpectrumException(nameof(request.SingleMeasurement) + "." + nameof(single.Spectra));
            }

            measuredSpectrum = single.Spectra[0];
            // For D8SciSce, Spectra[0] is treated as the SCI channel and Spectra[1] as the SCE
            // channel; every other geometry uses Spectra[0] alone.
            if (single.FactsCondition.GeometryType == TorvadexGeometryTypeEnum.D8SciSce)
            {
                // Example: a D8SciSce measurement with one spectrum passes the empty check above
                // but is rejected here with the same exception type.
                if (single.Spectra.Length < 2)
                {
                    throw new EmptyMeasurementSpectrumException(nameof(request.SingleMeasurement) + "." + nameof(single.Spectra));
                }

                measuredSpectrumSce = single.Spectra[1];
            }

            factsCondition = single.FactsCondition;
            gloss60LevelAverage = single.Gloss60;
            surfaceTemperature = single.SurfaceTemperature;
            ambientTemperature = single.AmbientTemperature;
        }
        else
        {
            throw new InvalidMeasuredColorRequestException();
        }

        // Normalize the measured spectrum.
        var normalizedSpectrum = CoordinateCalculator.NormalizeSpectrum(measuredSpectrum);

        // Build a spectral response DTO from the normalized spectrum.
        var spectralData = new SpectralDataDto(StandardSpectralStart, StandardSpectralStep, normalizedSpectrum);

        // Compute coordinates from the spectral data
        var tolerances = ToleranceLimitMapper.ToDto(job.Tolerances);
        var jobConditions = ImportedColorMapper.MapJobConditions(job.MeasurementControl);

        // A non-null SCE spectrum is set only in the D8SciSce single branch, so this test selects
        // the two-channel path.
        if (measuredSpectrumSce is not null)
        {
            // SCI+SCE geometry: compute coordinates separately for the SCI and the SCE channel
            var normalizedSpectrumSce = CoordinateCalculator.NormalizeSpectrum(measuredSpectrumSce);
            // These copies give each channel's calculation its own geometry, while the response
            // still receives the original combined factsCondition.
            var sciFactsCondition = factsCondition with { GeometryType = TorvadexGeometryTypeEnum.D8Sci };
            var sceFactsCondition = factsCondition with { GeometryType = TorvadexGeometryTypeEnum.D8Sce };

            var sciCoordinates = _coordinateCalculator.ComputeCoordinates(normalizedSpectrum, sciFactsCondition, illuminants);
            var sceCoordinates = _coordinateCalculator.ComputeCoordinates(normalizedSpectrumSce, sceFactsCondition, illuminants);

            var sceSpectralData = new SpectralDataDto(StandardSpectralStart, StandardSpectralStep, normalizedSpectrumSce);

            return MeasuredColorMapper.ToSciSceResponseDto(
                sciCoordinates,
                sceCoordinates,
                factsCondition,
                spectralData,
                sceSpectralData,
                gloss60LevelAverage,
                surfaceTemperature,
                ambientTemperature,
                tolerances,
                jobConditions);
        }

        // On the single-channel path, factsCondition is passed unchanged, so the calculator sees
        // the geometry exactly as measured.
        var coordinates = _coordinateCalculator.ComputeCoordinates(normalizedSpectrum, factsCondition, illuminants);

        return MeasuredColorMapper.ToResponseDto(
            coordinates,
            factsCondition,
            spectralData,
            gloss60LevelAverage,
            surfaceTemperature,
            ambientTemperature,
            tolerances,
            jobConditions);
    }

    /// <summary>
    /// Fetches the job and throws when it does not exist.
    /// </summary>
    private async Task<Job> GetJobAsync(Guid jobId, CancellationToken ct)
    {
        // A null result from the repository becomes JobNotFoundException carrying the requested
        // id.
        return await _jobRepository.GetEntityByIdAsync(jobId, ct)
               ?? throw new JobNotFoundException(jobId);
    }

    /// <summary>
    /// Resolves illuminant/observer pairs assigned to a job.
    /// </summary>
    private static IReadOnlyList<IlluminantObserverEnum> GetIlluminants(Job job)
    {
        var illuminants = job.GetIlluminantObservers();
        // When no pairs are configured, NoMeasurementIlluminantsException is raised with the job's
        // id.
        if (illuminants.Count == 0)
        {
            throw new NoMeasurementIlluminantsException(job.Id);
        }

        // Returned as a read-only view so the calculator receives an IReadOnlyList.
        return illuminants.AsReadOnly();
    }
}
