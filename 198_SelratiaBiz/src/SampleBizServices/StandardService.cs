/*
 * Builds a new Standard from a template sample. It creates the standard through the factory,
 * stamps both dates with the same UTC time, replaces the template's measurements with the new ones
 * and clears MyId. It then adds any missing user-defined properties, overlays the caller's values,
 * sets the sample type from the folder type, and assigns the name and folder. Lab values and the
 * color preview are calculated last, so they are based on the new measurements.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Biz.SampleBizServices
{
    public class StandardService : IStandardService
    {
        private readonly IStandardFactory standardFactory;
        private readonly IPropertyTypeService propertyTypeService;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private readonly IColibriLoggerSingleton logger;

        public StandardService(IStandardFactory standardFactory, IPropertyTypeService propertyTypeService, IColorCoordinateCalculator colorCoordinateCalculator, IColibriLoggerSingleton logger)
        {
            this.standardFactory = standardFactory;
            this.propertyTypeService = propertyTypeService;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.logger = logger;
        }

        public async Task<Standard> CreateStandardAsync(Sample standardTemplate, IList<Measurement> newMeasurements, Dictionary<string, Property> optionalCustomProperties, FolderType folderType, Guid folderOid, string elementName, CancellationToken ct = default)
        {
            var standard = standardFactory.Create(standardTemplate);
            // A single timestamp is read once so that the creation and modification dates are
            // exactly equal.
            var now = DateTime.UtcNow;
            standard.ModificationDate = now;
            standard.CreationDate = now;
            // The template's measurements are removed first, so the standard holds only the newly
            // supplied ones.
            standard.Measurements.ClearIKnowWhatIAmDoing();
            standard.AddMeasurements(newMeasurements);
            standard.MyId = null;

            // Append missing user defined properties.
            var customPropertiesType = CustomPropertiesType.STANDARD;
            var customPropertyTypeReadOnlyModels = await propertyTypeService.GetCustomPropertiesAsync(customPropertiesType, ct);
            // Missing properties are added before the overlay below, so caller keys that belong to
            // the standard property types can be matched.
            propertyTypeService.AddMissingCustomProperties(standard, customPropertiesType, customPropertyTypeReadOnlyModels);

            if (optionalCustomProperties != null)
            {
                foreach (var optionalCustomProperty in optionalCustomProperties)
                {
                    string key = optionalCustomProperty.Key;
                    // Caller keys that the standard does not have are ignored, and a null or empty
                    // input value leaves the existing value unchanged.
                    if (standard.CustomProperties.TryGetValue(key, out DomainCustomProperty customProperty))
                    {
                        Property inputCustomProperty = optionalCustomProperty.Value;
                        if (customProperty != null)
                        {
                            if (!string.IsNullOrEmpty(inputCustomProperty?.PropertyValue))
                            {
                                customProperty.PropertyValue = inputCustomProperty.PropertyValue;
                            }
                        }
                    }
                }
            }

            // Only the two standard folder types are accepted. Any other type throws after the
            // property lookup has already run, and no standard is returned.
            switch (folderType.Enum)
            {
                case FolderType.FolderTypeEnum.StandardId:
                    standard.SampleType = 2;
                    break;
                case FolderType.FolderTypeEnum.ReferenceStandardId:
                    standard.SampleType = 3;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(folderType), folderType, "Unknown folder type.");
            }

            standard.Name = elementName;
            standard.FolderOid = folderOid;

            standard.ChangeFolder(folderOid);
            // Must come after the new measurements are added, because the Lab values and preview
            // are derived from the standard's measurements.
            standard.CalculateLabAndColorPreview(colorCoordinateCalculator, logger);

            return standard;
        }
    }
}
