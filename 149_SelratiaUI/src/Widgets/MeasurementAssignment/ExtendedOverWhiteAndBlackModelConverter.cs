/*
 * Builds the job measurement for one target in a list by merging the target's stored data with the
 * user-edited attributes of an extended over-white/over-black model. The index is checked and a
 * null target is skipped. Thickness and custom properties are then chosen, with edited values
 * taking precedence over stored ones. The injected converter does the actual conversion.
 * Afterwards the edited name, memo, boundary condition and gloss are copied onto the result.
 */
using Selratia.Domain.Converters;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tracking;
using Selratia.Framework.Interfaces;

namespace Selratia.Ui.Widgets.MeasurementAssignment
{
    public class ExtendedOverWhiteAndBlackModelConverter
    {
        private readonly IColibriLogger logger;
        private readonly IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter;

        public ExtendedOverWhiteAndBlackModelConverter(IColibriLogger logger,
            IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter)
        {
            this.logger = logger;
            this.overWhiteAndBlackModelConverter = overWhiteAndBlackModelConverter;
        }

        public JobMeasurement? GetOverWhiteAndOverBlackJobMeasurement(int targetIndex, IList<JobMeasurement> targetMeasurements,
            IExtendedOverWhiteAndBlackModel extendedOverWhiteAndBlackModel)
        {
            // An out-of-range index is logged and yields null instead of throwing; for example,
            // index 3 with a list count of 3 fails here.
            if (targetIndex < 0 || targetIndex >= targetMeasurements.Count)
            {
                logger.ErrorFormat("GetOverWhiteAndOverBlackJobMeasurements: Wrong targetIndex {0}", targetIndex);
                return default;
            }

            var targetMeasurement = targetMeasurements[targetIndex];
            if (targetMeasurement == null)
            {
                logger.WarnFormat("targetMeasurement '{0}' was skipped.", targetIndex);
                return default;
            }

            // Starts empty so the converter gets a non-null map even when no edited attributes
            // exist.
            Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty> colorQualityMeasurementDomainCustomPropertyDictionary = new();
            double? thickness = targetMeasurement.Thickness;
            if (extendedOverWhiteAndBlackModel.EditableAttributes != null)
            {
                thickness = extendedOverWhiteAndBlackModel.EditableAttributes.Thickness;
                // Keys are PropertyTypeId, so two properties with the same id make ToDictionary
                // throw; a null Properties list falls back to an empty dictionary.
                colorQualityMeasurementDomainCustomPropertyDictionary = extendedOverWhiteAndBlackModel.EditableAttributes?.Properties?.ToDictionary(i => i.PropertyTypeId, j => j) ?? [];
            }

            JobMeasurement? aTargetMeasurement = overWhiteAndBlackModelConverter.GetOverWhiteAndOverBlackJobMeasurement(targetMeasurement, extendedOverWhiteAndBlackModel, thickness, colorQualityMeasurementDomainCustomPropertyDictionary);

            // These fields are applied after conversion, so they override whatever the converter
            // set.
            if (extendedOverWhiteAndBlackModel.EditableAttributes != null)
            {
                aTargetMeasurement.Name = extendedOverWhiteAndBlackModel.EditableAttributes.Name;
                aTargetMeasurement.Memo = extendedOverWhiteAndBlackModel.EditableAttributes.Memo;

                aTargetMeasurement.KubelkaMunkBoundaryCondition = extendedOverWhiteAndBlackModel.EditableAttributes.KubelkaMunkBoundaryCondition;

                // Gloss is derived from both the over-white model's gloss and the edited gloss
                // value.
                aTargetMeasurement.SetGloss(extendedOverWhiteAndBlackModel.OverWhiteModel.Gloss,
                    extendedOverWhiteAndBlackModel.EditableAttributes.Gloss);
            }

            return aTargetMeasurement;
        }
    }
}
