/*
 * A sample color as three integer channels, with no range check here.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public record LeftoverSampleRgb(int R, int G, int B);
