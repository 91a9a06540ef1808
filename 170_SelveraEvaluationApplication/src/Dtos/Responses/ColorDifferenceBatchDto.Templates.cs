using System;
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos.Responses;

/// <summary>
/// CIE XYZ tristimulus values, used for both the sample and its white point.
/// </summary>
public record ColorXYZDto(
    double X,
    double Y,
    double Z);

/// <summary>
/// The visual style of a single tolerance tier: a background colour and a dot colour.
/// </summary>
public record ColorDifferencePlotTemplateColorsDto(
    string Background,
    string Dot);

/// <summary>
/// A tolerance tier's complete plot template: identity + style. The tier's limits are drawn
/// with this template in <see cref="ColorDifferencePlotDataDto"/>.
/// </summary>
public record ColorDifferencePlotTemplateDto(
    ToleranceTierEnum Id,
    string Name,
    ColorDifferencePlotTemplateColorsDto Colors,
    int ZIndex);
