using Selratia.Biz.Datasets;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Framework.SequentialGuids;
using System;
using System.Collections.Generic;


namespace Selratia
{
    /// <summary>
    /// Static helpers for name-uniqueness checks and folder membership of samples; all work on
    /// in-memory datasets and never touch storage.
    /// </summary>
    public class DataBrowserHelper
    {
        /// <summary>
        /// Check the Result table to see if the name already exist
        /// </summary>
        public static bool ResultNameAlreadyExist(ResultDS resultDs, string label, Guid belongingResultOid)
        {
            // The comparison is case-insensitive and the label is trimmed, but stored names are
            // compared untrimmed. The row whose OID equals the given one is skipped, so renaming a
            // row to its own name is not a clash.
            for (int i = 0; i < resultDs.Result.Count; i++)
                if (resultDs.Result[i].Name.ToUpper() == label.Trim().ToUpper() && resultDs.Result[i].Result_OID != belongingResultOid)
                    return true;

            return false;
        }

        /// <summary>
        /// Check the Sample table to see if the name already exist
        /// </summary>
        public static bool SampleNameAlreadyExist(SampleDS sampleDs, string label, Guid belongingSampleOid)
        {
            // Same rule as for results: upper-cased comparison of the trimmed label, with the
            // sample's own row excluded.
            for (int i = 0; i < sampleDs.Sample.Count; i++)
                if (sampleDs.Sample[i].Name.ToUpper() == label.Trim().ToUpper() && sampleDs.Sample[i].Sample_OID != belongingSampleOid)
                    return true;

            return false;
        }

        /// <summary>
        /// Check the Report Settings table to see if the name already exist
        /// </summary>
        public static bool ReportSettingsNameAlreadyExist(ReportSettingsDS reportSettingsDs, string label, Guid belongingReportSettingsOid)
        {
            for (int i = 0; i < reportSettingsDs.ReportSettings.Count; i++)
                if (reportSettingsDs.ReportSettings[i].Name.ToUpper() == label.Trim().ToUpper() && reportSettingsDs.ReportSettings[i].ReportSettings_OID != belongingReportSettingsOid)
                    return true;

            return false;
        }

        /// <summary>
        /// Check the Brand table to see if the name already exist
        /// </summary>
        public static bool BrandNameAlreadyExist(BrandDS brandDs, string label, Guid belongingBrandOid)
        {
            // A brand only clashes with a different brand OID; pass Guid.Empty for a new brand so
            // that every existing row is checked.
            for (int i = 0; i < brandDs.Brand.Count; i++)
                if (brandDs.Brand[i].Name.ToUpper() == label.Trim().ToUpper() && brandDs.Brand[i].Brand_OID != belongingBrandOid)
                    return true;

            return false;
        }

        /// <summary>
        /// Check the Base Tinting table to see if the name already exist
        /// </summary>
        public static bool CanNameAlreadyExist(TintingDS brandDs, string label, Guid belongingOid)
        {
            // Checks the CanData table of the tinting dataset against the trimmed label, skipping
            // the row with the given OID.
            for (int i = 0; i < brandDs.CanData.Count; i++)
                if (brandDs.CanData[i].Name.ToUpper() == label.Trim().ToUpper() && brandDs.CanData[i].CanData_OID != belongingOid)
                    return true;

            return false;
        }

        /// <summary>
        /// Check the Colorant set table to see if the name already exist
        /// </summary>
        public static bool IngredientNameAlreadyExist(ColorantSetDS colorantSetDs, string label, Guid ingredientOid)
        {
            for (int i = 0; i < colorantSetDs.Ingredient.Count; i++)
                if (colorantSetDs.Ingredient[i].Name.ToUpper() == label.Trim().ToUpper() && colorantSetDs.Ingredient[i].Ingredient_OID != ingredientOid)
                    return true;

            return false;
        }


        /// <summary>
        /// Check the Product Template table to see if the name already exist
        /// </summary>
        public static bool ProductTemplateNameAlreadyExist(IList<ProductTemplate> productTemplates, string name, Guid productTemplateOid)
        {
            foreach (ProductTemplate productTemplate in productTemplates)
            {
                // Product templates compare with ToLower while the dataset checks use ToUpper, so
                // the two can disagree on culture-specific letters.
                if (productTemplate.Name.ToLower() == name.Trim().ToLower()
                    && productTemplate.Oid != productTemplateOid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Delete the folder sample row from one dataset and add it to another dataset
        /// </summary>
        public static void MoveSampleInFolders(SampleDS targetSampleDs, SampleDS sourceSampleDs, Guid sampleOid, Guid? targetFolderOid)
        {
            // Delete the records in the folder_sample table of the target dataset
            for (int i = 0; i < targetSampleDs.Folder_Sample.Count; i++)
                if (targetSampleDs.Folder_Sample[i].Sample_OID == sampleOid)
                    targetSampleDs.Folder_Sample[i].Delete();

            // Delete the records in the folder_sample table of the source dataset
            for (int i = 0; i < sourceSampleDs.Folder_Sample.Count; i++)
                if (sourceSampleDs.Folder_Sample[i].Sample_OID == sampleOid)
                    sourceSampleDs.Folder_Sample[i].Delete();

            // The new link row is added only to the source dataset, with a fresh sequential key. A
            // null target folder just removes the sample from every folder.
            if (targetFolderOid.HasValue)
                sourceSampleDs.Folder_Sample.AddFolder_SampleRow(SequentialGuidCreator.NewGuid(), (Guid)targetFolderOid, sourceSampleDs.Sample.FindBySample_OID(sampleOid));
        }

        public static void RemoveSampleInFolders(SampleDS.Folder_SampleRow[] folderSampleRowsToDelete)
        {
            // Iterates backwards so that deleting a row cannot shift the rows still to be visited.
            for(int i= folderSampleRowsToDelete.Length - 1; i >= 0; i-- )
            {
                folderSampleRowsToDelete[i].Delete();
            }
        }

        public static bool IsCompressed(string testString)
        {
            // The text counts as not compressed only when it starts with this marker and contains
            // "<SampleDS" after position zero; anything else, including an empty string, is
            // treated as compressed.
            if (testString.StartsWith("{9191E212-59E2-4091-8AF3-AE27412B93F9}") && testString.IndexOf("<SampleDS", StringComparison.Ordinal) > 0)
            {
                return false;
            }
            return true;
        }
    }
}
