/*
 * Contract that builds MetaData from templates, thickness definitions and anilox rollers, all
 * passed as read-only collections.
 */
using Selratia.DORRORO.Colibri.Domain.Objects;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;

namespace Selratia.DORRORO.Colibri.Domain.Interfaces;

public interface IMetaDataFactory
{
    MetaData Create(
        IReadOnlyCollection<Result> allTemplates,
        IReadOnlyCollection<ThicknessDefinition> allThicknessDefinitions,
        IReadOnlyCollection<AniloxRoller> aniloxRollers);
}
