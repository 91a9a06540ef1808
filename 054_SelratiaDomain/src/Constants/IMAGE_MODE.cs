/*
 * Five image modes, implicitly numbered 0 to 4 in declaration order.
 */
namespace Selratia.Domain.Constants;

public enum IMAGE_MODE
{
    NONE,
    DEFAULT,
    ALL,
    GRAY,
    Table,
}
