/*
 * Builds the report model for a recipe from a non-empty list of results, with one sequence entry
 * per result. Each result is wrapped in a RecipeSequenceReport, and the last one also serves as
 * both the last and the active sequence. Custom property rows come only from the first result. Its
 * property types are loaded through service-located services, and the async calls are blocked on
 * inside the constructor. Colorant sets and production properties start as empty lists, while can,
 * machine and site data are left for the caller to assign.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.Collections;
using static Selratia.Framework.Collections.KeyValuePairs;

namespace Selratia.Domain.Reporting
{
    public class RecipeReport : IRecipeData
    {
        #region Constructors

        public RecipeReport(IList<Result> results, string recipeNameOverwrite = null, string disclaimerText = null)
        {
            // Throwing here guarantees that the calls to Last() and the reads of results[0] below
            // always find an element.
            if (results == null || results.Count == 0)
            {
                throw new ArgumentException("List of results can't be null or empty");
            }

            // The sequences keep the input order, so the last result passed in becomes both
            // LastRecipeSequenceData and ActiveRecipeSequenceData.
            List<IRecipeSequenceData> recipeSequenceReport = new(results.Count);
            foreach (var data in results)
            {
                recipeSequenceReport.Add(new RecipeSequenceReport(data, recipeNameOverwrite));
            }
            RecipeSequenceData = recipeSequenceReport;
            LastRecipeSequenceData = recipeSequenceReport.Last();
            ActiveRecipeSequenceData = recipeSequenceReport.Last();

            // When the first result has no custom properties, this block is skipped and
            // CustomPropertyData stays null rather than becoming an empty list.
            if (results[0].CustomProperties != null)
            {

                IPropertyTypeService propertyTypeService = ServiceLocator.ObjectFactory.Create<IPropertyTypeService>();
                ICustomPropertyEnumBizService enumService = ServiceLocator.ObjectFactory.Create<ICustomPropertyEnumBizService>();

                CustomPropertiesType customPropertiesType = CustomPropertiesType.RESULT;

                // Task.Run(...).Result blocks the constructor until the property type list has
                // loaded.
                var customProperties = Task.Run(() => propertyTypeService.GetCustomPropertiesAsync(customPropertiesType, CancellationToken.None)).Result.ToList();

                propertyTypeService.AddMissingCustomProperties(results[0], customPropertiesType, customProperties);

                var list = new List<ILabelValueData>();

                // Properties without a type are dropped and the rest are ordered by their type's
                // SortOrder; for example, types with SortOrder 3, 1 and 2 come out as 1, 2, 3.
                foreach (var customProperty in results[0].CustomProperties.Where(i => i.Value.Type != null).OrderBy(kv => kv.Value.Type.SortOrder))
                {
                    // Lookup-enum properties show the label of the matching enum value found by a
                    // blocking search. When no match is found, the row falls back to the raw
                    // PropertyValue, and then to an empty string.
                    if ((customProperty.Value.Type?.IsLookupEnumKind()).GetValueOrDefault(false))
                    {
                        var enumValues = Task.Run(() => enumService.SearchLookupEnumValuesAsync(customProperty.Value.Type.PropertyTypeId, customProperty.Value.PropertyValue, 1, System.Threading.CancellationToken.None)).Result;
                        string displayName = customProperty.Value.Type!.DisplayLabel();
                        // SingleOrDefault throws if the search returns more than one value, and
                        // yields null when it returns none.
                        CustomPropertyEnumerationReadOnlyModel? enumValue = enumValues.SingleOrDefault();
                        string value = enumValue?.DisplayLabel() ?? customProperty.Value?.PropertyValue ?? "";
                        list.Add(new LabelValueItem(displayName, value));
                        continue;
                    }
                    var label = customProperty.Value.Type.DisplayLabel() ?? "";
                    // For all other properties, the row shows the DisplayValue read from the
                    // read-only view, keyed by the property type id.
                    var propertyValue = results[0].CustomPropertiesAsReadOnly[customProperty.Value.Type.PropertyTypeId].DisplayValue;
                    list.Add(new LabelValueItem(label, propertyValue));
                }

                CustomPropertyData = list;
            }

            DisclaimerHtml = disclaimerText;

            CustomPropertyProductionData = new List<ILabelValueData>();


            ColorantSetData = new List<IColorantSetData>();
        }

        #endregion

        #region Properties

        #region model

        public List<ILabelValueData> CustomPropertyData { get; }

        public List<ILabelValueData> CustomPropertyProductionData { get; }

        #endregion

        public List<IRecipeSequenceData> RecipeSequenceData { get; }

        public IRecipeSequenceData LastRecipeSequenceData { get; }

        public IRecipeSequenceData ActiveRecipeSequenceData { get; }

        public List<ICanData> CanData { get; set; }

        public List<IColorantSetData> ColorantSetData { get; }

        public List<IMachineData> MachineData { get; set; }

        public List<ISiteData> SiteData { get; set; }

        public string DisclaimerHtml { get; set; }

        #endregion
    }
}
