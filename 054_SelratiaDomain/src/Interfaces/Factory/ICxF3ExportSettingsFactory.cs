/*
 * Declares a factory whose single method builds CxF3ExportSettings without arguments.
 */
using Selratia.Domain.DbEntities.Settings;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ICxF3ExportSettingsFactory : IEntityFactoryBase<CxF3ExportSettings>
    {
        CxF3ExportSettings CreateCxF3ExportSettings();
    }
}
