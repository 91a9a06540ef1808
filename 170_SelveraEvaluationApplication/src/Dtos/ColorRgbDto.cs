/*
 * Immutable record holding a color as three integer RGB channel values.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record ColorRgbDto(
    int R,
    int G,
    int B);
