namespace Selratia.Domain.ImportExport.Ifrx;

/// <summary>
/// One additional setting of an .ifrx recipe; its content is not read by the import.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlType(AnonymousType=true)]
public class InkFormulationRecipeElement {
}
