/*
 * Exposes the connection settings for the external QC service as named string values, read and
 * written through the key/value controller base under one fixed identifier. The base receives the
 * identifier and the full key list at construction. Each setter ignores null, stores the value
 * under its key and then raises a change notification. The password is the exception. It is stored
 * encrypted with a RijndaelEnhanced instance, decrypted only on first read, and kept in plain text
 * in memory after that.
 */
using Selratia.Biz.ExternalExtensions;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Framework.Exceptions;
using System;

namespace Selratia.ExternalQC.Talmevia.Biz
{
    public class ExternalQcTalmeviaConfiguration : ColibriStatusKeyValueControllerBase
    {
        /// <summary>
        /// Identifier passed to the base so that these keys are grouped as one configuration set.
        /// </summary>
        private static readonly Guid ExternalQcTalmevia = new Guid("{6A1797F9-A82C-4005-9FDA-482B2EF94961}");
        /// <summary>
        /// The same instance both encrypts in the Password setter and decrypts in the getter, so
        /// stored values only round-trip under these constructor arguments.
        /// </summary>
        private readonly RijndaelEnhanced rijndaelKey;
        /// <summary>
        /// Null means the password has not been decrypted yet or the last attempt failed, so the
        /// getter tries the store again on the next read.
        /// </summary>
        private string decryptedPassword;

        public ExternalQcTalmeviaConfiguration()
            : base(ExternalQcTalmevia, ExternalQcConfigurationTalmeviaKeys)
        {
            // Changing these arguments would make passwords stored earlier fail to decrypt, and
            // the getter would then return null for them.
            rijndaelKey = new RijndaelEnhanced("PLACEHOLDER_PASSPHRASE", "PLACEHOLDER_IV16");
        }

        #region KeysStrings

        static string ExternalQcTalmeviaWebserviceUrl = "EXTERNAL_QC_TALMEVIA_WEBSERVICE_URL";
        static string ExternalQcTalmeviaConnectionSchema = "EXTERNAL_QC_TALMEVIA_CONNECTION_SCHEMA";
        static string ExternalQcTalmeviaConnectionAccount = "EXTERNAL_QC_TALMEVIA_CONNECTION_ACCOUNT";
        static string ExternalQcTalmeviaConnectionPassword = "EXTERNAL_QC_TALMEVIA_CONNECTION_PASSWORD";
        static string ExternalQcTalmeviaConnectionService = "EXTERNAL_QC_TALMEVIA_CONNECTION_SERVICE";
        static string ExternalQcTalmeviaQcAttributes = "EXTERNAL_QC_TALMEVIA_QC_ATTRIBUTES";

        /// <summary>
        /// Static initializers run in textual order, so the key strings above are assigned before
        /// this array copies them; moving the array above them would fill it with nulls. The array
        /// is ready before the instance constructor hands it to the base.
        /// </summary>
        private static readonly string[] ExternalQcConfigurationTalmeviaKeys =
        {
            ExternalQcTalmeviaWebserviceUrl,
            ExternalQcTalmeviaConnectionSchema,
            ExternalQcTalmeviaConnectionAccount,
            ExternalQcTalmeviaConnectionPassword,
            ExternalQcTalmeviaConnectionService,
            ExternalQcTalmeviaQcAttributes
        };

        #endregion

        #region PropertiesPublic

        public string QcWebServiceUrl
        {
            get { return GetValueByKey(ExternalQcTalmeviaWebserviceUrl); }
            set
            {
                // Only null is ignored; an empty string is stored.
                if (value == null) return;
                SetValueForKey(ExternalQcTalmeviaWebserviceUrl, value);
                Changed("QcWebServiceURL");
            }
        }

        public string Schema
        {
            get { return GetValueByKey(ExternalQcTalmeviaConnectionSchema); }
            set
            {
                if (value == null) return;
                SetValueForKey(ExternalQcTalmeviaConnectionSchema, value);
                Changed("Schema");
            }
        }

        public string Service
        {
            get { return GetValueByKey(ExternalQcTalmeviaConnectionService); }
            set
            {
                if (value == null) return;
                SetValueForKey(ExternalQcTalmeviaConnectionService, value);
                Changed("Service");
            }
        }

        public string Account
        {
            get { return GetValueByKey(ExternalQcTalmeviaConnectionAccount); }
            set
            {
                if (value == null) return;
                SetValueForKey(ExternalQcTalmeviaConnectionAccount, value);
                Changed("Account");
            }
        }

        public string Password
        {
            get
            {
                // Returns the cached plain text without reading the store, so a password written
                // to the store by other means is not picked up once one is cached.
                if (decryptedPassword != null) return decryptedPassword;
                string encode = GetValueByKey(ExternalQcTalmeviaConnectionPassword);
                try
                {
                    // The stored value is assumed to be encrypted; any exception from Decrypt
                    // leaves the result null.
                    decryptedPassword = rijndaelKey.Decrypt(encode);
                }
                catch (Exception)
                {
                    //Nicht immer wird das Passwort verschlüsselt. Ignorieren
                    decryptedPassword = null;
                }
                return decryptedPassword;
            }
            set
            {
                if (value == null) return;
                // Caches the plain text before encrypting, so later reads return it directly
                // without a decrypt.
                decryptedPassword = value;
                string encryptedPassword = rijndaelKey.Encrypt(value);
                // Only the encrypted form is written under the password key.
                SetValueForKey(ExternalQcTalmeviaConnectionPassword, encryptedPassword);
                Changed("Password");
            }
        }

        public string QcAttributes
        {
            get { return GetValueByKey(ExternalQcTalmeviaQcAttributes); }
            set
            {
                if (value == null) return;
                SetValueForKey(ExternalQcTalmeviaQcAttributes, value);
                Changed("QcAttributes");
            }
        }

        #endregion
    }
}
