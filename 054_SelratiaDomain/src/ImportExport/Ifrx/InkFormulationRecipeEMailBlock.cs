namespace Selratia.Domain.ImportExport.Ifrx;

/// <summary>
/// E-mail block of an .ifrx recipe; its content is not read by the import.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlType(AnonymousType=true)]
public class InkFormulationRecipeEMailBlock {
}
