/*
 * Holds one specular component's plot data: a Lab target, an a/b circle centre, tolerance limits
 * tagged by tier, and batches.
 */
using System.Collections.Generic;
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos.Responses;

/// <summary>
/// All plot chunks for a single specular component.
/// </summary>
public record ColorDifferenceComponentPlotDto(
    SpecularComponentEnum? SpecularComponent,
    LabCoordinatesDto? Target,
    PointDto? CircleCenter,
    IReadOnlyList<ToleranceHullDto> LimitsAB,
    IReadOnlyList<ToleranceLDto> LimitsL,
    IReadOnlyList<ColorDifferenceBatchDto> Batches);

public record LabCoordinatesDto(
    double L,
    double A,
    double B);

public record PointDto(
    double A,
    double B);

/// <summary>
/// One outline per tier, given as a list of a/b points rather than Lab triples.
/// </summary>
public record ToleranceHullDto(
    ToleranceTierEnum Tier,
    IReadOnlyList<PointDto> Points);
