namespace Selratia.Domain.Constants;

public enum SpectroPipelineSourceEnum
{
    ///<summary>
    /// Spectrometer is the origin of the measurement
    ///</summary>
    Spectro,

    ///<summary>
    /// Library with standard data is the origin of the measurement
    ///</summary>
    Library,
    FromCloud, GetAnalysis, InProduceClassic, Unknown, Unspecified, FirstBest,
}
