/*
 * Reads the public license key XML embedded as a manifest resource in the executing assembly,
 * returning null when that resource is absent.
 */
using System.IO;
using System.Reflection;

namespace Selratia.Licensing.Services
{
    public class KeyStorePublic
    {
        private readonly Assembly assembly;

        public KeyStorePublic()
        {
            assembly = Assembly.GetExecutingAssembly();
        }

        public string TryGetPublicLicenseKey()
        {
            // The resource name is this namespace followed by the file name, so the XML must be
            // embedded under this namespace for the lookup to find it.
            var resourceUrl = $"{typeof(KeyStorePublic).Namespace}.LicenseFilePublicKey.xml";
            var stream = assembly.GetManifestResourceStream(resourceUrl);
            if (stream == null)
            {
                return null;
            }

            var reader = new StreamReader(stream);
            var result = reader.ReadToEnd();

            return result;
        }
    }
}
