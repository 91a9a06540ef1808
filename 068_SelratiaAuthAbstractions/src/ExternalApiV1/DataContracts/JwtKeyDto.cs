/*
 * Holds a JWT signing key as raw bytes, with an optional key id. It can be built from bytes or
 * from a string, with or without that id. A string given as KeyBase64 is kept only as bytes, and
 * the key-only constructors leave KeyId null.
 */
using System.Security.Cryptography;
using System.Text;

namespace Selratia.Auth.Abstractions.ExternalApiV1.DataContracts
{
    public class JwtKeyDto
    {
        public JwtKeyDto()
        {
        }

        public JwtKeyDto(byte[] signingKey)
        {
            KeyId = null;
            Key = signingKey;
        }        
        
        public JwtKeyDto(string signingKeyBase64)
        {
            KeyId = null;
            KeyBase64 = signingKeyBase64;
        }

        public JwtKeyDto(string keyId, byte[] signingKey)
        {
            KeyId = keyId;
            Key = signingKey;
        }

        public JwtKeyDto(string keyId, string signingKeyBase64)
        {
            KeyId = keyId;
            KeyBase64 = signingKeyBase64;
        }

        public string KeyId { get; set; }
        public byte[] Key { get; private set; }
        /// <summary>
        /// Converts with UTF-8 in both directions, with no Base64 decoding. For example, setting
        /// "AB" stores the bytes 0x41 0x42, and reading gives "AB" back. Null maps to null either
        /// way.
        /// </summary>
        public string KeyBase64
        {
            get => Key == null ? null : Encoding.UTF8.GetString(Key);
            set => Key = value == null ? null : Encoding.UTF8.GetBytes(value);
        }
    }
}
