namespace Selratia.Domain.ImportExport.Ifrx;

/// <summary>
/// A spectrum of an .ifrx measurement: start, end and step wavelength as text with unit (e.g. "400nm")
/// and the values in order.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlType(AnonymousType=true)]
public class InkFormulationRecipeReferenceFirstMeasurementValueSpectrum {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Start { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string End { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Resolution { get; set; }

    [System.Xml.Serialization.XmlElementAttribute("Value")]
    public double[] Value { get; set; }
}
