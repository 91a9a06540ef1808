/*
 * Read-only holder for the industry id, solvent name, technical binder name and coating type,
 * exposed through IPartialFormulation.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Computation.Formulation;

internal class PartialFormulation(
    Guid industryOid,
    string solventName,
    string technicalBinderName,
    CoatingTypeEnum coatingTypeEnum
) : IPartialFormulation
{
    public Guid IndustryOid { get; } = industryOid;
    public string SolventName { get; } = solventName;
    public string TechnicalBinderName { get; } = technicalBinderName;
    public CoatingTypeEnum CoatingTypeEnum { get; } = coatingTypeEnum;
}
