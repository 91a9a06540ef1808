/*
 * Runs the library backend's search facades and repositories over an EF Core in-memory database.
 * Each test names its database with a new Guid, so tests share no rows. Rows are seeded through
 * one context, and queries go through InMemoryLibrary, which opens a new context on the same named
 * store for each request. Folder links decide which standards a folder search returns, and group
 * claims decide which product templates the repository exposes. Two tests check that the Lab box a
 * facade derives from a DeltaE00 tolerance still holds a colour that is close in CIEDE2000 but 5
 * apart in a.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Library.Backend;
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Facades;
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Selratia.Library.Backend.Infrastructure.Persister.Repositories;
using Selratia.Library.Backend.UseCases;
using Xunit;

namespace Enterprise.Tests
{
    public class LibraryBackendTests
    {
        [Fact]
        public async Task LibraryBackendFindsTheStandardStoredInAFolderAndNoOther()
        {
            var database = Guid.NewGuid().ToString();
            var folder = Guid.NewGuid();
            var standard = Guid.NewGuid();
            // The seeding context is disposed before the facade runs, so the facade sees only what
            // SaveChanges committed to the named store.
            using (var db = InMemoryLibrary.Create(database))
            {
                db.Sample.Add(new Sample { SampleOid = standard, Name = "Red 485", Id = "R485", Discriminator = Constants.StandardDiscriminator, CreationDate = new DateTime(2024, 1, 2) });
                db.FolderSample.Add(new FolderSample { FolderSampleOid = Guid.NewGuid(), SampleOid = standard, FolderOid = folder });
                var elsewhere = Guid.NewGuid();
                db.Sample.Add(new Sample { SampleOid = elsewhere, Name = "Blue 072", Discriminator = Constants.StandardDiscriminator, CreationDate = new DateTime(2024, 1, 3) });
                db.FolderSample.Add(new FolderSample { FolderSampleOid = Guid.NewGuid(), SampleOid = elsewhere, FolderOid = Guid.NewGuid() });
                db.SaveChanges();
            }

            var provider = new InMemoryLibrary(database);
            // The search repository and the status repository share one provider, so both read the
            // seeded store. The principal has no claims.
            var facade = new StandardSearchFacade(
                new StandardSearchRepository(provider, new GivenPrincipal(new ClaimsPrincipal())),
                new StatusRepository(provider), new CieLabService(), null!);

            // Only Red 485 has a FolderSample row pointing at this folder; Blue 072 is linked to a
            // different folder.
            var found = await facade.GetByFolderAsync(folder, default);

            var entry = Assert.Single(found);
            Assert.Equal(standard, entry.Oid);
            Assert.Equal("Red 485", entry.Name);
            Assert.Equal("R485", entry.Id);
            // A folder with no links gives an empty result rather than null or an exception.
            Assert.Empty(await facade.GetByFolderAsync(Guid.NewGuid(), default));
            // The searches' first filter keeps to the kinds of sample asked for.
            using (var db = InMemoryLibrary.Create(database))
            {
                db.Sample.Add(new Sample { SampleOid = Guid.NewGuid(), Name = "Paper", Discriminator = "Substrate", CreationDate = new DateTime(2024, 1, 4) });
                db.SaveChanges();
                // SearchByDiscriminators takes the query by ref and replaces it with the filtered
                // one, which is why it needs an IQueryable<Sample> variable rather than the DbSet
                // itself.
                IQueryable<Sample> samples = db.Sample;
                Selratia.Library.Backend.Infrastructure.Persister.Queries.SampleQueries.SearchByDiscriminators(ref samples, new[] { "Substrate" });
                // Of Red 485, Blue 072 and Paper, only Paper has the Substrate discriminator.
                Assert.Equal("Paper", Assert.Single(samples.ToList()).Name);
            }
        }

        /// <summary>
        /// The user's group is linked to Visible through UserGroupFolder. The hidden template sits
        /// in a folder linked to no group, so its details come back null and GetAllAsync lists only
        /// the visible template.
        /// </summary>
        [Fact]
        public async Task ProductTemplateDetailsAreNotGivenForATemplateOutsideTheUsersFolders()
        {
            var database = Guid.NewGuid().ToString();
            var group = Guid.NewGuid();
            var visibleFolder = Guid.NewGuid();
            var hiddenTemplate = Guid.NewGuid();
            using (var db = InMemoryLibrary.Create(database))
            {
                db.Folder.Add(new Folder { FolderOid = visibleFolder, Name = "Visible", Discriminator = nameof(Folder), CreationDate = new DateTime(2024, 1, 2) });
                db.UserGroupFolder.Add(new UserGroupFolder { ColibriUserGroupFolderOid = Guid.NewGuid(), ColibriUserGroupOid = group, FolderOid = visibleFolder });
                db.ProductTemplate.Add(new ProductTemplate { Oid = Guid.NewGuid(), Name = "Visible template", FolderOid = visibleFolder });
                db.ProductTemplate.Add(new ProductTemplate { Oid = hiddenTemplate, Name = "Hidden template", FolderOid = Guid.NewGuid() });
                db.SaveChanges();
            }
            // The group Oid travels as a GroupSid claim string, which is the only link this test
            // gives between the user and the UserGroupFolder row.
            var principal = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.GroupSid, group.ToString()) }));
            var repository = new ProductTemplateRepository(new InMemoryLibrary(database), new GivenPrincipal(principal));

            Assert.Null(await repository.GetDetailsAsync(hiddenTemplate, default));
            Assert.Single(await repository.GetAllAsync(default));
        }

        [Fact]
        public void StandardLabBoxForADeltaE00ToleranceHoldsASaturatedColourWithinIt()
        {
            // (50, 75, 0) is within DeltaE00 2 of (50, 70, 0), as the search's distance pass reckons it,
            // though 5 apart in Lab.
            var standard = new StandardSearchResult { CieL = 50, CieA = 75, CieB = 0 };
            // Fills the standard's DeltaE00 against the reference (50, 70, 0) with tolerance 2
            // under D65 10°, so the assertion below can read it back.
            new CieLabService().Calculate(new[] { standard }, 50, 70, 0, null, 2, IlluminantObserverEnum.D65Ten, 1, 1, 1);
            // Only the CieLabService is given to the facade here; its other dependencies are null.
            var box = new StandardSearchFacade(null!, null!, new CieLabService(), null!)
                .GetCieLabBoundariesFromProperties(50, 70, 0, null, 2)!;

            // Both assertions must hold. A box of ±2 in a alone would span 68 to 72 and leave out
            // 75, even though the DeltaE00 is under 2.
            Assert.True(standard.DeltaE00 < 2);
            Assert.InRange(75, box.MinA, box.MaxA);
        }

        [Fact]
        public void SubstrateLabBoxForADeltaE00ToleranceHoldsASaturatedColourWithinIt()
        {
            // (50, 75, 0) is about 1.2 from (50, 70, 0) in CIEDE2000, though 5 apart in Lab.
            var box = new SubstrateSearchFacade(null!, null!, new CieLabService())
                .GetCieLabBoundariesFromProperties(50, 70, 0, null, 2)!;

            // The substrate facade's box must reach 75 in a as well.
            Assert.InRange(75, box.MinA, box.MaxA);
        }

        /// <summary>
        /// Returns whatever principal it holds, and SetClaimsPrincipal replaces it.
        /// </summary>
        private sealed class GivenPrincipal : IColibriPrincipalProvider
        {
            private IPrincipal principal;
            public GivenPrincipal(IPrincipal principal) => this.principal = principal;
            public IPrincipal GetClaimsPrincipal() => principal;
            public void SetClaimsPrincipal(IPrincipal value) => principal = value;
        }

        /// <summary>The library database in memory, as SQL Server is not at hand.</summary>
        private sealed class InMemoryLibrary : IDbSearchContextProvider
        {
            private readonly string database;
            public InMemoryLibrary(string database) => this.database = database;
            /// <summary>
            /// EF Core's in-memory provider keeps a named store's rows across contexts in the same
            /// process, which is how seeding and queries meet.
            /// </summary>
            public static DbSearchContext Create(string database) =>
                new DbSearchContext(new DbContextOptionsBuilder<DbSearchContext>().UseInMemoryDatabase(database).Options);
            /// <summary>
            /// Each call opens a new context on this instance's named store, so callers own the
            /// context and dispose it.
            /// </summary>
            public DbSearchContext CreateDbSearchContext() => Create(database);
        }
    }
}
