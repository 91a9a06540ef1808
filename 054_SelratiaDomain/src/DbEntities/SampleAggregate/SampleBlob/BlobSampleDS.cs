using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;

/// <summary>
/// Hand-kept members of the typed DataSet (the generated part is BlobSampleDS.Designer.cs): a
/// missing illuminant or observer reads as the sample's default, D65 and ten degrees.
/// </summary>
public partial class BlobSampleDS
{
    public partial class BlobRow : IReadOnlyBlobSample
    {
        public string GetIlluminant() => IsIlluminantNull() ? nameof(StdIlluminant.D65) : Illuminant;

        public int GetObserver() => IsObserverNull() ? 10 : Observer;

        /// <summary>
        /// The blob's illuminant and observer as one pair (D65 and ten degrees when none is stored).
        /// </summary>
        public StdIlluminantObserver GetStdIlluminantObserver() =>
            StdIlluminantObserver.TryFromIllAndObs(StdIlluminant.FromString(GetIlluminant()), StdObserver.TryGetFromInt(GetObserver()));

        // The blob row read as BlobSample (IReadOnlyBlobSample) reads itself.

        /// <summary>
        /// The stored print type, or null when none is stored.
        /// </summary>
        public ClassicPrintType GetPrintType() => IsPrintTypeNull() ? null : ClassicPrintType.FromEnumOrDefault((ClassicPrintTypeEnum)PrintType);

        /// <summary>
        /// The stored print type, or the default print type when none is stored.
        /// </summary>
        public ClassicPrintType GetClassicPrintType() => ClassicPrintType.FromEnumOrDefault(IsPrintTypeNull() ? (ClassicPrintTypeEnum?)null : (ClassicPrintTypeEnum)PrintType);

        public string GetBreakdownLevels() => IsBreakdownLevelsNull() ? null : BreakdownLevels;

        public string GetTargetTviValues() => IsTargetTviValuesNull() ? null : TargetTviValues;

        public string GetTargetDensityIsoEValues() => IsTargetDensityIsoEValuesNull() ? null : TargetDensityIsoEValues;

        public string GetTargetDensityIsoTValues() => IsTargetDensityIsoTValuesNull() ? null : TargetDensityIsoTValues;
    }
}
