/*
 * Turns spectrum conditions into CxF3 ColorSpecification entries and keeps each distinct one only
 * once. Each call builds a full specification (geometry, device, wavelength range, filter and
 * polarization) and reduces its relevant fields to an int key. It then returns the ID of a stored
 * specification with the same key, or stores the new one and returns its ID. The dictionary is the
 * only state and is filled only by those calls. ColorSpecificationCollection hands out everything
 * stored so far, so it should be read after all conditions have been passed in.
 */
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Infrastructure.Cxf;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain;
using Selratia.Domain.Extensions;
using System.Text;

namespace Selratia.DataImport.CxF3Converter
{
    class CxF3ColorSpecificationFactory
    {
        /// <summary>
        /// Keyed by the int that GetHashCode(ColorSpecification) derives from the specification's
        /// fields; the value is the first specification stored under that key.
        /// </summary>
        private readonly IDictionary<int, ColorSpecification> colorSpecifications;

        public CxF3ColorSpecificationFactory()
        {
            colorSpecifications = new Dictionary<int, ColorSpecification>();
        }

        /// <summary>
        /// Erzeugt eine CxF3 ColorSpecification aus Colibri SpectrumCondition
        /// </summary>
        /// <param name="spectrumConditions">Bedingung, aus der die ColorSpecification erzeugt wird</param>
        /// <returns>ID der gefundenen oder erzeugten ColorSpecification</returns>
        public string CreateCxf3ColorSpecification(ISpectrumConditions spectrumConditions)
        {
            var colorSpecification = new ColorSpecification();
            // The ID is taken from the number of stored specifications before the duplicate check,
            // e.g. with two stored it is "CS002"; D3 only pads, so 1000 stored gives "CS1000". A
            // discarded duplicate never uses up an ID, so stored IDs stay consecutive.
            colorSpecification.Id = string.Format("CS{0:D3}", colorSpecifications.Count);
            colorSpecification.MeasurementSpec = new MeasurementSpec();
            colorSpecification.MeasurementSpec.GeometryChoice = new GeometryChoice();
            colorSpecification.MeasurementSpec.Device = new Device();
            colorSpecification.MeasurementSpec.Device.DeviceFilter = new DeviceFilterType();
            colorSpecification.MeasurementSpec.WavelengthRange = new WavelengthRange();

            // Both D8 variants map to a sphere geometry whose specular mode comes from
            // SpecularIncluded; polarization is marked as not specified, so the key built later
            // ignores it.
            if (spectrumConditions.GeometryType == GeometryType.GEOMETRY_D8 || spectrumConditions.GeometryType == GeometryType.GEOMETRY_D8_SCI_SCE)
            {
                colorSpecification.MeasurementSpec.GeometryChoice.Item = spectrumConditions.SpecularIncluded ? ESphereType.Specular_Included : ESphereType.Specular_Excluded;
                colorSpecification.MeasurementSpec.Device.DevicePolarizationSpecified = false;
            }
            else if (spectrumConditions.GeometryType == GeometryType.GEOMETRY_45_0)
            {
                // 45/0 is written as an annular single-angle geometry with illumination at 45 and
                // measurement at 0 degrees, and polarization counts toward the key.
                colorSpecification.MeasurementSpec.GeometryChoice.Item = new SingleAngleType();
                ((SingleAngleType)colorSpecification.MeasurementSpec.GeometryChoice.Item).SingleAngleConfiguration = ESingleAngleConfigurationType.Annular;
                ((SingleAngleType)colorSpecification.MeasurementSpec.GeometryChoice.Item).IlluminationAngle = 45;
                ((SingleAngleType)colorSpecification.MeasurementSpec.GeometryChoice.Item).MeasurementAngle = 0;
                colorSpecification.MeasurementSpec.Device.DevicePolarizationSpecified = true;
            }
            else if (spectrumConditions.GeometryType == GeometryType.GEOMETRY_TRANSMISSION)
            {
                // Transmission uses sphere value Item0 and is the only branch that sets a
                // measurement type.
                colorSpecification.MeasurementSpec.GeometryChoice.Item = ESphereType.Item0;
                colorSpecification.MeasurementSpec.MeasurementType = ESpectrumType.Spectrum_Transmittance;
            }
            else if (spectrumConditions.GeometryType.IsReallyMultiAngle)
            {
                // A multi-angle geometry gets an empty MultiAngleType, which adds nothing to the
                // key, so such specifications differ only by device, wavelength and filter fields.
                colorSpecification.MeasurementSpec.GeometryChoice.Item = new MultiAngleType();
            }
            else
            {
                // Any other geometry aborts the conversion before anything is stored.
                throw new System.Exception("Unsupported geometry: " + spectrumConditions.GeometryType.Code);
            }

            // Null instrument fields are left unset; when the key is built, null and empty strings
            // give the same text.
            if (spectrumConditions.InstrumentSupplier != null)
            {
                colorSpecification.MeasurementSpec.Device.Manufacturer = spectrumConditions.InstrumentSupplier;
            }

            if (spectrumConditions.InstrumentType != null)
            {
                colorSpecification.MeasurementSpec.Device.Model = spectrumConditions.InstrumentType;
            }

            if (spectrumConditions.InstrumentSerialNumber != null)
            {
                colorSpecification.MeasurementSpec.Device.SerialNumber = spectrumConditions.InstrumentSerialNumber;
            }

            // Step and FirstValue are cast to short, e.g. a step of 10 and a first value of 400
            // give Increment 10 and StartWL 400.
            colorSpecification.MeasurementSpec.WavelengthRange.Increment = (short)spectrumConditions.Step;
            colorSpecification.MeasurementSpec.WavelengthRange.StartWL = (short)spectrumConditions.FirstValue;

            // Die DeviceFilter-Information muss explizit aus der SpectrumCondition generiert werden, da die Wavelength-Daten vom Cxf3 Issuer neu generiert werden und somit auch der Filter neu generiert würde. (siehe Task 18094)
            var cxfFilterType = Cxf3FilterType.Get(spectrumConditions.GetFilterTypeCombined().ToImportExportFilterType());
            // Filter and polarization are always copied from the filter lookup, even for
            // geometries where polarization was marked as not specified.
            colorSpecification.MeasurementSpec.Device.DeviceFilter.Value = cxfFilterType.DeviceFilter;
            colorSpecification.MeasurementSpec.Device.DevicePolarization = cxfFilterType.DevicePolarization;

            // Two calls with equal key fields get the same ID; the second specification is
            // dropped.
            int hashCode = GetHashCode(colorSpecification);
            ColorSpecification knownColorSpecification;
            if (colorSpecifications.TryGetValue(hashCode, out knownColorSpecification))
            {
                return knownColorSpecification.Id;
            }

            colorSpecifications.Add(hashCode, colorSpecification);

            return colorSpecification.Id;
        }

        /// <summary>
        /// Returns a new array on each read, so changing the array does not change the stored set,
        /// though its elements are the stored objects.
        /// </summary>
        public ColorSpecification[] ColorSpecificationCollection
        {
            get
            {
                var ret = new ColorSpecification[colorSpecifications.Count];
                colorSpecifications.Values.CopyTo(ret, 0);
                return ret;
            }
        }


        /// <summary>
        /// Builds a text from the fields that tell specifications apart and returns its string
        /// hash. Fields are appended one after another with no separator. The ID and the
        /// measurement type are not part of it.
        /// </summary>
        private int GetHashCode(ColorSpecification colSpec)
        {
            var stringBuilder = new StringBuilder();

            // Only single-angle and sphere geometries add their details; for ESphereType the enum
            // name is appended, e.g. "Specular_Included".
            if (colSpec.MeasurementSpec.GeometryChoice.Item != null)
            {
                var itemType = colSpec.MeasurementSpec.GeometryChoice.Item.GetType();
                if (itemType == typeof(SingleAngleType))
                {
                    stringBuilder.Append(((SingleAngleType)colSpec.MeasurementSpec.GeometryChoice.Item).SingleAngleConfiguration);
                    stringBuilder.Append(((SingleAngleType)colSpec.MeasurementSpec.GeometryChoice.Item).IlluminationAngle);
                    stringBuilder.Append(((SingleAngleType)colSpec.MeasurementSpec.GeometryChoice.Item).MeasurementAngle);
                }
                else if (itemType == typeof(ESphereType))
                {
                    stringBuilder.Append(colSpec.MeasurementSpec.GeometryChoice.Item);
                }
            }

            stringBuilder.Append(colSpec.MeasurementSpec.Device.Manufacturer);
            stringBuilder.Append(colSpec.MeasurementSpec.Device.Model);
            stringBuilder.Append(colSpec.MeasurementSpec.Device.SerialNumber);
            stringBuilder.Append(colSpec.MeasurementSpec.WavelengthRange.Increment);
            stringBuilder.Append(colSpec.MeasurementSpec.WavelengthRange.StartWL);
            // Polarization only counts when it is marked as specified, which the 45/0 branch does.
            if (colSpec.MeasurementSpec.Device.DevicePolarizationSpecified)
            {
                stringBuilder.Append(colSpec.MeasurementSpec.Device.DevicePolarization);
            }
            if (colSpec.MeasurementSpec.Device.DeviceFilter != null)
            {
                stringBuilder.Append(colSpec.MeasurementSpec.Device.DeviceFilter.Value);
            }

            // Different texts that hash to the same int are treated as the same specification by
            // the lookup in CreateCxf3ColorSpecification.
            return stringBuilder.ToString().GetHashCode();
        }
    }
}
