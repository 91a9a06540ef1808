/*
 * Describes RSA PKCS#1 v1.5 signing with a SHA-256 digest, so that CryptoConfig can build matching
 * formatters and deformatters once this type is registered under an algorithm URI. The constructor
 * stores assembly-qualified type names. The two factory methods resolve those names through
 * CryptoConfig, bind the given key and fix the hash to SHA256.
 */
using System.Security.Cryptography;

namespace Selratia.Auth.Adapters.Facades
{
    public class RsaPkCs1Sha256SignatureDescription : SignatureDescription
    {
        public RsaPkCs1Sha256SignatureDescription()
        {
            KeyAlgorithm = typeof(RSACryptoServiceProvider).AssemblyQualifiedName;
            DigestAlgorithm = typeof(SHA256CryptoServiceProvider).AssemblyQualifiedName;
            FormatterAlgorithm = typeof(RSAPKCS1SignatureFormatter).AssemblyQualifiedName;
            DeformatterAlgorithm = typeof(RSAPKCS1SignatureDeformatter).AssemblyQualifiedName;
        }

        public override AsymmetricSignatureDeformatter? CreateDeformatter(AsymmetricAlgorithm key)
        {
            var item = (AsymmetricSignatureDeformatter)CryptoConfig.CreateFromName(DeformatterAlgorithm);
            item.SetKey(key);
            item.SetHashAlgorithm("SHA256");

            return item;
        }

        public override AsymmetricSignatureFormatter? CreateFormatter(AsymmetricAlgorithm key)
        {
            var item = (AsymmetricSignatureFormatter)CryptoConfig.CreateFromName(FormatterAlgorithm);
            item.SetKey(key);
            item.SetHashAlgorithm("SHA256");

            return item;
        }
    }
}
