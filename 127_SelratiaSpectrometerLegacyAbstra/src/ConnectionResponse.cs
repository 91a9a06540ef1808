/*
 * Immutable positional record pairing a connection check's success flag with its message.
 */
namespace Selratia.Spectrometer.Legacy.Abstractions;

public record ConnectionResponse(bool Success, string Message);
