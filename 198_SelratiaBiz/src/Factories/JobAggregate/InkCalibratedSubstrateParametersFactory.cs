/*
 * Builds InkCalibratedSubstrateParameters entities, which hold a substrate's name, measured
 * spectrum with its format, illuminant, observer, geometry, L, a, b, C and h values, and a filter
 * type id. The empty, copy and explicit-value paths all pass their fourteen values to the private
 * CreateInternal. CreateInternal takes a fresh entity from the base factory and assigns each field
 * once.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Biz.Factories;
using Selratia.Domain.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using System;

namespace Selratia.Biz.Factories.JobAggregate
{   
    public class InkCalibratedSubstrateParametersFactory : EntityFactoryBase<InkCalibratedSubstrateParameters>, IInkCalibratedSubstrateParametersFactory
    {
        /// <summary>
        /// This is the single place where fields are assigned, so a field added to the entity needs
        /// a parameter here and an argument in all three callers.
        /// </summary>
        private InkCalibratedSubstrateParameters CreateInternal(
            Guid? scientificEngineSubstrateOid,
            string name,
            double[] spectrum,
            StdIlluminantEnum illuminant,
            StdObserverEnum observer,
            int spectrumFormatFirstValue,
            int spectrumFormatStep,
            SpecularGeometryTypeEnum spectralGeometryType,
            double l,
            double a,
            double b,
            double c,
            double h,
            string filterTypeId)
        {
            var result = Create();

            result.ScientificEngineSubstrateOid = scientificEngineSubstrateOid;
            result.Name = name;
            // The array is stored as given, not copied, so later changes by anyone holding the
            // same array show up in the entity.
            result.Spectrum = spectrum;
            result.Illuminant = illuminant;
            result.Observer = observer;
            result.SpectrumFormatFirstValue = spectrumFormatFirstValue;
            result.SpectrumFormatStep = spectrumFormatStep;
            result.SpecularGeometryType = spectralGeometryType;
            result.L = l;
            result.A = a;
            result.B = b;
            result.C = c;
            result.H = h;
            result.FilterTypeId = filterTypeId;

            return result;
        }

        /// <summary>
        /// Gives a null Oid, name and spectrum, the zero value of each enum, int and double, and
        /// the Undefined filter's id rather than a null filter id.
        /// </summary>
        public InkCalibratedSubstrateParameters CreateEmpty()
        {
            return this.CreateInternal(
                null,
                null,
                null,
                default,
                default,
                default,
                default,
                default,
                default,
                default,
                default,
                default,
                default,
                Selratia.Spectrometer.Abstractions.Constants.FilterType.Undefined.FilterId);
        }

        public InkCalibratedSubstrateParameters Create(IReadOnlyInkCalibratedSubstrateParameters parameters)
        {
            // The null check here is explicit and throws ArgumentNullException naming the
            // parameter, before any getter is called.
            if (parameters is null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            return this.CreateInternal(
                parameters.GetScientificEngineSubstrateOid(),
                parameters.GetName(),
                parameters.GetSpectrum(),
                parameters.GetIlluminant(),
                parameters.GetObserver(),
                parameters.GetSpectrumFormatFirstValue(),
                parameters.GetSpectrumFormatStep(),
                parameters.GetSpectralGeometryType(),
                parameters.GetL(),
                parameters.GetA(),
                parameters.GetB(),
                parameters.GetC(),
                parameters.GetH(),
                parameters.GetFilterTypeId());
        }

        /// <summary>
        /// specularFormatFirstValue and specularFormatStep fill SpectrumFormatFirstValue and
        /// SpectrumFormatStep. All values pass through CreateInternal unchanged.
        /// </summary>
        public InkCalibratedSubstrateParameters Create(
            Guid? scientificEngineSubstrateOid,
            string name,
            double[] spectrum,
            StdIlluminantEnum illuminant,
            StdObserverEnum observer,
            int specularFormatFirstValue,
            int specularFormatStep,
            SpecularGeometryTypeEnum spectralGeometryType,
            double l,
            double a,
            double b,
            double c,
            double h,
            string filterTypeId)
        {
            return this.CreateInternal(
                scientificEngineSubstrateOid,
                name,
                spectrum,
                illuminant,
                observer,
                specularFormatFirstValue,
                specularFormatStep,
                spectralGeometryType,
                l,
                a,
                b,
                c,
                h,
                filterTypeId);
        }
    }
}
