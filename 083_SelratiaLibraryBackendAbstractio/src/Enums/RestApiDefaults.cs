/*
 * Constant paging defaults; page numbering starts at 1, not 0.
 */
namespace Selratia.Library.Backend.Abstractions.Enums;

public static class RestApiDefaults
{
    public const int PageSize = 100;    
    public const int PageNumber = 1;
}
