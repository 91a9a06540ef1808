using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// The set-level parts of a formulation that stay fixed across samples: industry, solvent,
/// technical binder and coating type.
/// </summary>
public interface IPartialFormulation : IHasSolventName, IHasTechnicalBinderName, IHasIndustryOid // base interfaces used by the computation; IHasIndustryOid used by the computation matching
{
    Guid IndustryOid { get; }
    string SolventName { get; }
    string TechnicalBinderName { get; }
    CoatingTypeEnum CoatingTypeEnum { get; }
}
