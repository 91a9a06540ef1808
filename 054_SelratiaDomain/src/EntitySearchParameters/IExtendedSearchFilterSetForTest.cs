/*
 * Exposes a single get-only boolean flag for extended search filtering.
 */
namespace Selratia.Domain.EntitySearchParameters;

public interface IExtendedSearchFilterSetForTest
{
    bool GetColorQualityPropertiesViaIncludes { get; }
}
