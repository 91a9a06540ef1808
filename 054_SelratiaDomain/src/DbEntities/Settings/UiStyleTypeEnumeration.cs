/*
 * Theme category; DefaultTheme is 0, the enum's default value.
 */
namespace Selratia.Domain.DbEntities.Settings;

public enum UiStyleTypeEnumeration
{
    DefaultTheme,
    SpecialTheme
}
