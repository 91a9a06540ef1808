using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;

/// <summary>
/// Hand-kept members of the typed DataSet (the generated part is BlobSampleDS.Designer.cs): a
/// missing illuminant or observer reads as the sample's default, D65 and ten degrees.
/// </summary>
public partial class BlobSampleDS
{
    public partial class BlobRow
    {
        public string GetIlluminant() => IsIlluminantNull() ? nameof(StdIlluminant.D65) : Illuminant;

        public int GetObserver() => IsObserverNull() ? 10 : Observer;
    }
}
