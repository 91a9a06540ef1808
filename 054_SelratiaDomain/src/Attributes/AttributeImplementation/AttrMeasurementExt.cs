/*
 * Holds a MeasurementExt value that is not derived from other attributes. CalculateValue hands
 * back the stored AttributeValue, and InitDependencies registers nothing, so no other attribute's
 * change recalculates it.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Represents measurementExt calculated attributes.
/// </summary>
public class AttrMeasurementExt : AttributeCore<MeasurementExt>
{
    private readonly IColibriLogger log;

    public AttrMeasurementExt(IColibriLogger log)
    {
        this.log = log;
    }

    /// <summary>
    ///    Initialisiert Dependencies
    /// </summary>
    protected override void InitDependencies()
    {
    }
    /// <summary>
    /// Returns the stored value as it is, so the value changes only when AttributeValue itself is
    /// assigned.
    /// </summary>
    protected override MeasurementExt CalculateValue() => AttributeValue;
}
