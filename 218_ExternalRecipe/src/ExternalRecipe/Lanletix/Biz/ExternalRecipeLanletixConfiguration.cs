/*
 * Keeps the Lanletix external-recipe settings as strings under nine fixed keys. The keys and a
 * fixed Guid are passed to ColibriStatusKeyValueControllerBase. CreateInstance calls
 * ColibriStatus.Reload and then builds the only kind of instance the private constructor allows.
 * Each property reads through GetValueByKey on every access. Each setter writes through
 * SetValueForKey and then calls Changed with the property's name. The two leftover properties hold
 * a LanletixColorantSetLeftoverDefintions object as JSON text made and read by
 * DataContractJsonSerializer. They fall back to an empty object when the stored text is blank or
 * cannot be read.
 */
using System;
using Selratia.Biz.ExternalExtensions;
using System.Text;
using Selratia.BusinessObject;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Collections.Generic;

namespace ExternalRecipe.Lanletix.Biz
{
    public class ExternalRecipeLanletixConfiguration : ColibriStatusKeyValueControllerBase
    {
        #region member

        /// <summary>
        /// Its only use here is the base constructor call, together with the key array below.
        /// </summary>
        private static readonly Guid ExternalRecipeLanletix = new Guid("{212FFBFD-BEA7-4ABC-B54D-A00D07D57FD3}");

        /// <summary>
        /// Lists all nine keys handed to the base constructor. It can name constants declared
        /// further down because const values are fixed at compile time rather than set during
        /// static initialization. A key constant added below but left out of this array is not
        /// passed to the base class.
        /// </summary>
        private static readonly string[] ExternalRecipeConfigurationLanletix =
            {
                ExternalRecipeLanletixFileReadLocation, ExternalRecipeLanletixFileWriteLocation,
                ExternalRecipeLanletixNeuFarbenPvcTemplate, ExternalRecipeLanletixRestFarbenPvcTemplate,
                ExternalRecipeLanletixNeuFarbenAcTemplate, ExternalRecipeLanletixRestFarbenAcTemplate,
                ExternalRecipeLanletixDefaultStepPercentage, ExternalRecipeLanletixPvcDefinition, ExternalRecipeLanletixAcLeftoverDefinition
            };

        #endregion

        #region external recipe configurations

        #region lanletix

        private const string ExternalRecipeLanletixFileReadLocation = "EXTERNAL_RECIPE_LANLETIX_FILE_READ_LOCATION";

        private const string ExternalRecipeLanletixFileWriteLocation = "EXTERNAL_RECIPE_LANLETIX_FILE_WRITE_LOCATION";

        private const string ExternalRecipeLanletixNeuFarbenPvcTemplate =
            "EXTERNAL_RECIPE_LANLETIX_NEUFARBEN_PVC_TEMPLATE_CODE";

        private const string ExternalRecipeLanletixRestFarbenPvcTemplate =
            "EXTERNAL_RECIPE_LANLETIX_RESTFARBEN_PVC_TEMPLATE_CODE";

        private const string ExternalRecipeLanletixNeuFarbenAcTemplate =
            "EXTERNAL_RECIPE_LANLETIX_NEUFARBEN_AC_TEMPLATE_CODE";

        private const string ExternalRecipeLanletixRestFarbenAcTemplate =
            "EXTERNAL_RECIPE_LANLETIX_RESTFARBEN_AC_TEMPLATE_CODE";

        private const string ExternalRecipeLanletixDefaultStepPercentage =
            "EXTERNAL_RECIPE_LANLETIX_STEP_PERCENTAGE_PROPOSAL";

        private const string ExternalRecipeLanletixPvcDefinition =
            "EXTERNAL_RECIPE_LANLETIX_PVC_LEFTOVER_DEFINITION";

        private const string ExternalRecipeLanletixAcLeftoverDefinition =
           "EXTERNAL_RECIPE_LANLETIX_AC_LEFTOVER_DEFINITION";

        #endregion

        #endregion

        #region constructor

        /// <summary>
        /// The constructor is private, so this is the only way to get an instance.
        /// ColibriStatus.Reload runs on every call, before the base constructor receives the key
        /// list.
        /// </summary>
        public static ExternalRecipeLanletixConfiguration CreateInstance()
        {
            ColibriStatus.Reload();
            return new ExternalRecipeLanletixConfiguration();
        }

        private ExternalRecipeLanletixConfiguration()
            : base(ExternalRecipeLanletix, ExternalRecipeConfigurationLanletix)
        {

        }

        #endregion
        
        #region Lanletix

        /// <summary>
        /// Nothing is cached here: every get asks the base class again. Assigning null is ignored
        /// without calling Changed, while an empty string is stored and reported. The same pattern
        /// holds for every string setting below.
        /// </summary>
        public string RecipeReadFileLocation
        {
            get { return GetValueByKey(ExternalRecipeLanletixFileReadLocation); }
            set
            {
                if (value == null) return;
                SetValueForKey(ExternalRecipeLanletixFileReadLocation, value);
                Changed("RecipeReadFileLocation");
            }

        }

        public string RecipeWriteFileLocation
        {
            get { return GetValueByKey(ExternalRecipeLanletixFileWriteLocation); }
            set
            {
                if (value == null) return;
                SetValueForKey(ExternalRecipeLanletixFileWriteLocation, value);
                Changed("RecipeWriteFileLocation");
            }

        }

        public string RecipeNeufarbenPvcTemplateCode
        {
            get { return GetValueByKey(ExternalRecipeLanletixNeuFarbenPvcTemplate); }
            set
            {
                if (value == null) return;
                SetValueForKey(ExternalRecipeLanletixNeuFarbenPvcTemplate, value);
                Changed("RecipeNeufarbenPvcTemplateCode");
            }

        }

        public string RecipeRestfarbenPvcTemplateCode
        {
            get { return GetValueByKey(ExternalRecipeLanletixRestFarbenPvcTemplate); }
            set
            {
                if (value == null) return;
                SetValueForKey(ExternalRecipeLanletixRestFarbenPvcTemplate, value);
                Changed("RecipeRestfarbenPvcTemplateCode");
            }

        }

        public string RecipeNeufarbenAcTemplateCode
        {
            get { return GetValueByKey(ExternalRecipeLanletixNeuFarbenAcTemplate); }
            set
            {
                if (value == null) return;
                SetValueForKey(ExternalRecipeLanletixNeuFarbenAcTemplate, value);
                Changed("RecipeNeufarbenAcTemplateCode");
            }

        }

        public string RecipeRestfarbenAcTemplateCode
        {
            get { return GetValueByKey(ExternalRecipeLanletixRestFarbenAcTemplate); }
            set
            {
                if (value == null) return;
                SetValueForKey(ExternalRecipeLanletixRestFarbenAcTemplate, value);
                Changed("RecipeRestfarbenAcTemplateCode");
            }

        }

        /// <summary>
        /// Parses the stored text with invariant culture. "40" gives 40, while a missing, empty or
        /// non-numeric value such as "abc" gives 33. It has no setter, so changes go through
        /// RecipeDefaultStepPercentage.
        /// </summary>
        public int RecipeDefaultStepPercentageAsInt
        {
            get
            {
                if (int.TryParse(RecipeDefaultStepPercentage, System.Globalization.NumberStyles.Any,
                                 System.Globalization.CultureInfo.InvariantCulture, out int result)) return result;
                return 33;
            }
        }

        public string RecipeDefaultStepPercentage
        {
            get { return GetValueByKey(ExternalRecipeLanletixDefaultStepPercentage); }
            set
            {
                if (value == null) return;
                SetValueForKey(ExternalRecipeLanletixDefaultStepPercentage, value);
                Changed("RecipeDefaultStepPercentage");
            }
        }

        /// <summary>
        /// Each get deserializes again and returns a new object. Editing the returned list
        /// therefore changes nothing stored until the object is assigned back through the setter.
        /// </summary>
        public LanletixColorantSetLeftoverDefintions LanletixPvcLeftover
        {
            get
            {
                try
                {
                    // Stored as DataContractJsonSerializer JSON of
                    // LanletixColorantSetLeftoverDefintions, so any rename of that type or its
                    // properties changes the format.
                    var json = GetValueByKey(ExternalRecipeLanletixPvcDefinition);
                    // Blank or whitespace-only text yields an empty definition: ColorantSetOid is
                    // Guid.Empty and the leftover list is empty.
                    if (string.IsNullOrWhiteSpace(json))
                    {
                        return new LanletixColorantSetLeftoverDefintions();
                    }
                    return Deserialize(json);
                }
                catch (Exception)
                {
                    // Any failure, including unreadable JSON, also returns an empty definition.
                    // Callers cannot tell stored but unreadable data from no data.
                    return new LanletixColorantSetLeftoverDefintions();
                }
            }
            set
            {
                // Null is ignored. Otherwise the whole object replaces the previous JSON under the
                // PVC key.
                if (value == null) return;
                string data = Serialize(value);
                SetValueForKey(ExternalRecipeLanletixPvcDefinition, data);
                Changed("LanletixPvcLeftover");
            }
        }

        /// <summary>
        /// Same rules as LanletixPvcLeftover, but held under the AC key.
        /// </summary>
        public LanletixColorantSetLeftoverDefintions LanletixAcLeftover
        {
            get
            {
                try
                {
                    var json = GetValueByKey(ExternalRecipeLanletixAcLeftoverDefinition);
                    if (string.IsNullOrWhiteSpace(json))
                    {
                        return new LanletixColorantSetLeftoverDefintions();
                    }
                    return Deserialize(json);
                }
                catch (Exception)
                {
                    return new LanletixColorantSetLeftoverDefintions();
                }
            }
            set
            {
                if (value == null) return;
                string data = Serialize(value);
                SetValueForKey(ExternalRecipeLanletixAcLeftoverDefinition, data);
                Changed("LanletixAcLeftover");
            }
        }

        /// <summary>
        /// Writes the object into a memory buffer as UTF-8 JSON and decodes those bytes back to a
        /// string, the form that SetValueForKey receives.
        /// </summary>
        private string Serialize(LanletixColorantSetLeftoverDefintions leftoverDef)
        {
            MemoryStream stream1 = new MemoryStream();
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(LanletixColorantSetLeftoverDefintions));
            ser.WriteObject(stream1, leftoverDef);
            var bytes = stream1.ToArray();
            stream1.Close();
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }

        private LanletixColorantSetLeftoverDefintions Deserialize(string json)
        {
            // This instance only supplies the type for the serializer and is replaced by what
            // ReadObject returns.
            LanletixColorantSetLeftoverDefintions result = new LanletixColorantSetLeftoverDefintions();
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(json));
            DataContractJsonSerializer ser = new DataContractJsonSerializer(result.GetType());
            // Throws on malformed JSON, which the leftover getters catch. The serializer fills the
            // object without running its constructor, so JSON that lacks LeftoverDefinitions
            // leaves that list null.
            Object obj = ser.ReadObject(ms);
            result = obj as LanletixColorantSetLeftoverDefintions;
            ms.Close();
            return result;
        }

        #endregion

    }

    /// <summary>
    /// Pairs one colorant set's Guid with its leftover entries. The property names form the stored
    /// JSON keys.
    /// </summary>
    public class LanletixColorantSetLeftoverDefintions
    {
        public LanletixColorantSetLeftoverDefintions()
        {
            // A newly constructed instance therefore never has a null list.
            LeftoverDefinitions = new List<LeftoverDefinition>();
        }

        public Guid ColorantSetOid { get; set; }

        public List<LeftoverDefinition> LeftoverDefinitions { get; set; }
    }

    public class LeftoverDefinition
    {
        public string Name { get; set; }

        public string ProductCode { get; set; }

        /// <summary>
        /// Gives code then name: ProductCode "P1" and Name "Red" give "P1; Red". A null part shows
        /// as empty text.
        /// </summary>
        public override string ToString()
        {
            return ProductCode + "; " + Name;
        }
    }
}
