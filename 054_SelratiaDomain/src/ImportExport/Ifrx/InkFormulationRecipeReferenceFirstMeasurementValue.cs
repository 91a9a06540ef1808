namespace Selratia.Domain.ImportExport.Ifrx;

/// <summary>
/// A measurement of an .ifrx recipe (reference, mixture, prediction or paper): header, instrument,
/// measuring condition and spectrum.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlType(AnonymousType=true)]
public class InkFormulationRecipeReferenceFirstMeasurementValue {
    public InkFormulationRecipeHeader Header { get; set; }

    public string InstrumentType { get; set; }

    public string SerialNumber { get; set; }

    public string Geometry { get; set; }

    public string Gloss { get; set; }

    public string PhysicalFilter { get; set; }

    public string WhiteBase { get; set; }

    public string SurfaceType { get; set; }

    public InkFormulationRecipeReferenceFirstMeasurementValueSpectrum Spectrum { get; set; }
}
