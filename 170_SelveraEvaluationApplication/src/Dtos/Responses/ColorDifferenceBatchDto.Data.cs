using System;
using System.Collections.Generic;
using Selratia.Compute.Abstractions.Enums;

namespace Selvera.Evaluation.Application.Dtos.Responses;

/// <summary>
/// The full plot response, one <see cref="ColorDifferenceComponentPlotDto"/> per component that
/// has data. <see cref="Templates"/> provides all tolerance templates used by the page so clients
/// can restyle curves/legends without calling the API again.
/// </summary>
public record ColorDifferencePlotDataDto(
    IlluminantObserverEnum IlluminantObserver,
    Guid? ToleranceAttributeTypeOid,
    IReadOnlyList<ColorDifferenceComponentPlotDto> Plots,
    IReadOnlyList<ColorDifferencePlotTemplateDto> Templates);
