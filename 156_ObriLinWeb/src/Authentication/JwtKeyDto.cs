/*
 * Holds a symmetric signing key with an optional key id. The bytes in Key are the only stored
 * form, and KeyBase64 converts to and from base 64 on each access.
 */
using System;

namespace ObriLin.Web.Authentication
{
    /// <summary>
    /// Depicts a symmetric signing key that is used to sign the JWT token.
    /// </summary>
    public class JwtKeyDto
    {
        /// <summary>
        /// Leaves KeyId and Key null, so KeyBase64 then reads as null.
        /// </summary>
        public JwtKeyDto()
        {
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="JwtKeyDto"/> class.
        /// </summary>
        /// <param name="signingKey">Symmetric key to use which signing / protecting the tokens.</param>
        public JwtKeyDto(byte[] signingKey)
        {
            // With a null KeyId, JwtTokenManager attaches no key id to the signing key.
            KeyId = null;
            Key = signingKey;
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="JwtKeyDto"/> class.
        /// </summary>
        /// <param name="signingKeyBase64">Symmetric key, encoded in base 64, to use which signing / protecting the tokens.</param>
        public JwtKeyDto(string signingKeyBase64)
        {
            KeyId = null;
            // Goes through the KeyBase64 setter, so a null string throws ArgumentNullException and
            // malformed base 64 throws FormatException before the object is usable.
            KeyBase64 = signingKeyBase64;
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="JwtKeyDto"/> class.
        /// </summary>
        /// <param name="keyId">Thie Key Id is used to identify the key which was used to create the token</param>
        /// <param name="signingKey">Symmetric key to use which signing / protecting the tokens.</param>
        public JwtKeyDto(string keyId, byte[] signingKey)
        {
            KeyId = keyId;
            Key = signingKey;
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="JwtKeyDto"/> class.
        /// </summary>
        /// <param name="keyId">Thie Key Id is used to identify the key which was used to create the token</param>
        /// <param name="signingKeyBase64">Symmetric key, encoded in base 64, to use which signing / protecting the tokens.</param>
        public JwtKeyDto(string keyId, string signingKeyBase64)
        {
            KeyId = keyId;
            KeyBase64 = signingKeyBase64;
        }

        /// <summary>
        /// Gets or sets the key id to assign to the token.
        /// </summary>
        /// <value>The key id. If a symmetric key is used, this value should be left null.</value>
        public string KeyId { get; set; }

        /// <summary>
        /// Gets or sets the key content.
        /// </summary>
        /// <value>The key content.</value>
        public byte[] Key { get; private set; }

        /// <summary>
        /// Gets or sets the key content, encoded as base 64 string.
        /// </summary>
        /// <value>The key content, encoded as base 64 string.</value>
        public string KeyBase64
        {
            get
            {
                // Computed from Key on each read. For example, the bytes 1, 2, 3 read back as
                // "AQID", and setting "AQID" stores those three bytes again.
                return (Key == null) ? null : Convert.ToBase64String(Key);
            }

            set
            {
                // Replaces Key outright; a null value throws ArgumentNullException rather than
                // clearing the key.
                Key = Convert.FromBase64String(value);
            }
        }
    }
}
