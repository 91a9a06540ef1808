namespace Selratia.Library.Backend.Abstractions.Dto;

/// <summary>
/// The CxF3 objects a client posts in one request.
/// </summary>
public class Cfx3ObjectCollectionDto
{
}
