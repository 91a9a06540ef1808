namespace Selratia.Services.Concerns.Session;

/// <summary>
/// The platform services backend's answer to a session creation request.
/// </summary>
public class SessionCreationResponseDto
{
    public string? SessionId { get; set; }
}
