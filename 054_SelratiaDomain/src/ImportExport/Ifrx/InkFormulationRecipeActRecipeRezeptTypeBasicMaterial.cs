namespace Selratia.Domain.ImportExport.Ifrx;

/// <summary>
/// One basic material of a recipe: header, concentration and material type.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlType(AnonymousType=true)]
public class InkFormulationRecipeActRecipeRezeptTypeBasicMaterial {
    public InkFormulationRecipeHeader Header { get; set; }

    public double Concentration { get; set; }

    public string Type { get; set; }
}
