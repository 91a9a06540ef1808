/*
 * Persistence model for a sample: type and status codes, physical and measured numbers with
 * offsets, formulation data and dates, a self-link to a backing sample, and collections for
 * folders, spectra, properties and the results that use it in each of four roles.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class Sample
{
    /// <summary>
    /// Starts all eight collections as empty sets, so even those declared nullable are non-null on
    /// a freshly built instance.
    /// </summary>
    public Sample()
    {
        Properties = new HashSet<Property>();
        this.FolderSample = new HashSet<FolderSample>();
        InverseBackingSampleO = new HashSet<Sample>();
        ResultPhysicalSampleO = new HashSet<Result>();
        ResultPredictedSampleO = new HashSet<Result>();
        ResultStandardSampleO = new HashSet<Result>();
        ResultTargetSampleO = new HashSet<Result>();
        this.SampleSpectrum = new HashSet<SampleSpectrum>();
    }

    public Guid SampleOid { get; set; }

    public int SampleType { get; set; }

    /// <summary>
    /// Pairs with BackingSampleO; samples that point back to this one collect in
    /// InverseBackingSampleO.
    /// </summary>
    public Guid? BackingSampleOid { get; set; }

    public Guid? WhitebaseSampleOid { get; set; }

    public string? Name { get; set; }

    public string? Memo { get; set; }

    public double? Contrast { get; set; }

    public double? Thickness { get; set; }

    public double? Viscosity { get; set; }

    public double? Topcoat { get; set; }

    public double? Titer { get; set; }

    public int? Technology { get; set; }

    public int? Contact { get; set; }

    public double? L { get; set; }

    public double? A { get; set; }

    public double? B { get; set; }

    public double? C { get; set; }

    public double? H { get; set; }

    /// <summary>
    /// Each Offset value has a same-suffixed base value above it; both are nullable and stored
    /// separately.
    /// </summary>
    public double? OffsetL { get; set; }

    public double? OffsetA { get; set; }

    public double? OffsetB { get; set; }

    public double? OffsetC { get; set; }

    public double? OffsetH { get; set; }

    public double? OffsetGloss { get; set; }

    public DateTime CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }

    public bool? SelectedCalibration { get; set; }

    public double? BatchAmount { get; set; }

    public bool? Metallic { get; set; }

    /// <summary>
    /// Like WhitebaseSampleOid, these sample links are bare Guid columns with no navigation
    /// properties.
    /// </summary>
    public Guid? MasterSampleOid { get; set; }

    public Guid? FulltoneSampleOid { get; set; }

    public Guid? GroupingSampleOid { get; set; }

    public double? BreakdownLevel { get; set; }

    public int? Status { get; set; }

    public DateTime? ExpirationDate { get; set; }

    public string? Id { get; set; }

    public string? ColorPreview { get; set; }

    public double? Concentration { get; set; }

    public double? SubstrateFactor { get; set; }

    public double? RenderCorrection { get; set; }

    public string? SampleCode { get; set; }

    public int? FormulationType { get; set; }

    public int? ColorimetrySampleType { get; set; }

    public bool? ManuallyChanged { get; set; }

    public Guid? SharedBlobOid { get; set; }

    public double? SamplingAmount { get; set; }

    /// <summary>
    /// Formulation parameters are held both as text and as an Oid, as on Result.
    /// </summary>
    public string? FormulationParameters { get; set; }

    public Guid? FormulationParametersOid { get; set; }

    public double? PigmentWeight { get; set; }

    public double? BinderWeight { get; set; }

    public string? Discriminator { get; set; }

    public virtual Sample? BackingSampleO { get; set; }
    /// <summary>
    /// Join rows placing this sample in folders through FolderSample.
    /// </summary>
    public virtual ICollection<FolderSample> FolderSample { get; set; }

    public virtual ICollection<Sample>? InverseBackingSampleO { get; set; }
    /// <summary>
    /// One Result collection per role; each holds results whose matching sample navigation points
    /// at this sample.
    /// </summary>
    public virtual ICollection<Result>? ResultPhysicalSampleO { get; set; }

    public virtual ICollection<Result>? ResultPredictedSampleO { get; set; }

    public virtual ICollection<Result>? ResultStandardSampleO { get; set; }

    public virtual ICollection<Result>? ResultTargetSampleO { get; set; }
    public virtual ICollection<Property> Properties { get; set; }
    /// <summary>
    /// Join rows to spectra; each SampleSpectrum carries this SampleOid and one Spectrum.
    /// </summary>
    public virtual ICollection<SampleSpectrum> SampleSpectrum { get; set; }
}
