/*
 * Keeps the external recipe web service settings as string values in a key/value store reached
 * through the base controller, which receives the group Guid and the key array in the constructor.
 * Most properties read their key on every get, and on set they write the key and raise Changed
 * with a name. Text setters ignore null, while numeric and boolean settings are written in
 * invariant culture and fall back to fixed defaults when the stored text does not parse. The two
 * passwords are stored only in encrypted form through one shared Rijndael instance. Their plain
 * text is cached in fields after the first successful decrypt or set.
 */
using Selratia.Framework.Interfaces;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Biz.ExternalExtensions;
using System;
using System.Globalization;

namespace ExternalRecipe.Talmevia.Biz
{
    public class ExternalRecipeTalmeviaConfiguration : ColibriStatusKeyValueControllerBase
    {
        private static readonly Guid ExternalRecipeTalmevia = new("{212FFBFD-BEA7-4ABC-B54D-A00D07D57FD3}");
        /// <summary>
        /// The properties look values up by these strings on each access. The fields are static but
        /// not readonly, so reassigning one would move its property to another key.
        /// </summary>
        private static string EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAAnlegen = "EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAAnlegen";
        private static string EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAAnsatz = "EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAAnsatz";
        private static string EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAIstMengen = "EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAIstMengen";
        private static string EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_PASSWORD = "EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_PASSWORD";
        private static string EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_USERNAME = "EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_USERNAME";

        private static string EXTERNAL_RECIPE_TALMEVIA_BRINOZO_WEBSERVICE_URL = "EXTERNAL_RECIPE_TALMEVIA_BRINOZO_WEBSERVICE_URL";
        private static string EXTERNAL_RECIPE_TALMEVIA_BRINOZO_WEBSERVICE_PASSWORD = "EXTERNAL_RECIPE_TALMEVIA_BRINOZO_WEBSERVICE_PASSWORD";
        private static string EXTERNAL_RECIPE_TALMEVIA_BRINOZO_WEBSERVICE_USERNAME = "EXTERNAL_RECIPE_TALMEVIA_BRINOZO_WEBSERVICE_USERNAME";

        private static string EXTERNAL_RECIPE_TALMEVIA_TARGET_RECIPE_FOLDERNAME = "EXTERNAL_RECIPE_TALMEVIA_TARGET_RECIPE_FOLDERNAME";

        private static string EXTERNAL_RECIPE_TALMEVIA_DELTA_E_LIMIT = "EXTERNAL_RECIPE_TALMEVIA_DELTA_E_LIMIT";

        private static string EXTERNAL_RECIPE_TALMEVIA_CONCENTRATION_DELTA_UPPER_LIMIT = "EXTERNAL_RECIPE_TALMEVIA_CONCENTRATION_DELTA_UPPER_LIMIT";
        private static string EXTERNAL_RECIPE_TALMEVIA_CONCENTRATION_DELTA_LOWER_LIMIT = "EXTERNAL_RECIPE_TALMEVIA_CONCENTRATION_DELTA_LOWER_LIMIT";

        private static string EXTERNAL_RECIPE_TALMEVIA_SAVE_QC_JOB = "EXTERNAL_RECIPE_TALMEVIA_SAVE_QC_JOB";


        /// <summary>
        /// Keys handed to the base controller. The three BRINOZO keys are not in this list, although
        /// their properties read and write them the same way.
        /// </summary>
        private static readonly string[] ExternalRecipeConfigurationTalmevia = new[]
        {
            EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAAnlegen, EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAAnsatz, EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAIstMengen,
            EXTERNAL_RECIPE_TALMEVIA_TARGET_RECIPE_FOLDERNAME,
            EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_PASSWORD, EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_USERNAME,
            EXTERNAL_RECIPE_TALMEVIA_DELTA_E_LIMIT, EXTERNAL_RECIPE_TALMEVIA_CONCENTRATION_DELTA_UPPER_LIMIT, EXTERNAL_RECIPE_TALMEVIA_CONCENTRATION_DELTA_LOWER_LIMIT,
            EXTERNAL_RECIPE_TALMEVIA_SAVE_QC_JOB
        };

        /// <summary>
        /// One instance serves both passwords, so a value stored by either setter can only be
        /// decrypted with the passphrase and salt given in the constructor.
        /// </summary>
        private readonly RijndaelEnhanced rijndaelKey;

        public ExternalRecipeTalmeviaConfiguration() : base(ExternalRecipeTalmevia, ExternalRecipeConfigurationTalmevia)
        {
            rijndaelKey = new("<ENCRYPTION_PASSPHRASE>", "<ENCRYPTION_SALT>");
        }

        public string RecipeWebServiceUrlAnlegen
        {
            get { return GetValueByKey(EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAAnlegen); }
            set
            {
                // A null assignment is ignored and leaves the stored value unchanged, while an
                // empty string is stored as is. Every text setter below behaves the same way.
                if (value != null)
                {
                    SetValueForKey(EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAAnlegen, value);
                    Changed("RecipeWebServiceURLAnlegen");
                }
            }
        }

        public string RecipeWebServiceUrlAnsatz
        {
            get { return GetValueByKey(EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAAnsatz); }
            set
            {
                if (value != null)
                {
                    SetValueForKey(EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAAnsatz, value);
                    Changed("RecipeWebServiceURLAnsatz");
                }
            }
        }

        public string RecipeWebServiceUrlIstMengen
        {
            get { return GetValueByKey(EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAIstMengen); }
            set
            {
                if (value != null)
                {
                    SetValueForKey(EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_URL_FAIstMengen, value);
                    Changed("RecipeWebServiceURLIstMengen");
                }
            }
        }


        public string RecipeSaveFolder
        {
            get { return GetValueByKey(EXTERNAL_RECIPE_TALMEVIA_TARGET_RECIPE_FOLDERNAME); }
            set
            {
                if (value != null)
                {
                    SetValueForKey(EXTERNAL_RECIPE_TALMEVIA_TARGET_RECIPE_FOLDERNAME, value);
                    Changed("RecipeSaveFolder");
                }
            }
        }

        /// <summary>
        /// Stays null until RecipeWebServicePasswordDecrypted is read or set, so
        /// RecipeWebServicePasswordEncrypted returns null before that.
        /// </summary>
        private string encryptedPassword;

        private string decryptedPassword;
        public string RecipeWebServicePasswordEncrypted
        {
            get
            {
                return encryptedPassword;
            }
        }
        public string RecipeWebServicePasswordDecrypted
        {
            get
            {
                // Once a decrypt or a set has filled the cache, later changes in the store are not
                // re-read by this instance. A failed decrypt leaves the cache null, so the next
                // get reads and tries again.
                if (decryptedPassword != null) return decryptedPassword;
                encryptedPassword = GetValueByKey(EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_PASSWORD);

                try
                {
                    decryptedPassword = rijndaelKey.Decrypt(encryptedPassword);
                }
                catch (Exception)
                {
                    // A decryption failure yields null instead of an exception, which also makes
                    // AreCredentialsDefined false.
                    decryptedPassword = null;
                }
                return decryptedPassword;
            }
            set
            {
                if (value != null)
                {
                    // Caches the plain text and stores only the ciphertext, so the next get
                    // returns value without decrypting.
                    decryptedPassword = value;
                    encryptedPassword = rijndaelKey.Encrypt(value);
                    SetValueForKey(EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_PASSWORD, encryptedPassword);
                    Changed("RecipeWebServicePassword");
                }
            }
        }

        public string RecipeWebServiceUsername
        {
            get { return GetValueByKey(EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_USERNAME); }
            set
            {
                if (value != null)
                {
                    SetValueForKey(EXTERNAL_RECIPE_TALMEVIA_WEBSERVICE_USERNAME, value);
                    Changed("RecipeWebServiceUsername");
                }
            }
        }

        public string BrinozoUrl
        {
            get { return GetValueByKey(EXTERNAL_RECIPE_TALMEVIA_BRINOZO_WEBSERVICE_URL); }
            set
            {
                if (value != null)
                {
                    SetValueForKey(EXTERNAL_RECIPE_TALMEVIA_BRINOZO_WEBSERVICE_URL, value);
                    Changed("BrinozoUrl");
                }
            }
        }

        public string BrinozoUsername
        {
            get { return GetValueByKey(EXTERNAL_RECIPE_TALMEVIA_BRINOZO_WEBSERVICE_USERNAME); }
            set
            {
                if (value != null)
                {
                    SetValueForKey(EXTERNAL_RECIPE_TALMEVIA_BRINOZO_WEBSERVICE_USERNAME, value);
                    Changed("BrinozoUsername");
                }
            }
        }

        /// <summary>
        /// Filled only on the first read or set of BrinozoPasswordDecrypted, the same way the main
        /// password fields are filled.
        /// </summary>
        private string encryptedBrinozoPassword;

        private string decryptedBrinozoPassword;
        public string BrinozoPasswordEncrypted
        {
            get
            {
                return encryptedBrinozoPassword;
            }
        }
        public string BrinozoPasswordDecrypted
        {
            get
            {
                if (decryptedBrinozoPassword != null) return decryptedBrinozoPassword;
                encryptedBrinozoPassword = GetValueByKey(EXTERNAL_RECIPE_TALMEVIA_BRINOZO_WEBSERVICE_PASSWORD);

                try
                {
                    decryptedBrinozoPassword = rijndaelKey.Decrypt(encryptedBrinozoPassword);
                }
                catch (Exception)
                {
                    // As with the main password, a failed decrypt returns null and leaves the
                    // cache empty, so the next read retries.
                    decryptedBrinozoPassword = null;
                }
                return decryptedBrinozoPassword;
            }
            set
            {
                if (value != null)
                {
                    decryptedBrinozoPassword = value;
                    encryptedBrinozoPassword = rijndaelKey.Encrypt(value);
                    SetValueForKey(EXTERNAL_RECIPE_TALMEVIA_BRINOZO_WEBSERVICE_PASSWORD, encryptedBrinozoPassword);
                    Changed("BrinozoPassword");
                }
            }
        }

        public decimal RecipeDeltaELimit
        {
            get
            {
                try
                {
                    // Stored text such as "2.5" parses to 2.5 under invariant culture. A missing
                    // or unparsable value makes the call throw, and the getter then returns 5.
                    return decimal.Parse(GetValueByKey(EXTERNAL_RECIPE_TALMEVIA_DELTA_E_LIMIT), CultureInfo.InvariantCulture);
                }
                catch
                {
                    return 5;
                }
            }
            set
            {
                // Writing in invariant culture keeps the decimal separator a dot, so the getter
                // above can parse the value back whatever the current culture is.
                SetValueForKey(EXTERNAL_RECIPE_TALMEVIA_DELTA_E_LIMIT, value.ToString(CultureInfo.InvariantCulture));
                Changed("RecipeDeltaELimit");
            }
        }

        public decimal RecipeConcentrationDeltaUpperLimit
        {
            get
            {
                try
                {
                    return decimal.Parse(GetValueByKey(EXTERNAL_RECIPE_TALMEVIA_CONCENTRATION_DELTA_UPPER_LIMIT), CultureInfo.InvariantCulture);
                }
                catch
                {
                    // Together with the -30 fallback of the lower limit, an unset pair of limits
                    // gives the range -30 to 30.
                    return 30;
                }
            }
            
            set
            {
                // Same invariant-culture format as the delta E limit, so the value reads back
                // unchanged.
                SetValueForKey(EXTERNAL_RECIPE_TALMEVIA_CONCENTRATION_DELTA_UPPER_LIMIT, value.ToString(CultureInfo.InvariantCulture));
                Changed("RecipeConcentrationDeltaUpperLimit");
            }
        }

        public decimal RecipeConcentrationDeltaLowerLimit
        {
            get
            {
                try
                {
                    return decimal.Parse(GetValueByKey(EXTERNAL_RECIPE_TALMEVIA_CONCENTRATION_DELTA_LOWER_LIMIT), CultureInfo.InvariantCulture);
                }
                catch
                {
                    // Fallback when the stored lower limit is missing or does not parse.
                    return -30;
                }
            }
            set
            {
                SetValueForKey(EXTERNAL_RECIPE_TALMEVIA_CONCENTRATION_DELTA_LOWER_LIMIT, value.ToString(CultureInfo.InvariantCulture));
                Changed("RecipeConcentrationDeltaLowerLimit");
            }
        }

        public bool SaveQcJob
        {
            get
            {
                try
                {
                    // bool.Parse accepts "True" or "false" in any letter case, with surrounding
                    // spaces. Anything else, including an unset key, ends in false.
                    return bool.Parse(GetValueByKey(EXTERNAL_RECIPE_TALMEVIA_SAVE_QC_JOB));
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                // Stores "True" or "False", which bool.Parse reads back.
                SetValueForKey(EXTERNAL_RECIPE_TALMEVIA_SAVE_QC_JOB, value.ToString(CultureInfo.InvariantCulture));
                Changed("SaveQcJob");
            }
        }
        
        /// <summary>
        /// Reading this decrypts the password and fills its cache as a side effect. It is true only
        /// when the stored username is non-empty and the password decrypts to a non-empty string.
        /// </summary>
        public bool AreCredentialsDefined { get => !string.IsNullOrEmpty(RecipeWebServiceUsername) && !string.IsNullOrEmpty(RecipeWebServicePasswordDecrypted); }
    }
}
