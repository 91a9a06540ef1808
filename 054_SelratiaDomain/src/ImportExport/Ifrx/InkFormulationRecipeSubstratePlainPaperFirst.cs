/*
 * Carries the plain-paper measurement of a recipe substrate as read or written by XmlSerializer.
 */
namespace Selratia.Domain.ImportExport.Ifrx;

/// <summary>
/// First plain paper measurement holder.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlType(AnonymousType=true)]
public class InkFormulationRecipeSubstratePlainPaperFirst {
    /// <summary>
    /// With no XmlElement attribute, this maps to the XML element named MeasValuePaper.
    /// </summary>
    public InkFormulationRecipeReferenceFirst MeasValuePaper { get; set; }
}
