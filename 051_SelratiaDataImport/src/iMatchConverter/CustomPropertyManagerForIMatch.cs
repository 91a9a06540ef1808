/*
 * Creates and fills the custom properties that imported iMatch data needs, keeping each title
 * twice: once as a sample property under the plain title, and once as a standard property under
 * the title prefixed with StandardCustomPropertiesPrefix.
 * AreCustomPropertiesDefinedForStandardAndSample checks both sets.
 * AddCustomPropertyTypeAndReconnect writes the definitions in one batch and then reconnects
 * persistence. AddCustomPropertyToSample assigns values by position against CustomPropertiesTitles
 * and creates a missing definition on the fly. Titles rejected for length are remembered per
 * instance, so later value assignments do not retry creating them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.BusinessLayer;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.DataImport.iMatchConverter
{
    public class CustomPropertyManagerForIMatch
    {
        /// <summary>
        /// Prepended to a title to form the ID of its standard-side property; the sample-side
        /// property uses the bare title.
        /// </summary>
        public const string StandardCustomPropertiesPrefix = "S";
        /// <summary>
        /// Three titles that the importer checks, and creates if missing, at the start of each run.
        /// </summary>
        public static readonly string[] DefaultCustomPropertiesTitles = new[] { "Usergroup 1", "Usergroup 2", "Usergroup 3" };
        /// <summary>
        /// Receives the messages about created or refused properties.
        /// </summary>
        private readonly Action<string> progressInfo;

        /// <summary>
        /// Aligned by index with the value arrays given to AddCustomPropertyToSample; it must be
        /// set before that method runs, or indexing into it fails.
        /// </summary>
        public string[] CustomPropertiesTitles { get; set; }

        /// <summary>
        /// Titles refused for being longer than 19 characters; AddCustomPropertyToSample skips
        /// creating these, and a later successful creation removes the title again.
        /// </summary>
        private readonly IList<string> notExistingCustomPropertiesTitles = new List<string>();

        public CustomPropertyManagerForIMatch(Action<string> progressInfo)
        {
            this.progressInfo = progressInfo;
        }

        /// <summary>
        /// Checks sample definitions for every plain title first, then standard definitions for
        /// every prefixed title, and returns false at the first one missing; an empty array returns
        /// true. Example: for "Usergroup 1" it looks up "Usergroup 1" among samples and "SUsergroup
        /// 1" among standards.
        /// </summary>
        public static bool AreCustomPropertiesDefinedForStandardAndSample(string[] customPropertyTitles)
        {
            ICustomPropertyContainer customPropertyContainerForSamples = new CustomPropertyContainerImpl(CustomPropertiesType.SAMPLE);
            foreach (string customPropertyTitle in customPropertyTitles)
            {
                if (customPropertyContainerForSamples.GetCustomProperty(customPropertyTitle) == null)
                {
                    return false;
                }
            }

            ICustomPropertyContainer customPropertyContainerForStandards = new CustomPropertyContainerImpl(CustomPropertiesType.STANDARD);
            foreach (string customPropertyTitle in customPropertyTitles)
            {
                if (customPropertyContainerForStandards.GetCustomProperty(StandardCustomPropertiesPrefix + customPropertyTitle)
                    == null)
                {
                    return false;
                }
            }
            return true;
        }
        
        public void AddCustomPropertyTypeAndReconnect(IList<string> customPropertyTypeList)
        {
            // Null or empty input returns before any query runs or the connection is reset.
            if (customPropertyTypeList == null || customPropertyTypeList.Count == 0)
            {
                return;
            }
            // Capacity for four queries per accepted title: delete and insert for the sample ID,
            // then delete and insert for the prefixed standard ID.
            IList<IQuery> queries = new List<IQuery>(customPropertyTypeList.Count * 4);
            foreach (string title in customPropertyTypeList)
            {
                // With the one-character prefix, the longest accepted title (19 characters) yields
                // a 20-character standard ID.
                if (title.Length > 19)
                {
                    progressInfo(string.Format(LiteralsResx.UNABLE_TO_CREATE_CUSTOM_PROPERTY_TOO_LONG, title));
                    if (!notExistingCustomPropertiesTitles.Contains(title))
                    {
                        notExistingCustomPropertiesTitles.Add(title);
                    }
                }
                else
                {
                    queries.Add(
                        Query.Create("usp_Delete_PropertyType")
                            .AddParameter("@PropertyType_ID", title));
                    // The sample-side definition uses the plain title as both ID and label,
                    // accepts any value through the ".*" pattern and is not mandatory.
                    queries.Add(
                        Query.Create("usp_Insert_PropertyType")
                            .AddParameter("@PropertyType_ID", title)
                            .AddParameter("@TableName", CustomPropertiesType.SAMPLE.Name)
                            .AddParameter("@DataType", 21)
                            .AddParameter("@MinValue", "")
                            .AddParameter("@MaxValue", "")
                            .AddParameter("@RegEx", ".*")
                            .AddParameter("@DefaultLabel", title)
                            .AddParameter("@SortOrder", 80)
                            .AddParameter("@Private", 1)
                            .AddParameter("@Mandatory", 0)
                            .AddParameter("@DefaultValue", null)
                            .AddParameter("@ParentId", null)
                            .AddParameter("@ContainerOid", null));
                    // The standard-side definition keeps the plain title as its label while its ID
                    // carries the prefix.
                    string title2 = StandardCustomPropertiesPrefix + title;
                    queries.Add(
                        Query.Create("usp_Delete_PropertyType")
                            .AddParameter("@PropertyType_ID", title2));
                    queries.Add(
                        Query.Create("usp_Insert_PropertyType")
                            .AddParameter("@PropertyType_ID", title2)
                            .AddParameter("@TableName", CustomPropertiesType.STANDARD.Name)
                            .AddParameter("@DataType", 21)
                            .AddParameter("@MinValue", "")
                            .AddParameter("@MaxValue", "")
                            .AddParameter("@RegEx", ".*")
                            .AddParameter("@DefaultLabel", title)
                            .AddParameter("@SortOrder", 80)
                            .AddParameter("@Private", 1)
                            .AddParameter("@Mandatory", 0)
                            .AddParameter("@DefaultValue", null)
                            .AddParameter("@ParentId", null)
                            .AddParameter("@ContainerOid", null));
                    // Success is reported, and the title is dropped from the refused list, as soon
                    // as its queries are queued.
                    progressInfo(string.Format(LiteralsResx.CREATED_CUSTOM_PROPERTY, title));
                    if (notExistingCustomPropertiesTitles.Contains(title))
                    {
                        notExistingCustomPropertiesTitles.Remove(title);
                    }
                }
            }

            // All queued queries run together after the loop, and the reconnect follows the batch;
            // both still run when every title was refused and the list is empty.
            DataLayerBase.CreateDataHelper().ExecuteNonQueries(queries);
            SelratiaPersistenceManager.Reconnect();
        }

        /// <summary>
        /// Standards use prefixed property IDs, so the value for title T goes to "S" + T.
        /// </summary>
        public void AddCustomPropertyToSampleWithStandardPrefix(ISample sampleImpl, string[] customProperties)
        {
            AddCustomPropertyToSample(
                sampleImpl,
                customProperties,
                StandardCustomPropertiesPrefix);
        }

        /// <summary>
        /// Samples use the bare titles as property IDs.
        /// </summary>
        public void AddCustomPropertyToSample(ISample sampleImpl, string[] customProperties)
        {
            AddCustomPropertyToSample(
                sampleImpl,
                customProperties,
                string.Empty);
        }

        /// <summary>
        /// Value i goes with CustomPropertiesTitles[i], so CustomPropertiesTitles must have at
        /// least as many entries as customProperties. The second-chance lookup below uses the
        /// same title again.
        /// </summary>
        private void AddCustomPropertyToSample(ICustomPropertyContainer sampleImpl, IReadOnlyList<string> customProperties, string customPropertiesPrefix)
        {
            // Properties are saved after each value rather than once at the end; an empty value
            // list saves nothing.
            for (int i = 0; i < customProperties.Count; i++)
            {
                ICustomPropertyValue customPropertyValue = sampleImpl.GetCustomProperty(customPropertiesPrefix + CustomPropertiesTitles[i]);
                // A missing definition is created only if its title was not refused for length;
                // creation always defines both the sample and the prefixed standard version,
                // whichever one this call needs.
                if (customPropertyValue == null)
                {
                    // try to add missing custom property
                    if (!notExistingCustomPropertiesTitles.Contains(CustomPropertiesTitles[i]))
                    {
                        try
                        {
                            AddCustomPropertyTypeAndReconnect(new List<string> { CustomPropertiesTitles[i] });
                        }
                        catch
                        {
                            // A failed creation is reported but not rethrown, and the lookup below
                            // is still tried.
                            progressInfo(string.Format(LiteralsResx.ERROR_READING_JB5_CUSTOM_PROPERTY_UNDEFINED, CustomPropertiesTitles[i]));
                        }
                    }

                    // second chance
                    customPropertyValue = sampleImpl.GetCustomProperty(customPropertiesPrefix + CustomPropertiesTitles[i]);
                    // If the property is still missing, the value is dropped without a further
                    // message.
                    if (customPropertyValue != null)
                    {
                        customPropertyValue.TypedValue = customProperties[i];
                    }
                }
                else
                {
                    customPropertyValue.TypedValue = customProperties[i];
                }
                sampleImpl.SaveProperties();
            }
        }
    }
}
