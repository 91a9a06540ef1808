/*
 * Record pairing integer RGB channels with an optional, nullable color preview string.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record ColorPreviewDto(
    int R,
    int G,
    int B,
    string? ColibriColorPreview);
