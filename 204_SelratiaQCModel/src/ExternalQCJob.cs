/*
 * Gives external QC job integrations a common base, and loads and caches the one implementation
 * named in the status settings. GetExternalQCJob builds that instance from a DLL and class name,
 * and reuses it until the configured class name changes. Static helpers read and write job custom
 * properties by finding the property type whose ID matches the given string. SearchJob finds jobs
 * by their external job source plus one other property value. Subclasses supply searching, paths,
 * parameters, responding and job completion.
 */
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Framework.Collections;
using Selratia.QC.Interfaces;
using Selratia.Ui.Factory;
using Selratia.Domain.Abstractions;
using System.Collections.Generic;

namespace Selratia.QC.Model
{
    /// <summary>
    /// ExternalJob
    /// </summary>
    public abstract class ExternalQCJob : IExternalQCJob
    {
        /// <summary>
        /// These IDs are compared against custom property type IDs in GetProperty, SetProperty and
        /// SearchJob.
        /// </summary>
        public const string PRODUCT_PROPERTY_ID = "Product";
        public const string PLANT_PROPERTY_ID = "Plant";
        public const string EXTERNAL_JOB_SOURCE_PROPERTY_ID = "ExternalJobSource";
        public const string ITEM_PROPERTY_ID = "AlralioItemNr";
        public const string LOT_PROPERTY_ID = "LotNr";
        public const string LOCAL_LOT_PROPERTY_ID = "LocalLotNr";
        public static string PROBE_PROPERTY_ID = "Probe";
        public const string STD_ITEM_PROPERTY_ID = "StdLot";
        public const string STD_LOT_PROPERTY_ID = "StdItem";
        public const string EXTERNAL_JOB_METHOD_PROPERTY_ID = "ExternalJobMethod";
        public const string BATCH_PROPERTY_ID = "BatchNr";
        /// <summary>
        /// Holds the class name the cached instance was created from; null means nothing is cached.
        /// </summary>
        private static string EXTERNAL_QC_JOB_CLASSNAME = null;
        private static IExternalQCJob EXTERNAL_QC_JOB = null;

        /// <summary>
        /// Creates or gets the ExternalQCJob
        /// </summary>
        /// <returns></returns>
        public static IExternalQCJob GetExternalQCJob()
        {
            // The cached instance is reused only when a class name is cached and still equals the
            // configured one. If the setting changes from A to B, both fields are cleared and B is
            // loaded below.
            if (EXTERNAL_QC_JOB_CLASSNAME == null || EXTERNAL_QC_JOB_CLASSNAME != ColibriStatus.GetClassNameOfExternalQCJob())
            {
                EXTERNAL_QC_JOB_CLASSNAME = null;
                EXTERNAL_QC_JOB = null;
            }
            else
            {
                return EXTERNAL_QC_JOB;
            }

            // When either setting is null, null is returned with the cache left cleared, so every
            // later call reads the settings again.
            string dllName = ColibriStatus.GetDLLNameOfExternalQCJob();
            string className = ColibriStatus.GetClassNameOfExternalQCJob();

            if (dllName == null || className == null)
            {
                return null;
            }

            // The startup path and dllName are joined with no separator added. If loading throws,
            // the class name stays null and the next call retries.
            EXTERNAL_QC_JOB = (IExternalQCJob)ClassLoaderHelper.CreateInstance(System.Windows.Forms.Application.StartupPath + dllName, className);
            EXTERNAL_QC_JOB_CLASSNAME = className;
            return EXTERNAL_QC_JOB;
        }

        public abstract ICustomPropertyType GetSearchAttributeProperty(bool barCode);

        public abstract IList<IJob> Search(string source, string searchAttributeValue, bool barCode, out string errorMsg);

        public abstract IList<string> GetPath(IJob job);

        /// <summary>
        /// By default no search attribute is ever complete; subclasses override this.
        /// </summary>
        public virtual bool IsSearchAttributeComplete(string searchAttribute)
        {
            return false;
        }

        public abstract KeyValuePairs GetParameters();

        public abstract void SetParameters(KeyValuePairs parameters);

        public abstract bool IsExternalQCJob(IJob job);

        /// <summary>
        /// The property types are scanned in order, and only the first type whose ID matches
        /// exactly is written. A null job or an unknown ID leaves everything unchanged, with no
        /// error.
        /// </summary>
        public static void SetProperty(string property, IJob job, string value)
        {
            if (job == null)
            {
                return;
            }

            IEnumerator<ICustomPropertyType> propertyTypeEnum = ColibriBusinessObjectFactory.GetCustomPropertyTypeEnumForJob();
            while (propertyTypeEnum.MoveNext())
            {
                if (propertyTypeEnum.Current.ID == property)
                {
                    ICustomPropertyType prop = propertyTypeEnum.Current;
                    job.GetCustomProperty(prop).AsString = value;
                    return;
                }
            }
        }

        /// <summary>
        /// An empty string comes back for a null job and for an unknown ID, so callers cannot tell
        /// either case apart from a stored empty value.
        /// </summary>
        public static string GetProperty(string property, IJob job)
        {
            if (job == null)
            {
                return "";
            }

            IEnumerator<ICustomPropertyType> propertyTypeEnum = ColibriBusinessObjectFactory.GetCustomPropertyTypeEnumForJob();
            while (propertyTypeEnum.MoveNext())
            {
                if (propertyTypeEnum.Current.ID == property)
                {
                    ICustomPropertyType prop = propertyTypeEnum.Current;
                    return job.GetCustomProperty(prop).AsString;
                }
            }
            return "";
        }

        public abstract bool TryCompleteQCJob(IJob job, out string error);

        public abstract bool TryRespond(bool showResult, string source, string searchAttribute, bool barCode, out string errorMsg);

        public abstract string GetSource(string param1, bool param2);

        protected static IList<IJob> SearchJob(string jobSource, ICustomPropertyType propertyType, string propertyValue)
        {
            IJobSearchItemList searchItems = ColibriBusinessObjectFactory.CreateJobSearchItemList();
            // At most 100 records are returned.
            searchItems.GetPropertiesRow().MaxRecords = 100;

            // Two custom-property criteria are added, numbered 1 and 2. The first is the external
            // job source, and the second is the caller's property and value.
            searchItems.GetJobSearchDS().CustomProperties.AddCustomPropertiesRow(1, ExternalQCJob.EXTERNAL_JOB_SOURCE_PROPERTY_ID, jobSource);

            searchItems.GetJobSearchDS().CustomProperties.AddCustomPropertiesRow(2, propertyType.ID, propertyValue);

            searchItems.Search();
            IEnumerator<IJobSearchItem> jobSearchItemsEnum = searchItems.GetSearchResultEnum();
            List<IJob> jobs = new List<IJob>();
            while (jobSearchItemsEnum.MoveNext())
            {
                // Each hit is loaded as a full job by its OID, so there is one lookup per result.
                jobs.Add(ColibriBusinessObjectFactory.GetJob(jobSearchItemsEnum.Current.OID));
            }

            return jobs;
        }
    }
}
