/*
 * Builds a Brand & Design database context provider over a SQLite file and drives the backend's
 * search repository and migration service directly. xUnit creates a new class instance per test,
 * so each test gets a fresh temporary directory and an empty database file. The search test writes
 * a brand through the repository and unit of work, then adds the folder tables by raw SQL on the
 * same context. The request principal it builds carries the user group that those tables open the
 * brand's folder to.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using Selratia.Auth.AspNetCore.Domain.Services;
using Selratia.BrandAndDesign.Abstractions.Shared;
using Selratia.BrandAndDesign.Backend.Domain;
using Selratia.BrandAndDesign.Backend.Domain.Shared;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;
using Selratia.BrandAndDesign.Backend.Resources.Request;
using Selratia.BrandAndDesign.Backend.Services;
using Xunit;

namespace Enterprise.Server.Tests;

/// <summary>
/// The Brand &amp; Design backend's search and migration services on a SQLite database of their own,
/// through the context provider the backend builds when its settings choose SQLite.
/// </summary>
public class BrandAndDesignServicesTests
{
    /// <summary>
    /// The second connection string is left empty and the database type chosen is SqLite; this
    /// field initializer runs once per test, giving each test its own file.
    /// </summary>
    private readonly BrandAndDesignDbContextProvider provider = new(
        new DevConnectionStringProvider("Data Source=" + Path.Combine(Directory.CreateTempSubdirectory("bd-services-").FullName, "BrandAndDesign.db"), "", DatabaseTypeEnum.SqLite),
        new HttpRequestColibriPlatformProvider(NullLogger<HttpRequestColibriPlatformProvider>.Instance));

    [Fact]
    public async Task SearchWithoutAKindFilterFindsEveryKind()
    {
        // The folder OID ties the stored brand to the folder rows added below.
        var folderOid = Guid.NewGuid();
        // The user group OID goes both into UserGroup_Folder and into the principal's GroupSid
        // claim; the search only sees the folder when the two match.
        var userGroupOid = Guid.NewGuid();
        var brands = new BrandEfRepository(provider, NullLogger<Repository<Brand>>.Instance);
        brands.Create(new Brand(new NotEmptyString("B-1"), new NotEmptyString("Summer"), "Summer range", Status.Development, folderOid, new Dictionary<string, string>()));
        // The unit of work shares the provider with the repository, so Complete commits the Create
        // above before the raw SQL and the search run.
        new UnitOfWork(provider, NullLogger<UnitOfWork>.Instance).Complete();
        // The folder tables of the platform database, with the brand's folder open to the user's group.
        provider.GetDbContext().Database.ExecuteSqlRaw(
            "CREATE TABLE folder (Folder_OID TEXT, FolderType INTEGER); CREATE TABLE UserGroup_Folder (Folder_OID TEXT, SelratiaUserGroup_OID TEXT);" +
            $"INSERT INTO folder VALUES ('{folderOid}', 9); INSERT INTO UserGroup_Folder VALUES ('{folderOid}', '{userGroupOid}');");
        // The principal provider reads the user's groups from this context through the accessor;
        // the single GroupSid claim is the group allowed on the folder.
        var request = new DefaultHttpContext { User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.GroupSid, userGroupOid.ToString()) })) };
        // Three constructor dependencies are passed as null!; the test relies on an unfiltered
        // search not reaching them.
        var search = new UniversalSearchEfRepository(NullLogger<UniversalSearchEfRepository>.Instance, null!, null!, null!,
            new FolderApi(provider, null!),
            new HttpRequestColibriPrincipalProvider(new HttpContextAccessor { HttpContext = request }, NullLogger<HttpRequestColibriPrincipalProvider>.Instance),
            provider);

        // Page size 50, page 1, and a default SearchFilter with no kind set.
        var found = await search.FindAllPagedFilteredAsync(50, 1, new SearchFilter());

        // Assert.Single fails on zero or on several hits, so the brand must be found exactly once.
        Assert.Equal("Summer", Assert.Single(found).Name);
    }

    [Fact]
    public async Task MigrationCancelledWhileWaitingReportsTheCancellation()
    {
        // No migration runs before the call; the service only gets the provider.
        var migrations = new MigrationService(provider);

        // The token is created already cancelled. ThrowsAnyAsync also accepts derived exceptions
        // such as TaskCanceledException.
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => migrations.MigrateIfRequiredAsync(new CancellationToken(true)));
    }
}
