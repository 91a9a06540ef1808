namespace Selratia.Domain.ImportExport.Ifrx;

/// <summary>
/// One component of a recipe: header and its share in the print-ready (light) and the heavy ink.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlType(AnonymousType=true)]
public class InkFormulationRecipeActRecipeRezeptTypeComponent {
    public InkFormulationRecipeHeader Header { get; set; }

    public double PartLight { get; set; }

    public double PartHeavy { get; set; }
}
