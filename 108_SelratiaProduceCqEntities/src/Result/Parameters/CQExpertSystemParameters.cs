/*
 * Groups parameter, application and flag lists with one CQExposed under a Guid; record equality
 * compares these lists by reference, not by contents.
 */
namespace Selratia.Produce.Cq.Entities.Result.Parameters;

public record CQExpertSystemParameters
(
    Guid Oid,
    List<CQExpertSystemParameter> ExpertSysParameters,
    List<CQExpertApplication> ExpertApplications,
    List<CQFlags> Flags,
    CQExposed Exposed
);
