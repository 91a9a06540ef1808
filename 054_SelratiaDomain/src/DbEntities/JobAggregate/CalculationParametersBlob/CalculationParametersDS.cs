using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

/// <summary>
/// Hand-kept members of the typed DataSet (the generated part is CalculationParametersDS.Designer.cs):
/// the optional single-row tables read back as domain values, a missing column as its default.
/// </summary>
public partial class CalculationParametersDS
{
    /// <summary>
    /// The substrate absorbency settings, or null when the blob holds none.
    /// </summary>
    public IReadOnlySubstrateAbsorbencyParameters TryGetSubstrateAbsorbency()
        => SubstrateAbsorbencyParameters.Count > 0 ? SubstrateAbsorbencyParameters[0] : null;

    /// <summary>
    /// The ink calibrated substrate row, or null when the blob holds none.
    /// </summary>
    public InkCalibratedSubstrateParametersRow TryGetInkCalibratedSubstrateParameters()
        => InkCalibratedSubstrateParameters.Count > 0 ? InkCalibratedSubstrateParameters[0] : null;

    public partial class SubstrateAbsorbencyParametersDataTable
    {
        /// <summary>
        /// Adds a row holding the given settings; a missing factor stays null.
        /// </summary>
        public SubstrateAbsorbencyParametersRow AddSubstrateAbsorbencyParametersRow(IReadOnlySubstrateAbsorbencyParameters parameters)
        {
            var row = NewSubstrateAbsorbencyParametersRow();
            row.UseAbsorbency = parameters.GetUseAbsorbency();
            row.AbsorbencyDefinitionOid = parameters.GetAbsorbencyDefinitionOid();
            if (parameters.GetFactor() is double factor)
                row.Factor = factor;
            else
                row.SetFactorNull();
            AddSubstrateAbsorbencyParametersRow(row);
            return row;
        }
    }

    public partial class SubstrateAbsorbencyParametersRow : IReadOnlySubstrateAbsorbencyParameters
    {
        public bool GetUseAbsorbency() => !IsUseAbsorbencyNull() && UseAbsorbency;

        public Guid GetAbsorbencyDefinitionOid() => IsAbsorbencyDefinitionOidNull() ? Guid.Empty : AbsorbencyDefinitionOid;

        public double? GetFactor() => IsFactorNull() ? null : Factor;
    }

    public partial class InkCalibratedSubstrateParametersRow
    {
        public Guid? GetScientificEngineSubstrateOid() => IsScientificEngineSubstrateOidNull() ? null : ScientificEngineSubstrateOid;

        public string GetName() => IsNameNull() ? null : Name;

        public string GetCompressedSpectrum() => IsCompressedSpectrumNull() ? null : CompressedSpectrum;

        public StdIlluminantEnum GetIlluminant() => IsIlluminantNull() ? default : (StdIlluminantEnum)Illuminant;

        public StdObserverEnum GetObserver() => IsObserverNull() ? default : (StdObserverEnum)Observer;

        public int GetSpectrumFormatFirstValue() => IsSpectrumFormatFirstValueNull() ? 0 : SpectrumFormatFirstValue;

        public int GetSpectrumFormatStep() => IsSpectrumFormatStepNull() ? 0 : SpectrumFormatStep;

        public SpecularGeometryTypeEnum GetSpectralGeometryType() => IsSpectralGeometryTypeNull() ? default : (SpecularGeometryTypeEnum)SpectralGeometryType;

        public double GetL() => IsLNull() ? 0 : L;

        public double GetA() => IsANull() ? 0 : A;

        public double GetB() => IsBNull() ? 0 : B;

        public double GetC() => IsCNull() ? 0 : C;

        public double GetH() => IsHNull() ? 0 : H;

        public string GetFilterTypeId() => IsFilterTypeIdNull() ? null : FilterTypeId;
    }
}
