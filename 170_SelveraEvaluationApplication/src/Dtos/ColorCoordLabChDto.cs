/*
 * Immutable record holding one color's Lab and LCh values with an illuminant/observer display
 * label.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record ColorCoordLabChDto(
    double L,
    double A,
    double B,
    double C,
    double H,
    string IlluminantObserverDisplayName);
