/*
 * Checks that a property type written through the repository comes back with its data type, entity
 * types, limits, mandatory flag, translation and group. It also checks lookup by id and by entity
 * type, that an update replaces a translation, and that translations can be looked up by property
 * type id. Each test gets its own named in-memory database through a context provider that hands
 * out a new context per call. Writes and reads therefore go through separate contexts but see the
 * same data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Selratia.CustomProperties.Domain;
using Selratia.CustomProperties.Domain.Enums;
using Selratia.CustomProperties.Domain.ValueTypes;
using Selratia.CustomProperties.Infrastructure.Persistence.Context;
using Selratia.CustomProperties.Infrastructure.Persistence.Repositories;
using Xunit;

namespace Enterprise.Server.Tests;

public class CustomPropertiesTests
{
    [Fact]
    public async Task StoredPropertyTypeIsReadBackWithItsTypeEntitiesTranslationAndGroup()
    {
        // A fresh Guid as the database name keeps each test's in-memory store apart, since
        // contexts opened with the same name share their data.
        var provider = new InMemoryCustomProperties(Guid.NewGuid().ToString());
        // The translation repository is given the same provider, so both repositories read and
        // write one database.
        var repository = new PropertyTypeRepository(provider, new TranslationRepository(provider));
        var group = Guid.NewGuid();

        await repository.AddPropertyTypeAsync(new PropertyTypeEntity(
            "GLOSS", PropertyDataTypeEntityEnum.Real,
            [PropertyEntityTypeEntityEnum.Standard, PropertyEntityTypeEntityEnum.Substrate],
            3, "Gloss", false, true, "0", "100", "", "", "", null, "",
            [], [new PropertyTypeTranslationEntity(new LanguageCode("de"), new TranslationText("Glanz"))],
            [new PropertyTypeGroup(group)]));

        var read = await repository.GetPropertyTypeByIdAsync("GLOSS");

        Assert.NotNull(read);
        Assert.Equal(PropertyDataTypeEntityEnum.Real, read.PropertyDataType);
        // Sorting makes the check independent of the order in which the entity types are read
        // back.
        Assert.Equal(new[] { PropertyEntityTypeEntityEnum.Standard, PropertyEntityTypeEntityEnum.Substrate }, read.EntityTypes.OrderBy(e => e));
        Assert.Equal("0", read.MinValue);
        Assert.Equal("100", read.MaxValue);
        Assert.True(read.Mandatory);
        var translation = Assert.Single(read.Translations);
        Assert.Equal("de", (string)translation.LanguageCode);
        Assert.Equal("Glanz", (string)translation.TranslationText);
        Assert.Equal(new PropertyTypeGroup(group), Assert.Single(read.Groups));
        // An unknown id yields null rather than an exception.
        Assert.Null(await repository.GetPropertyTypeByIdAsync("MISSING"));
        // GLOSS was stored for Standard and Substrate, so asking for Substrate finds exactly it
        // and asking for Brand finds nothing.
        Assert.Single(await repository.GetByEntityTypesAsync([PropertyEntityTypeEntityEnum.Substrate]));
        Assert.Empty(await repository.GetByEntityTypesAsync([PropertyEntityTypeEntityEnum.Brand]));
    }

    [Fact]
    public async Task UpdateOverwritesTheStoredTranslationOfTheSameLanguage()
    {
        var provider = new InMemoryCustomProperties(Guid.NewGuid().ToString());
        var repository = new PropertyTypeRepository(provider, new TranslationRepository(provider));
        // Builds the same GLOSS type on each call, differing only in the German text, so the
        // update below meets the stored type under the same id and language.
        PropertyTypeEntity Gloss(string german) => new(
            "GLOSS", PropertyDataTypeEntityEnum.Real, [PropertyEntityTypeEntityEnum.Standard],
            3, "Gloss", false, true, "0", "100", "", "", "", null, "",
            [], [new PropertyTypeTranslationEntity(new LanguageCode("de"), new TranslationText(german))], []);
        await repository.AddPropertyTypeAsync(Gloss("Glanz"));

        var updated = await repository.UpdatePropertyTypeAsync(Gloss("Glanzgrad"));

        // A single German translation after the update shows that the new text replaced the stored
        // one instead of being added beside it.
        Assert.Equal("Glanzgrad", (string)Assert.Single(updated.Translations).TranslationText);
    }

    [Fact]
    public async Task TranslationsAreReadOnlyForTheGivenPropertyTypes()
    {
        var provider = new InMemoryCustomProperties(Guid.NewGuid().ToString());
        var repository = new PropertyTypeRepository(provider, new TranslationRepository(provider));
        foreach (var (id, german) in new[] { ("GLOSS", "Glanz"), ("HAZE", "Schleier") })
            await repository.AddPropertyTypeAsync(new PropertyTypeEntity(
                id, PropertyDataTypeEntityEnum.Real, [PropertyEntityTypeEntityEnum.Standard],
                3, id, false, false, "", "", "", "", "", null, "",
                [], [new PropertyTypeTranslationEntity(new LanguageCode("de"), new TranslationText(german))], []));

        // A separate translation repository on the same provider reads what the property type
        // repository wrote; only HAZE is asked for.
        var translations = await new TranslationRepository(provider).GetByPropertyTypeIdsAsync(["HAZE"]);

        // Only HAZE's translation comes back, not GLOSS's, although both are in the same language.
        Assert.Equal("Schleier", Assert.Single(translations).TranslationText);
    }

    /// <summary>The custom properties database in memory, as SQL Server is not at hand.</summary>
    private sealed class InMemoryCustomProperties(string database) : IDbContextProvider
    {
        /// <summary>
        /// Each call opens a new context on the same named database, so the data carries over
        /// between repository calls while no tracked entity does.
        /// </summary>
        public Task<CustomPropertiesDbContext> CreateAsync(CancellationToken ct = default) =>
            Task.FromResult(new CustomPropertiesDbContext(
                new DbContextOptionsBuilder<CustomPropertiesDbContext>().UseInMemoryDatabase(database).Options));
    }
}
