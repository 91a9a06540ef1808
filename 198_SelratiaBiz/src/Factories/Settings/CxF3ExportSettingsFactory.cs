/*
 * Hands out new CxF3ExportSettings entities by delegating to the inherited base Create, with no
 * fields of its own.
 */
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.Settings;

public class CxF3ExportSettingsFactory : EntityFactoryBase<CxF3ExportSettings>, ICxF3ExportSettingsFactory
{
    public CxF3ExportSettings CreateCxF3ExportSettings()
    {
        return Create();
    }
}
