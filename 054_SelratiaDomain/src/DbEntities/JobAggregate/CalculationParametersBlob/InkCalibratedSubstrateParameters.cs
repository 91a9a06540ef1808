/*
 * Holds the ink calibrated substrate settings as a model object, the counterpart of
 * InkCalibratedSubstrateParametersRow in the blob DataSet, and exposes them through the same
 * read-only interface. Each property keeps its value in a private field and writes it through
 * SetValuePersistent from ModelBase, under a short alias given by ModelProperty. The interface
 * getters return the properties directly. There is no null column to map here, so unset values are
 * just the field defaults.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

/// <summary>
/// The substrate an ink calibration was made on: the scientific engine substrate it came from
/// (null for an imported one), its measured spectrum with the spectrum format, the measuring
/// condition and the L, a, b, C, h values under it.
/// </summary>
public class InkCalibratedSubstrateParameters : ModelBase, IReadOnlyInkCalibratedSubstrateParameters
{
    [ModelProperty(PropertyAlias = "ScEnSuOi")]
    public Guid? ScientificEngineSubstrateOid { get => scientificEngineSubstrateOid; set => SetValuePersistent(ref scientificEngineSubstrateOid, value); }

    [ModelProperty(PropertyAlias = "Na")]
    public string Name { get => name; set => SetValuePersistent(ref name, value); }

    /// <summary>
    /// The array is held by reference. Changing its elements in place does not pass through the
    /// setter; only assigning a new array goes through SetValuePersistent.
    /// </summary>
    [ModelProperty(PropertyAlias = "Sp")]
    public double[] Spectrum { get => spectrum; set => SetValuePersistent(ref spectrum, value); }

    [ModelProperty(PropertyAlias = "Il")]
    public StdIlluminantEnum Illuminant { get => illuminant; set => SetValuePersistent(ref illuminant, value); }

    [ModelProperty(PropertyAlias = "Ob")]
    public StdObserverEnum Observer { get => observer; set => SetValuePersistent(ref observer, value); }

    [ModelProperty(PropertyAlias = "SpFoFiVa")]
    public int SpectrumFormatFirstValue { get => spectrumFormatFirstValue; set => SetValuePersistent(ref spectrumFormatFirstValue, value); }

    [ModelProperty(PropertyAlias = "SpFoSt")]
    public int SpectrumFormatStep { get => spectrumFormatStep; set => SetValuePersistent(ref spectrumFormatStep, value); }

    /// <summary>
    /// The interface reads this value as GetSpectralGeometryType, so the property name and the
    /// getter name differ.
    /// </summary>
    [ModelProperty(PropertyAlias = "SpGeTy")]
    public SpecularGeometryTypeEnum SpecularGeometryType { get => specularGeometryType; set => SetValuePersistent(ref specularGeometryType, value); }

    [ModelProperty(PropertyAlias = "L")]
    public double L { get => l; set => SetValuePersistent(ref l, value); }

    [ModelProperty(PropertyAlias = "A")]
    public double A { get => a; set => SetValuePersistent(ref a, value); }

    [ModelProperty(PropertyAlias = "B")]
    public double B { get => b; set => SetValuePersistent(ref b, value); }

    [ModelProperty(PropertyAlias = "C")]
    public double C { get => c; set => SetValuePersistent(ref c, value); }

    [ModelProperty(PropertyAlias = "H")]
    public double H { get => h; set => SetValuePersistent(ref h, value); }

    /// <summary>
    /// Kept as the raw id string; GetFilterType resolves it.
    /// </summary>
    [ModelProperty(PropertyAlias = "FiTyId")]
    public string FilterTypeId { get => filterTypeId; set => SetValuePersistent(ref filterTypeId, value); }

    private Guid? scientificEngineSubstrateOid;
    private string name;
    private double[] spectrum;
    private StdIlluminantEnum illuminant;
    private StdObserverEnum observer;
    private int spectrumFormatFirstValue;
    private int spectrumFormatStep;
    private SpecularGeometryTypeEnum specularGeometryType;
    private double l;
    private double a;
    private double b;
    private double c;
    private double h;
    private string filterTypeId;

    /// <summary>
    /// The getters return the properties as they are, with no null replaced. A missing Name or
    /// FilterTypeId comes back null, and an unset enum comes back as its member numbered 0.
    /// </summary>
    public Guid? GetScientificEngineSubstrateOid() => ScientificEngineSubstrateOid;
    public string GetName() => Name;
    public StdIlluminantEnum GetIlluminant() => Illuminant;
    public StdObserverEnum GetObserver() => Observer;
    public int GetSpectrumFormatFirstValue() => SpectrumFormatFirstValue;
    public int GetSpectrumFormatStep() => SpectrumFormatStep;
    public SpecularGeometryTypeEnum GetSpectralGeometryType() => SpecularGeometryType;
    public double GetL() => L;
    public double GetA() => A;
    public double GetB() => B;
    public double GetC() => C;
    public double GetH() => H;
    /// <summary>
    /// Returns the stored array instance itself, not a copy.
    /// </summary>
    public double[] GetSpectrum() => Spectrum;

    /// <summary>
    /// The filter named by <see cref="FilterTypeId"/>; an unknown or missing id gives
    /// <see cref="FilterType.Undefined"/>.
    /// </summary>
    public FilterType GetFilterType() => FilterType.FromId(FilterTypeId) ?? FilterType.Undefined;

    public string GetFilterTypeId() => FilterTypeId;
}
