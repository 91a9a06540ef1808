/*
 * Wraps one non-nullable user group Guid for transfer.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class ColibriUserGroupDto
{
    public Guid UserGroupId { get; set; }
}
