using JetBrains.Annotations;

namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;

/// <summary>
/// Response from UploadData
/// </summary>
[PublicAPI]
public record UploadResponseDto(
    bool Success,
    string Message);
