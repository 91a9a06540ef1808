/*
 * Declares how calculation-parameter Light entities are built: a default list, one or a list from
 * read-only lights, or from a standard illuminant and observer, given combined or separately.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ICombiParamsLightFactory : IEntityFactoryBase<Light>
    {
        List<Light> CreateDefaultLights();
        Light CreateLight(IReadOnlyLight combiParamLight);
        List<Light> CreateLight(IReadOnlyCollection<IReadOnlyLight> combiParamLights);
        Light CreateLight(StdIlluminantObserver stdIlluminantObserver);

        Light CreateLight(StdIlluminant stdIlluminant, StdObserver stdObserver);
    }
}
