/*
 * Translates a vendor measurement type and specular-component condition into the spectrometer
 * library's geometry and specular enum values. The first overload treats transmittance types
 * separately and sends all other types to the second overload, which maps each specular condition
 * through a switch. None or unknown inputs throw argument exceptions rather than yielding a
 * default pair.
 */
using System;
using Selratia.Spectrometer.Localization.Abstractions;

namespace KonicaMinoltaCmSdk
{
    public static class ToColibriEnumsConverter
    {
        public static void GetGeometryTypeAndSpecularComponent(MeasurementType measurementType,
            MeasurementConditionScie measurementConditionScie,
            out Selratia.Spectrometer.Abstractions.Constants.GeometryType geometryType,
            out Selratia.Spectrometer.Abstractions.Constants.SpecularType specularComponent)
        {
            // None is rejected before the transmittance check, so no other branch sees it.
            if (MeasurementType.None == measurementType) throw new ArgumentException("MeasurementType.None");

            if (measurementType.IsATransmittanceType())
            {
                geometryType = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_TRANSMISSION;
                // For transmittance the specular condition argument is never read; Wildcard stands
                // in for a specular mode that does not apply here.
                specularComponent = Selratia.Spectrometer.Abstractions.Constants.SpecularType.Wildcard;
            }
            else
            {
                // The out values come straight from the second overload, and its exceptions reach
                // this method's caller unchanged.
                GetGeometryTypeAndSpecularComponent(measurementConditionScie,
                    out geometryType,
                    out specularComponent);
            }
        }

        public static void GetGeometryTypeAndSpecularComponent(MeasurementConditionScie measurementConditionScie,
            out Selratia.Spectrometer.Abstractions.Constants.GeometryType geometryType,
            out Selratia.Spectrometer.Abstractions.Constants.SpecularType specularComponent)
        {

            // Only this member of the condition is read, so its other data cannot change the
            // result.
            var measCondScie = measurementConditionScie.MeasCondScie;
            switch (measCondScie)
            {
                case Konicaminolta.MeasCondScie.None:
                    throw new ArgumentException("MeasCondScie.None");

                case Konicaminolta.MeasCondScie.Scie:
                    geometryType =
                        Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8;
                    specularComponent =
                        Selratia.Spectrometer.Abstractions.Constants.SpecularType.SPIN;
                    break;

                case Konicaminolta.MeasCondScie.Sce:
                    geometryType =
                        Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8;
                    specularComponent =
                        Selratia.Spectrometer.Abstractions.Constants.SpecularType.SPEX;
                    break;

                // Both modes share one combined geometry, and Wildcard is used because neither
                // SPIN nor SPEX alone describes the pair.
                case Konicaminolta.MeasCondScie.ScieSce:
                    geometryType =
                        Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE;
                    specularComponent =
                        Selratia.Spectrometer.Abstractions.Constants.SpecularType.Wildcard;
                    break;

                // Values outside the listed cases throw, so both out values are assigned on every
                // path that returns normally.
                default:
                    throw new ArgumentOutOfRangeException(nameof(measurementConditionScie),
                        measurementConditionScie,
                        SpectroLiteralsResx.ERROR);
            }
        }

    }
}
