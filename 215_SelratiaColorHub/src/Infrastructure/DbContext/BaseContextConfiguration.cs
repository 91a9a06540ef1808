/*
 * Holds the entity type builder that each configurator subclass changes in its Configure override,
 * for one kind of domain object.
 */
using Selratia.ColorHub.Domain;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public abstract class BaseContextConfiguration<T> : IContextConfiguration where T : DomainObject
{
    protected readonly EntityTypeBuilder<T> Builder;

    public abstract void Configure();

    protected BaseContextConfiguration(EntityTypeBuilder<T> builder)
    {
        Builder = builder;
    }
}
