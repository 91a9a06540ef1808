/*
 * Checks framework helpers in isolation: proxy settings applied to the process-wide
 * WebRequest.DefaultWebProxy, round trips of spectrum and file encryption, and null handling in
 * collection helpers. Global proxy state is restored and temp files are removed in finally blocks.
 */
using System;
using System.IO;
using System.Net;
using Microsoft.Extensions.Logging.Abstractions;
using Selratia.Framework.Abstractions.ConnectionSettings;
using Selratia.Framework.ConnectionSettings;
using Selratia.Framework.EncryptionDecryption;
using Xunit;

namespace Enterprise.Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void ManualProxyBecomesTheDefaultWebProxy()
        {
            var service = new ConnectionSettingsService(NullLogger<ConnectionSettingsService>.Instance);
            // DefaultWebProxy is process-wide, so the previous value is kept and restored in
            // finally for other tests.
            var before = WebRequest.DefaultWebProxy;
            try
            {
                service.SetDefaultWebProxy(new ConnectionSettings
                {
                    ProxySettingsEnum = ProxySettingsEnum.ManualProxy,
                    Proxy = "http://proxy.test",
                    Port = 8080,
                    UseSystemCredentials = false,
                    UserName = "user",
                    Password = "secret"
                });

                var proxy = Assert.IsType<WebProxy>(WebRequest.DefaultWebProxy);
                // Host and port are joined into one proxy address.
                Assert.Equal(new Uri("http://proxy.test:8080"), proxy.Address);
                // Without system credentials, the given user name ends up in a NetworkCredential.
                Assert.Equal("user", ((NetworkCredential)proxy.Credentials).UserName);
            }
            finally
            {
                WebRequest.DefaultWebProxy = before;
            }
        }

        [Fact]
        public void EncryptedSpectrumComesBackUnchanged()
        {
            // Includes zero and a value with seven decimals; the round trip below compares
            // exactly, so the string form must keep full precision.
            var values = new[] { 0.1234567, 45.5, 99.0, 0.0 };

            var encrypted = SpectrumEncryptDecrypt.SpectrumArrayToString(values);

            // The encrypted string must not show a plain value.
            Assert.DoesNotContain("45.5", encrypted);
            Assert.Equal(values, SpectrumEncryptDecrypt.SpectrumStringToArray(encrypted));
        }

        [Fact]
        public void EncryptedFileIsReadBackOnlyWithItsMarker()
        {
            var file = Path.GetTempFileName();
            try
            {
                var crypt = new FileContentRijndaelKeyEncryptorDecryptor();
                // The passphrase and init vector are set before any Encrypt or Decrypt.
                crypt.Initialize("pass phrase", "init-vector-0001");

                crypt.Encrypt(file, "Server=db;User=sa");
                // Encrypted files begin with the "@ " marker.
                Assert.StartsWith("@ ", File.ReadAllText(file));
                Assert.Equal("Server=db;User=sa", crypt.Decrypt(file));

                File.WriteAllText(file, "plain text");
                // A file without the marker is refused with exactly Exception, since Assert.Throws
                // does not accept derived types.
                Assert.Throws<Exception>(() => crypt.Decrypt(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CollectionWithANullItemEqualsItsCopy()
        {
            // Both lists hold a null item, so Equals has to compare items that are null.
            var list = new Selratia.Framework.Collections.ObservableCollectionSafe<string>(new[] { "a", null });
            var copy = new Selratia.Framework.Collections.ObservableCollectionSafe<string>(new[] { "a", null });

            Assert.True(list.Equals(copy));
        }

        [Fact]
        public void IndexOfFindsANullItem()
        {
            // The null at index 1 is found by equality rather than skipped.
            Assert.Equal(1, Selratia.Framework.Collections.LinqExtensions.IndexOf(new[] { "a", null, "b" }, null));
        }
    }
}
