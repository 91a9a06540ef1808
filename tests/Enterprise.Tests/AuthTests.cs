using System;
using System.IO;
using System.Threading.Tasks;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Services;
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
            Assert.True(Permission.CheckIds());

            var vector = Permission.GetPermissionVector(new[] { Permission.RecipeR.Oid, Guid.NewGuid() });
            var granted = Permission.GetPermissionsFromVector(vector);

            Assert.Contains(Permission.RecipeR, granted);
            Assert.DoesNotContain(Permission.RecipeW, granted);
            Assert.Empty(Permission.GetPermissionsFromVector("not a vector"));
            Assert.Same(Permission.RecipeR, Permission.GetPermissionById(Permission.RecipeR.IndexId));
        }

        [Fact]
        public void WithoutLicenceFileTheManagerReportsNoLicence()
        {
            var missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".license");
            var loader = new LicenseLoader(new Version(), new Desktop(), new Desktop(), new RefusingLicenceServer());

            var license = loader.LoadAndValidate(LicenseType.All, missing);

            Assert.Equal(LicenseStatus.InvalidNoLicenseFileFound, license.LicenseStatus);
            Assert.Equal(LicenseFileStatus.FileNotFound, license.LicenseFileStatus);
            var manager = new LicenseManager(new Version(), new Desktop(), new Desktop(), new RefusingLicenceServer());
            Assert.False(manager.TryGetLicense(out var none, LicenseType.All, missing));
            Assert.Null(none);
            Assert.Empty(manager.GetLicensePermissions());
        }

        [Fact]
        public void UnsignedLicenceFileIsRefused()
        {
            var data = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("<SelratiaLicenseFileDS />"));
            var text = "-----BEGIN-DATABLOCK" + data + "-----END-DATABLOCK\n-----BEGIN-SIGNATURE" + data + "-----END-SIGNATURE";

            var license = LicenseLoader.LoadFromFileContent(text);

            Assert.Equal(LicenseFileStatus.VerificationFailed, license.LicenseFileStatus);
            Assert.Null(license.LicenseFile);
        }

        private sealed class Version : IColibriVersionProvider
        {
            public SemVersion SemVer => SemVersion.Parse("3.0.0", SemVersionStyles.Strict);
            public DateTime ReleaseDateTimeUtc => DateTime.UtcNow;
        }

        private sealed class Desktop : IDeploymentTypeProvider, ISessionTypeProvider
        {
            public bool IsClickOnce => false;
            public bool IsTerminalServerSession => false;
        }

        /// <summary>Stands in for the licence server: every download is refused.</summary>
        private sealed class RefusingLicenceServer : IColibriLicensingHttpClient
        {
            public Task<byte[]> GetByteArrayAsync(string uri) => throw new InvalidOperationException("Licence server refused.");
            public Task<byte[]> GetByteArrayAsync(Uri uri) => throw new InvalidOperationException("Licence server refused.");
        }
    }
}
