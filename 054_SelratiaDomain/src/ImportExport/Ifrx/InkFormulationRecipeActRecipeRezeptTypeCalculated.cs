namespace Selratia.Domain.ImportExport.Ifrx;

/// <summary>
/// The predicted measurements of a recipe: over white (First) and over black (Second).
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlType(AnonymousType=true)]
public class InkFormulationRecipeActRecipeRezeptTypeCalculated {
    public InkFormulationRecipeReferenceFirst First { get; set; }

    public InkFormulationRecipeReferenceFirst Second { get; set; }
}
