/*
 * Declares how an ExpertKey is built: Copy from a read-only key, from key text, memo, optional
 * limit kind and optional default, or without arguments.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IExpertKeyFactory : IEntityFactoryBase<ExpertKey>
    {
        ExpertKey Copy(IReadOnlyExpertKey expertKey);
        ExpertKey Create(string expertKey1, string memo, EXPERT_LIMITKIND? limitKind, double? defaultValue);
        ExpertKey CreateExpertKey();
    }
}
