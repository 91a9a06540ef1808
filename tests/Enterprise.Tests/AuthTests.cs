/*
 * Exercises the auth and licensing code on data held in memory: permission vectors, licence
 * loading with no file or a bad signature, database login through the auth service container, and
 * the filtering of a user's groups by their labels. InMemoryUsers is how the seeding code and the
 * code under test share one EF Core InMemory store: each test picks a fresh Guid as the store
 * name, and every context opened under that name sees the same rows. Version, Desktop and
 * RefusingLicenceServer stand in for the version, deployment, session and licence download
 * services that the licensing classes need.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.EfCore;
using Selratia.Auth.EfCore.Infrastructure.Persister.ContextProviders;
using Selratia.Auth.EfCore.Infrastructure.Persister.Contexts;
using Selratia.Auth.EfCore.Infrastructure.Persister.DbModels;
using Selratia.Auth.EfCore.Infrastructure.Repositories;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Framework.Crypto;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Services;
using Selratia.Licensing.Web.Services;
using Selratia.Permissions;
using Semver;
using Xunit;

namespace Enterprise.Tests
{
    public class AuthTests
    {
        [Fact]
        public void PermissionVectorGrantsOnlyItsPermissions()
        {
            // CheckIds is asserted first, so if it fails the test stops there, before any vector
            // is checked.
            Assert.True(Permission.CheckIds());

            // The fresh Guid matches no permission; the asserts below only need RecipeR to come
            // back and RecipeW, which was never passed, to stay out.
            var vector = Permission.GetPermissionVector(new[] { Permission.RecipeR.Oid, Guid.NewGuid() });
            var granted = Permission.GetPermissionsFromVector(vector);

            Assert.Contains(Permission.RecipeR, granted);
            Assert.DoesNotContain(Permission.RecipeW, granted);
            // A string that is not a vector gives an empty set and no exception.
            Assert.Empty(Permission.GetPermissionsFromVector("not a vector"));
            // The lookup by IndexId must return the same static instance, not an equal copy.
            Assert.Same(Permission.RecipeR, Permission.GetPermissionById(Permission.RecipeR.IndexId));
        }

        [Fact]
        public void WithoutLicenceFileTheManagerReportsNoLicence()
        {
            // A random file name in the temp folder, so no licence file exists at that path.
            var missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".license");
            // Any attempt to download a licence throws, yet the test expects LoadAndValidate to
            // return a status rather than fail.
            var loader = new LicenseLoader(new Version(), new Desktop(), new Desktop(), new RefusingLicenceServer());

            var license = loader.LoadAndValidate(LicenseType.All, missing);

            Assert.Equal(LicenseStatus.InvalidNoLicenseFileFound, license.LicenseStatus);
            Assert.Equal(LicenseFileStatus.FileNotFound, license.LicenseFileStatus);
            var manager = new LicenseManager(new Version(), new Desktop(), new Desktop(), new RefusingLicenceServer());
            // With no file, TryGetLicense returns false, sets its out value to null, and the
            // manager grants no licence permissions.
            Assert.False(manager.TryGetLicense(out var none, LicenseType.All, missing));
            Assert.Null(none);
            Assert.Empty(manager.GetLicensePermissions());
        }

        [Fact]
        public void UnsignedLicenceFileIsRefused()
        {
            // The data block is Base64 of an empty licence dataset.
            var data = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("<SelratiaLicenseFileDS />"));
            // The signature block repeats the data bytes, so it cannot verify; the loader must
            // report VerificationFailed and hand back no LicenseFile.
            var text = "-----BEGIN-DATABLOCK" + data + "-----END-DATABLOCK\n-----BEGIN-SIGNATURE" + data + "-----END-SIGNATURE";

            var license = LicenseLoader.LoadFromFileContent(text);

            Assert.Equal(LicenseFileStatus.VerificationFailed, license.LicenseFileStatus);
            Assert.Null(license.LicenseFile);
        }

        [Fact]
        public async Task DbLoginGivesTheUserWithGroupsAndRolePermissionsAndRefusesAWrongPassword()
        {
            // This name joins the seeding context here to the provider registered below, so login
            // reads the rows written in this block.
            var database = Guid.NewGuid().ToString();
            var group = Guid.NewGuid();
            var role = Guid.NewGuid();
            using (var db = InMemoryUsers.Create(database))
            {
                // The password is stored in encoded form, which is the form login compares
                // against.
                var user = new SelratiaUser { SelratiaUserOid = Guid.NewGuid(), Name = "ann", Password = new PasswordEncryptor().EncodePassword("pw") };
                db.SelratiaUser.Add(user);
                db.SelratiaUserGroup.Add(new SelratiaUserGroup { SelratiaUserGroupOid = group, Name = "lab" });
                db.SelratiaUserGroupUser.Add(new SelratiaUserGroupUser { SelratiaUserGroupUserOid = Guid.NewGuid(), SelratiaUserGroupOid = group, SelratiaUserOid = user.SelratiaUserOid });
                db.Role.Add(new Role { RoleOid = role, Name = "user" });
                db.SelratiaUserGroupRole.Add(new SelratiaUserGroupRole { SelratiaUserGroupRoleOid = Guid.NewGuid(), SelratiaUserGroupOid = group, RoleOid = role });
                // Access runs user → group → role → ConnectAllowed, and IsConnectAllowed below
                // depends on every link of that chain.
                db.RolePermission.Add(new RolePermission { RolePermissionOid = Guid.NewGuid(), RoleOid = role, PermissionOid = Permission.ConnectAllowed.Oid });
                db.SaveChanges();
            }

            // The in-memory provider is registered after AddSelratiaAuthEfCore, so a resolve takes
            // this later registration.
            var services = new ServiceCollection().AddLogging().AddSelratiaAuthEfCore()
                .AddSingleton<ILicenseManager, LicenseManagerWeb>()
                .AddSingleton<IJwtOptionsProvider>(_ => null!) // only the token path reads it
                .AddScoped<IDbContextProvider>(_ => new InMemoryUsers(database));
            using var provider = services.BuildServiceProvider();
            // A scope is needed because IDbContextProvider is registered as scoped.
            using var scope = provider.CreateScope();
            var login = scope.ServiceProvider.GetRequiredService<IColibriDbLogin>();

            // The user id "ANN" is accepted although the row holds "ann", and the principal's name
            // comes back as "ann", so the name match ignores case while the password "PW" below
            // does not.
            var accepted = await login.DoColibriLoginAndGetClaimsPrincipalAsync(new ColibriDbCredentialDto { UserId = "ANN", Password = "pw" });
            var refused = await login.DoColibriLoginAndGetClaimsPrincipalAsync(new ColibriDbCredentialDto { UserId = "ann", Password = "PW" });
            // The encoded password is Base64: one that differs only in letter case is another password.
            var otherCase = await login.DoColibriLoginAndGetClaimsPrincipalAsync(new ColibriDbCredentialEncryptedPwDto { UserId = "ann", EncryptedPassword = new PasswordEncryptor().EncodePassword("pw").ToUpperInvariant() });

            Assert.True(accepted.Success);
            Assert.Equal("ann", accepted.ClaimsPrincipal.Identity.Name);
            Assert.Contains(group, accepted.ClaimsPrincipal.UserGroupsFromClaims());
            Assert.True(accepted.ClaimsPrincipal.IsConnectAllowed());
            Assert.False(refused.Success);
            // The refusal message is checked word for word.
            Assert.Equal("Invalid username or password", refused.ErrorMessage);
            Assert.False(otherCase.Success);
        }

        [Fact]
        public async Task SelratiaGroupsAreTheUsersGroupsLabelledColibriOrUnlabelledEachOnce()
        {
            var database = Guid.NewGuid().ToString();
            // foreign is never in the principal's claims; colibri carries two labels, one of them
            // Colibri; inkMatch carries only InkMatch; unlabelled carries none.
            Guid colibri = Guid.NewGuid(), unlabelled = Guid.NewGuid(), inkMatch = Guid.NewGuid(), foreign = Guid.NewGuid();
            using (var db = InMemoryUsers.Create(database))
            {
                foreach (var oid in new[] { colibri, unlabelled, inkMatch, foreign })
                    db.SelratiaUserGroup.Add(new SelratiaUserGroup { SelratiaUserGroupOid = oid, Name = oid.ToString() });
                foreach (var (oid, label) in new[] { (colibri, ColibriUserGroupLabelType.Colibri), (colibri, ColibriUserGroupLabelType.Evaluation), (inkMatch, ColibriUserGroupLabelType.InkMatch) })
                    db.SelratiaUserGroupLabel.Add(new SelratiaUserGroupLabel { Oid = Guid.NewGuid(), SelratiaUserGroupOid = oid, Label = label });
                db.SaveChanges();
            }
            // The principal lists its groups as GroupSid claims holding the Guid text.
            var principal = new ClaimsPrincipal(new ClaimsIdentity(new[] { colibri, unlabelled, inkMatch }.Select(g => new Claim(ClaimTypes.GroupSid, g.ToString()))));

            var groups = await new SelratiaUserGroupRepository(new InMemoryUsers(database), new GivenPrincipal(principal)).GetCurrentSelratiaGroupsAsync();

            // Both sides are sorted so order does not matter, but a duplicate of colibri, from its
            // two labels, would still fail the comparison.
            Assert.Equal(new[] { colibri, unlabelled }.OrderBy(g => g), groups.Select(g => g.Oid).OrderBy(g => g));
        }

        private sealed class GivenPrincipal : IColibriPrincipalProvider
        {
            /// <summary>
            /// Held in a field so that SetClaimsPrincipal can replace what GetClaimsPrincipal
            /// returns.
            /// </summary>
            private IPrincipal principal;
            public GivenPrincipal(IPrincipal principal) => this.principal = principal;
            public IPrincipal GetClaimsPrincipal() => principal;
            public void SetClaimsPrincipal(IPrincipal value) => principal = value;
        }

        /// <summary>The user database in memory, as SQL Server is not at hand.</summary>
        private sealed class InMemoryUsers : IDbContextProvider
        {
            private readonly string database;
            public InMemoryUsers(string database) => this.database = database;
            /// <summary>
            /// Used both for seeding and by CreateColibriUserContextAsync, so both open the same
            /// named store.
            /// </summary>
            public static SelratiaUserDbContext Create(string database) =>
                new SelratiaUserDbContext(new DbContextOptionsBuilder<SelratiaUserDbContext>().UseInMemoryDatabase(database).Options);
            public Task<SelratiaUserDbContext> CreateColibriUserContextAsync(CancellationToken ct = default) => Task.FromResult(Create(database));
        }

        private sealed class Version : IColibriVersionProvider
        {
            /// <summary>
            /// A fixed, strictly parsed version; the release time is simply the current time.
            /// </summary>
            public SemVersion SemVer => SemVersion.Parse("3.0.0", SemVersionStyles.Strict);
            public DateTime ReleaseDateTimeUtc => DateTime.UtcNow;
        }

        private sealed class Desktop : IDeploymentTypeProvider, ISessionTypeProvider
        {
            /// <summary>
            /// A plain desktop install: not ClickOnce and not a terminal server session.
            /// </summary>
            public bool IsClickOnce => false;
            public bool IsTerminalServerSession => false;
        }

        /// <summary>Stands in for the licence server: every download is refused.</summary>
        private sealed class RefusingLicenceServer : IColibriLicensingHttpClient
        {
            /// <summary>
            /// These methods are not async, so the exception is thrown at the call itself rather
            /// than returned in a faulted task.
            /// </summary>
            public Task<byte[]> GetByteArrayAsync(string uri) => throw new InvalidOperationException("Licence server refused.");
            public Task<byte[]> GetByteArrayAsync(Uri uri) => throw new InvalidOperationException("Licence server refused.");
        }

        [Fact]
        public void VectorWithHighLeadingDigitGrantsOnlyThatBit()
        {
            // Hex "8" is bit 3 alone, not a negative value that grants bit 3 and all above it.
            Assert.Equal(new[] { Permission.AllowLeftoverWrite }, Permission.GetPermissionsFromVector("8"));
        }
    }
}
