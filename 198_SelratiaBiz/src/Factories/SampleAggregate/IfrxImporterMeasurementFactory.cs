/*
 * Builds measurement objects from lists of over-white readings and optional over-black readings
 * taken under one SpectrumCondition. Create produces the domain Measurement and
 * CreateCQMeasurement produces the integration CQMeasurement. Both first call
 * ValidateAndConvertSpectra, which checks the reading counts against the geometry and replaces
 * entries of the caller's lists that have the wrong length. Both then number readings from 1 and
 * pair over-white and over-black readings by list index. CopyAndConvertMeasurement rebuilds an
 * existing measurement through Copy, which sends that measurement's readings back through Create,
 * and then converts every spectrum of the copy to the format of a new condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Framework.Architecture;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Framework.Interfaces;
using Selratia.Produce.Cq.Entities.Spectrum;
using Selratia.Produce.Cq.Integration.Mappers;

namespace Selratia.Biz.Factories.SampleAggregate;

public class IfrxImporterMeasurementFactory : EntityFactoryBase<Measurement>, IIfrxImporterMeasurementFactory
{
    private readonly IDateTimeAdapter dateTimeAdapter;
    private readonly ISpectrumHelper spectrumHelper;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    private readonly IColibriLoggerSingleton logger;

    public IfrxImporterMeasurementFactory(
        IDateTimeAdapter dateTimeAdapter,
        IColibriLoggerSingleton logger,
        ISpectrumHelper spectrumHelper,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        this.dateTimeAdapter = dateTimeAdapter;
        this.logger = logger;
        this.spectrumHelper = spectrumHelper;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
    }

    public Measurement Create(SpectrumCondition spectrumCondition, IList<double[]> overWhiteSpectra, IList<double[]> overBlackSpectra, DateTime? creationDate)
    {
        // integration layer: check for NULL reference
        Check.ArgumentNullCheck(spectrumCondition, nameof(spectrumCondition), nameof(Create));

        // This runs before any entity is built, so a count mismatch throws before a Measurement
        // exists. It may write converted arrays back into overWhiteSpectra and overBlackSpectra,
        // so the loop below reads the converted data.
        bool hasOverBlacks = ValidateAndConvertSpectra(spectrumCondition, overWhiteSpectra, overBlackSpectra);

        Measurement output = Create();
        
        output.ColibriUser = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();
        // A null creationDate takes the adapter's current UTC time. Copy always passes null, so a
        // copied measurement gets a new date instead of the source measurement's date.
        output.CreationDate = creationDate ?? dateTimeAdapter.UtcNow;

        //The spectra over white are always present
        for (int i = 0; i < overWhiteSpectra.Count; i++)
        {
            // For example, list index 0 becomes sequence 1, and that sequence is the value the
            // geometry uses to find the illumination and detection angles for this reading.
            int sequence = i + 1; //Sequence is not 0 based.
            OverwhiteSpectrum spectrumOversWhite = new OverwhiteSpectrum
            {
                Sequence = sequence,
                IlluminationAngle = spectrumCondition.GeometryType.GetIlluminationAngle(sequence),
                DetectionAngle = spectrumCondition.GeometryType.GetDetectionAngle(sequence),
                SpectralData = overWhiteSpectra[i],
            };

            // The over-black reading at the same index i belongs with this over-white reading. The
            // count check in ValidateAndConvertSpectra makes overBlackSpectra[i] valid whenever
            // hasOverBlacks is true.
            if (hasOverBlacks)
            {
                OverblackSpectrum spectrumOverBlack = new OverblackSpectrum()
                {
                    Sequence = sequence,
                    IlluminationAngle = spectrumCondition.GeometryType.GetIlluminationAngle(sequence),
                    DetectionAngle = spectrumCondition.GeometryType.GetDetectionAngle(sequence),
                    SpectralData = overBlackSpectra[i],
                };
                spectrumOversWhite.SetOverblackSpectrum(spectrumOverBlack);
            }

            //Set the spectrum condition that belongs to the spectra. (Can create 2 instances of the same SpectrumCondition - which ideally brings no issues for database).
            spectrumOversWhite.SetSpectrumConditionForOverwhiteAndOverblack(spectrumCondition);

            output.AddOverWhiteSpectrum(spectrumOversWhite);
        }

        return output;
    }

    /// <summary>
    /// Shares Create's checks and conversion, but builds integration CQ objects, and
    /// each spectrum gets its own mapped copy of the condition.
    /// </summary>
    public CQMeasurement CreateCQMeasurement(
        SpectrumCondition spectrumCondition,
        IList<double[]> overWhiteSpectra,
        IList<double[]> overBlackSpectra,
        DateTime? creationDate)
    {
        Check.ArgumentNullCheck(spectrumCondition, nameof(spectrumCondition), nameof(CreateCQMeasurement));

        bool hasOverBlacks = ValidateAndConvertSpectra(spectrumCondition, overWhiteSpectra, overBlackSpectra);

        CQMeasurement output = new CQMeasurement();

        output.SelratiaUser = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();
        output.CreationDate = creationDate ?? dateTimeAdapter.UtcNow;

        for (int i = 0; i < overWhiteSpectra.Count; i++)
        {
            int sequence = i + 1;
            CQOverwhiteSpectrum spectrumOversWhite = new CQOverwhiteSpectrum
            {
                Sequence = sequence,
                IlluminationAngle = spectrumCondition.GeometryType.GetIlluminationAngle(sequence),
                DetectionAngle = spectrumCondition.GeometryType.GetDetectionAngle(sequence),
                SpectralData = overWhiteSpectra[i],
            };

            if (hasOverBlacks)
            {
                CQOverblackSpectrum spectrumOverBlack = new CQOverblackSpectrum()
                {
                    Sequence = sequence,
                    IlluminationAngle = spectrumCondition.GeometryType.GetIlluminationAngle(sequence),
                    DetectionAngle = spectrumCondition.GeometryType.GetDetectionAngle(sequence),
                    SpectralData = overBlackSpectra[i],
                    SpectrumCondition = SpectrumMapper.ToCQSpectrumCondition(spectrumCondition)
                };
                spectrumOversWhite.OverblackSpectrum = spectrumOverBlack;
            }

            spectrumOversWhite.SpectrumCondition = SpectrumMapper.ToCQSpectrumCondition(spectrumCondition);

            output.AddOverWhiteSpectrum(spectrumOversWhite);
        }

        return output;
    }

    /// <summary>
    /// Checks the reading counts for the condition's geometry and converts readings whose length
    /// differs from the condition's value count, in place. Shared by Create and
    /// CreateCQMeasurement, so both apply the same rules.
    /// </summary>
    /// <returns>Whether any over-black readings were given.</returns>
    private bool ValidateAndConvertSpectra(SpectrumCondition spectrumCondition, IList<double[]> overWhiteSpectra, IList<double[]> overBlackSpectra)
    {
        // A null list and an empty list both mean there are no over-black readings. An empty list
        // therefore passes validation whatever the over-white count is.
        bool hasOverBlacks = overBlackSpectra != null && overBlackSpectra.Count > 0;
        int numberOfAngles = spectrumCondition.GeometryType.NumberOfAngles;

        // The D8 SCI/SCE geometry takes exactly 2 over-white readings regardless of
        // NumberOfAngles. For example, 3 readings are logged and rejected here.
        if (spectrumCondition.GeometryType.Equals(GeometryType.GEOMETRY_D8_SCI_SCE) && overWhiteSpectra.Count != 2)
        {
            logger.ErrorFormat("Expected number of over white spectra = 2, found {0}", overWhiteSpectra.Count);
            throw new IncompatibleSpectrumCountException();
        }
        // Every other geometry needs exactly one reading per angle. For example, NumberOfAngles 5
        // with 4 readings throws IncompatibleSpectrumCountException.
        if (!spectrumCondition.GeometryType.Equals(GeometryType.GEOMETRY_D8_SCI_SCE) && overWhiteSpectra.Count != numberOfAngles)
        {
            logger.ErrorFormat("Expected number of over white spectra = {0}, found {1}", numberOfAngles, overWhiteSpectra.Count);
            throw new IncompatibleSpectrumCountException();
        }
        // Over-black readings are optional, but when any are given there must be one per over-white
        // reading, because both callers pair them with over-white readings by index.
        if (hasOverBlacks && overBlackSpectra.Count != overWhiteSpectra.Count)
        {
            logger.ErrorFormat("Expected number of over black spectra = {0}, found {1}", overWhiteSpectra.Count, overBlackSpectra.Count);
            throw new IncompatibleSpectrumCountException();
        }

        // check for differing number of values of these two. (0 to 39) vs. 0 (to 19) spectra format.
        if(spectrumCondition.ValuesCount != null) 
        { 
            int valuesCount = (int)spectrumCondition.ValuesCount;
            for (var i = 0; i < overWhiteSpectra.Count; i++)
            {
                var spectrum = overWhiteSpectra[i];
                if (spectrum == null)
                {
                    throw new InvalidOperationException("overwhite spectrum is null!");
                }

                // For example, with valuesCount 20 and a reading of 40 values, the reading is
                // replaced by the helper's conversion to the format found for 20 values. The
                // replacement is written into the caller's list, so the list must allow assignment
                // by index.
                if (spectrum.Length != valuesCount) //number of values not the same.
                {
                    overWhiteSpectra[i] = spectrumHelper.ConvertSpectrumToNewFormat(
                            spectrum,
                            SpectrumFormat.GetSpectrumFormatByValuesCount(valuesCount)
                        );
                }
            }

            if (hasOverBlacks)
            {
                for (var i = 0; i < overBlackSpectra.Count; i++)
                {
                    var spectrum = overBlackSpectra[i];
                    if (spectrum == null)
                    {
                        throw new InvalidOperationException("overblack spectrum is null!");
                    }

                    if (spectrum.Length != valuesCount) //number of values not the same.
                    {
                        overBlackSpectra[i] = spectrumHelper.ConvertSpectrumToNewFormat(
                            spectrum,
                            SpectrumFormat.GetSpectrumFormatByValuesCount(valuesCount)
                        );
                    }
                }

            }
        }

        return hasOverBlacks;
    }

    /// <summary>
    /// Create a copy of an existing Measurement. Convert the spectra to the number of values
    /// provided in the <paramref name="spectrumCondition"/>
    /// </summary>
    public Measurement CopyAndConvertMeasurement(Measurement thisMeasurement, SpectrumCondition spectrumCondition)
    {
        // The copy is built through Create, so it goes through the same count checks and length
        // conversion under the measurement's original condition. The new format is applied after
        // that.
        Measurement copiedMeasurement = Copy(thisMeasurement);
        SpectrumFormat format = spectrumCondition.GetSpectrumFormat();

        foreach (OverwhiteSpectrum overwhiteSpectrum in copiedMeasurement.SpectraOverWhite)
        {
            overwhiteSpectrum.SpectralData = spectrumHelper.ConvertColibriSpectrumToNewFormat(
                overwhiteSpectrum.SpectralData, 
                format
            );
            // The given condition object replaces the one that Create attached, so every spectrum
            // of the copy refers to the new condition.
            overwhiteSpectrum.SpectrumCondition = spectrumCondition;

            // Over-white spectra that have no over-black partner are converted alone. Their
            // partner stays null.
            if (overwhiteSpectrum.OverblackSpectrum != null)
            {
                overwhiteSpectrum.OverblackSpectrum.SpectralData = spectrumHelper.ConvertColibriSpectrumToNewFormat(
                    overwhiteSpectrum.OverblackSpectrum.SpectralData, 
                    format
                );
                overwhiteSpectrum.OverblackSpectrum.SpectrumCondition = spectrumCondition;
            }
        }

        return copiedMeasurement;
    }

    /// <summary>
    /// Create a copy of an existing Measurement.
    /// </summary>
    /// <exception cref="InvalidOperationException"></exception>
    private Measurement Copy(Measurement measurement)
    {
        // The condition of the first over-white spectrum in collection order, not sequence order,
        // is used as the condition for the whole copy.
        SpectrumCondition spectrumCondition = measurement.SpectraOverWhite.FirstOrDefault()?.SpectrumCondition;
        if (spectrumCondition == null)
        {
            logger.Error("Spectrum condition was null.");
            throw new InvalidOperationException("No SpectrumCondition for this Measurement.");
        }

        // Sorting by Sequence lets Create give each reading its original sequence back, since
        // Create numbers readings by list position. Only readings whose condition equals the
        // chosen condition are kept.
        var overWhites = new List<double[]>(measurement.SpectraOverWhite
            .OrderBy(i => i.Sequence)
            .Where(sow => sow.SpectrumCondition.ValueObjectEquals(spectrumCondition))
            .Select(sow => sow.SpectralData));

        // When there are no over-black spectra, null is passed, which Create treats the same as no
        // over-black readings.
        if (measurement.NumberOfOverBlackSpectras() == 0)
        {
            return Create(spectrumCondition, overWhites, null, null);
        }

        // Over-white spectra without an over-black partner are skipped. If fewer over-black
        // readings than over-white readings remain, the count check in Create throws
        // IncompatibleSpectrumCountException.
        var overBlacks = new List<double[]>(measurement.SpectraOverWhite
            .OrderBy(i => i.Sequence)
            .Where(sow => sow.OverblackSpectrum != null && sow.OverblackSpectrum.SpectrumCondition.ValueObjectEquals(spectrumCondition))
            .Select(sow => sow.OverblackSpectrum.SpectralData));

        return Create(spectrumCondition, overWhites, overBlacks, null);
    }
}
