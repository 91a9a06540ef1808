/*
 * Supplies a bare SearchSettings entity from a parameterless method.
 */
using Selratia.Domain.Search;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISearchSettingsFactory : IEntityFactoryBase<SearchSettings>
{
    SearchSettings CreateSearchSettings();
}
