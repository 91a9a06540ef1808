/*
 * Immutable record holding one color's Lab, LCh and XYZ values for an illuminant/observer enum
 * value.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selvera.Evaluation.Application.Dtos;

/// <summary>
/// Rgb is nullable, so a result may carry no RGB form.
/// </summary>
public record ColorCoordinatesDto(
    double L,
    double A,
    double B,
    double C,
    double H,
    double X,
    double Y,
    double Z,
    IlluminantObserverEnum IlluminantObserver,
    ColorRgbDto? Rgb);
