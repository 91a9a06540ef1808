/*
 * Supported database kinds; implicit values make MsSql 0, the default, and SqLite 1.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;

public enum DatabaseTypeEnum
{
    MsSql,
    SqLite
}
